/*
 * Holds one row of the file sync archive history table, keyed by fileSyncArchiveHistoryID. There
 * is no constructor, so no key is generated: strings start null, booleans false and opTimeStamp
 * zero until a caller sets them.
 */
using SQLite;

namespace BelroVan
{
    public class FileSyncArchiveHistoryDB
    {
        /*this class for prepare one row of FileSyncArchiveHistoryDB sql lite table*/ 

        [PrimaryKey]
        public string fileSyncArchiveHistoryID { get; set; }
        public string fileSyncTopicID { get; set; }
        public bool archived { get; set; }
        public bool autoDownload { get; set; }
        public long opTimeStamp { get; set; }
        public string opGroup { get; set; }
        public string contactName { get; set; }
        public string contactID { get; set; }
        public string filePath { get; set; }
        public bool active { get; set; }
        public string previousFileSyncArchiveHistoryID { get; set; }
        public bool newHistory { get; set; }
        
   
    }
}
