/*
 * Holds insect severity levels, each with a sort position and an obsolete flag, in a local SQLite
 * table refreshed from the sync server. The sync method removes the row with the incoming ID and
 * re-inserts it from the body unless the version header marks it deleted.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Globalization;
using System.Json;

namespace BelroVan
{
    public class InsectSeverityDB
    {
        [SQLite.PrimaryKey]
        public string insectSeverityID { get; set; }
        public string severity { get; set; }
        public long sortOrder { get; set; }
        public bool obsolete { get; set; }
        public string previousDateChanged { get; set; }
        public string dateChanged { get; set; }

        public InsectSeverityDB()
        {
            insectSeverityID = Guid.NewGuid().ToString();
            severity = "";
            // sortOrder starts at zero here, unlike the rate-unit table, and is replaced by the
            // server's SortOrder on sync.
            sortOrder = 0;
            obsolete = false;
            previousDateChanged = "0";
            dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
        }
    }

    public class InsectSeverityDB_Sync
    {
        ////////////////////////////////////
        //  From Sync Server
        ////////////////////////////////////
        public static void insectSeveritySyncFromServer(JsonObject version, JsonObject versionedObject)
        {
            try
            {
                DatabaseWrapper db = Global.navigationState.userDatabase.getCon();
                db.Query<InsectSeverityDB>("delete from InsectSeverityDB where insectSeverityID=?", (string)versionedObject["InsectSeverityID"]);

                if ((bool)version["Deleted"])
                    return;

                InsectSeverityDB insectSeverityDB = new InsectSeverityDB();

                insectSeverityDB.insectSeverityID = (string)versionedObject["InsectSeverityID"];
                insectSeverityDB.severity = (string)versionedObject["Severity"];
                // Each field is cast directly; a missing key or wrong JSON type throws, the error
                // is logged, and the row removed above is not restored.
                insectSeverityDB.sortOrder = (long)versionedObject["SortOrder"];
                insectSeverityDB.obsolete = (bool)versionedObject["Obsolete"];
                insectSeverityDB.dateChanged = (string)version["DateChanged"];
                insectSeverityDB.previousDateChanged = (string)version["PreviousDateChanged"];

                db.Insert(insectSeverityDB);
            }
            catch (Exception ex)
            {
                Global.Logger?.LogError(ex.ToString());
            }
        }
    }
}
