/*
 * Result of a password change; Success stays false unless it is set to true.
 */
using Newtonsoft.Json;

namespace RenraTec.Sync
{
	[JsonObject(MemberSerialization.OptIn)]
	public class ServerSync_UserManagement_SetPassword_Result_V1
	{
		[JsonProperty]
		public bool Success { get; set; }
		public ServerSync_UserManagement_SetPassword_Result_V1()
		{
			Success = false;
		}
	}
}
