using System;
using SQLite;

namespace BelroVan
{
    /// <summary>
    /// A named folder constant, keyed by a generated ID.
    /// </summary>
    public class FileSyncFolderConstantDB
    {
        /*for one row of FileSyncFolderConstantDB sql lite table*/ 

        [PrimaryKey]
        public string fileSyncFolderConstantID { get; set; }
        public string folderConstantName { get; set; }
        public string folderConstantValue { get; set; }
        
        /*public constructor*/
		//creating default data for FileSyncFolderConstantDB table
        public FileSyncFolderConstantDB()
        {
            // A fresh ID per instance, so two constants with the same name are separate rows.
            fileSyncFolderConstantID = System.Guid.NewGuid().ToString();
            folderConstantName = "";
            folderConstantValue = "";
		
        }
		
    }
}
