/*
 * Keeps the local FertilityPlanFieldWorkOrderDB table in step with the server and builds the JSON
 * that goes back. Each record travels as a pair: a "Version" object holding the change metadata
 * and a "VersionedObject" object holding the row's fields.
 * fertilityPlanFieldWorkOrderSyncFromServer reads such a pair from System.Json objects, and
 * toJsonObject builds one with Newtonsoft JObjects. Both use the same key names, so a row written
 * by one can be read by the other.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Globalization;
using System.Json;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BelroVan
{
    public static class FertilityPlanFieldWorkOrderDB_Sync
    {
        /// <summary>
        /// Replaces the local row with the server's copy. It deletes by ID first and then inserts,
        /// so an incoming record never lands beside an older row with the same ID. A pair flagged
        /// Deleted stops after the delete.
        /// </summary>
        public static void fertilityPlanFieldWorkOrderSyncFromServer(JsonObject version, JsonObject versionedObject)
        {
            try
            {
                DatabaseWrapper db = Global.navigationState.userDatabase.getCon();
                String fertilityPlanFieldWorkOrderID = (String)versionedObject["FertilityPlanFieldWorkOrderID"];
                // The delete runs before any other field is read. If a later cast throws, the old
                // row is already gone and nothing is inserted in its place.
                db.Query<FertilityPlanFieldWorkOrderDB>("delete from FertilityPlanFieldWorkOrderDB where fertilityPlanFieldWorkOrderID=?", fertilityPlanFieldWorkOrderID);

                // A true Deleted flag means the server removed the record. The delete above is
                // then the whole sync.
                if ((bool)version["Deleted"])
                    return;

                int version0ObjectVersion = (int)version["ObjectVersion"];

                FertilityPlanFieldWorkOrderDB fertilityPlanFieldWorkOrderDB = new FertilityPlanFieldWorkOrderDB();
                fertilityPlanFieldWorkOrderDB.fertilityPlanFieldWorkOrderID = (String)versionedObject["FertilityPlanFieldWorkOrderID"];
                fertilityPlanFieldWorkOrderDB.fertilityPlanID = (String)versionedObject["FertilityPlanID"];
                fertilityPlanFieldWorkOrderDB.fieldWorkOrderID = (String)versionedObject["FieldWorkOrderID"];
                // SortOrder is cast straight to long here, matching the numeric value that
                // toJsonObject writes.
                fertilityPlanFieldWorkOrderDB.sortOrder = (long)versionedObject["SortOrder"];
                db.Insert(fertilityPlanFieldWorkOrderDB);
            }
            catch (Exception ex)
            {
                // Any failure is only logged, so one bad record does not stop the caller from
                // handling the records after it.
                Global.Logger?.LogError(ex.ToString());
            }
        }


        /// <summary>
        /// Wraps the row for upload. When delete is true, the same fields are sent with Deleted
        /// set, so the receiver can find the row by its ID.
        /// </summary>
        public static JObject toJsonObject(this FertilityPlanFieldWorkOrderDB fertilityPlanFieldWorkOrderDB, bool delete)
        {
            JObject version = new JObject();
            version.Add("ObjectType", "fertilityplanfieldworkorder");
            // This object type is sent as version 1. Unlike the fertilizer and field types, it
            // carries no PreviousDateChanged.
            version.Add("ObjectVersion", 1);
            version.Add("UserID", Global.navigationState.ClientDeviceUserDB.userid.ToString() ?? "");
            version.Add("ClientDeviceID", Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString() ?? "");
            // The change stamp is the current UTC tick count as an invariant-culture string, so it
            // is a plain integer whatever the device locale.
            version.Add("DateChanged", DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture));
            version.Add("Deleted", delete);

            JObject versionedObject = new JObject();
            versionedObject.Add("FertilityPlanFieldWorkOrderID", fertilityPlanFieldWorkOrderDB.fertilityPlanFieldWorkOrderID ?? "");
            versionedObject.Add("FertilityPlanID", fertilityPlanFieldWorkOrderDB.fertilityPlanID ?? "");
            versionedObject.Add("FieldWorkOrderID", fertilityPlanFieldWorkOrderDB.fieldWorkOrderID ?? "");
            versionedObject.Add("SortOrder", fertilityPlanFieldWorkOrderDB.sortOrder);

            JObject fertilityPlanFieldWorkOrderDBObject = new JObject();
            fertilityPlanFieldWorkOrderDBObject.Add("Version", version);
            fertilityPlanFieldWorkOrderDBObject.Add("VersionedObject", versionedObject);

            return fertilityPlanFieldWorkOrderDBObject;
        }
    }
}
