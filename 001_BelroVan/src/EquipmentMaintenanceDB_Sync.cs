/*
 * Moves equipment maintenance entries between the server and the local SQLite table. An incoming
 * change arrives as a version header plus a record body. EquipmentMaintenanceSyncFromServer clears
 * the matching local row first and then, for anything not flagged Deleted, rebuilds the row from
 * the body, so an edit and a first arrival take the same path. toJsonObject builds the outgoing
 * form under the same keys, stamped with the current device user and a new DateChanged. The key
 * names read in one method and written in the other must stay identical for a record to survive a
 * round trip.
 */
using System;
using System.Globalization;
using System.Json;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BelroVan
{
    public static class EquipmentMaintenanceDB_Sync
    {
        /// <summary>
        /// Errors anywhere in the method are caught and only logged. Because the delete runs first,
        /// a record whose body fails to convert, such as one with an unparseable DateFrom, ends up
        /// removed locally rather than left at its old version.
        /// </summary>
        public static void EquipmentMaintenanceSyncFromServer(JsonObject version, JsonObject versionedObject)
        {
            try
            {
                DatabaseWrapper db = Global.navigationState.userDatabase.getCon();

                //First delete existing
                db.Query<EquipmentMaintenanceDB>("delete from EquipmentMaintenanceDB where equipmentMaintenanceID=?", (string)versionedObject["EquipmentMaintenanceID"]);

                //Now see if we need to blank them from local database
                if ((bool)version["Deleted"] == true)
                {
                    //It is a delete
                    return;
                }
                
                //New or Modified
                EquipmentMaintenanceDB newEquipmentMaintenanceDB = new EquipmentMaintenanceDB();
                // The server ID overwrites the GUID the constructor generated, keeping the key
                // equal to the one just deleted.
                newEquipmentMaintenanceDB.equipmentMaintenanceID = (string)versionedObject["EquipmentMaintenanceID"];
                newEquipmentMaintenanceDB.equipmentID = (string)versionedObject["EquipmentID"];
                newEquipmentMaintenanceDB.maintenanceType = (string)versionedObject["MaintenanceType"];
                // DateFrom and DateTo are read with Convert.ToDateTime in the current culture. The
                // "s" text that toJsonObject writes parses back to the same second, since
                // fractions of a second are already dropped on output.
                newEquipmentMaintenanceDB.dateFrom = Convert.ToDateTime((string)versionedObject["DateFrom"] ?? "");
                newEquipmentMaintenanceDB.dateTo = Convert.ToDateTime((string)versionedObject["DateTo"] ?? "");
                newEquipmentMaintenanceDB.description = (string)versionedObject["Description"];
                newEquipmentMaintenanceDB.notes = (string)versionedObject["Notes"];
                newEquipmentMaintenanceDB.cost = Util.StringToDouble(versionedObject["Cost"].ToString() ?? "");
                newEquipmentMaintenanceDB.performedBy = (string)versionedObject["PerformedBy"];
                newEquipmentMaintenanceDB.farmContactID = (string)versionedObject["FarmContactID"];
                newEquipmentMaintenanceDB.cost2 = Util.StringToDouble(versionedObject["Cost2"].ToString() ?? "");
                newEquipmentMaintenanceDB.cost3 = Util.StringToDouble(versionedObject["Cost3"].ToString() ?? "");
                newEquipmentMaintenanceDB.vendor = (string)versionedObject["Vendor"];
                newEquipmentMaintenanceDB.equipmentWorkOrderID = (string)versionedObject["EquipmentWorkOrderID"];
                newEquipmentMaintenanceDB.tax1 = Util.StringToDouble(versionedObject["Tax1"].ToString() ?? "");
                newEquipmentMaintenanceDB.tax2 = Util.StringToDouble(versionedObject["Tax2"].ToString() ?? "");
                newEquipmentMaintenanceDB.partsCost = Util.StringToDouble(versionedObject["PartsCost"].ToString() ?? "");
                newEquipmentMaintenanceDB.labourCost = Util.StringToDouble(versionedObject["LabourCost"].ToString() ?? "");
                // Both version stamps come from the header. The server's DateChanged is stored
                // locally and later sent back as PreviousDateChanged.
                newEquipmentMaintenanceDB.previousDateChanged = (string)version["PreviousDateChanged"];
                newEquipmentMaintenanceDB.dateChanged = (string)version["DateChanged"];
                db.Insert(newEquipmentMaintenanceDB, newEquipmentMaintenanceDB.GetType());
                
            }
            catch (Exception err)
            {
                Global.Logger?.LogError(err.ToString());
            }
        }

        #region Convert to JSON

        /// <summary>
        /// Builds the upload form of one record. DateChanged is the current UTC tick count, while
        /// PreviousDateChanged is the record's stored dateChanged, or an empty string if that is
        /// null. Passing delete=true only sets the header's Deleted flag; the body is filled
        /// exactly as for an edit.
        /// </summary>
        public static JObject toJsonObject(this EquipmentMaintenanceDB equipmentMaintenanceDB, bool delete)
        {
            JObject versionJson = new JObject();
            versionJson.Add("ObjectType", "equipmentmaintenance");
            versionJson.Add("ObjectVersion", 1);
            versionJson.Add("UserID", Global.navigationState.ClientDeviceUserDB.userid.ToString() ?? "");
            versionJson.Add("ClientDeviceID", Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString() ?? "");
            versionJson.Add("DateChanged", DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture));
            versionJson.Add("PreviousDateChanged", equipmentMaintenanceDB.dateChanged ?? "");
            versionJson.Add("Deleted", delete);

            JObject versionedObjectJson = new JObject();
            versionedObjectJson.Add("EquipmentMaintenanceID", equipmentMaintenanceDB.equipmentMaintenanceID ?? "");
            versionedObjectJson.Add("EquipmentID", equipmentMaintenanceDB.equipmentID ?? "");
            versionedObjectJson.Add("MaintenanceType", equipmentMaintenanceDB.maintenanceType);
            versionedObjectJson.Add("DateFrom", equipmentMaintenanceDB.dateFrom.ToString("s", CultureInfo.InvariantCulture));
            versionedObjectJson.Add("DateTo", equipmentMaintenanceDB.dateTo.ToString("s", CultureInfo.InvariantCulture));
            versionedObjectJson.Add("Description", equipmentMaintenanceDB.description);
            versionedObjectJson.Add("Notes", equipmentMaintenanceDB.notes);
            // Amounts are converted with the invariant culture, so 1234.5 is sent as "1234.5"
            // whatever the device locale.
            versionedObjectJson.Add("Cost", equipmentMaintenanceDB.cost.ToString(CultureInfo.InvariantCulture));
            versionedObjectJson.Add("PerformedBy", equipmentMaintenanceDB.performedBy);
            versionedObjectJson.Add("FarmContactID", equipmentMaintenanceDB.farmContactID);
            versionedObjectJson.Add("Cost2", equipmentMaintenanceDB.cost2.ToString(CultureInfo.InvariantCulture));
            versionedObjectJson.Add("Cost3", equipmentMaintenanceDB.cost3.ToString(CultureInfo.InvariantCulture));
            versionedObjectJson.Add("Vendor", equipmentMaintenanceDB.vendor);
            versionedObjectJson.Add("EquipmentWorkOrderID", equipmentMaintenanceDB.equipmentWorkOrderID);
            versionedObjectJson.Add("Tax1", equipmentMaintenanceDB.tax1.ToString(CultureInfo.InvariantCulture));
            versionedObjectJson.Add("Tax2", equipmentMaintenanceDB.tax2.ToString(CultureInfo.InvariantCulture));
            versionedObjectJson.Add("PartsCost", equipmentMaintenanceDB.partsCost.ToString(CultureInfo.InvariantCulture));
            versionedObjectJson.Add("LabourCost", equipmentMaintenanceDB.labourCost.ToString(CultureInfo.InvariantCulture));

            // Header and body are wrapped together under Version and VersionedObject, the two
            // objects the sync method takes as arguments.
            JObject cropRecordJson = new JObject();
            cropRecordJson.Add("Version", versionJson);
            cropRecordJson.Add("VersionedObject", versionedObjectJson);

            return cropRecordJson;
        }

        #endregion
    }
}
