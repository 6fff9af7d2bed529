/*
 * Wrapper for the users CSV result with an error flag and message; Result starts null.
 */
using Newtonsoft.Json;

namespace RenraTec.Sync
{
	public class UserManagement_GetUsersCSV_Result
	{
		public bool Errors = false;
		public string ErrorMessage = "";
		public ServerSync_UserManagement_GetUsersCSV_Result_V1 Result;
	}
}
