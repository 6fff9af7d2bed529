/*
 * Keeps herbicide rate units in a local SQLite table synced from the server. Each row holds a unit
 * text, its unitOf and unitPer parts, and a sort position. The sync method removes the row with
 * the incoming ID and re-inserts it unless the version header is flagged Deleted.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Globalization;
using System.Json;

namespace BelroVan
{
    public class HerbicideRateUnitDB
    {
        [SQLite.PrimaryKey]
        public string herbicideRateUnitID { get; set; }
        public string unitOf { get; set; }
        public string unitPer { get; set; }
        public string unit { get; set; }
        public long sortOrder { get; set; }
        public string previousDateChanged { get; set; }
        public string dateChanged { get; set; }

        public HerbicideRateUnitDB()
        {
            herbicideRateUnitID = Guid.NewGuid().ToString();
            unitOf = "";
            unitPer = "";
            unit = "";
            // sortOrder defaults to the current tick count, so units built later start with larger
            // values; a synced row takes the server's SortOrder instead.
            sortOrder = DateTime.UtcNow.Ticks;
            previousDateChanged = "0";
            dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
        }
    }

    public static class HerbicideRateUnitDB_Sync
    {
        ////////////////////////////////////
        //  From Sync Server
        ////////////////////////////////////
        public static void herbicideRateUnitSyncFromServer(JsonObject version, JsonObject versionedObject)
        {
            try
            {
                DatabaseWrapper db = Global.navigationState.userDatabase.getCon();
                // The delete runs before the Deleted check, so a deleted header removes the row
                // and an updated one is replaced.
                db.Query<HerbicideRateUnitDB>("delete from HerbicideRateUnitDB where herbicideRateUnitID=?", (string)versionedObject["HerbicideRateUnitID"]);

                if ((bool)version["Deleted"])
                    return;

                HerbicideRateUnitDB herbicideRateUnit = new HerbicideRateUnitDB();

                herbicideRateUnit.herbicideRateUnitID = (string)versionedObject["HerbicideRateUnitID"];
                herbicideRateUnit.unitOf = (string)versionedObject["UnitOf"];
                herbicideRateUnit.unitPer = (string)versionedObject["UnitPer"];
                herbicideRateUnit.unit = (string)versionedObject["Unit"];
                // SortOrder must be an integer JSON value for the long cast; otherwise the
                // exception is logged and no row is inserted.
                herbicideRateUnit.sortOrder = (long)versionedObject["SortOrder"];
                herbicideRateUnit.previousDateChanged = (string)version["PreviousDateChanged"];
                herbicideRateUnit.dateChanged = (string)version["DateChanged"];

                db.Insert(herbicideRateUnit);
            }
            catch (Exception ex)
            {
                Global.Logger?.LogError(ex.ToString());
            }
        }
    }
}
