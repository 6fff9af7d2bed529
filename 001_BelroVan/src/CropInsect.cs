/*
 * Keeps insect entries for crops in a local SQLite table and applies server sync records to it.
 * CropInsectDB is the table row. cropInsectSyncFromServer takes one record's version envelope and
 * object body. It deletes the row with that ID and, unless the record is marked deleted, inserts a
 * new row built from the body.
 */
using System;
using Microsoft.Extensions.Logging;
using SQLite;
using System.Globalization;
using System.Json;

namespace BelroVan
{
    public class CropInsectDB
    {
        [PrimaryKey]
        public string cropInsectID { get; set; }
        public string cropID { get; set; }
        public string insectName { get; set; }
        public Boolean obsolete { get; set; }

        public string previousDateChanged { get; set; }
        public string dateChanged { get; set; }

        /// <summary>
        /// These defaults are used only for rows built locally; the sync method overwrites every
        /// one of these fields with server values.
        /// </summary>
        public CropInsectDB()
        {
            cropInsectID = System.Guid.NewGuid().ToString();
            cropID = System.Guid.Empty.ToString();
            insectName = "";
            obsolete = false;

            previousDateChanged = "0";
            dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
        }

    }
    public class CropInsectDB_Sync
    {
        public static void cropInsectSyncFromServer(JsonObject version, JsonObject versionedObject)
        {
            try
            {
                DatabaseWrapper con = Global.navigationState.userDatabase.getCon();

                // The delete runs before Insert so the new version does not clash with the old
                // row's primary key. The type argument only maps returned rows, and a delete
                // returns none.
                con.Query<CropVarietyDB>("delete from CropInsectDB where cropInsectID=?", (String)versionedObject["CropInsectID"]);
                if ((Boolean)version["Deleted"]) return;

                CropInsectDB tempCrop = new CropInsectDB();

                tempCrop.cropInsectID = (String)versionedObject["CropInsectID"];
                tempCrop.cropID = (String)versionedObject["CropID"];
                tempCrop.insectName = (String)versionedObject["InsectName"];
                tempCrop.obsolete = (Boolean)(versionedObject["Obsolete"]);

                tempCrop.dateChanged = (String)version["DateChanged"];
                tempCrop.previousDateChanged = (String)version["PreviousDateChanged"];

                con.Insert(tempCrop);
            }
            catch (Exception e)
            {
                // Any exception from a lookup, cast or database call is logged and swallowed. If
                // it happens after the delete, the old row stays removed and nothing replaces it.
                Global.Logger?.LogError(e.ToString());
            }
        }


    }

}
