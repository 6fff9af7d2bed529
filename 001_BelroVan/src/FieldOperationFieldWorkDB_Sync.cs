/*
 * Keeps local field-work rows in step with the sync server's JSON.
 * fieldOperationFieldWorkSyncFromServer deletes the local row with the incoming ID and, unless the
 * version is flagged deleted, inserts one built from the message. toJsonObject builds the outgoing
 * Version header, holding user, device, change stamps and delete flag, together with a
 * VersionedObject of the row's fields. Both rely on the connection and current user held in
 * Global.navigationState.
 */
using System;
using System.Data.Common;
using System.Globalization;
using System.Json;


using Newtonsoft.Json.Linq;

namespace BelroVan
{
    public static class FieldOperationFieldWorkDB_Sync
    {
        /// <summary>
        /// Deleting first and then inserting works as an upsert on FieldOperationFieldWorkID, so a
        /// repeated message leaves one row. Any exception is logged and swallowed, so one bad
        /// message does not stop the caller.
        /// </summary>
        public static void fieldOperationFieldWorkSyncFromServer(JsonObject version, JsonObject versionedObject)
        {
            try
            {
                var con = Global.navigationState.userDatabase.getCon();

                var sql = "delete from FieldOperationFieldWorkDB  where fieldOperationFieldWorkID=?";
                con.Query<FieldOperationFieldWorkDB>(sql, (string)versionedObject["FieldOperationFieldWorkID"]);

                // A delete message ends here, with no row left.
                if ((bool)version["Deleted"])
                    return;

                var insertRecord = new FieldOperationFieldWorkDB();
                insertRecord.fieldOperationFieldWorkID = (string)versionedObject["FieldOperationFieldWorkID"];
                insertRecord.fieldWorkOrderFieldWorkID = (string)versionedObject["FieldWorkOrderFieldWorkID"];
                insertRecord.fieldOperationID = (string)versionedObject["FieldOperationID"];
                insertRecord.fieldWorkType = (string)versionedObject["FieldWorkType"];
                insertRecord.notes = (string)versionedObject["Notes"];

                // The server's stamps replace the constructor's defaults.
                insertRecord.previousDateChanged = (string)version["PreviousDateChanged"];
                insertRecord.dateChanged = (string)version["DateChanged"];

                con.Insert(insertRecord, insertRecord.GetType());
            }
            catch (Exception err)
            {
                Global.Logger?.LogError(err.ToString());
            }
        }

        public static JObject toJsonObject(this FieldOperationFieldWorkDB fieldOperationFieldWorkDB, bool delete)
        {
            JObject version = new JObject();
            version.Add("ObjectType", "fieldoperationfieldwork");
            version.Add("ObjectVersion", 1);
            version.Add("UserID", Global.navigationState.ClientDeviceUserDB.userid.ToString() ?? "");
            version.Add("ClientDeviceID", Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString() ?? "");
            // A fresh UTC tick count becomes DateChanged, and the row's stored stamp is sent as
            // PreviousDateChanged without changing the row.
            version.Add("DateChanged", DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture));
            version.Add("PreviousDateChanged", fieldOperationFieldWorkDB.dateChanged ?? "");
            version.Add("Deleted", delete);

            var versionedObject = new JObject();
            versionedObject.Add("FieldOperationFieldWorkID", fieldOperationFieldWorkDB.fieldOperationFieldWorkID ?? "");
            versionedObject.Add("FieldOperationID", fieldOperationFieldWorkDB.fieldOperationID ?? "");
            // Null text is sent as "", so every key is present with a string value.
            versionedObject.Add("Notes", fieldOperationFieldWorkDB.notes ?? "");
            versionedObject.Add("FieldWorkOrderFieldWorkID", fieldOperationFieldWorkDB.fieldWorkOrderFieldWorkID ?? "");
            versionedObject.Add("FieldWorkType", fieldOperationFieldWorkDB.fieldWorkType ?? "");

            var jsonObject = new JObject();
            jsonObject.Add("Version", version);
            jsonObject.Add("VersionedObject", versionedObject);

            return jsonObject;
        }
    }
}
