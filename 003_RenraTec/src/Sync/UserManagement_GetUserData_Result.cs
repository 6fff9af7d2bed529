/*
 * Wrapper pairing a user-data result with an error flag and message; Result starts null.
 */
using Newtonsoft.Json;

namespace RenraTec.Sync
{
	// UserManagement_GetUserData_Result
	public class UserManagement_GetUserData_Result
	{
		public bool Errors = false;
		public string ErrorMessage = "";
		public ServerSync_UserManagement_GetUserData_Result_V1 Result;
	}
}
