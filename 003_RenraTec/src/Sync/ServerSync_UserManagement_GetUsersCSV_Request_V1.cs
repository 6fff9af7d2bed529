/*
 * Parameterless request for the users CSV; it carries no fields.
 */
using Newtonsoft.Json;

namespace RenraTec.Sync
{
	[JsonObject(MemberSerialization.OptIn)]
	public class ServerSync_UserManagement_GetUsersCSV_Request_V1
	{
		public ServerSync_UserManagement_GetUsersCSV_Request_V1()
		{
		}
	}
}
