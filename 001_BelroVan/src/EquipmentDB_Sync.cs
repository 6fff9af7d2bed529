/*
 * Moves equipment records between the local EquipmentDB table and the server's change messages.
 * Each message has two JSON parts. The Version envelope holds ObjectType, the user and device IDs,
 * the Deleted flag and a DateChanged/PreviousDateChanged pair. The VersionedObject holds the row's
 * columns under PascalCase names. EquipmentSyncFromServer reads that pair with System.Json and
 * replaces the local row. The toJsonObject extension builds the same pair from a local row with
 * Newtonsoft's JObject, so key names on both sides must stay in step.
 */
using BelroVan;
using Microsoft.Extensions.Logging;
using System;
using System.Globalization;
using System.Json;
using Newtonsoft.Json.Linq;

namespace BelroVan
{
    public static class EquipmentDB_Sync
    {
        public static void EquipmentSyncFromServer(JsonObject version, JsonObject versionedObject)
        {

            try
            {
                // Delete and then insert should still work
                DatabaseWrapper databaseWrapper = Global.navigationState.userDatabase.getCon();
                // Deleting by ID first means a repeated update message still leaves exactly one
                // row for that ID, because each pass removes the old copy before inserting.
                databaseWrapper.Query<EquipmentDB>("delete from EquipmentDB where equipmentID=?", (String?)versionedObject["EquipmentID"]);

                // When Deleted is true the method stops after the delete, so none of the
                // VersionedObject fields are read for a deletion.
                bool deleted = (bool)version["Deleted"];
                if (deleted) { return; }

                EquipmentDB equipmentDB = new EquipmentDB();
                equipmentDB.equipmentID = (String?)versionedObject["EquipmentID"];
                equipmentDB.equipmentName = (String?)versionedObject["EquipmentName"];
                equipmentDB.description = (String?)versionedObject["Description"];
                equipmentDB.equipmentType = (String?)versionedObject["EquipmentType"];
                // The value is turned into text with ToString() and then parsed as an
                // invariant-culture int. For example, a JSON number 2000 becomes "2000" and then
                // 2000. Text that does not parse throws, and the change is only logged.
                equipmentDB.mfgYear = Convert.ToInt32((((JsonValue)versionedObject["MfgYear"]).ToString()), CultureInfo.InvariantCulture);
                equipmentDB.manufacturer = (String?)versionedObject["Manufacturer"];
                equipmentDB.model = (String?)versionedObject["Model"];
                equipmentDB.serialNumber = (String?)versionedObject["SerialNumber"];
                equipmentDB.engine = (String?)versionedObject["Engine"];
                equipmentDB.transmission = (String?)versionedObject["Transmission"];
                equipmentDB.tires = (String?)versionedObject["Tires"];
                equipmentDB.engineOil = (String?)versionedObject["EngineOil"];
                equipmentDB.transmissionFluid = (String?)versionedObject["TransmissionFluid"];
                equipmentDB.notes = (String?)versionedObject["Notes"];
                equipmentDB.plateNumber = (String?)versionedObject["PlateNumber"];
                equipmentDB.condition = (String?)versionedObject["Condition"];
                equipmentDB.engineSize = (String?)versionedObject["EngineSize"];
                equipmentDB.ownership = (String?)versionedObject["Ownership"];
                equipmentDB.fuel = (String?)versionedObject["Fuel"];
                equipmentDB.coolant = (String?)versionedObject["Coolant"];
                // Active is cast straight to bool, so a value that cannot convert to bool throws
                // and the change is logged rather than stored.
                equipmentDB.active = (bool)versionedObject["Active"];
                equipmentDB.meter1 = (String?)versionedObject["Meter1"];
                equipmentDB.meter2 = (String?)versionedObject["Meter2"];
                equipmentDB.VIN = (String?)versionedObject["VIN"];
                equipmentDB.category = (String?)versionedObject["Category"];
                equipmentDB.oilFilter = (String?)versionedObject["OilFilter"];
                equipmentDB.airFilter = (String?)versionedObject["AirFilter"];
                equipmentDB.fuelFilter = (String?)versionedObject["FuelFilter"];
                equipmentDB.weight = (String?)versionedObject["Weight"];
                equipmentDB.length = (String?)versionedObject["Length"];
                equipmentDB.width = (String?)versionedObject["Width"];
                equipmentDB.height = (String?)versionedObject["Height"];
                equipmentDB.wheelBase = (String?)versionedObject["WheelBase"];
                equipmentDB.axles = (String?)versionedObject["Axles"];
                // The stamps come from the Version envelope, not from the VersionedObject. The
                // stored dateChanged is therefore the server's, and a later toJsonObject call
                // sends it back as PreviousDateChanged.
                equipmentDB.previousDateChanged = (String?)version["PreviousDateChanged"];
                equipmentDB.dateChanged = (String?)version["DateChanged"];
                
                databaseWrapper.Insert(equipmentDB, equipmentDB.GetType());
            }
            catch (Exception e)
            {
                Global.Logger?.LogError(e.ToString());
            }
        }
        /// <summary>
        /// Called as equipment.toJsonObject(delete). It reads the user and device IDs from
        /// Global.navigationState.ClientDeviceUserDB, so that must be set first. With delete set to
        /// true the envelope marks a deletion, but the row's fields are still included.
        /// </summary>
        public static JObject toJsonObject(this EquipmentDB equipmentDB, bool delete)
        {
            JObject ver = new JObject();
            ver.Add("ObjectType", "equipment");
            ver.Add("ObjectVersion", 1);
            ver.Add("UserID", (string)(Global.navigationState.ClientDeviceUserDB.userid.ToString() ?? ""));
            ver.Add("ClientDeviceID", (string)(Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString() ?? ""));
            // DateChanged is a fresh UTC tick count in invariant digits, and PreviousDateChanged
            // is the row's stored stamp. For example, a row holding "500" goes out with
            // PreviousDateChanged "500" and a larger, newly generated DateChanged.
            ver.Add("DateChanged", (DateTime.UtcNow.Ticks).ToString(CultureInfo.InvariantCulture));
            ver.Add("PreviousDateChanged", (string)(equipmentDB.dateChanged ?? ""));
            ver.Add("Deleted", delete);
            JObject val = new JObject();
            val.Add("EquipmentID", (string)(equipmentDB.equipmentID ?? ""));
            val.Add("EquipmentName", (string)(equipmentDB.equipmentName ?? ""));
            val.Add("Description", (string)(equipmentDB.description));
            val.Add("EquipmentType", (string)(equipmentDB.equipmentType));
            // MfgYear leaves as an invariant-culture string even though it is an int locally, so
            // 2000 is sent as "2000".
            val.Add("MfgYear", (string)(equipmentDB.mfgYear.ToString(CultureInfo.InvariantCulture)));
            val.Add("Manufacturer", (string)(equipmentDB.manufacturer));
            val.Add("Model", (string)(equipmentDB.model));
            val.Add("SerialNumber", (string)(equipmentDB.serialNumber));
            val.Add("Engine", (string)(equipmentDB.engine));
            val.Add("Transmission", (string)(equipmentDB.transmission));
            val.Add("Tires", (string)(equipmentDB.tires));
            val.Add("EngineOil", (string)(equipmentDB.engineOil));
            val.Add("TransmissionFluid", (string)(equipmentDB.transmissionFluid));
            val.Add("Notes", (string)(equipmentDB.notes));
            val.Add("PlateNumber", (string)(equipmentDB.plateNumber));
            val.Add("Condition", (string)(equipmentDB.condition));
            val.Add("EngineSize", (string)(equipmentDB.engineSize));
            val.Add("Ownership", (string)(equipmentDB.ownership));
            val.Add("Fuel", (string)(equipmentDB.fuel));
            val.Add("Coolant", (string)(equipmentDB.coolant));
            // Active is added as a JSON boolean, matching the (bool) cast on the inbound side.
            val.Add("Active", equipmentDB.active);
            val.Add("Meter1", (string)(equipmentDB.meter1));
            val.Add("Meter2", (string)(equipmentDB.meter2));
            val.Add("VIN", (string)(equipmentDB.VIN));
            val.Add("Category", (string)(equipmentDB.category));
            val.Add("OilFilter", (string)(equipmentDB.oilFilter));
            val.Add("AirFilter", (string)(equipmentDB.airFilter));
            val.Add("FuelFilter", (string)(equipmentDB.fuelFilter));
            val.Add("Weight", (string)(equipmentDB.weight));
            val.Add("Length", (string)(equipmentDB.length));
            val.Add("Width", (string)(equipmentDB.width));
            val.Add("Height", (string)(equipmentDB.height));
            val.Add("WheelBase", (string)(equipmentDB.wheelBase));
            val.Add("Axles", (string)(equipmentDB.axles));
            // The two parts are wrapped under Version and VersionedObject, matching the pair of
            // objects EquipmentSyncFromServer takes as its arguments.
            JObject newObject = new JObject();
            newObject.Add("Version", ver);
            newObject.Add("VersionedObject", val);
            return newObject;
        }
    }
}
