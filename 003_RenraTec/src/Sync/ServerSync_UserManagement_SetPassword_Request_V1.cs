/*
 * Request to set a user's password, naming the user and carrying a PasswordHash string; both
 * default to empty.
 */
using Newtonsoft.Json;

namespace RenraTec.Sync
{
	[JsonObject(MemberSerialization.OptIn)]
	public class ServerSync_UserManagement_SetPassword_Request_V1
	{
		[JsonProperty]
		public string UserName { get; set; }
		[JsonProperty]
		public string PasswordHash { get; set; }
		public ServerSync_UserManagement_SetPassword_Request_V1()
		{
			UserName = "";
			PasswordHash = "";
		}
	}
}
