/*
 * Links herbicides to zone configurations through rows holding a herbicide ID, a zone config ID
 * and an obsolete flag, kept in a local SQLite table. The sync class is not static but exposes
 * only a static method. That method replaces the row matching the incoming ID, or just deletes it
 * when the version header says Deleted.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Globalization;
using System.Json;

namespace BelroVan
{
    public class HerbicideZoneConfigDB 
    {
        [SQLite.PrimaryKey]
        public string herbicideZoneConfigID { get; set; }
        public string herbicideID { get; set; }
        public string zoneConfigID { get; set; }
        public bool obsolete { get; set; }        
        public string previousDateChanged { get; set; }
        public string dateChanged { get; set; }

        public HerbicideZoneConfigDB()
        {
            herbicideZoneConfigID = Guid.NewGuid().ToString();
            herbicideID = Guid.Empty.ToString();
            zoneConfigID = Guid.Empty.ToString();
            obsolete = false;            
            previousDateChanged = "0";
            dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
        }

    }

    public class HerbicideZoneConfigDB_Sync
    { 
        ////////////////////////////////////
        //  From Sync Server
        ////////////////////////////////////
        public static void herbicideZoneConfigSyncFromServer(JsonObject version, JsonObject versionedObject)
        {
            try
            {
                DatabaseWrapper db = Global.navigationState.userDatabase.getCon();
                // The ID is read once for the delete; the insert below reads the same key from the
                // body again.
                string herbicidezoneconfigID = (string)versionedObject["HerbicideZoneConfigID"];

                db.Query<HerbicideZoneConfigDB>("delete from HerbicideZoneConfigDB where herbicideZoneConfigID=?", herbicidezoneconfigID);

                if ((bool)version["Deleted"])
                    return;

                HerbicideZoneConfigDB herbicideZoneConfig = new HerbicideZoneConfigDB();
                herbicideZoneConfig.herbicideZoneConfigID = (string)versionedObject["HerbicideZoneConfigID"];
                herbicideZoneConfig.herbicideID = (string)versionedObject["HerbicideID"];
                herbicideZoneConfig.zoneConfigID = (string)versionedObject["ZoneConfigID"];
                herbicideZoneConfig.obsolete = (bool)versionedObject["Obsolete"];
                // Both change timestamps come from the version header, not the body, so the row
                // carries the server's version values.
                herbicideZoneConfig.dateChanged = (string)version["DateChanged"];
                herbicideZoneConfig.previousDateChanged = (string)version["PreviousDateChanged"];
                db.Insert(herbicideZoneConfig);
            }
            catch(Exception ex)
            {
                // Failures are logged and swallowed, so the exception does not reach the caller.
                Global.Logger?.LogError(ex.ToString());
            }
        }
    }
}
