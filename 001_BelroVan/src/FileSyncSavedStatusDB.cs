/*
 * Saves the file sync progress timestamps and a request to delete files from an old sync
 * directory. A new row gets a GUID key, and its three timestamps start at -1 rather than zero. The
 * old-directory name starts empty and its delete flag false.
 */
using System;
using SQLite;
namespace BelroVan
{
    public class FileSyncSavedStatusDB
    {
        /*this class for creatings and saving information to FileSyncSavedStatusDB sql lite table*/ 
        [PrimaryKey]
        public string fileSyncSavedStatusID { get; set; }
        public long lastClientDeviceChangedTimeStamp { get; set; }
        public long lastSyncCompletedTimeStamp { get; set; }
        public long lastSyncStartedTimeStamp { get; set; }
        public string oldFileSyncDirectoryName { get; set; }
        public bool deleteFilesFromOldFileSyncDirectory { get; set; }

        /*public constructor*/ 
        public FileSyncSavedStatusDB()
        {
            fileSyncSavedStatusID = System.Guid.NewGuid().ToString();
            lastClientDeviceChangedTimeStamp = -1;
            lastSyncCompletedTimeStamp = -1;
            lastSyncStartedTimeStamp = -1;
            oldFileSyncDirectoryName = "";
            deleteFilesFromOldFileSyncDirectory = false;
        }

        
    }
}
