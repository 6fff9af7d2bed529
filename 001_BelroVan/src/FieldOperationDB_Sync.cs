/*
 * Converts field operation rows to and from the sync server's JSON. toJsonObject builds an
 * outgoing message: a Version header with object type, user, device, the new and previous change
 * stamps and a delete flag, and a VersionedObject with the row's fields.
 * fieldOperationSyncFromServer applies an incoming message by deleting the local row with the same
 * ID and, unless the version is flagged deleted, inserting a row built from it. Both use the
 * connection and current user held in Global.navigationState.
 */
using System;
using System.Data.Common;
using System.Globalization;
using System.Json;

using Newtonsoft.Json.Linq;

namespace BelroVan
{
    public static class FieldOperationDB_Sync
    {
        public static JObject toJsonObject(this FieldOperationDB fieldOperationDB, bool delete)
        {
            JObject version = new JObject();
            version.Add("ObjectType", "fieldoperation");
            version.Add("ObjectVersion", 1);
            version.Add("UserID", Global.navigationState.ClientDeviceUserDB.userid.ToString() ?? "");
            version.Add("ClientDeviceID", Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString() ?? "");
            // DateChanged is a fresh UTC tick count, while PreviousDateChanged carries the row's
            // stored stamp; the row object itself is left unchanged.
            version.Add("DateChanged", DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture));
            version.Add("PreviousDateChanged", fieldOperationDB.dateChanged ?? "");
            version.Add("Deleted", delete);

            var versionedObject = new JObject();
            versionedObject.Add("FieldOperationID", fieldOperationDB.fieldOperationID ?? "");
            versionedObject.Add("CropPlantingID", fieldOperationDB.cropPlantingID ?? "");
            versionedObject.Add("Notes", fieldOperationDB.notes);
            versionedObject.Add("FieldWorkOrderID", fieldOperationDB.fieldWorkOrderID);
            versionedObject.Add("Acres", fieldOperationDB.acres);
            // The "s" format writes sortable yyyy-MM-ddTHH:mm:ss text with no fraction of a second
            // and no time zone, so the DateTime kind is not carried.
            versionedObject.Add("StartTimeStamp", fieldOperationDB.startTimeStamp.ToString("s"));
            versionedObject.Add("EndtimeStamp", fieldOperationDB.endTimeStamp.ToString("s"));
            versionedObject.Add("FarmContactID", fieldOperationDB.farmContactID);
            versionedObject.Add("FieldID", fieldOperationDB.fieldID);
            versionedObject.Add("FieldRegionID", fieldOperationDB.fieldRegionID);
            var jsonObject = new JObject();
            jsonObject.Add("Version", version);
            jsonObject.Add("VersionedObject", versionedObject);

            return jsonObject;
        }

        /// <summary>
        /// Deleting first and then inserting works as an upsert on FieldOperationID, so a repeated
        /// message leaves one row. An exception from any step is logged and swallowed.
        /// </summary>
        public static void fieldOperationSyncFromServer(JsonObject version, JsonObject versionedObject)
        {
            try
            {
                var con = Global.navigationState.userDatabase.getCon();

                var sql = $"delete from FieldOperationDB where fieldOperationID=?";
                var idValue = (string)versionedObject["FieldOperationID"];
                con.Query<FieldOperationDB>(sql, idValue);

                // A delete message ends here and leaves no local row.
                if ((Boolean)version["Deleted"])
                    return;

                var insertRecord = new FieldOperationDB();
                insertRecord.fieldOperationID = (string)versionedObject["FieldOperationID"];
                insertRecord.cropPlantingID = (string)versionedObject["CropPlantingID"];
                insertRecord.notes = (string)versionedObject["Notes"];
                insertRecord.fieldWorkOrderID = (string)versionedObject["FieldWorkOrderID"];
                insertRecord.acres = (Double)versionedObject["Acres"];
                // A missing timestamp becomes "", which Convert.ToDateTime rejects with a
                // FormatException; the catch logs it and no row is inserted.
                insertRecord.startTimeStamp = Convert.ToDateTime((string)versionedObject["StartTimeStamp"] ?? "");
                insertRecord.endTimeStamp = Convert.ToDateTime((string)versionedObject["EndTimeStamp"] ?? "");
                insertRecord.farmContactID = (string)versionedObject["FarmContactID"];
                insertRecord.fieldID = (string)versionedObject["FieldID"];
                insertRecord.fieldRegionID = (string)versionedObject["FieldRegionID"];

                // Server stamps replace the constructor's defaults, including the fresh tick
                // count.
                insertRecord.previousDateChanged = (string)version["PreviousDateChanged"];
                insertRecord.dateChanged = (string)version["DateChanged"];

                con.Insert(insertRecord, insertRecord.GetType());
            }
            catch (Exception err)
            {
                Global.Logger?.LogError(err.ToString());
            }
        }

    }
}
