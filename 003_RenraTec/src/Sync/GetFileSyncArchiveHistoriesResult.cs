/*
 * Describes archive history entries for a file sync topic and the request and reply used to fetch
 * them. The request names a topic and an OpTimeStamp. The _V1 payload returns a list of entries
 * with its own ErrorMessage, and the outer result adds Errors and another ErrorMessage.
 * Initializers give each new entry empty Guids and strings, Active true and the other flags false.
 */
using System;
using System.Collections.Generic;


namespace RenraTec.Sync
{

    public class FileSyncArchiveHistoryEntry_V1
    {

        public Guid FileSyncArchiveHistoryID { get; set; } = Guid.Empty;
        public string FilePath { get; set; } = "";
        public bool Archived { get; set; } = false;
        public bool AutoDownload { get; set; } = false;

        public bool Active { get; set; } = true;
        /// <summary>
        /// Set from the clock at construction, so each new entry carries the UtcNow tick count of
        /// when it was built unless overwritten.
        /// </summary>
        public long OpDate { get; set; } = DateTime.UtcNow.Ticks;
        public Guid OpGroup { get; set; } = Guid.Empty;
        public string By { get; set; } = "";
        public Guid ContactID { get; set; } = Guid.Empty;
        public Guid PrevID { get; set; } = Guid.Empty;

    }


    public class GetFileSyncArchiveHistoriesRequest_V1
    {
        public Guid FileSyncTopicID { get; set; } = Guid.Empty;
        public long OpTimeStamp { get; set; }
    }
    /// <summary>
    /// Boilerplate class for PCL-BSD Synchronous Methods
    /// </summary>
    public class GetFileSyncArchiveHistoriesResult
    {
        public GetFileSyncArchiveHistoriesResult_V1 Result;
        public bool Errors;
        public string ErrorMessage = "";
    }

    /// <summary>
    /// Boilerplate class for PCL-BSD Synchronous Methods
    /// </summary>
    public class GetFileSyncArchiveHistoriesResult_V1
    {
        public List<FileSyncArchiveHistoryEntry_V1> ArchiveHistories { get; set; } = new List<FileSyncArchiveHistoryEntry_V1>();
        public string ErrorMessage { get; set; } = "";
    }


}
