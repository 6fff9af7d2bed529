/*
 * Keeps the varieties sown in each crop planting, with a seeding rate and its unit, in a local
 * SQLite table. cropPlantingVarietySyncFromServer applies a server record by deleting the row with
 * that ID and, unless the record is flagged deleted, inserting a new row built from it.
 * toJsonObject builds the outgoing record: a Version envelope that carries the row's current
 * dateChanged as PreviousDateChanged, and a VersionedObject body with the row's fields.
 */
using System;
using Microsoft.Extensions.Logging;
using SQLite;
using System.Globalization;
using System.Json;
using Newtonsoft.Json.Linq;

namespace BelroVan
{
    public class CropPlantingVarietyDB
    {
        [PrimaryKey]
        public string cropPlantingVarietyID { get; set; }
        /// <summary>
        /// Indexed because rows are tied to their planting through cropPlantingID, so finding the
        /// varieties of one planting filters on this column.
        /// </summary>
        [Indexed]
        public string cropPlantingID { get; set; }
        public string cropVarietyID { get; set; }
        /// <summary>
        /// Variety description and name are stored on this row next to cropVarietyID and travel
        /// with it in both directions of sync.
        /// </summary>
        public string cropVarietyDescription { get; set; }
        public string cropVarietyName { get; set; }
        public double rate { get; set; }
        public string rateUnit { get; set; }

        public string previousDateChanged { get; set; }
        public string dateChanged { get; set; }

        /// <summary>
        /// New rows start with a fresh GUID, empty-GUID links, zero rate, an empty unit and a
        /// current UTC tick stamp. Synced rows overwrite all of these.
        /// </summary>
        public CropPlantingVarietyDB()
        {
            cropPlantingVarietyID = System.Guid.NewGuid().ToString();
            cropPlantingID = System.Guid.Empty.ToString();
            cropVarietyID = System.Guid.Empty.ToString();
            cropVarietyDescription = "";
            cropVarietyName = "";
            rate = 0.0;
            rateUnit = "";

            previousDateChanged = "0";
            dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
        }

    }
    public static class CropPlantingVarietyDB_Sync
    {
        public static void cropPlantingVarietySyncFromServer(JsonObject version, JsonObject versionedObject)
        {
            try
            {
                DatabaseWrapper con = Global.navigationState.userDatabase.getCon();
                // The delete comes before Insert so the new version does not collide with the old
                // primary key. For a deleted record, this delete is the whole effect.
                con.Query<CropPlantingVarietyDB>("delete from CropPlantingVarietyDB where cropPlantingVarietyID=?", (String)versionedObject["CropPlantingVarietyID"]);
                if ((Boolean)version["Deleted"]) return;

                CropPlantingVarietyDB tempCrop = new CropPlantingVarietyDB();

                tempCrop.cropPlantingVarietyID = (string)versionedObject["CropPlantingVarietyID"];
                tempCrop.cropPlantingID = (string)versionedObject["CropPlantingID"];
                tempCrop.cropVarietyID = (string)versionedObject["CropVarietyID"];
                tempCrop.cropVarietyDescription = (string)versionedObject["CropVarietyDescription"];
                tempCrop.cropVarietyName = (string)versionedObject["CropVarietyName"];
                // Rate is read as a string, with null turned into "", and converted by
                // Util.StringToDouble.
                tempCrop.rate = Util.StringToDouble((string)versionedObject["Rate"] ?? "");
                tempCrop.rateUnit = (string)versionedObject["RateUnit"];

                tempCrop.dateChanged = (string)version["DateChanged"];
                tempCrop.previousDateChanged = (string)version["PreviousDateChanged"];

                con.Insert(tempCrop);
            }
            catch (Exception e)
            {
                // A failure after the delete is only logged, so the old row is gone and no
                // replacement is written.
                Global.Logger?.LogError(e.ToString());
            }
        }

        /// <summary>
        /// Serialises one planting-variety row for upload. delete is passed through as the Deleted
        /// flag, and the row itself is not modified.
        /// </summary>
        public static JObject toJsonObject(this CropPlantingVarietyDB cropPlantingVarietyDB, Boolean delete)
        {
            JObject versionInfo = new JObject();

            versionInfo.Add("ObjectType", "cropplantingvariety");
            versionInfo.Add("ObjectVersion", 1);
            versionInfo.Add("UserID", Global.navigationState.ClientDeviceUserDB.userid.ToString() ?? "");
            versionInfo.Add("ClientDeviceID", Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString() ?? "");
            versionInfo.Add("DateChanged", DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture)); /* The time on the client might be wrong */
            versionInfo.Add("PreviousDateChanged", cropPlantingVarietyDB.dateChanged ?? ""); /* Input the database dateChanged.  This will be checked by the server and rejected if there is a problem. */
            versionInfo.Add("Deleted", delete);

            JObject versionedObject = new JObject();

            versionedObject.Add("CropPlantingVarietyID", cropPlantingVarietyDB.cropPlantingVarietyID ?? "");
            versionedObject.Add("CropPlantingID", cropPlantingVarietyDB.cropPlantingID ?? "");
            versionedObject.Add("CropVarietyID", cropPlantingVarietyDB.cropVarietyID ?? "");
            versionedObject.Add("CropVarietyDescription", cropPlantingVarietyDB.cropVarietyDescription);
            // Rate is added as a JSON number here, not as a formatted string.
            versionedObject.Add("Rate", cropPlantingVarietyDB.rate);
            versionedObject.Add("RateUnit", cropPlantingVarietyDB.rateUnit);
            versionedObject.Add("CropVarietyName", cropPlantingVarietyDB.cropVarietyName);

            JObject jsonObject = new JObject();
            jsonObject.Add("Version", versionInfo);
            jsonObject.Add("VersionedObject", versionedObject);

            return jsonObject;
        }
    }
}
