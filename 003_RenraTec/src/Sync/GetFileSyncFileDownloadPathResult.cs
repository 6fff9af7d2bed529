/*
 * Holds the exchange for locating a sync file to download. FileSyncFileDownloadRequest_V1 sends a
 * file ID and size. FileSyncFileDownloadRequestResult_V1 returns Success, a download path and a
 * source-type string. GetFileSyncFileDownloadPathResult is a flat result with Errors, the path and
 * an error message. OptIn restricts Json.NET to the [JsonProperty] properties, so the private
 * backing fields are not written as members of their own.
 */
using Newtonsoft.Json;

namespace RenraTec.Sync
{
    [JsonObject(MemberSerialization.OptIn)]
    public class FileSyncFileDownloadRequestResult_V1
    {
        private bool _Success;

        [JsonProperty]
        public bool Success
        {
            get { return _Success; }
            set { _Success = value; }
        }

        private string _FileDownloadPath = "";

        [JsonProperty]
        public string FileDownloadPath
        {
            get { return _FileDownloadPath; }
            set { _FileDownloadPath = value; }
        }

        /// <summary>
        /// Free text: the code here sets no allowed values, and it starts empty.
        /// </summary>
        private string _FileSourceType = "";

        [JsonProperty]
        public string FileSourceType
        {
            get { return _FileSourceType; }
            set { _FileSourceType = value; }
        }
    }


    [JsonObject(MemberSerialization.OptIn)]
    public class FileSyncFileDownloadRequest_V1
    {

        private string _FileSyncFileID = "";
        [JsonProperty]
        public string FileSyncFileID
        {
            get { return _FileSyncFileID; }
            set { _FileSyncFileID = value; }
        }

        private long _FileSize = 0;
        [JsonProperty]
        public long FileSize
        {
            get { return _FileSize; }
            set { _FileSize = value; }
        }

    }

    /// <summary>
    /// Boilerplate class for PCL-BSD Synchronous Methods
    /// </summary>
    public class GetFileSyncFileDownloadPathResult
    {
        public bool Errors;
        public string FileSyncFileDownloadPath = "";
        public string ErrorMessage = "";
    }
}
