/*
 * Defines the local SQLite row for one severity level of a crop disease, linked through
 * cropDiseaseID and ranked by sortOrder, and the routine that replaces it from a server sync
 * message. The row is always deleted by its key first. A new row is then inserted from the object
 * fields and the envelope's change stamps, unless the envelope marks a delete. Any failure is
 * logged and swallowed.
 */
using System;
using System.Globalization;
using System.Json;
using Newtonsoft.Json.Linq;
using SQLite;

namespace BelroVan
{
    public class CropDiseaseSeverityDB
    {
        [PrimaryKey]
        public string cropDiseaseSeverityID { get; set; }
        public string cropDiseaseID { get; set; }
        public string severity { get; set; }
        public long sortOrder { get; set; }
        public bool obsolete { get; set; }
        public string previousDateChanged { get; set; }
        public string dateChanged { get; set; }

        /// <summary>
        /// Starts with the empty-GUID string as the disease link, an empty severity, sortOrder 0
        /// and obsolete false, so no column is null.
        /// </summary>
        public CropDiseaseSeverityDB()
        {
            cropDiseaseSeverityID = Guid.NewGuid().ToString();
            Guid cropDiseaseID = Guid.Empty;
            this.cropDiseaseID = cropDiseaseID.ToString();
            severity = "";
            sortOrder = 0;
            obsolete = false;
            previousDateChanged = "0";
            dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
        }

    }

    public class CropDiseaseSeverityDB_Sync
    {
        public static void cropDiseaseSeveritySyncFromServer(JsonObject version, JsonObject versionedObject)
        {
            // A thrown error after the delete leaves the severity absent locally, because the
            // catch only logs it.
            try
            {
                DatabaseWrapper db = Global.navigationState.userDatabase.getCon();

                // The key is read first so the old row goes before parsing. The SQL text names
                // CropDiseaseSeverityDB, so that table is the one cleared.
                String objectID = (String)versionedObject["CropDiseaseSeverityID"];

                //delete everything we might already have in the local database
                db.Query<CropVarietyDB>("delete from CropDiseaseSeverityDB where cropDiseaseSeverityID=?", objectID);

                //if it's a delete, drop everything
                if ((Boolean)version["Deleted"] == true)
                {
                    // A delete message stops after removal.
                    return;
                }

                //Create a new CropDiseaseSeverityDB object based on the JSON
                CropDiseaseSeverityDB item = new CropDiseaseSeverityDB
                {
                    cropDiseaseSeverityID = (String)versionedObject["CropDiseaseSeverityID"],
                    cropDiseaseID = (String)versionedObject["CropDiseaseID"],
                    severity = (String)versionedObject["Severity"],
                    sortOrder = (long)versionedObject["SortOrder"],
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
