/*
 * Stores crop varieties, each linked to a crop through cropID and carrying an obsolete flag, in a
 * local SQLite table. cropVarietySyncFromServer applies one server record: it deletes the row with
 * that ID and, unless the version envelope says Deleted, inserts a row built from the record body.
 */
using System;
using Microsoft.Extensions.Logging;
using SQLite;
using System.Globalization;
using System.Json;

namespace BelroVan
{
    public class CropVarietyDB
    {
        [PrimaryKey]
        public string cropVarietyID { get; set; }
        public string cropID { get; set; }
        public string cropVariety { get; set; }
        public Boolean obsolete { get; set; }

        public string previousDateChanged { get; set; }
        public string dateChanged { get; set; }

        /// <summary>
        /// These defaults apply only to locally made rows; the sync method replaces each of them.
        /// </summary>
        public CropVarietyDB()
        {
            cropVarietyID = System.Guid.NewGuid().ToString();
            cropID = System.Guid.Empty.ToString();
            cropVariety = "";
            obsolete = false;

            previousDateChanged = "0";
            dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
        }

    }
    public static class CropVarietyDB_Sync
    {
        public static void cropVarietySyncFromServer(JsonObject version, JsonObject versionedObject)
        {
            try
            {
                DatabaseWrapper con = Global.navigationState.userDatabase.getCon();

                // The delete runs before the Deleted check, so a deleted record removes the row,
                // and an update replaces it through the Insert below.
                con.Query<CropVarietyDB>("delete from CropVarietyDB where cropVarietyID=?", (String)versionedObject["CropVarietyID"]);
                if ((Boolean)version["Deleted"]) return;

                CropVarietyDB tempCrop = new CropVarietyDB();

                tempCrop.cropVarietyID = (String)versionedObject["CropVarietyID"];
                tempCrop.cropID = (String)versionedObject["CropID"];
                tempCrop.cropVariety = (String)versionedObject["CropVariety"];
                // obsolete is copied from the server as a flag; the row is kept, unlike a deleted
                // record.
                tempCrop.obsolete = (Boolean)(versionedObject["Obsolete"]);

                tempCrop.dateChanged = (String)version["DateChanged"];
                tempCrop.previousDateChanged = (String)version["PreviousDateChanged"];

                con.Insert(tempCrop);
            }
            catch (Exception e)
            {
                // Any lookup, cast or database error is logged and the record is dropped.
                Global.Logger?.LogError(e.ToString());
            }
        }

    }

}
