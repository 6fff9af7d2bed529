/*
 * Defines the local SQLite row that pairs a weedID with a zoneConfigID, and applies server sync
 * records to it. weedZoneConfigSyncFromServer deletes any stored row for the incoming
 * WeedZoneConfigID. It then returns if the Version says Deleted, and otherwise inserts a new row
 * carrying the server's IDs, obsolete flag and change stamps. Both link IDs default to the empty
 * GUID for rows created locally.
 */
namespace BelroVan
{
    using System;
    using System.Linq;
    using System.Globalization;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using System.Json;
    using SQLite;

    public class WeedZoneConfigDB
    {
        [PrimaryKey]
        public string weedZoneConfigID { get; set; }
        public string weedID { get; set; }
        public string zoneConfigID { get; set; }
        public bool obsolete { get; set; }
        public string previousDateChanged { get; set; }
        public string dateChanged { get; set; }

        public WeedZoneConfigDB()
        {
            weedZoneConfigID = System.Guid.NewGuid().ToString();
            // The empty GUID serves as the placeholder for both links until real IDs are assigned.
            weedID = Guid.Empty.ToString();
            zoneConfigID = Guid.Empty.ToString();
            obsolete = false;
            previousDateChanged = "0";
            dateChanged = System.DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
        }
    }

    public class WeedZoneConfigDB_Sync
    {
        /// <summary>
        /// Exceptions from the lookups, casts or database calls are logged, if a logger is set, and
        /// not rethrown. The delete is not undone when a later step fails.
        /// </summary>
        public static void weedZoneConfigSyncFromServer(System.Json.JsonObject version, System.Json.JsonObject versionedObject)
        {
            try
            {
                DatabaseWrapper dbWrapper = Global.navigationState.userDatabase.getCon();
                // The ID is read once for the delete and again below for the new row; both reads
                // give the same value.
                string noQ = (string)versionedObject["WeedZoneConfigID"];
                dbWrapper.Query<WeedZoneConfigDB>("delete from WeedZoneConfigDB where weedZoneConfigID=?", noQ);
                // For a deletion record, the delete above is the whole effect.
                if ((bool)version["Deleted"]) return;
                WeedZoneConfigDB weedObj = new WeedZoneConfigDB();
                weedObj.weedZoneConfigID = (string)versionedObject["WeedZoneConfigID"];
                weedObj.weedID = (string)versionedObject["WeedID"];
                weedObj.zoneConfigID = (string)versionedObject["ZoneConfigID"];
                weedObj.obsolete = (bool)versionedObject["Obsolete"];
                weedObj.dateChanged = (string)version["DateChanged"];
                weedObj.previousDateChanged = (string)version["PreviousDateChanged"];
                dbWrapper.Insert(weedObj, weedObj.GetType());

            }
            catch (Exception e)
            {
                Global.Logger?.LogError(e.ToString());
            }
        }
    }
}
