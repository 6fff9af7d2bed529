/*
 * Request carrying the search text for a user listing; it defaults to an empty string.
 */
using Newtonsoft.Json;

namespace RenraTec.Sync
{
	[JsonObject(MemberSerialization.OptIn)]
	public class ServerSync_UserManagement_GetUsers_Request_V1
	{
		[JsonProperty]
		public string SearchString { get; set; }
		public ServerSync_UserManagement_GetUsers_Request_V1()
		{
			SearchString = "";
		}
	}
}
