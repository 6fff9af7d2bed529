/*
 * Wrapper pairing the save result with an error flag and message; Result starts null.
 */
using Newtonsoft.Json;

namespace RenraTec.Sync
{
	public class UserManagement_SaveUserData_Result
	{
		public bool Errors = false;
		public string ErrorMessage = "";
		public UserManagement_SaveUserData_Result_V1 Result;
	}
}
