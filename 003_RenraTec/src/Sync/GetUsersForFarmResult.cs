/*
 * Wraps the farm users result with an error flag and message; Result starts null.
 */
namespace RenraTec.Sync
{
    public class GetUsersForFarmResult
    {
        public bool Errors = false;
        public ServerSync_GetUsersForFarmResult_V1 Result = null;
        public string ErrorMessage = "";
    }
}
