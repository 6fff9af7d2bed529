/*
 * Applies server changes to the local FertilizerRateUnitDB table. It follows the same
 * delete-then-insert pattern as the other sync readers. There is no version gating, because every
 * field is read on each call.
 */
using System;
using SQLite;

namespace BelroVan
{
    public static class FertilizerRateUnitDB_Sync
    {
        public static void fertilizerRateUnitSyncFromServer(System.Json.JsonObject version, System.Json.JsonObject versionedObject)
        {
            try
            {
                DatabaseWrapper db = Global.navigationState.userDatabase.getCon();

                // Removing the row by ID first lets the Insert below act as a replace. A record
                // flagged Deleted stops after this step.
                db.Query<FertilizerRateUnitDB>("delete from FertilizerRateUnitDB where fertilizerRateUnitID=?", (String)versionedObject["FertilizerRateUnitID"]);

                if ((bool)version["Deleted"])
                    return;

                FertilizerRateUnitDB fertilizerRateUnitDB = new FertilizerRateUnitDB();
                fertilizerRateUnitDB.fertilizerRateUnitID = (String)versionedObject["FertilizerRateUnitID"];
                fertilizerRateUnitDB.unitOf = (String)versionedObject["UnitOf"];
                fertilizerRateUnitDB.unitPer = (String)versionedObject["UnitPer"];
                fertilizerRateUnitDB.unit = (String)versionedObject["Unit"];
                // SortOrder is taken as a long, so the server's ordering replaces the time-based
                // default from the constructor.
                fertilizerRateUnitDB.sortOrder = (long)versionedObject["SortOrder"];
                fertilizerRateUnitDB.previousDateChanged = (String)version["PreviousDateChanged"];
                fertilizerRateUnitDB.dateChanged = (String)version["DateChanged"];

                db.Insert(fertilizerRateUnitDB);
            }
            catch (Exception ex)
            {
                // Any exception is only logged. A record that fails after the delete leaves no
                // local row for that ID.
                Global.Logger?.LogError(ex.ToString());
            }
        }
    }
}
