/*
 * A flat result listing upload request strings, with Errors and ErrorMessage.
 */
using System.Collections.Generic;

namespace RenraTec.Sync
{
    public class GetFileUploadRequestsResult
    {
        public bool Errors;
        public List<string> UploadRequests = new List<string>();
        public string ErrorMessage = "";
    }

}
