/*
 * Applies herbicide product lines from the server to the local table and builds the JSON envelope
 * for sending local ones. The incoming path deletes the row with the same FieldWorkOrderProductID,
 * returns if the version is flagged deleted, and otherwise inserts a new row from the payload. The
 * outgoing path nests the row's fields under VersionedObject next to a Version block. That block
 * holds the object type, user, device, a fresh DateChanged, the row's stored stamp as
 * PreviousDateChanged, and the delete flag.
 */
using System;
using System.Globalization;
using System.Json;
using System.Net.Http;
using Newtonsoft.Json.Linq;


namespace BelroVan
{
    public static class FieldWorkOrderProductDB_Sync
    {
        //From Server
        public static void fieldWorkOrderProductSyncFromServer(JsonObject version, JsonObject versionedObject)
        {
            // Any exception is logged and swallowed, so the method never throws and gives no sign
            // of whether the record was stored.
            try
            {
                //delete it first, it may exist
                var MyDatabaseWrapper = Global.navigationState.userDatabase.getCon();
                MyDatabaseWrapper.Query<FieldWorkOrderProductDB>("delete from FieldWorkOrderProductDB where fieldWorkOrderProductID=?", (string)versionedObject["FieldWorkOrderProductID"]);

                //was it deleted?
                if ((bool)version["Deleted"])
                    return;

                // Only live versions get here. A deleted one has already returned after the
                // delete.
                FieldWorkOrderProductDB fieldWorkOrderProductDB = new FieldWorkOrderProductDB();

                fieldWorkOrderProductDB.fieldWorkOrderProductID = (string)versionedObject["FieldWorkOrderProductID"];
                fieldWorkOrderProductDB.fieldWorkOrderID = (string)versionedObject["FieldWorkOrderID"];
                fieldWorkOrderProductDB.herbicideID = (string)versionedObject["HerbicideID"];
                fieldWorkOrderProductDB.herbicide = (string)versionedObject["Herbicide"];
                // Rate is read as text and parsed through Util, with a missing value becoming an
                // empty string first. TotalQuantityOfProduct and SortOrder below are cast directly
                // from their JSON values.
                fieldWorkOrderProductDB.rate = Util.StringToDouble((string)versionedObject["Rate"]??"");
                fieldWorkOrderProductDB.rateType = (string)versionedObject["RateType"];
                fieldWorkOrderProductDB.notes = (string)versionedObject["Notes"];
                fieldWorkOrderProductDB.totalQuantityOfProduct = (double)versionedObject["TotalQuantityOfProduct"];
                fieldWorkOrderProductDB.totalQuantityUnit = (string)versionedObject["TotalQuantityUnit"];
                fieldWorkOrderProductDB.hoursRainfast = (string)versionedObject["HoursRainfast"];
                fieldWorkOrderProductDB.herbicideGroup = (string)versionedObject["HerbicideGroup"];
                fieldWorkOrderProductDB.sortOrder = (long)versionedObject["SortOrder"];
                // Both stamps are taken from the server's Version block, so the next upload of
                // this row names the server's DateChanged as its PreviousDateChanged.
                fieldWorkOrderProductDB.previousDateChanged = (string)version["PreviousDateChanged"];
                fieldWorkOrderProductDB.dateChanged = (string)version["DateChanged"];

                MyDatabaseWrapper.Insert(fieldWorkOrderProductDB, typeof(FieldWorkOrderProductDB));
            }
            catch (Exception ex)
            {
                Global.Logger?.LogError(ex.ToString());

            }
        }

        /// <summary>
        /// DateChanged is the current UTC tick count at the call. For example, a row stored with
        /// dateChanged "100" goes out with PreviousDateChanged "100" and a larger DateChanged. The
        /// row is not modified.
        /// </summary>
        public static JObject toJsonObject(this FieldWorkOrderProductDB fieldWorkOrderProduct, bool delete)
        {
            JObject version = new JObject();
            version.Add("ObjectType", "fieldworkorderproduct");
            version.Add("ObjectVersion", 1);
            version.Add("UserID", Global.navigationState.ClientDeviceUserDB.userid.ToString() ?? "");
            version.Add("ClientDeviceID", Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString() ?? "");
            version.Add("DateChanged", DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture));
            version.Add("PreviousDateChanged", fieldWorkOrderProduct.dateChanged ?? "");
            version.Add("Deleted", delete);

            JObject obj = new JObject();
            obj.Add("FieldWorkOrderProductID", fieldWorkOrderProduct.fieldWorkOrderProductID ?? "");
            obj.Add("FieldWorkOrderID", fieldWorkOrderProduct.fieldWorkOrderID ?? "");
            // These fields are added as they are, without an empty-string fallback, and Rate,
            // TotalQuantityOfProduct and SortOrder are added as JSON numbers.
            obj.Add("HerbicideID", fieldWorkOrderProduct.herbicideID);
            obj.Add("Herbicide", fieldWorkOrderProduct.herbicide);
            obj.Add("Rate", fieldWorkOrderProduct.rate);
            obj.Add("RateType", fieldWorkOrderProduct.rateType);
            obj.Add("Notes", fieldWorkOrderProduct.notes);
            obj.Add("TotalQuantityOfProduct", fieldWorkOrderProduct.totalQuantityOfProduct);
            obj.Add("TotalQuantityUnit", fieldWorkOrderProduct.totalQuantityUnit);
            obj.Add("HoursRainfast", fieldWorkOrderProduct.hoursRainfast);
            obj.Add("HerbicideGroup", fieldWorkOrderProduct.herbicideGroup);
            obj.Add("SortOrder", fieldWorkOrderProduct.sortOrder);
           

            JObject VersionObject = new JObject();
            VersionObject.Add("Version", version);
            VersionObject.Add("VersionedObject", obj);

            return VersionObject;
        }
    }
    
}
