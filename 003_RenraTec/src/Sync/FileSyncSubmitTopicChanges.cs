using System;
using System.Collections.Generic;
using System.Net.Http;

using Newtonsoft.Json;

using RenraTec.Models.FileSync;

namespace RenraTec.Sync
{
    /// <summary>
    /// Errors covers the whole call; each entry in Result.results also carries its own Error flag.
    /// </summary>
    public class FileSyncSubmitTopicChangesResult
    {
        public FileSyncSubmitTopicChangesResult_V1 Result;
        public bool Errors;
        public string ErrorMessage = "";
    }

    public class FileSyncSubmitTopicChangesResult_V1
    {
        public bool Success { get; set; }
        public string ErrorMessage { get; set; }
        public List<FileSyncTopicChangeResult_V1> results { get; set; }

        /// <summary>
        /// The JSON names follow the C# names exactly, including the lower-case results, because
        /// this class has no JsonProperty attributes.
        /// </summary>
        public FileSyncSubmitTopicChangesResult_V1()
        {
            this.Success = false;
            this.ErrorMessage = "";
            this.results = new List<FileSyncTopicChangeResult_V1>();
        }
    }


    /// <summary>
    /// Defines a topic change request. If the change already exists on the SqlDatabase then the change will not be re-applied. " +
    /// "If for some reason the change has been submitted but no response was received back then it is possible to resubmit the request and the previous result will just be returned." +
    /// "All the IDs are set by the client device so that changes can be tracked on the CropRecords that submitted them easily";
    /// 
    /// URL: SelfHost/Web
    /// Method: POST
    /// </summary>
    public class FileSyncSubmitTopicChangesRequest_V1
    {
        public List<FileSyncTopicChangeRequest_V1> Requests { get; set; }

        /// <summary>
        /// Requests starts empty, so a batch sent without adding to it submits nothing.
        /// </summary>
        public FileSyncSubmitTopicChangesRequest_V1()
        { 
            this.Requests = new List<FileSyncTopicChangeRequest_V1>();
        }

    }

    /// <summary>
    /// Defines a topic change request. If the change already exists on the SqlDatabase then the change will not be re-applied. " +
    /// "If for some reason the change has been submitted but no response was received back then it is possible to resubmit the request and the previous result will just be returned." +
    /// "All the IDs are set by the client device so that changes can be tracked on the CropRecords that submitted them easily";
    /// 
    /// URL: SelfHost/Web
    /// Method: POST
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class FileSyncTopicChangeRequest_V1
    {
        /// <summary>
        /// The ID is set by the client; resending with the same ID should return the earlier result
        /// rather than apply the change again.
        /// </summary>
        [JsonProperty] public Guid FileSyncTopicChangeID { get; set;} 
        [JsonProperty] public Guid FileSyncTopicID { get; set; } 
        [JsonProperty] public string FileName { get; set; } 
        [JsonProperty] public string FilePath { get; set; } 
        [JsonProperty] public string SHA1Checksum { get; set; } 
        /// <summary>
        /// The dates are 64-bit integers, not DateTime, so both sides must agree on their unit and
        /// epoch.
        /// </summary>
        [JsonProperty] public Int64 DateChanged { get; set; } 
        [JsonProperty] public Int64 DateCreated { get; set; } 
        [JsonProperty] public Int64 FileSize { get; set; }
        [JsonProperty] public bool Delete { get; set; }
        [JsonProperty] public Guid PreviousHistoryID { get; set; }
        [JsonProperty] public Guid OpGroup { get; set; }
        [JsonProperty] public bool IsDirectory { get; set; }
        [JsonProperty] public string OpDiagnostics { get; set; }

        /// <summary>
        /// fileSyncFile has no JsonProperty, so OptIn keeps it off the wire; it stays on the local
        /// object only.
        /// </summary>
        public IFileSyncFile fileSyncFile { get; set; }


        /// <summary>
        /// A new change ID is made for each object, so only the same instance, or a copy of its ID,
        /// counts as a resend.
        /// </summary>
        public FileSyncTopicChangeRequest_V1()
        {
            this.FileSyncTopicChangeID = Guid.NewGuid();
            this.FileSyncTopicID = Guid.Empty;
            this.FileName = "";
            this.FilePath = "";
            this.SHA1Checksum = "";
            this.DateChanged = 0;
            this.DateCreated = 0;
            this.FileSize = 0;
            this.Delete = false;
            this.fileSyncFile = null;
            this.PreviousHistoryID = Guid.Empty;
            this.OpGroup = Guid.Empty;
            this.IsDirectory = false;
            this.OpDiagnostics = "";
        }

    }

    /// <summary>
    /// ChangeNotRequired is not set by the constructor and starts false.
    /// </summary>
    public class FileSyncTopicChangeResult_V1
    {
        public Guid FileSyncTopicChangeID { get; set; }
        public bool Success { get; set; }
        public bool ChangeNotRequired { get; set; }
        public bool Error { get; set; }
        public string ErrorMessage { get; set; }
        public Guid FileSyncTopicHistoryID { get; set; }
        public List<FileSyncTopicHistoryFileEntry_V1> Histories { get; set; }

        public FileSyncTopicChangeResult_V1()
        {
            this.FileSyncTopicChangeID = Guid.Empty;
            this.Success = false;
            this.Error = false;
            this.ErrorMessage = "";
            this.FileSyncTopicHistoryID = Guid.Empty;
            this.Histories = new List<FileSyncTopicHistoryFileEntry_V1>();
        }
    }
}
