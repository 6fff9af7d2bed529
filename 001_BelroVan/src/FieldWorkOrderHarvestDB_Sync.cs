/*
 * Applies server harvest records to the local table and builds the outgoing envelope for local
 * changes. The incoming path deletes by FieldWorkOrderHarvestID, stops there if the version is
 * flagged deleted, and otherwise inserts a new row filled from the payload and the version stamps.
 * The outgoing path pairs a Version block, which carries the object type, user, device, stamps and
 * delete flag, with the row's fields under VersionedObject.
 */
using System;
using System.Globalization;
using System.Json;
using System.Net.Http;
using Newtonsoft.Json.Linq;

namespace BelroVan
{
    public static class FieldWorkOrderHarvestDB_Sync
    {
        //From Server Direct From Sync
        public static void fieldWorkOrderHarvestSyncFromServer(JsonObject version, JsonObject versionedObject)
        {
            // Any exception is logged with the method name in front and not rethrown, so a record
            // that fails to apply gives the sync loop no signal.
            try
            {
                //delete it first, it may exist
                var MyDatabaseWrapper = Global.navigationState.userDatabase.getCon();
                MyDatabaseWrapper.Query<FieldWorkOrderFieldWorkDB>("delete from FieldWorkOrderHarvestDB where fieldWorkOrderHarvestID=?", (string)versionedObject["FieldWorkOrderHarvestID"]);

                //was it deleted?
                if ((bool)version["Deleted"])
                    return;

                // A new row is built rather than updating in place, because the earlier delete
                // already removed any existing copy.
                FieldWorkOrderHarvestDB fieldWorkOrderHarvestDB = new FieldWorkOrderHarvestDB();

                fieldWorkOrderHarvestDB.fieldWorkOrderHarvestID = (string)versionedObject["FieldWorkOrderHarvestID"];
                fieldWorkOrderHarvestDB.fieldWorkOrderID = (string)versionedObject["FieldWorkOrderID"];
                fieldWorkOrderHarvestDB.harvestOperationType = (string)versionedObject["HarvestOperationType"];
                fieldWorkOrderHarvestDB.notes = (string)versionedObject["Notes"];
                fieldWorkOrderHarvestDB.description = (string)versionedObject["Description"];
                // The local row takes both stamps from the server version, so its dateChanged
                // becomes the base for the next upload's PreviousDateChanged.
                fieldWorkOrderHarvestDB.previousDateChanged = (string)version["PreviousDateChanged"];
                fieldWorkOrderHarvestDB.dateChanged = (string)version["DateChanged"];

                MyDatabaseWrapper.Insert(fieldWorkOrderHarvestDB, typeof(FieldWorkOrderHarvestDB));
            }
            catch (Exception ex)
            {
                Global.Logger?.LogError("FieldWorkOrderHarvestDB_Sync.fieldWorkOrderHarvestSyncFromServer Error:" + ex.ToString());

            }
        }

        /// <summary>
        /// The envelope's DateChanged is the current UTC tick count and its PreviousDateChanged is
        /// the row's stored dateChanged. For example, stored "100" gives PreviousDateChanged "100"
        /// and a new, larger DateChanged. Null text fields go out as empty strings.
        /// </summary>
        public static JObject toJsonObject(this FieldWorkOrderHarvestDB fieldWorkOrderHarvestDB, bool delete)
        {
            JObject version = new JObject();
            version.Add("ObjectType", "fieldworkorderharvest");
            version.Add("ObjectVersion", 1);
            version.Add("UserID", Global.navigationState.ClientDeviceUserDB.userid.ToString() ?? "");
            version.Add("ClientDeviceID", Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString() ?? "");
            version.Add("DateChanged", DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture));
            version.Add("PreviousDateChanged", fieldWorkOrderHarvestDB.dateChanged ?? "");
            version.Add("Deleted", delete);


            JObject obj = new JObject();
            obj.Add("FieldWorkOrderHarvestID", fieldWorkOrderHarvestDB.fieldWorkOrderHarvestID ?? "");
            obj.Add("FieldWorkOrderID", fieldWorkOrderHarvestDB.fieldWorkOrderID ?? "");
            obj.Add("HarvestOperationType", fieldWorkOrderHarvestDB.harvestOperationType ?? "");
            obj.Add("Notes", fieldWorkOrderHarvestDB.notes ?? "");
            obj.Add("Description", fieldWorkOrderHarvestDB.description ?? "");

            JObject VersionObject = new JObject();
            VersionObject.Add("Version", version);
            VersionObject.Add("VersionedObject", obj);

            return VersionObject;
        }
    }
}
