/*
 * Stores crop growth stages, each with a display sortOrder, in a local SQLite table.
 * CropStageSyncFromServer applies one server record: it deletes the row with that ID and, if the
 * record is not flagged deleted, inserts a new row filled from the record.
 */
using System;
using Microsoft.Extensions.Logging;
using SQLite;
using System.Globalization;
using System.Json;

namespace BelroVan
{
    public class CropStageDB
    {
        [PrimaryKey]
        public string cropStageID { get; set; }
        public string stage { get; set; }
        /// <summary>
        /// sortOrder gives the order of stages. The sync method reads it from a JSON number.
        /// </summary>
        public long sortOrder { get; set; }

        public Boolean obsolete { get; set; }

        public string previousDateChanged { get; set; }
        public string dateChanged { get; set; }

        public CropStageDB()
        {
            cropStageID = System.Guid.NewGuid().ToString();
            stage = "";
            sortOrder = 0;
            obsolete = false;

            previousDateChanged = "0";
            dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
        }

    }
    public static class CropStageDB_Sync
    {
        public static void CropStageSyncFromServer(JsonObject version, JsonObject versionedObject)
        {
            try
            {
                DatabaseWrapper con = Global.navigationState.userDatabase.getCon();

                // The old row is deleted first so that Insert can reuse the same primary key.
                con.Query<CropStageDB>("delete from CropStageDB where cropStageID=?", (String)versionedObject["CropStageID"]);
                if ((Boolean)version["Deleted"]) return;

                CropStageDB tempCrop = new CropStageDB();

                tempCrop.cropStageID = (String)versionedObject["CropStageID"];
                tempCrop.stage = (String)versionedObject["Stage"];
                tempCrop.sortOrder = (long)(versionedObject["SortOrder"]);
                tempCrop.obsolete = (Boolean)(versionedObject["Obsolete"]);

                tempCrop.previousDateChanged = (String)version["PreviousDateChanged"];
                // Both change stamps are taken from the server's version envelope, replacing the
                // local defaults.
                tempCrop.dateChanged = (String)version["DateChanged"];

                con.Insert(tempCrop);
            }
            catch (Exception e)
            {
                // Errors are only logged. A failure after the delete leaves the stage missing
                // until a later record restores it.
                Global.Logger?.LogError(e.ToString());
            }
        }

    }

}
