using System;
using System.Collections.Generic;
using System.Net.Http;

using Newtonsoft.Json;

using NLog;
using RenraTec.Models.FileSync;

namespace RenraTec.Sync
{
    /// <summary>
    /// Submits a request to archive a file
    /// 
    /// URL: SelfHost/Web
    /// Method: POST
    /// </summary>
    public class FileSyncSubmitTopicArchiveChangesResult
    {
        /// <summary>
        /// Errors covers the whole call; each item in Result.results also has its own Error flag.
        /// </summary>
        public FileSyncSubmitTopicArchiveChangesResult_V1 Result;
        public bool Errors;
        public string ErrorMessage = "";
    }

    /// <summary>
    /// Submits a request to archive a file
    /// 
    /// URL: SelfHost/Web
    /// Method: POST
    /// </summary>
    public class FileSyncSubmitTopicArchiveChangesResult_V1
    {
        public bool Success { get; set; }
        public string ErrorMessage { get; set; }
        public List<FileSyncTopicArchiveChangeResult_V1> results { get; set; }

        /// <summary>
        /// The JSON names follow the C# names exactly here, including the lower-case results,
        /// because this class has no JsonProperty attributes.
        /// </summary>
        public FileSyncSubmitTopicArchiveChangesResult_V1()
        {
            this.Success = false;
            this.ErrorMessage = "";
            // The results list starts empty; on success it should contain one entry per submitted
            // request, matched by FileSyncTopicArchiveChangeID.
            this.results = new List<FileSyncTopicArchiveChangeResult_V1>();
        }
    }

    /// <summary>
    /// Submits a request to archive a file
    /// 
    /// URL: SelfHost/Web
    /// Method: POST
    /// </summary>
    public class FileSyncSubmitTopicArchiveChangesRequest_V1
    {
        public List<FileSyncTopicArchiveChangeRequest_V1> Requests { get; set; }

        public FileSyncSubmitTopicArchiveChangesRequest_V1()
        { 
            // Requests starts empty, so a batch sent without adding to it submits nothing.
            this.Requests = new List<FileSyncTopicArchiveChangeRequest_V1>();
        }

    }

    /// <summary>
    /// Submits a request to archive a file
    /// 
    /// URL: SelfHost/Web
    /// Method: POST
    /// </summary>
    public class FileSyncTopicArchiveChangeResult_V1
    {
        /// <summary>
        /// The ID matches the one set by the client in the request, so a client can pair each
        /// result with what it sent.
        /// </summary>
        public Guid FileSyncTopicArchiveChangeID { get; set;}
        public bool Success { get; set; }
        /// <summary>
        /// ChangeNotRequired is the flag for a change the server already has; it is left at the
        /// default false by the constructor.
        /// </summary>
        public bool ChangeNotRequired { get; set; }
        public bool Error { get; set; }
        public string ErrorMessage { get; set; }
        public Guid FileSyncArchiveHistoryID { get; set; }
        public Guid FileSyncTopicID { get; set; }
        public List<FileSyncArchiveHistoryEntry_V1> Histories { get; set; }

        public FileSyncTopicArchiveChangeResult_V1()
        {
            // FileSyncTopicID is not set by the constructor, so it starts as the default
            // Guid.Empty.
            this.FileSyncTopicArchiveChangeID = Guid.Empty;
            this.Success = false;
            this.Error = false;
            this.ErrorMessage = "";
            this.FileSyncArchiveHistoryID = Guid.Empty;
            this.Histories = new List<FileSyncArchiveHistoryEntry_V1>();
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
    public class FileSyncTopicArchiveChangeRequest_V1
    {
        /// <summary>
        /// A new ID is made for each request, so a retry must reuse the old object or its ID to be
        /// treated as the same change.
        /// </summary>
        [JsonProperty] public Guid FileSyncTopicArchiveChangeID { get; set; } = Guid.NewGuid();
        [JsonProperty] public Guid FileSyncTopicID { get; set; } = Guid.Empty;
        [JsonProperty] public string FilePath { get; set; } = "";
        /// <summary>
        /// PreviousHistoryID tells the server which history entry this change follows; Guid.Empty
        /// means none is given.
        /// </summary>
        [JsonProperty] public Guid PreviousHistoryID { get; set; } = Guid.Empty;
        [JsonProperty] public bool Archived { get; set; }
        [JsonProperty] public bool AutoDownload { get; set; }
        /// <summary>
        /// OpGroup lets several changes share one group ID; Guid.Empty means no group.
        /// </summary>
        [JsonProperty] public Guid OpGroup { get; set; } = Guid.Empty;
    }
}
