/*
 * Defines the local SQLite row for a weed severity level and applies server sync records to it.
 * weedSeveritySyncFromServer takes the Version and VersionedObject JSON pair and deletes any
 * stored row with the same ID. Unless the version is marked Deleted, it then inserts a fresh row
 * with the server's fields and change stamps. The constructor's defaults (new GUID, empty text,
 * zero sort order, not obsolete, previous stamp "0", current UTC ticks) matter only for rows made
 * locally, since a sync sets every field.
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

    public class WeedSeverityDB
    {
        [PrimaryKey]
        public string weedSeverityID { get; set; }
        public string severity { get; set; }
        /// <summary>
        /// Ordering value. The sync reads it with a (long) cast, so the JSON value must be numeric.
        /// </summary>
        public Int64 sortOrder { get; set; }
        public bool obsolete { get; set; }
        public string previousDateChanged { get; set; }
        public string dateChanged { get; set; }

        public WeedSeverityDB()
        {
            weedSeverityID = System.Guid.NewGuid().ToString();
            severity = "";
            sortOrder = 0;
            obsolete = false;
            previousDateChanged = "0";
            dateChanged = System.DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
        }
    }

    public class WeedSeverityDB_Sync
    {
        /// <summary>
        /// Any exception from the reads, casts or database calls is logged and swallowed. Because
        /// the delete runs first, a failure while reading the later fields leaves no row for this
        /// ID.
        /// </summary>
        public static void weedSeveritySyncFromServer(System.Json.JsonObject version, System.Json.JsonObject versionedObject)
        {
            try
            {
                DatabaseWrapper dbWrapper = Global.navigationState.userDatabase.getCon();
                dbWrapper.Query<CropVarietyDB>("delete from WeedSeverityDB where weedSeverityID=?", (string)versionedObject["WeedSeverityID"]);
                // A deletion record stops here, leaving the row removed.
                if ((bool)version["Deleted"]) return;
                WeedSeverityDB weedObj = new WeedSeverityDB();
                weedObj.weedSeverityID = (string)versionedObject["WeedSeverityID"];
                weedObj.severity = (string)versionedObject["Severity"];
                weedObj.sortOrder = (long)versionedObject["SortOrder"];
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
