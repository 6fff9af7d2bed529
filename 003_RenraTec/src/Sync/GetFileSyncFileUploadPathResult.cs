/*
 * Holds the exchange for obtaining an upload path for a sync file. The request sends a file ID and
 * size under OptIn JSON. The reply returns Success, an AlreadyExists flag, the upload path and a
 * Guid instance ID. GetFileSyncFileUploadPathResult puts these, with Errors and ErrorMessage, into
 * public fields.
 */
using System;
using Newtonsoft.Json;

namespace RenraTec.Sync
{
    [JsonObject(MemberSerialization.OptIn)]
    public class FileSyncFileUploadRequestResult_V1
    {
        private bool _Success;

        [JsonProperty]
        public bool Success
        {
            get { return _Success; }
            set { _Success = value; }
        }

        /// <summary>
        /// Kept separate from Success, so one reply can succeed and still set AlreadyExists;
        /// callers must read both flags.
        /// </summary>
        private bool _AlreadyExists;

        [JsonProperty]
        public bool AlreadyExists
        {
            get { return _AlreadyExists; }
            set { _AlreadyExists = value; }
        }


        private string _FileUploadPath = "";

        [JsonProperty]
        public string FileUploadPath
        {
            get { return _FileUploadPath; }
            set { _FileUploadPath = value; }
        }

        /// <summary>
        /// Guid.Empty until the reply supplies an instance ID, so an empty value means none was
        /// given.
        /// </summary>
        private Guid _FileSyncFileInstanceID = Guid.Empty;

        [JsonProperty]
        public Guid FileSyncFileInstanceID
        {
            get { return _FileSyncFileInstanceID; }
            set { _FileSyncFileInstanceID = value; }
        }
    }


    [JsonObject(MemberSerialization.OptIn)]
    public class FileSyncFileUploadRequest_V1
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
    public class GetFileSyncFileUploadPathResult
    {
        public bool Errors;
        public bool AlreadyExists;
        public string FileSyncFileUploadPath = "";
        public string ErrorMessage = "";
        public Guid FileSyncFileInstanceID = Guid.Empty;
    }

}
