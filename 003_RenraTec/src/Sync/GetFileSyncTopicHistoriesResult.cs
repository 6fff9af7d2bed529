/*
 * Holds the request for a topic's history, with a topic Guid and an OpTimeStamp, and nested result
 * types for it. The inner _V1 payload carries a FileSyncTopicHistoryFile_V1 and its own error
 * text.
 */
using System;
using Newtonsoft.Json;

namespace RenraTec.Sync
{
    public class GetFileSyncTopicHistoriesRequest_V1
    {
        public Guid FileSyncTopicID { get; set; }
        public long OpTimeStamp { get; set; }

        public GetFileSyncTopicHistoriesRequest_V1()
        {
            FileSyncTopicID = Guid.Empty;
            // Zero is the default timestamp here, unlike the -1 used in the changed-date pairs.
            OpTimeStamp = 0;
        }
    }

    /// <summary>
    /// Boilerplate class for PCL-BSD Synchronous Methods
    /// </summary>
    public class GetFileSyncTopicHistoriesResult
    {
        public GetFileSyncTopicHistoriesResult_V1 Result;
        public bool Errors;
        public string ErrorMessage = "";
    }

    /// <summary>
    /// Boilerplate class for PCL-BSD Synchronous Methods
    /// </summary>
    public class GetFileSyncTopicHistoriesResult_V1
    {
        public FileSyncTopicHistoryFile_V1 HistoryFile { get; set; }
        public string ErrorMessage { get; set; }

        public GetFileSyncTopicHistoriesResult_V1()
        {
            // HistoryFile starts null, so it must be checked before use.
            HistoryFile = null;
            ErrorMessage = "";
        }
    }
}
