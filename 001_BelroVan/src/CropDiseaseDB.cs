/*
 * Defines the local SQLite row for a named disease of a crop, with an obsolete flag, and the
 * routine that replaces it from a server sync message. The row's key comes from CropDiseaseID, the
 * stamps come from the version envelope, and the rest comes from the object fields. A Deleted
 * envelope only removes the local row.
 */
using System;
using System.Globalization;
using System.Json;
using Newtonsoft.Json.Linq;
using SQLite;

namespace BelroVan
{
    public class CropDiseaseDB
    {
        [PrimaryKey]
        public string cropDiseaseID { get; set; }
        public string cropID { get; set; }
        public string diseaseName { get; set; }
        public bool obsolete { get; set; }
        public string previousDateChanged { get; set; }
        public string dateChanged { get; set; }

        /// <summary>
        /// obsolete starts false, cropID starts as the empty-GUID string, and previousDateChanged
        /// starts at "0".
        /// </summary>
        public CropDiseaseDB()
        {
            cropDiseaseID = Guid.NewGuid().ToString();
            Guid cropID = Guid.Empty;
            this.cropID = cropID.ToString();
            diseaseName = "";
            obsolete = false;
            previousDateChanged = "0";
            dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
        }

    }

    public class CropDiseaseDB_Sync
    {
        public static void cropDiseaseSyncFromServer(JsonObject version, JsonObject versionedObject)
        {
            // Errors are caught and only logged. An error after the delete leaves the disease
            // absent locally.
            try
            {
                DatabaseWrapper db = Global.navigationState.userDatabase.getCon();

                // The SQL text names CropDiseaseDB, so that table is the one cleared, whatever
                // type argument Query is given.
                String objectID = (String)versionedObject["CropDiseaseID"];

                //delete everything we might already have in the local database
                db.Query<CropVarietyDB>("delete from CropDiseaseDB where cropDiseaseID=?", objectID);

                //if it's a delete, drop everything
                if ((Boolean)version["Deleted"] == true)
                {
                    // A delete message ends here, after the old row is removed.
                    return;
                }

                //Create a new CropDiseaseDB object based on the JSON
                CropDiseaseDB item = new CropDiseaseDB
                {
                    cropDiseaseID = (String)versionedObject["CropDiseaseID"],
                    cropID = (String)versionedObject["CropID"],
                    diseaseName = (String)versionedObject["DiseaseName"],
                    obsolete = (Boolean)versionedObject["Obsolete"],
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
