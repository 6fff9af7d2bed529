/*
 * Applies one server sync item to the local OverallRatingDB table. It deletes the row with the
 * item's ID, stops there when Version marks the item deleted, and otherwise inserts a new row.
 * That row is built from VersionedObject fields and the Version change stamps, and any exception
 * is logged rather than thrown.
 */
using System;
using System.Json;

namespace BelroVan
{
    public static class OverallRatingDB_Sync
    {
        public static void overallRatingSyncFromServer(JsonObject version, JsonObject versionedObject)
        {

            try
            {
                var dbcon = Global.navigationState.userDatabase.getCon();

                // Deleting before the Deleted check lets one path handle both removals and
                // updates, and keeps the Insert below from clashing with the old row's key.
                dbcon.Query<OverallRatingDB>("delete from OverallRatingDB where overallRatingID=?", (string)versionedObject["OverallRatingID"]);

                if ((bool)version["Deleted"] == true)
                    return;

                var overallRatingDB = new OverallRatingDB();

                overallRatingDB.overallRatingID = (string)versionedObject["OverallRatingID"];
                overallRatingDB.rating = (string)versionedObject["Rating"];
                overallRatingDB.sortOrder = (long)versionedObject["SortOrder"];
                overallRatingDB.obsolete = (bool)versionedObject["Obsolete"];

                overallRatingDB.previousDateChanged = (string)version["PreviousDateChanged"];
                overallRatingDB.dateChanged = (string)version["DateChanged"];

                // Passing GetType() makes SQLite-net map the insert by the object's runtime type,
                // which is the OverallRatingDB table.
                dbcon.Insert(overallRatingDB, overallRatingDB.GetType());

            }
            catch (Exception ex)
            {
                Global.Logger?.LogError(ex.ToString());
            }
        }
    }
}
