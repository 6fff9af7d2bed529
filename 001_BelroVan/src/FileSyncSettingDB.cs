/*
 * Keeps the file sync settings in one row keyed by a GUID. A new row starts disabled, not
 * activated and without auto sync. It allows four parallel uploads and four parallel downloads,
 * and uses an autoSyncInterval of 60, the "Standard" default filter type and empty topicTypesJson
 * text.
 */
using System;
using SQLite;

namespace BelroVan
{
    public class FileSyncSettingDB
    {
        /*this class for creating and storage one row data in FileSyncSettingDB sql lite table */
        [PrimaryKey]
        public string fileSyncSettingID { get; set; }
        public bool enabled { get; set; }
        public bool minimizeCaching { get; set; }
        public long maxStorage { get; set; }
        public bool autoSync { get; set; }
        public long autoSyncInterval { get; set; }
        public bool activated { get; set; }
        public long numberOfParallelUploads { get; set; }
        public long numberOfParallelDownloads { get; set; }
        public string defaultFilterType { get; set; }
        public bool defaultFiltersCreated { get; set; }  
        public string topicTypesJson { get; set; }

        /*public constructor*/ 
        //define data for FileSyncSettingDB table
        public FileSyncSettingDB()
        {
            fileSyncSettingID = System.Guid.NewGuid().ToString();
            enabled = false;
            minimizeCaching = false;
            maxStorage = 0;
            autoSync = false;
            autoSyncInterval = 60;
            activated = false;
            numberOfParallelUploads = 4;
            numberOfParallelDownloads = 4;
            defaultFilterType = "Standard";
            defaultFiltersCreated = false;
            topicTypesJson = "";
        }
		
    }
}
