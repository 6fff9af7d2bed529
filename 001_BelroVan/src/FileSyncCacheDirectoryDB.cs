using System;
using SQLite;

namespace BelroVan
{
    /// <summary>
    /// One cache directory row.
    /// </summary>
    public class FileSyncCacheDirectoryDB
    {
        /*this class for prepare one row of FileSyncCacheDirectoryDB sql lite table*/ 

        [PrimaryKey]
        public string fileSyncCacheDirectoryID { get; set; }
        public string directoryPath { get; set; }
        public long sortOrder { get; set; }

        /*public constructor*/ 
        public FileSyncCacheDirectoryDB()
        {
            fileSyncCacheDirectoryID = System.Guid.NewGuid().ToString();
            directoryPath = "";
            // Creation ticks as sortOrder keep directories in the order they were added.
            sortOrder = System.DateTime.UtcNow.Ticks;
		
        }
    }
}
