using System;
using SQLite;

namespace BelroVan
{
    /// <summary>
    /// One sync rule; its type and details start empty and it starts unlocked.
    /// </summary>
    public class FileSyncRuleDB
    {
        /*this class for storage information in FileSyncRuleDB sql lite table*/ 

        [PrimaryKey]
        public string fileSyncRuleID { get; set; }
        public string fileSyncRuleType { get; set; }
        public string fileSyncRuleDetails { get; set; }
        public bool locked { get; set; }

        /*public constructor*/ 
		//creating default data for FileSyncRuleDB table
        public FileSyncRuleDB()
        {
            fileSyncRuleID = System.Guid.NewGuid().ToString();
            fileSyncRuleType = "";
            fileSyncRuleDetails = "";
            locked = false;

        }

    }

}
