/*
 * Holds one synced file or directory record: its checksum, size, times, path parts and sync flags,
 * plus links to a topic, a topic history and a folder move. The constructor gives each record a
 * new GUID key, zero for every size and tick field, and empty strings for all path text.
 */
using System;
using SQLite;

namespace BelroVan
{
    public class FileSyncFileDB
    {
        /*this class for storage data one row to FileSyncFileDB sql lite table*/ 

        [PrimaryKey]
        public string fileSyncFileID { get; set; }
        public bool deleted { get; set; }
        public bool obsolete { get; set; }
        public bool downloaded { get; set; }
        public long fileDateChangedTicks { get; set; }
        public long fileDateCreatedTicks { get; set; }
        /// <summary>
        /// The local changed-ticks value is a separate column from fileDateChangedTicks, and a new
        /// record sets both to zero.
        /// </summary>
        public long fileDateChangedTicksLocal { get; set; }
        public bool isDirectory { get; set; }
        public bool lockDirectory { get; set; }
        public string sha1Checksum { get; set; }
        public long fileSize { get; set; }
        public string folder { get; set; }
        public string parentFolder { get; set; }
        public string relativePath { get; set; }
        public string filePath { get; set; }
        public string fileName { get; set; }
        public bool changed { get; set; }
        public bool conflicted { get; set; }
        public string fileSyncTopicHistoryID { get; set; }
        public string fileSyncTopicID { get; set; }
        public string folderMoveID { get; set; }
        public bool syncEnabled { get; set; }
        public bool replacing { get; set; }
        public string opDiagnostics { get; set; }    
        public bool archived { get; set; }
        public bool autoDownload { get; set; }
        public bool manualDownload { get; set; }
        
       
        /*public constructor*/ 
		//for creating of default data
        public FileSyncFileDB()
        {
            fileSyncFileID = System.Guid.NewGuid().ToString();
            deleted = false;
            obsolete = false;
            downloaded = false;
            fileDateChangedTicks = 0;
            fileDateCreatedTicks = 0;
            fileDateChangedTicksLocal = 0;
            isDirectory = false;
            lockDirectory = false;
            sha1Checksum = "";
            fileSize = 0;
            folder = "";
            parentFolder = "";
            relativePath = "";
            filePath = "";
            fileName = "";
            changed = false;
            conflicted = false;
            // Links start as the Guid.Empty string rather than null, so a new record holds
            // GUID-shaped text in each link.
            fileSyncTopicHistoryID = System.Guid.Empty.ToString();
            fileSyncTopicID = System.Guid.Empty.ToString();
            folderMoveID = System.Guid.Empty.ToString();
            syncEnabled = false;
            replacing = false;
            opDiagnostics = "";
            archived = false;
            // autoDownload is the only flag that defaults to true. manualDownload and every other
            // boolean start false.
            autoDownload = true;
            manualDownload = false;
            
        }
		
	}


}
