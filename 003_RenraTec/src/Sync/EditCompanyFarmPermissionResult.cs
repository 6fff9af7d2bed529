/*
 * Pairs an error flag and message with a permission-edit result that starts null.
 */
using Newtonsoft.Json;

namespace RenraTec.Sync
{
    public class EditCompanyFarmPermissionResult
    {
        public bool Errors;
        public ServerSync_EditCompanyFarmPermissionResult_V1 Result;
        public string ErrorMessage = "";
    }
}
