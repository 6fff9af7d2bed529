/*
 * Keeps local harvest rows of field operations in step with the sync server's JSON.
 * fieldOperationHarvestSyncFromServer deletes the local row with the incoming ID and, unless the
 * version is flagged deleted, inserts one built from the message. toJsonObject builds the outgoing
 * message from a Version header, with user, device, change stamps and delete flag, and a
 * VersionedObject with the row's fields. Both use the connection and current user held in
 * Global.navigationState.
 */
using Newtonsoft.Json.Linq;

using System;
using System.Data.Common;
using System.Globalization;
using System.Json;

namespace BelroVan
{
    public static class FieldOperationHarvestDB_Sync
    {
        /// <summary>
        /// Deleting first and then inserting works as an upsert on FieldOperationHarvestID, so
        /// applying a message twice leaves one row. Any exception is logged and swallowed.
        /// </summary>
        public static void fieldOperationHarvestSyncFromServer(JsonObject version, JsonObject versionedObject)
        {
            try
            {
                var con = Global.navigationState.userDatabase.getCon();

                var sql = "delete from FieldOperationHarvestDB  where fieldOperationHarvestID=?";
                con.Query<FieldOperationFieldWorkDB>(sql, (string)versionedObject["FieldOperationHarvestID"]);

                // A delete message stops after the delete, with no row inserted.
                if ((bool)version["Deleted"])
                    return;

                var insertRecord = new FieldOperationHarvestDB();
                insertRecord.fieldOperationHarvestID = (string)versionedObject["FieldOperationHarvestID"];
                insertRecord.fieldWorkOrderHarvestID = (string)versionedObject["FieldWorkOrderHarvestID"];
                insertRecord.fieldOperationID = (string)versionedObject["FieldOperationID"];
                insertRecord.harvestOperationType = (string)versionedObject["HarvestOperationType"];
                insertRecord.notes = (string)versionedObject["Notes"];

                // The server's stamps overwrite the constructor's defaults.
                insertRecord.previousDateChanged = (string)version["PreviousDateChanged"];
                insertRecord.dateChanged = (string)version["DateChanged"];

                con.Insert(insertRecord, insertRecord.GetType());
            }
            catch (Exception err)
            {
                // The class and method name are put before the exception text so the log shows
                // where it came from.
                Global.Logger?.LogError("FieldOperationHarvestDB_Sync.fieldOperationHarvestSyncFromServer()" + err.ToString());
            }
        }

        public static JObject toJsonObject(this FieldOperationHarvestDB fieldOperationHarvestDB, bool delete)
        {
            JObject version = new JObject();
            version.Add("ObjectType", "fieldoperationharvest");
            version.Add("ObjectVersion", 1);
            version.Add("UserID", Global.navigationState.ClientDeviceUserDB.userid.ToString() ?? "");
            version.Add("ClientDeviceID", Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString() ?? "");
            // DateChanged is the current UTC tick count, and PreviousDateChanged is the row's
            // stored stamp, which stays as it was on the row.
            version.Add("DateChanged", DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture));
            version.Add("PreviousDateChanged", fieldOperationHarvestDB.dateChanged ?? "");
            version.Add("Deleted", delete);

            var versionedObject = new JObject();
            versionedObject.Add("FieldOperationHarvestID", fieldOperationHarvestDB.fieldOperationHarvestID ?? "");
            versionedObject.Add("FieldOperationID", fieldOperationHarvestDB.fieldOperationID ?? "");
            // Null text is sent as "", so each key carries a string.
            versionedObject.Add("Notes", fieldOperationHarvestDB.notes ?? "");
            versionedObject.Add("FieldWorkOrderHarvestID", fieldOperationHarvestDB.fieldWorkOrderHarvestID ?? "");
            versionedObject.Add("HarvestOperationType", fieldOperationHarvestDB.harvestOperationType ?? "");

            var jsonObject = new JObject();
            jsonObject.Add("Version", version);
            jsonObject.Add("VersionedObject", versionedObject);

            return jsonObject;
        }
    }
}
