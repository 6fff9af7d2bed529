/*
 * Keeps local blend rows of field operations in step with the sync server's JSON messages.
 * fieldOperationBlendSyncFromServer applies an incoming message: it deletes the local row with the
 * same ID and, unless the version is flagged deleted, inserts a row built from the message.
 * toJsonObject goes the other way and wraps a row's fields in a VersionedObject next to a Version
 * header with user, device, change stamps and delete flag. Both take the connection and current
 * user from Global.navigationState.
 */
using System;
using System.Data.Common;
using System.Json;
using System.Globalization;

using Newtonsoft.Json.Linq;

namespace BelroVan
{
    public static class FieldOperationBlendDB_Sync
    {
        /// <summary>
        /// Deleting first and then inserting works as an upsert keyed on FieldOperationBlendID, so
        /// applying the same message twice still leaves one row. An exception from the query, a
        /// cast or the insert is logged and swallowed, so the caller carries on.
        /// </summary>
        public static void fieldOperationBlendSyncFromServer(JsonObject version, JsonObject versionedObject)
        {
            try
            {
                var con = Global.navigationState.userDatabase.getCon();

                var sql = "delete from FieldOperationBlendDB  where fieldOperationBlendID=?";
                con.Query<FieldOperationBlendDB>(sql, (string)versionedObject["FieldOperationBlendID"]);

                // For a deleted version the delete above is the whole effect, and no row is
                // inserted.
                if ((bool)version["Deleted"])
                    return;

                var insertRecord = new FieldOperationBlendDB();
                insertRecord.fieldOperationBlendID = (string)versionedObject["FieldOperationBlendID"];
                insertRecord.fieldOperationID = (string)versionedObject["FieldOperationID"];
                insertRecord.blendID = (string)versionedObject["BlendID"];
                insertRecord.fieldWorkOrderBlendID = (string)versionedObject["FieldWorkOrderBlendID"];
                // A missing Rate is turned into "" before parsing, so the parser gets empty text
                // instead of null.
                insertRecord.rate = BelroVan.Util.StringToDouble((string)versionedObject["Rate"] ?? "");
                insertRecord.rateUnit = (string)versionedObject["RateUnit"];
                insertRecord.sortOrder = (long)versionedObject["SortOrder"];

                // The server's stamps replace the ones the constructor set, so the row records the
                // version it arrived with.
                insertRecord.previousDateChanged = (string)version["PreviousDateChanged"];
                insertRecord.dateChanged = (string)version["DateChanged"];

                con.Insert(insertRecord, insertRecord.GetType());
            }
            catch (Exception err)
            {
                Global.Logger?.LogError(err.ToString());
            }
        }

        public static JObject toJsonObject(this FieldOperationBlendDB fieldOperationBlendDB, bool delete)
        {
            JObject version = new JObject();
            version.Add("ObjectType", "fieldoperationblend");
            version.Add("ObjectVersion", 1);
            version.Add("UserID", Global.navigationState.ClientDeviceUserDB.userid.ToString() ?? "");
            version.Add("ClientDeviceID", Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString() ?? "");
            // The new stamp is the current UTC time in ticks (10,000,000 per second) as invariant
            // text. The row's stored dateChanged is sent as PreviousDateChanged, and the row
            // itself is not updated here.
            version.Add("DateChanged", DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture));
            version.Add("PreviousDateChanged", fieldOperationBlendDB.dateChanged ?? "");
            version.Add("Deleted", delete);

            var versionedObject = new JObject();
            versionedObject.Add("FieldOperationBlendID", fieldOperationBlendDB.fieldOperationBlendID ?? "");
            versionedObject.Add("FieldOperationID", fieldOperationBlendDB.fieldOperationID ?? "");
            versionedObject.Add("BlendID", fieldOperationBlendDB.blendID ?? "");
            versionedObject.Add("FieldWorkOrderBlendID", fieldOperationBlendDB.fieldWorkOrderBlendID ?? "");
            // Invariant culture keeps a dot as the decimal mark, so a rate of 2.5 is sent as "2.5"
            // whatever the device locale.
            versionedObject.Add("Rate", fieldOperationBlendDB.rate.ToString(CultureInfo.InvariantCulture) ?? "");
            versionedObject.Add("RateUnit", fieldOperationBlendDB.rateUnit ?? "");
            versionedObject.Add("SortOrder", fieldOperationBlendDB.sortOrder.ToString() ?? "");

            var jsonObject = new JObject();
            jsonObject.Add("Version", version);
            jsonObject.Add("VersionedObject", versionedObject);

            return jsonObject;
        }

    }
}
