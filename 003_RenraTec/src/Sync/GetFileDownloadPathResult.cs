/*
 * Holds a download path lookup's outcome: error and availability flags, the path, and an error
 * message.
 */
using Newtonsoft.Json;
using NLog;

namespace RenraTec.Sync {
    public class GetFileDownloadPathResult
    {
        public bool Errors;
        public bool FileAvailable;
        public string FileDownloadPath = "";
        public string ErrorMessage = "";
    }
}
