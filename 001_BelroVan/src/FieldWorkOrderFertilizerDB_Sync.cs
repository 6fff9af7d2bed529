/*
 * Moves fertilizer lines of a field work order between the server's versioned JSON and the local
 * SQLite table. An incoming record deletes any local row with the same ID and then, unless its
 * version is flagged deleted, inserts a fresh row built from the payload, so applying it acts as
 * an upsert. An outgoing row is wrapped in a Version/VersionedObject envelope whose
 * PreviousDateChanged carries the row's current stamp, so the receiver can tell which version the
 * change builds on.
 */
using System;
using System.Globalization;
using System.Json;
using System.Net.Http;
using Newtonsoft.Json.Linq;


namespace BelroVan
{
    public static class FieldWorkOrderFertilizerDB_Sync
    {
        //From Server
        public static void fieldWorkOrderFertilizerSyncFromServer(JsonObject version, JsonObject versionedObject)
        {
            // Any failure, such as a missing key or a value of the wrong JSON type, is only
            // logged, and the caller gets no exception or result telling it the record was not
            // applied.
            try
            {
                //delete it first, it may exist
                var MyDatabaseWrapper = Global.navigationState.userDatabase.getCon();
                MyDatabaseWrapper.Query<FieldWorkOrderFertilizerDB>("delete from FieldWorkOrderFertilizerDB where fieldWorkOrderFertilizerID=?", (string)versionedObject["FieldWorkOrderFertilizerID"]);

                //was it deleted?
                if ((bool)version["Deleted"])
                    return;

                // The constructor's generated ID and stamps are overwritten below, so the stored
                // row matches the server record field for field.
                FieldWorkOrderFertilizerDB FWOFDB = new FieldWorkOrderFertilizerDB();

                FWOFDB.fieldWorkOrderFertilizerID = (string)versionedObject["FieldWorkOrderFertilizerID"];
                FWOFDB.fieldWorkOrderID = (string)versionedObject["FieldWorkOrderID"];
                FWOFDB.fertilizerID = (string)versionedObject["FertilizerID"];
                FWOFDB.rate = (double)versionedObject["Rate"];
                FWOFDB.rateUnit = (string)versionedObject["RateUnit"];
                FWOFDB.totalQuantityOfProduct = (double)versionedObject["TotalQuantityOfProduct"];
                FWOFDB.totalQuantityUnit = (string)versionedObject["TotalQuantityUnit"];
                FWOFDB.sortOrder = (long)versionedObject["SortOrder"];
                // Both stamps come from the Version block, not from the object, so the local row
                // keeps the server's version chain.
                FWOFDB.previousDateChanged = (string)version["PreviousDateChanged"];
                FWOFDB.dateChanged = (string)version["DateChanged"];

                MyDatabaseWrapper.Insert(FWOFDB, typeof(FieldWorkOrderFertilizerDB));
            }
            catch (Exception ex)
            {
                Global.Logger?.LogError(ex.ToString());

            }
        }

        /// <summary>
        /// The outgoing DateChanged is the current UTC tick count, and PreviousDateChanged is the
        /// stamp stored on the row. For example, a row stamped "100" yields PreviousDateChanged
        /// "100" and a new, larger DateChanged. The row itself is left unchanged.
        /// </summary>
        public static JObject toJsonObject(this FieldWorkOrderFertilizerDB fieldWorkOrderFertilizerDB, bool delete)
        {
            JObject version = new JObject();
            version.Add("ObjectType", "fieldworkorderfertilizer");
            version.Add("ObjectVersion", 1);
            version.Add("UserID", Global.navigationState.ClientDeviceUserDB.userid.ToString() ?? "");
            version.Add("ClientDeviceID", Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString() ?? "");
            version.Add("DateChanged", DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture));
            version.Add("PreviousDateChanged", fieldWorkOrderFertilizerDB.dateChanged ?? "");
            version.Add("Deleted", delete);


            JObject obj = new JObject();
            obj.Add("FieldWorkOrderFertilizerID", fieldWorkOrderFertilizerDB.fieldWorkOrderFertilizerID ?? "");
            obj.Add("FieldWorkOrderID", fieldWorkOrderFertilizerDB.fieldWorkOrderID ?? "");

            obj.Add("FertilizerID", fieldWorkOrderFertilizerDB.fertilizerID ?? "");
            // Rate and TotalQuantityOfProduct are sent as invariant-culture text, so 2.5 becomes
            // "2.5" on every device locale and never "2,5".
            obj.Add("Rate", fieldWorkOrderFertilizerDB.rate.ToString(CultureInfo.InvariantCulture) ?? "");
            obj.Add("RateUnit", fieldWorkOrderFertilizerDB.rateUnit);

            obj.Add("TotalQuantityOfProduct", fieldWorkOrderFertilizerDB.totalQuantityOfProduct.ToString(CultureInfo.InvariantCulture) );
            obj.Add("TotalQuantityUnit", fieldWorkOrderFertilizerDB.totalQuantityUnit ?? "");
            obj.Add("SortOrder", fieldWorkOrderFertilizerDB.sortOrder);

            JObject VersionObject = new JObject();
            VersionObject.Add("Version", version);
            VersionObject.Add("VersionedObject", obj);

            return VersionObject;
        }
    }
}
