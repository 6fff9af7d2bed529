/*
 * Applies one server sync item to the local PartCategoryDB table. It deletes the row with the
 * item's ID, returns when Version marks the item deleted, and otherwise inserts a row built from
 * VersionedObject fields and the Version change stamps. Any exception is logged and swallowed.
 */
using System;
using System.Json;

namespace BelroVan
{
    public static class PartCategoryDB_Sync
    {
        public static void PartCategorySyncFromServer(JsonObject version, JsonObject versionedObject)
        {

            try
            {
                var dbcon = Global.navigationState.userDatabase.getCon();

                // Deleting by partCategoryID before the Deleted check serves both cases: a deleted
                // item returns right after this, and any other item is reinserted without clashing
                // with the old row.
                dbcon.Query<PartCategoryDB>("delete from PartCategoryDB where partCategoryID=?", (string)versionedObject["PartCategoryID"]);

                if ((bool)version["Deleted"] == true)
                    return;

                var partcategorydb = new PartCategoryDB();

                partcategorydb.partCategoryID = (string)versionedObject["PartCategoryID"];
                partcategorydb.category = (string)versionedObject["Category"];
                partcategorydb.sortOrder = (long)versionedObject["SortOrder"];
                partcategorydb.obsolete = (bool)versionedObject["Obsolete"];

                partcategorydb.previousDateChanged = (string)version["PreviousDateChanged"];
                partcategorydb.dateChanged = (string)version["DateChanged"];

                // Passing GetType() makes SQLite-net map the insert by the runtime type, which is
                // the PartCategoryDB table.
                dbcon.Insert(partcategorydb, partcategorydb.GetType());

            }
            catch (Exception ex)
            {
                Global.Logger?.LogError(ex.ToString());
            }
        }
    }
}
