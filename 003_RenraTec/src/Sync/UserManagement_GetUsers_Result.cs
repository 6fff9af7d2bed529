/*
 * Wrapper pairing a user search result with an error flag and message; Result starts null.
 */
using Newtonsoft.Json;

namespace RenraTec.Sync
{
	// UserManagement_GetUsers_Result
	public class UserManagement_GetUsers_Result
	{
		public bool Errors = false;
		public string ErrorMessage = "";
		public ServerSync_UserManagement_GetUsers_Result_V1 Result;
	}
}
