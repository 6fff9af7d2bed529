/*
 * Defines the local record that links one piece of equipment to one farm with owner and renter
 * flags, and converts it to and from the server sync format. FarmEquipmentSyncFromServer removes
 * the local row for the incoming FarmEquipmentID and reinserts it from the payload unless the
 * change is a deletion. toJsonObject builds the matching Version and VersionedObject pair at
 * object version 1.
 */
using System;
using SQLite;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Globalization;
using Newtonsoft.Json.Bson;
using System.Linq;
using Microsoft.Extensions.Logging;
using System.Json;

namespace BelroVan
{
    /// <summary>
    /// Rows are keyed by their own id rather than by equipmentID, so several rows can share one
    /// equipmentID. isOwner and isRenter are separate flags, and no rule here ties them together.
    /// </summary>
    public class FarmEquipmentDB
    {
        [PrimaryKey]
        public string farmEquipmentID { get; set; }
        public string equipmentID { get; set; }
        public string farmID { get; set; }
        public bool isOwner { get; set; }
        public bool isRenter { get; set; }

        public string previousDateChanged { get; set; }
        public string dateChanged { get; set; }

        /// <summary>
        /// A new link gets a fresh id, empty Guid strings for both references, neither flag set,
        /// previousDateChanged "0", and the current UTC tick count as dateChanged.
        /// </summary>
        public FarmEquipmentDB()
        {
            farmEquipmentID = Guid.NewGuid().ToString();
            equipmentID = Guid.Empty.ToString();
            farmID = Guid.Empty.ToString();
            isOwner = false;
            isRenter = false;
            previousDateChanged = "0";
            dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
        }
    }

    public static class FarmEquipmentDB_Sync
    {
        public static void FarmEquipmentSyncFromServer(JsonObject version, JsonObject versionedObject)
        {
            try
            {
                DatabaseWrapper con = Global.navigationState.userDatabase.getCon();
                // The existing row is removed by id before Deleted is checked. A deletion
                // therefore needs no further fields, and any other change becomes a replace.
                con.Query<EquipmentFuelDB>("delete from FarmEquipmentDB where farmEquipmentID=?", (string)versionedObject["FarmEquipmentID"]);

                bool deleted = (bool)version["Deleted"];

                if (deleted)
                {
                    return;
                }

                FarmEquipmentDB farmEquipment = new FarmEquipmentDB();
                farmEquipment.farmEquipmentID = (string)versionedObject["FarmEquipmentID"];
                farmEquipment.equipmentID = (string)versionedObject["EquipmentID"];
                farmEquipment.farmID = (string)versionedObject["FarmID"];
                farmEquipment.isOwner = (bool)versionedObject["IsOwner"];
                farmEquipment.isRenter = (bool)versionedObject["IsRenter"];

                farmEquipment.previousDateChanged = (string)version["PreviousDateChanged"];
                farmEquipment.dateChanged = (string)version["DateChanged"];

                // If anything above throws after the delete, the catch only logs it and the link
                // stays absent locally.
                con.Insert(farmEquipment, farmEquipment.GetType());
            }
            catch (Exception e)
            {
                Global.Logger?.LogError(e.ToString());
            }
        }

        /// <summary>
        /// Sends every field whether or not delete is set. PreviousDateChanged carries the stored
        /// dateChanged, and the new DateChanged tick stamp is not written back to the record.
        /// </summary>
        public static JObject toJsonObject(this FarmEquipmentDB farmEquipmentDB, bool delete)
        {
            JObject version = new JObject();
            version.Add("ObjectType", "farmequipment");
            version.Add("ObjectVersion", 1);
            version.Add("UserID", Global.navigationState.ClientDeviceUserDB.userid.ToString() ?? "");
            version.Add("ClientDeviceID", Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString() ?? "");
            version.Add("DateChanged", DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture));
            version.Add("PreviousDateChanged", farmEquipmentDB.dateChanged ?? "");
            version.Add("Deleted", delete);
            JObject versionedObject = new JObject();
            versionedObject.Add("FarmEquipmentID", farmEquipmentDB.farmEquipmentID ?? "");
            versionedObject.Add("EquipmentID", farmEquipmentDB.equipmentID ?? "");
            versionedObject.Add("FarmID", farmEquipmentDB.farmID);
            versionedObject.Add("IsOwner", farmEquipmentDB.isOwner);
            versionedObject.Add("IsRenter", farmEquipmentDB.isRenter);

            JObject versionAndVersionedObject = new JObject();
            versionAndVersionedObject.Add("Version", version);
            versionAndVersionedObject.Add("VersionedObject", versionedObject);
            return versionAndVersionedObject;
        }
    }
}
