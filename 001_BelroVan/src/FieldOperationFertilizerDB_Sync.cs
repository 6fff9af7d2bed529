/*
 * Keeps local fertilizer rows of field operations in step with the sync server's JSON.
 * fieldOperationFertilizerSyncFromServer deletes the local row whose ID the message carries and,
 * unless the version is flagged deleted, inserts a new row from the message's fields and stamps.
 * toJsonObject builds the outgoing message, a Version header with user, device, change stamps and
 * delete flag plus a VersionedObject holding the row's fields as text. Both read the connection
 * and current user from Global.navigationState.
 */
using Newtonsoft.Json.Linq;

using System;
using System.Data.Common;
using System.Globalization;
using System.Json;

namespace BelroVan
{
    public static class FieldOperationFertilizerDB_Sync
    {

        /// <summary>
        /// Deleting first and then inserting works as an upsert keyed on
        /// FieldOperationFertilizerID, so the same message applied twice leaves one row. Exceptions
        /// from the query, any cast or the insert are logged and swallowed.
        /// </summary>
        public static void fieldOperationFertilizerSyncFromServer(JsonObject version, JsonObject versionedObject)
        {
            try
            {
                var con = Global.navigationState.userDatabase.getCon();

                var sql = "delete from FieldOperationFertilizerDB  where fieldOperationFertilizerID=?";
                con.Query<FieldOperationFertilizerDB>(sql, (String)versionedObject["FieldOperationFertilizerID"]);

                // A deleted version stops after the delete, with nothing inserted.
                if ((bool)version["Deleted"])
                    return;

                var insertRecord = new FieldOperationFertilizerDB();
                insertRecord.fieldOperationFertilizerID = (string)versionedObject["FieldOperationFertilizerID"];
                insertRecord.fieldOperationID = (string)versionedObject["FieldOperationID"];
                insertRecord.fertilizerID = (string)versionedObject["FertilizerID"];
                insertRecord.fieldWorkOrderFertilizerID = (string)versionedObject["FieldWorkOrderFertilizerID"];
                // A missing Rate is passed to the parser as "" and not as null.
                insertRecord.rate = Util.StringToDouble((string)versionedObject["Rate"] ?? "");
                insertRecord.rateUnit = (string)versionedObject["RateUnit"];
                // SortOrder is sent as text by toJsonObject and read back here with an explicit
                // long cast.
                insertRecord.sortOrder = (long)versionedObject["SortOrder"];

                insertRecord.previousDateChanged = (string)version["PreviousDateChanged"];
                insertRecord.dateChanged = (string)version["DateChanged"];

                con.Insert(insertRecord, insertRecord.GetType());
            }
            catch (Exception err)
            {
                Global.Logger?.LogError(err.ToString());
            }
        }

        public static JObject toJsonObject(this FieldOperationFertilizerDB fieldOperationFertilizerDB, bool delete)
        {
            JObject version = new JObject();
            version.Add("ObjectType", "fieldoperationfertilizer");
            version.Add("ObjectVersion", 1);
            version.Add("UserID", Global.navigationState.ClientDeviceUserDB.userid.ToString() ?? "");
            version.Add("ClientDeviceID", Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString() ?? "");
            // The header's DateChanged is the current UTC tick count, and PreviousDateChanged is
            // the row's stored stamp, left unchanged on the row.
            version.Add("DateChanged", DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture));
            version.Add("PreviousDateChanged", fieldOperationFertilizerDB.dateChanged ?? "");
            version.Add("Deleted", delete);

            var versionedObject = new JObject();
            versionedObject.Add("FieldOperationFertilizerID", fieldOperationFertilizerDB.fieldOperationFertilizerID ?? "");
            versionedObject.Add("FieldOperationID", fieldOperationFertilizerDB.fieldOperationID ?? "");
            versionedObject.Add("FertilizerID", fieldOperationFertilizerDB.fertilizerID ?? "");
            versionedObject.Add("FieldWorkOrderFertilizerID", fieldOperationFertilizerDB.fieldWorkOrderFertilizerID ?? "");
            // Invariant culture gives "2.5" and not "2,5" on any device locale.
            versionedObject.Add("Rate", fieldOperationFertilizerDB.rate.ToString(CultureInfo.InvariantCulture) ?? "");
            versionedObject.Add("RateUnit", fieldOperationFertilizerDB.rateUnit ?? "");
            versionedObject.Add("SortOrder", fieldOperationFertilizerDB.sortOrder.ToString() ?? "");

            var jsonObject = new JObject();
            jsonObject.Add("Version", version);
            jsonObject.Add("VersionedObject", versionedObject);

            return jsonObject;
        }
    }
}
