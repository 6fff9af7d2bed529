/*
 * Result carrying the users CSV as one string in CSVData, empty by default.
 */
using Newtonsoft.Json;

namespace RenraTec.Sync
{
	[JsonObject(MemberSerialization.OptIn)]
	public class ServerSync_UserManagement_GetUsersCSV_Result_V1
	{
		[JsonProperty]
		public string CSVData { get; set; } = "";

		public ServerSync_UserManagement_GetUsersCSV_Result_V1()
		{

		}
	}
}
