/*
 * Defines a SQLite row recording one table download request: the object type requested, the
 * current and target queue sequence numbers as strings starting at "0", and error and completion
 * flags, both false on creation.
 */
using System;
using SQLite;

namespace BelroVan
{
    public class TableDataRequestDB
    {
        [PrimaryKey]
        public string tableDownloadRequestID { get; set; }
        public string objectType { get; set; } //select objects by ObjectType, QueueSeq, and DeleteVersion, IncludeUnmodifieds
        public string queueSeq { get; set; }
        public string targetQueueSeq { get; set; }
        public bool errors { get; set; }
        public bool allDownloaded { get; set; }


        public TableDataRequestDB()
        {
            tableDownloadRequestID = Guid.NewGuid().ToString();
            objectType = "";
            queueSeq = "0";
            targetQueueSeq = "0";
            errors = false;
            allDownloaded = false;

        }

    }

    

}
