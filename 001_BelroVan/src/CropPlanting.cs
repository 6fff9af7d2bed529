/*
 * Keeps crop plantings for fields and crop years in a local SQLite table and converts them to and
 * from the server's JSON sync format. cropPlantingSyncFromServer applies one incoming record: it
 * deletes the row with that ID and, unless the record is flagged deleted, inserts a row built from
 * the body. toJsonObject goes the other way. It wraps a row in a Version envelope and a
 * VersionedObject body that use the same key names the sync method reads. Numbers and the planting
 * date are sent as invariant-culture strings and parsed back from strings on the way in.
 */
using System;
using Microsoft.Extensions.Logging;
using SQLite;
using System.Globalization;
using System.Json;
using Newtonsoft.Json.Linq;


namespace BelroVan
{
    public class CropPlantingDB
    {
        [PrimaryKey]
        public string cropPlantingID { get; set; }
        public string fieldID { get; set; }
        public string farmID { get; set; }
        public string consultantID { get; set; }
        public double acres { get; set; }
        /// <summary>
        /// Indexed so that queries filtering plantings by crop year can use an index.
        /// </summary>
        [Indexed]
        public int cropYear { get; set; }
        public string cropToNorth { get; set; }
        public string cropToSouth { get; set; }
        public string cropToEast { get; set; }
        public string cropToWest { get; set; }

        public string plantingDescription { get; set; }
        public bool acresLinkedToField { get; set; }
        public DateTime dateCreated { get; set; }
        public int seedingPercentComplete { get; set; }
        public int harvestPercentComplete { get; set; }
        public bool active { get; set; }
        public string fieldRegionID { get; set; }

        public string previousDateChanged { get; set; }
        public string dateChanged { get; set; }

        /// <summary>
        /// A locally created planting gets a fresh GUID, empty-GUID links, zero acres, linked
        /// acres, active status and the current UTC time. A synced row replaces all of these.
        /// </summary>
        public CropPlantingDB()
        {
            cropPlantingID = System.Guid.NewGuid().ToString();
            fieldID = System.Guid.Empty.ToString();
            farmID = System.Guid.Empty.ToString();
            consultantID = System.Guid.Empty.ToString();
            acres = 0.0;
            cropYear = 0;
            cropToNorth = "";
            cropToSouth = "";
            cropToEast = "";
            cropToWest = "";
            plantingDescription = "";
            acresLinkedToField = true;
            dateCreated = DateTime.UtcNow;
            seedingPercentComplete = 0;
            harvestPercentComplete = 0;
            active = true;
            fieldRegionID = System.Guid.Empty.ToString();

            previousDateChanged = "0";
            dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
        }

    }
    public static class CropPlantingDB_Sync
    {
        public static void cropPlantingSyncFromServer(JsonObject version, JsonObject versionedObject)
        {
            try
            {
                DatabaseWrapper con = Global.navigationState.userDatabase.getCon();
                // Deleting by ID first lets the Insert below add the new version without a primary
                // key conflict.
                con.Query<CropPlantingDB>("delete from CropPlantingDB where cropPlantingID=?", (string)versionedObject["CropPlantingID"]);
                if ((Boolean)version["Deleted"]) return;

                CropPlantingDB tempCrop = new CropPlantingDB();

                tempCrop.cropPlantingID = (string)versionedObject["CropPlantingID"];
                tempCrop.fieldID = (string)versionedObject["FieldID"];
                tempCrop.farmID = (string)versionedObject["FarmID"];
                tempCrop.consultantID = (string)versionedObject["ConsultantID"];
                // A null Acres is turned into an empty string before parsing, so
                // Util.StringToDouble decides the value for a missing number.
                tempCrop.acres = Util.StringToDouble((string)versionedObject["Acres"] ?? "");
                // Convert.ToInt32 throws FormatException on "". A null CropYear therefore ends
                // this record after the delete has already run, and no row is inserted. The
                // percent fields and DatePlanted below behave the same way.
                tempCrop.cropYear = Convert.ToInt32((string)versionedObject["CropYear"] ?? "");
                tempCrop.cropToNorth = (string)versionedObject["CropToNorth"];
                tempCrop.cropToSouth = (string)versionedObject["CropToSouth"];
                tempCrop.cropToEast = (string)versionedObject["CropToEast"];
                tempCrop.cropToWest = (string)versionedObject["CropToWest"];
                tempCrop.plantingDescription = (string)versionedObject["PlantingDescription"];
                tempCrop.acresLinkedToField = (Boolean)versionedObject["AcresLinkedToField"];
                // The incoming DatePlanted is stored in dateCreated. toJsonObject writes it back
                // under the same key in the "s" pattern.
                tempCrop.dateCreated = Convert.ToDateTime((string)versionedObject["DatePlanted"] ?? "");
                tempCrop.seedingPercentComplete = Convert.ToInt32((string)versionedObject["SeedingPercentComplete"] ?? "");
                tempCrop.harvestPercentComplete = Convert.ToInt32((string)versionedObject["HarvestPercentComplete"] ?? "");
                tempCrop.active = (Boolean)versionedObject["Active"];
                tempCrop.fieldRegionID = (string)versionedObject["FieldRegionID"];

                tempCrop.previousDateChanged = (string)version["PreviousDateChanged"];
                tempCrop.dateChanged = (string)version["DateChanged"];

                con.Insert(tempCrop);
            }
            catch (Exception e)
            {
                Global.Logger?.LogError(e.ToString());
            }
        }

        /// <summary>
        /// Builds the outgoing sync record for one row without changing the row. delete becomes the
        /// Deleted flag, so the same body is sent for updates and deletions.
        /// </summary>
        public static JObject toJsonObject(this CropPlantingDB cropPlantingDB, Boolean delete)
        {
            JObject versionInfo = new JObject();

            versionInfo.Add("ObjectType", "cropplanting");
            versionInfo.Add("ObjectVersion", 1);
            versionInfo.Add("UserID", Global.navigationState.ClientDeviceUserDB.userid.ToString() ?? "");
            versionInfo.Add("ClientDeviceID", Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString() ?? "");
            versionInfo.Add("DateChanged", DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture)); /* The time on the client might be wrong */
            versionInfo.Add("PreviousDateChanged", cropPlantingDB.dateChanged ?? ""); /* Input the database dateChanged.  This will be checked by the server and rejected if there is a problem. */
            versionInfo.Add("Deleted", delete);

            JObject versionedObject = new JObject();

            versionedObject.Add("CropPlantingID", cropPlantingDB.cropPlantingID ?? "");
            versionedObject.Add("FieldID", cropPlantingDB.fieldID ?? "");
            versionedObject.Add("FarmID", cropPlantingDB.farmID ?? "");
            versionedObject.Add("ConsultantID", cropPlantingDB.consultantID);
            // Invariant culture keeps a decimal point, so 12.5 acres goes out as "12.5" whatever
            // the device locale. That is the string form the sync method parses on the way back
            // in.
            versionedObject.Add("Acres", cropPlantingDB.acres.ToString(CultureInfo.InvariantCulture));
            versionedObject.Add("CropYear", cropPlantingDB.cropYear.ToString(CultureInfo.InvariantCulture));
            versionedObject.Add("CropToNorth", cropPlantingDB.cropToNorth);
            versionedObject.Add("CropToSouth", cropPlantingDB.cropToSouth);
            versionedObject.Add("CropToEast", cropPlantingDB.cropToEast);
            versionedObject.Add("CropToWest", cropPlantingDB.cropToWest);
            versionedObject.Add("PlantingDescription", cropPlantingDB.plantingDescription);
            versionedObject.Add("AcresLinkedToField", cropPlantingDB.acresLinkedToField);
            // The "s" pattern (yyyy-MM-ddTHH:mm:ss) drops fractional seconds, so a time of
            // 10:15:30.7 is sent as 10:15:30.
            versionedObject.Add("DatePlanted", cropPlantingDB.dateCreated.ToString("s", CultureInfo.InvariantCulture));
            versionedObject.Add("Active", cropPlantingDB.active);
            versionedObject.Add("FieldRegionID", cropPlantingDB.fieldRegionID ?? "");
            versionedObject.Add("SeedingPercentComplete", cropPlantingDB.seedingPercentComplete.ToString(CultureInfo.InvariantCulture));
            versionedObject.Add("HarvestPercentComplete", cropPlantingDB.harvestPercentComplete.ToString(CultureInfo.InvariantCulture));

            // The two parts line up with the version and versionedObject arguments of the sync
            // method.
            JObject jsonObject = new JObject();
            jsonObject.Add("Version", versionInfo);
            jsonObject.Add("VersionedObject", versionedObject);

            return jsonObject;
        }
    }
}
