/*
 * Converts field work entries between server sync JSON and the local table, in both directions.
 * Applying a server record first deletes the local row with that ID, then re-inserts it from the
 * payload unless the version is marked Deleted, so repeated deliveries of one record leave a
 * single row. toJsonObject builds the reverse envelope: the row goes under VersionedObject, next
 * to a Version block holding user, device, timestamps and the delete flag.
 */
using System;
using System.Globalization;
using System.Json;
using System.Net.Http;
using Newtonsoft.Json.Linq;


namespace BelroVan
{
    public static class FieldWorkOrderFieldWorkDB_Sync
    {
        //From Server
        public static void fieldWorkOrderFieldWorkSyncFromServer(JsonObject version, JsonObject versionedObject)
        {
            // Errors are logged and swallowed, so the method returns normally whether or not the
            // record was stored.
            try
            {
                //delete it first, it may exist
                var MyDatabaseWrapper = Global.navigationState.userDatabase.getCon();
                MyDatabaseWrapper.Query<FieldWorkOrderFieldWorkDB>("delete from FieldWorkOrderFieldWorkDB where fieldWorkOrderFieldWorkID=?", (string)versionedObject["FieldWorkOrderFieldWorkID"]);

                //was it deleted?
                if ((bool)version["Deleted"])
                    return;

                // This is reached only for a live version. A deleted one has already returned
                // after the delete, so it needs no fields beyond the ID.
                FieldWorkOrderFieldWorkDB fieldWorkOrderFieldWorkDB = new FieldWorkOrderFieldWorkDB();

                fieldWorkOrderFieldWorkDB.fieldWorkOrderFieldWorkID = (string)versionedObject["FieldWorkOrderFieldWorkID"];
                fieldWorkOrderFieldWorkDB.fieldWorkOrderID = (string)versionedObject["FieldWorkOrderID"];
                fieldWorkOrderFieldWorkDB.fieldWorkType = (string)versionedObject["FieldWorkType"];
                fieldWorkOrderFieldWorkDB.notes = (string)versionedObject["Notes"];
                fieldWorkOrderFieldWorkDB.description = (string)versionedObject["Description"];
                // The stamps are copied from the server's Version block, so a later upload from
                // this row chains from the server's DateChanged.
                fieldWorkOrderFieldWorkDB.previousDateChanged = (string)version["PreviousDateChanged"];
                fieldWorkOrderFieldWorkDB.dateChanged = (string)version["DateChanged"];

                MyDatabaseWrapper.Insert(fieldWorkOrderFieldWorkDB, typeof(FieldWorkOrderFieldWorkDB));
            }
            catch (Exception ex)
            {
                Global.Logger?.LogError(ex.ToString());

            }
        }

        /// <summary>
        /// Every object field falls back to an empty string, so the server receives every key with
        /// a string value even when a property is null.
        /// </summary>
        public static JObject toJsonObject(this FieldWorkOrderFieldWorkDB fieldWorkOrderFieldWorkDB, bool delete)
        {
            JObject version = new JObject();
            version.Add("ObjectType", "fieldworkorderfieldwork");
            version.Add("ObjectVersion", 1);
            version.Add("UserID", Global.navigationState.ClientDeviceUserDB.userid.ToString() ?? "");
            version.Add("ClientDeviceID", Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString() ?? "");
            // The stamp is taken at call time, so building the envelope twice for the same row
            // gives two different DateChanged values with the same PreviousDateChanged.
            version.Add("DateChanged", DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture));
            version.Add("PreviousDateChanged", fieldWorkOrderFieldWorkDB.dateChanged ?? "");
            version.Add("Deleted", delete);

            JObject obj = new JObject();
            obj.Add("FieldWorkOrderFieldWorkID", fieldWorkOrderFieldWorkDB.fieldWorkOrderFieldWorkID ?? "");
            obj.Add("FieldWorkOrderID", fieldWorkOrderFieldWorkDB.fieldWorkOrderID ?? "");
            obj.Add("FieldWorkType", fieldWorkOrderFieldWorkDB.fieldWorkType ?? "");
            obj.Add("Notes", fieldWorkOrderFieldWorkDB.notes ?? "");
            obj.Add("Description", fieldWorkOrderFieldWorkDB.description ?? "");

            JObject VersionObject = new JObject();
            VersionObject.Add("Version", version);
            VersionObject.Add("VersionedObject", obj);

            return VersionObject;
        }
    }   
}
