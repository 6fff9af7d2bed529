/*
 * Defines the local SQLite row for a development stage within a crop, positioned by sortOrder, and
 * the routine that replaces it from a server sync message. The object fields give the stage's own
 * values, while the version envelope supplies the two change stamps. Any existing row with the
 * same key is always deleted first. A Deleted envelope stops there, and otherwise a new row is
 * inserted.
 */
using System;
using System.Globalization;
using System.Json;
using Newtonsoft.Json.Linq;
using SQLite;

namespace BelroVan
{
    public class CropDevelopmentStageDB
    {
        [PrimaryKey]
        public string cropDevelopmentStageID { get; set; }
        public string cropID { get; set; }
        public string developmentStage { get; set; }
        public long sortOrder { get; set; }
        public string previousDateChanged { get; set; }
        public string dateChanged { get; set; }

        /// <summary>
        /// cropID starts as the empty-GUID string and sortOrder at 0 until a real crop and position
        /// are assigned.
        /// </summary>
        public CropDevelopmentStageDB()
        {
            cropDevelopmentStageID = Guid.NewGuid().ToString();
            Guid cropID = Guid.Empty;
            this.cropID = cropID.ToString();
            developmentStage = "";
            sortOrder = 0;
            previousDateChanged = "0";
            dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
        }

    }

    public class CropDevelopmentStageDB_Sync
    {
        public static void cropDevelopmentStageSyncFromServer(JsonObject version, JsonObject versionedObject)
        {
            // Any error from lookups, casts or the database is only logged. An error after the
            // delete leaves the stage absent locally.
            try
            {
                DatabaseWrapper db = Global.navigationState.userDatabase.getCon();

                // The SQL text names CropDevelopmentStageDB, so that table is the one cleared. The
                // generic type passed to Query does not choose the rows that are removed.
                String objectID = (String)versionedObject["CropDevelopmentStageID"];

                //delete everything we might already have in the local database
                db.Query<CropVarietyDB>("delete from CropDevelopmentStageDB where cropDevelopmentStageID=?", objectID);

                //if it's a delete, drop everything
                if ((Boolean)version["Deleted"] == true)
                {
                    // A delete message stops after the old row is removed.
                    return;
                }

                //Create a new CropDevelopmentStageDB object based on the JSON
                CropDevelopmentStageDB item = new CropDevelopmentStageDB
                {
                    cropDevelopmentStageID = (String)versionedObject["CropDevelopmentStageID"],
                    cropID = (String)versionedObject["CropID"],
                    developmentStage = (String)versionedObject["DevelopmentStage"],
                    sortOrder = (long)versionedObject["SortOrder"],
                    dateChanged = (String)version["DateChanged"],
                    previousDateChanged = (String)version["PreviousDateChanged"],
                };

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
