/*
 * Result of saving user data; Success is false unless it is set to true.
 */
using Newtonsoft.Json;

namespace RenraTec.Sync
{
	[JsonObject(MemberSerialization.OptIn)]
	public class UserManagement_SaveUserData_Result_V1
	{
		[JsonProperty]
		public bool Success { get; set; }

		public UserManagement_SaveUserData_Result_V1()
		{
			Success = false;
		}
	}
}
