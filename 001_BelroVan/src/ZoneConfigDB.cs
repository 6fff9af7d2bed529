/*
 * Defines the local SQLite row for a zone configuration, holding name, description and
 * abbreviation, and applies server sync records to it. zoneConfigSyncFromServer clears any stored
 * row with the incoming ZoneConfigID. If Deleted is set it stops; otherwise it inserts a row built
 * from the server's fields and the Version's stamps. Locally created rows start with a new GUID,
 * empty text, not obsolete, previous stamp "0" and the current UTC ticks.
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

    public class ZoneConfigDB
    {
        [PrimaryKey]
        public string zoneConfigID { get; set; }
        public string zoneConfigName { get; set; }
        public string description { get; set; }
        public string abbrev { get; set; }
    
        public bool obsolete { get; set; }
        public string previousDateChanged { get; set; }
        public string dateChanged { get; set; }

        public ZoneConfigDB()
        {
            zoneConfigID = System.Guid.NewGuid().ToString();
            zoneConfigName = "";
            description = "";
            abbrev = "";

            obsolete = false;
            previousDateChanged = "0";
            // Invariant culture keeps the tick text independent of device settings.
            dateChanged = System.DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
        }
    }

    public static class ZoneConfigDB_Sync
    {
        /// <summary>
        /// The server's copy fully replaces the local row; no field of the old row survives. Errors
        /// are logged and swallowed.
        /// </summary>
        public static void zoneConfigSyncFromServer(System.Json.JsonObject version, System.Json.JsonObject versionedObject)
        {
            try
            {
                DatabaseWrapper dbWrapper = Global.navigationState.userDatabase.getCon();
                string noQ = (string)versionedObject["ZoneConfigID"];
                dbWrapper.Query<ZoneConfigDB>("delete from ZoneConfigDB where zoneConfigID=?", noQ);

                // A deletion record ends here, after the old row has been removed.
                if ((bool)version["Deleted"]) return;
                ZoneConfigDB zcdb = new ZoneConfigDB();

                zcdb.zoneConfigID = (string)versionedObject["ZoneConfigID"];
                zcdb.abbrev = (string)versionedObject["Abbrev"];
                zcdb.description = (string)versionedObject["Description"];
                zcdb.obsolete = (bool)versionedObject["Obsolete"];
                zcdb.zoneConfigName = (string)versionedObject["ZoneConfigName"];
                // PreviousDateChanged and DateChanged come from the server's Version object, not
                // from the VersionedObject.
                zcdb.previousDateChanged = (string)version["PreviousDateChanged"];
                zcdb.dateChanged = (string)version["DateChanged"];
                dbWrapper.Insert(zcdb, zcdb.GetType());
            }
            catch (Exception e)
            {
                Global.Logger?.LogError(e.ToString());
            }
        }

    }
}
