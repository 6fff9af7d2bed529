/*
 * Defines the local SQLite row for a crop and the routine that replaces it from a server sync
 * message. The routine reads the envelope's ObjectVersion to decide which fields are present, so
 * older and newer message layouts fill the same row. Fields that a layout lacks keep the
 * constructor's empty defaults. A Deleted envelope only removes the local row.
 */
using System;
using System.Globalization;
using System.Json;
using SQLite;

namespace BelroVan
{
    public class CropDB
    {
        [PrimaryKey]
        public string cropID { get; set; }
        public string cropName { get; set; }
        public string plantGroup { get; set; }
        public string cropGroup { get; set; }
        public bool obsolete { get; set; }
        public string previousDateChanged { get; set; }
        public string dateChanged { get; set; }
        public string country { get; set; }
        public string plantStands { get; set; }

        /// <summary>
        /// country and plantStands default to empty so a row built from an older message layout
        /// still has non-null values.
        /// </summary>
        public CropDB()
        {
            cropID = Guid.NewGuid().ToString();
            cropName = "";
            plantGroup = "";
            cropGroup = "";
            obsolete = false;

            previousDateChanged = "0";
            dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
            country = "";
            plantStands = "";
        }
    }

    public static class CropDB_Sync
    {
        public static void cropSyncFromServer(JsonObject version, JsonObject versionedObject)
        {
            // Failures are logged and swallowed. A failure after the delete leaves the crop absent
            // locally.
            try
            {
                DatabaseWrapper db = Global.navigationState.userDatabase.getCon();

                // The old row is removed by key first, so an update becomes a delete plus an
                // insert.
                String objectID = (String)versionedObject["CropID"];

                //delete everything we might already have in the local database
                db.Query<CropDB>("delete from CropDB where cropID=?", objectID);

                //if it's a delete, drop everything
                if ((Boolean)version["Deleted"] == true)
                {
                    return;
                }
                // ObjectVersion is read only after the delete check, so a delete message needs no
                // ObjectVersion.
                var versionNumber = (int)version["ObjectVersion"];
                
                //Create a new CropDB object based on the JSON
                CropDB item = new CropDB
                {
                    cropID = (String)versionedObject["CropID"],
                    cropName = (String)versionedObject["CropName"],
                    plantGroup = (String)versionedObject["PlantGroup"],
                    cropGroup = (String)versionedObject["CropGroup"],
                    obsolete = (Boolean)versionedObject["Obsolete"],
                    previousDateChanged = (String)version["PreviousDateChanged"],
                    dateChanged = (String)version["DateChanged"],
                };

                // Worked cases: ObjectVersion 1 leaves country and plantStands empty, 2 fills
                // Country, and 3 or higher fills both Country and PlantStands.
                if (versionNumber >= 2)
                {
                    item.country = (string)versionedObject["Country"];
                }
                if (versionNumber >= 3)
                {
                    item.plantStands = (string)versionedObject["PlantStands"];
                }

                //save it to the object.
                db.Insert(item);
            }
            catch (Exception e)
            {
                //if something goes wrong, report it to the system
                Global.Logger?.LogError(e.ToString());
            }
        }
    }
}
