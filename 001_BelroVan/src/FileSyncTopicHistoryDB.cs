/*
 * Describes one row of a per-topic file history table. A row records an operation on a file, the
 * contact who did it, the file's checksum, size and tick timestamps, and the ID of a previous
 * history entry.
 */
using System;
using Xamarin.Forms;

namespace BelroVan
{
    public class FileSyncTopicHistoryDB
    {
        [SQLite.PrimaryKey]
        public string fileSyncTopicHistoryID { get; set; }
        public string fileSyncTopicID { get; set; }        
        public string operation { get; set; }
        public long opTimeStamp { get; set; }
        public string opGroup { get; set; }
        public string contactName { get; set; }
        public string contactID { get; set; }
        public string fileName { get; set; }
        public string filePath { get; set; }
        public string sha1Checksum { get; set; }
        public bool active { get; set; }
        public long dateChangedTicks { get; set; }
        public long dateCreatedTicks { get; set; }
        public string previousFileSyncTopicHistoryID { get; set; }        
        public long fileSize { get; set; }
        public bool newHistory { get; set; }
        public bool isDirectory { get; set; }

        public FileSyncTopicHistoryDB()
        {
            // Only the row's own ID is random. The topic, group, contact and previous-entry
            // references start as Guid.Empty strings, and ticks, size and flags start at zero or
            // false.
            fileSyncTopicHistoryID = Guid.NewGuid().ToString();
            fileSyncTopicID = Guid.Empty.ToString();
            operation = "";
            opTimeStamp = 0;
            opGroup = Guid.Empty.ToString();
            contactName = "";
            contactID = Guid.Empty.ToString();
            fileName = ""; 
            filePath = "";
            sha1Checksum = "";
            active = false;
            dateChangedTicks = 0;
            dateCreatedTicks = 0;
            previousFileSyncTopicHistoryID = Guid.Empty.ToString();
            fileSize = 0;
            newHistory = false;
            isDirectory = false;
        }
    }
}
