/*
 * Stores harvest results for crop plantings in a local SQLite table and converts them to and from
 * the server's JSON sync format. Each row links to a planting and one of its varieties, holds a
 * numeric yield and several quality and quantity measurements kept as strings.
 * cropPlantingYieldSyncFromServer replaces the local row by delete then insert, stopping after the
 * delete for deleted records. toJsonObject emits the same fields under the same keys with
 * ObjectVersion 2.
 */
using System;
using Microsoft.Extensions.Logging;
using SQLite;
using System.Globalization;
using System.Json;
using Newtonsoft.Json.Linq;

namespace BelroVan
{
    public class CropPlantingYieldDB
    {
        [PrimaryKey]
        public string cropPlantingYieldID { get; set; }
        public string cropPlantingID { get; set; }
        public string cropPlantingVarietyID { get; set; }
        /// <summary>
        /// Only yield is numeric; protein, bushel weight, dockage and the other measurements are
        /// strings stored and sent exactly as given.
        /// </summary>
        public double yield { get; set; }
        public string protein { get; set; }
        public string yieldUnit { get; set; }

        public string previousDateChanged { get; set; }
        public string dateChanged { get; set; }

        // Version 2 changes
        public string bushelWeight{ get; set; }
        public string bushelWeightUnit { get; set; }
        public string dockage { get; set; }
        public string percentGreen { get; set; }
        public string percentFusarium { get; set; }
        public string totalQuantity { get; set; }
        public string totalQuantityUnit { get; set; }


        public CropPlantingYieldDB()
        {
            cropPlantingYieldID = System.Guid.NewGuid().ToString();
            cropPlantingID = System.Guid.Empty.ToString();
            cropPlantingVarietyID = System.Guid.Empty.ToString();
            yield = 0.0;
            protein = "";
            // A locally created yield defaults to "bushels/acre"; a synced row takes YieldUnit
            // from the server instead.
            yieldUnit = "bushels/acre";

            // The later measurement fields start as empty strings rather than null, so a new local
            // row serialises them as "".
            bushelWeight = "";
            bushelWeightUnit="";
            dockage = "";
            percentGreen="";
            percentFusarium="";
            totalQuantity="";
            totalQuantityUnit="";

            previousDateChanged = "0";
            dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
        }

    }
    public static class CropPlantingYieldDB_Sync
    {
        public static void cropPlantingYieldSyncFromServer(JsonObject version, JsonObject versionedObject)
        {
            try
            {
                DatabaseWrapper con = Global.navigationState.userDatabase.getCon();
                // Deleting first lets Insert write the new version under the same primary key; for
                // a deleted record, the method returns right after.
                con.Query<CropPlantingYieldDB>("delete from CropPlantingYieldDB  where cropPlantingYieldID=?", (String)versionedObject["CropPlantingYieldID"]);
                if ((Boolean)version["Deleted"]) return;

                CropPlantingYieldDB tempCrop = new CropPlantingYieldDB();

                tempCrop.cropPlantingYieldID = (string)versionedObject["CropPlantingYieldID"];
                tempCrop.cropPlantingID = (string)versionedObject["CropPlantingID"];
                tempCrop.cropPlantingVarietyID = (string)versionedObject["CropPlantingVarietyID"];
                // Yield comes in as a string, with null replaced by "", and Util.StringToDouble
                // turns it into the stored double.
                tempCrop.yield = Util.StringToDouble((string)versionedObject["Yield"] ?? "");
                tempCrop.protein = (string)(versionedObject["Protein"]);
                tempCrop.yieldUnit = (string)(versionedObject["YieldUnit"]);
                // These fields are cast straight from the body, so whatever string or null the
                // server sends is stored unchanged.
                tempCrop.bushelWeight = (string)(versionedObject["BushelWeight"]);
                tempCrop.bushelWeightUnit = (string)(versionedObject["BushelWeightUnit"]);
                tempCrop.dockage = (string)(versionedObject["Dockage"]);
                tempCrop.percentGreen = (string)(versionedObject["PercentGreen"]);
                tempCrop.percentFusarium = (string)(versionedObject["PercentFusarium"]);
                tempCrop.totalQuantity = (string)(versionedObject["TotalQuantity"]);
                tempCrop.totalQuantityUnit = (string)(versionedObject["TotalQuantityUnit"]);

                tempCrop.previousDateChanged = (string)version["PreviousDateChanged"];
                tempCrop.dateChanged = (string)version["DateChanged"];

                con.Insert(tempCrop);
            }
            catch (Exception e)
            {
                // Exceptions are logged and swallowed. One raised after the delete leaves the
                // yield row removed.
                Global.Logger?.LogError(e.ToString());
            }
        }

        /// <summary>
        /// Builds the upload record for one yield row, with delete as the Deleted flag; the row
        /// itself is left as it is.
        /// </summary>
        public static JObject toJsonObject(this CropPlantingYieldDB cropPlantingYieldDB, Boolean delete)
        {
            JObject versionInfo = new JObject();

            versionInfo.Add("ObjectType", "cropplantingyield");
            // Yield records go out with ObjectVersion 2; the planting and planting-variety records
            // go out with 1.
            versionInfo.Add("ObjectVersion", 2);
            versionInfo.Add("UserID", Global.navigationState.ClientDeviceUserDB.userid.ToString() ?? "");
            versionInfo.Add("ClientDeviceID", Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString() ?? "");
            versionInfo.Add("DateChanged", DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture)); /* The time on the client might be wrong */
            // This row's stored dateChanged becomes PreviousDateChanged, while DateChanged above
            // is a fresh tick count, so two calls for the same row give different DateChanged
            // values.
            versionInfo.Add("PreviousDateChanged", cropPlantingYieldDB.dateChanged ?? ""); /* Input the database dateChanged.  This will be checked by the server and rejected if there is a problem. */
            versionInfo.Add("Deleted", delete);

            JObject versionedObject = new JObject();

            versionedObject.Add("CropPlantingYieldID", cropPlantingYieldDB.cropPlantingYieldID ?? "");
            versionedObject.Add("CropPlantingID", cropPlantingYieldDB.cropPlantingID ?? "");
            versionedObject.Add("CropPlantingVarietyID", cropPlantingYieldDB.cropPlantingVarietyID ?? "");
            // The invariant culture keeps the decimal point, so a yield of 45.5 is sent as "45.5"
            // on any device locale.
            versionedObject.Add("Yield", cropPlantingYieldDB.yield.ToString(CultureInfo.InvariantCulture) ?? "");
            versionedObject.Add("Protein", cropPlantingYieldDB.protein ?? "");
            versionedObject.Add("YieldUnit", cropPlantingYieldDB.yieldUnit);
            versionedObject.Add("BushelWeight", cropPlantingYieldDB.bushelWeight);
            versionedObject.Add("BushelWeightUnit", cropPlantingYieldDB.bushelWeightUnit);
            versionedObject.Add("Dockage", cropPlantingYieldDB.dockage);
            versionedObject.Add("PercentGreen", cropPlantingYieldDB.percentGreen);
            versionedObject.Add("PercentFusarium", cropPlantingYieldDB.percentFusarium);
            versionedObject.Add("TotalQuantity", cropPlantingYieldDB.totalQuantity);
            versionedObject.Add("TotalQuantityUnit", cropPlantingYieldDB.totalQuantityUnit);



            JObject jsonObject = new JObject();
            jsonObject.Add("Version", versionInfo);
            jsonObject.Add("VersionedObject", versionedObject);

            return jsonObject;
        }
    }
}
