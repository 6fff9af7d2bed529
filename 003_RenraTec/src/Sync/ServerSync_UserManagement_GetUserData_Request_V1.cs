/*
 * Request naming the user whose data is wanted; UserName defaults to an empty string, not null.
 */
using Newtonsoft.Json;

namespace RenraTec.Sync
{
	[JsonObject(MemberSerialization.OptIn)]
	public class ServerSync_UserManagement_GetUserData_Request_V1
	{
		[JsonProperty]
		public string UserName { get; set; }
		public ServerSync_UserManagement_GetUserData_Request_V1()
		{
			UserName = "";
		}
	}
}
