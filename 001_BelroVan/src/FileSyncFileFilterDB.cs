/*
 * Stores one file sync filter with its text, type, priority, description and enabled flag, scoped
 * by company, farm and field IDs. A new filter gets a fresh GUID key, starts disabled with
 * priority zero, and has each scope ID set to the Guid.Empty string.
 */
using System;
using SQLite;

namespace BelroVan
{
        public class FileSyncFileFilterDB
    {
        /*this class for creating and storage one row FileSyncFileFilterDB sql lite table*/ 

        [PrimaryKey]
        public string fileSyncFileFilterID { get; set; }
        public string companyID { get; set; }
        public string farmID { get; set; }
        public string fieldID { get; set; }
        public string filter { get; set; }
        public bool enabled { get; set; }
        public string filterType { get; set; }
        
        public long filterpriority { get; set; }
        public string description { get; set; }

        /*public constructor*/ 
		//for creating default data
        public FileSyncFileFilterDB()
        {
            fileSyncFileFilterID = System.Guid.NewGuid().ToString();
            companyID = System.Guid.Empty.ToString();
            farmID = System.Guid.Empty.ToString();
            fieldID = System.Guid.Empty.ToString();
            filter = "";
            enabled = false;
            filterType = "";
            filterpriority = 0;
            description = "";

        }
        

    }
}
