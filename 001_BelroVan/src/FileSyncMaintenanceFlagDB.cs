using SQLite;

namespace BelroVan
{
    /// <summary>
    /// The flag text itself is the primary key, so each flag can occur only once.
    /// </summary>
    public class FileSyncMaintenanceFlagDB
    {
        /*this class for creating defayult and for storage FileSyncMaintenanceFlagDB sql lite table*/ 

        [PrimaryKey]
        public string fileSyncMaintenanceFlag { get; set; }    
        
        /*public constructor*/ 
        public FileSyncMaintenanceFlagDB()
        {
            // The key starts empty and must be set before insert.
            fileSyncMaintenanceFlag = "";

        }
		
    }
}
