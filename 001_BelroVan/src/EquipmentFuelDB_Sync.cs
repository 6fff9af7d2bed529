/*
 * Keeps local fuel-fill records in step with the server in both directions.
 * EquipmentFuelSyncFromServer takes one change as two JSON objects, a version header and the
 * record body. It removes any local row with the same equipmentFuelID and, unless the header marks
 * a deletion, inserts a fresh EquipmentFuelDB built from the body, so new and edited records share
 * one path. toJsonObject goes the other way, wrapping a local record in the same
 * Version/VersionedObject shape under the same field keys, so a key renamed on one side must be
 * renamed on the other.
 */
using System;
using System.Globalization;
using System.Json;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BelroVan
{
    public static class EquipmentFuelDB_Sync
    {
        /// <summary>
        /// Applies one server change to the local table. The whole body runs in a try block, so any
        /// exception, including one thrown while reading a field after the delete has run, is only
        /// logged. In that case the old row is gone and nothing replaces it, and the caller cannot
        /// tell success from failure.
        /// </summary>
        public static void EquipmentFuelSyncFromServer(JsonObject version, JsonObject versionedObject)
        {
            try
            {
                DatabaseWrapper db = Global.navigationState.userDatabase.getCon();

                //First delete existing
                db.Query<EquipmentFuelDB>("delete from EquipmentFuelDB where equipmentFuelID=?", (string)versionedObject["EquipmentFuelID"]);

                //Now see if we need to blank them from local database
                if ((bool)version["Deleted"] == true)
                {
                    //It is a delete
                    return;
                }
                
                //New or Modified
                EquipmentFuelDB newEquipmentFuelDB = new EquipmentFuelDB();
                // Every field is overwritten from the body, replacing constructor defaults such as
                // the generated GUID, so the inserted key is the one the delete just matched.
                newEquipmentFuelDB.equipmentFuelID = (string)versionedObject["EquipmentFuelID"];
                newEquipmentFuelDB.equipmentID = (string)versionedObject["EquipmentID"];
                // FuelTimeStamp arrives in the sortable "s" pattern (yyyy-MM-ddTHH:mm:ss) that
                // toJsonObject writes. Convert.ToDateTime parses it in the current culture, and an
                // empty string makes it throw into the catch below.
                newEquipmentFuelDB.fuelTimeStamp = Convert.ToDateTime((string)versionedObject["FuelTimeStamp"] ?? "");
                newEquipmentFuelDB.quantity = Util.StringToDouble(versionedObject["Quantity"].ToString() ?? "");
                newEquipmentFuelDB.quantityUnit = (string)versionedObject["QuantityUnit"];
                newEquipmentFuelDB.price = Util.StringToDouble(versionedObject["Price"].ToString() ?? "");
                newEquipmentFuelDB.priceUnit = (string)versionedObject["PriceUnit"];
                newEquipmentFuelDB.machineHours = Util.StringToDouble(versionedObject["MachineHours"].ToString() ?? "");
                newEquipmentFuelDB.vendor = (string)versionedObject["Vendor"];
                newEquipmentFuelDB.filledBy = (string)versionedObject["FilledBy"];
                newEquipmentFuelDB.farmContactID = (string)versionedObject["FarmContactID"];
                newEquipmentFuelDB.fuelType = (string)versionedObject["FuelType"];
                newEquipmentFuelDB.notes = (string)versionedObject["Notes"];
                newEquipmentFuelDB.description = (string)versionedObject["Description"];
                newEquipmentFuelDB.transactionNumber = (string)versionedObject["TransactionNumber"];
                newEquipmentFuelDB.totalCost = Util.StringToDouble(versionedObject["TotalCost"].ToString() ?? "");
                newEquipmentFuelDB.tax1 = Util.StringToDouble(versionedObject["Tax1"].ToString() ?? "");
                newEquipmentFuelDB.tax2 = Util.StringToDouble(versionedObject["Tax2"].ToString() ?? "");
                // The version stamps come from the header, not the body. The server's DateChanged
                // becomes the local dateChanged, which a later upload sends back as
                // PreviousDateChanged.
                newEquipmentFuelDB.previousDateChanged = (string)version["PreviousDateChanged"];
                newEquipmentFuelDB.dateChanged = (string)version["DateChanged"];
                db.Insert(newEquipmentFuelDB, newEquipmentFuelDB.GetType());
                
            }
            catch (Exception err)
            {
                // Logger is null-checked, so with no logger set the error is dropped silently.
                Global.Logger?.LogError(err.ToString());
            }
        }

        #region Convert to JSON

        /// <summary>
        /// Extension method that packs a local record for upload. The header stamps DateChanged
        /// with the current UTC tick count and carries the stored dateChanged as
        /// PreviousDateChanged, linking this change to the version it was based on. delete=true
        /// only sets Deleted; the full body is still sent.
        /// </summary>
        public static JObject toJsonObject(this EquipmentFuelDB EquipmentFuelDB, bool delete)
        {
            JObject versionJson = new JObject();
            versionJson.Add("ObjectType", "equipmentfuel");
            versionJson.Add("ObjectVersion", 1);
            versionJson.Add("UserID", Global.navigationState.ClientDeviceUserDB.userid.ToString() ?? "");
            versionJson.Add("ClientDeviceID", Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString() ?? "");
            versionJson.Add("DateChanged", DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture));
            versionJson.Add("PreviousDateChanged", EquipmentFuelDB.dateChanged ?? "");
            versionJson.Add("Deleted", delete);

            JObject versionedObjectJson = new JObject();
            versionedObjectJson.Add("EquipmentFuelID", EquipmentFuelDB.equipmentFuelID ?? "");
            versionedObjectJson.Add("EquipmentID", EquipmentFuelDB.equipmentID ?? "");
            versionedObjectJson.Add("FuelTimeStamp", EquipmentFuelDB.fuelTimeStamp.ToString("s", CultureInfo.InvariantCulture));
            // Doubles are written with the invariant culture, so a quantity of 12.5 is sent as
            // "12.5", never as "12,5" the way a comma-decimal locale would write it.
            versionedObjectJson.Add("Quantity", EquipmentFuelDB.quantity.ToString(CultureInfo.InvariantCulture));
            versionedObjectJson.Add("QuantityUnit", EquipmentFuelDB.quantityUnit);
            versionedObjectJson.Add("Price", EquipmentFuelDB.price.ToString(CultureInfo.InvariantCulture));
            versionedObjectJson.Add("PriceUnit", EquipmentFuelDB.priceUnit);
            versionedObjectJson.Add("MachineHours", EquipmentFuelDB.machineHours.ToString(CultureInfo.InvariantCulture));
            versionedObjectJson.Add("Vendor", EquipmentFuelDB.vendor);
            versionedObjectJson.Add("FilledBy", EquipmentFuelDB.filledBy);
            versionedObjectJson.Add("FarmContactID", EquipmentFuelDB.farmContactID);
            versionedObjectJson.Add("FuelType", EquipmentFuelDB.fuelType);
            versionedObjectJson.Add("Notes", EquipmentFuelDB.notes);
            versionedObjectJson.Add("Description", EquipmentFuelDB.description);
            versionedObjectJson.Add("TransactionNumber", EquipmentFuelDB.transactionNumber);
            versionedObjectJson.Add("TotalCost", EquipmentFuelDB.totalCost.ToString(CultureInfo.InvariantCulture));
            versionedObjectJson.Add("Tax1", EquipmentFuelDB.tax1.ToString(CultureInfo.InvariantCulture));
            versionedObjectJson.Add("Tax2", EquipmentFuelDB.tax2.ToString(CultureInfo.InvariantCulture));

            // Header and body are nested under Version and VersionedObject, matching the two
            // objects EquipmentFuelSyncFromServer takes.
            JObject cropRecordJson = new JObject();
            cropRecordJson.Add("Version", versionJson);
            cropRecordJson.Add("VersionedObject", versionedObjectJson);

            return cropRecordJson;
        }

        #endregion

    }
}
