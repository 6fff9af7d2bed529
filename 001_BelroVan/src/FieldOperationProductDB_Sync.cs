/*
 * Converts field operation product records between the local user database and the server's
 * versioned sync JSON, in both directions. The incoming path replaces the local row by ID. It
 * deletes any existing row first, stops there if the version is marked deleted, and otherwise
 * inserts a new row built from the versioned object plus the version's two dates. The outgoing
 * path wraps a record in a Version/VersionedObject envelope. Its PreviousDateChanged is the
 * record's stored dateChanged and its DateChanged is the current UTC tick count. Both paths read
 * Global.navigationState, which has to be populated first.
 */
using NLog;
using System;
using System.Json;

namespace BelroVan
{
    public static class FieldOperationProductDB_Sync
    {
        /// <summary>
        /// Any exception, such as a missing key, a failed cast or a failed insert, is caught and
        /// logged, so one bad record does not stop the caller; if it happens after the delete, the
        /// local row stays removed.
        /// </summary>
        public static void fieldOperationProductSyncFromServer(JsonObject version, JsonObject versionedObject)
        {
            try
            {
                DatabaseWrapper NonQueryCon = Global.navigationState.userDatabase.getCon();
                // Deleting before the Deleted check lets one path serve both removals and updates:
                // an update becomes delete-then-insert, so the later insert does not meet an
                // existing row with the same ID.
                NonQueryCon.Query<FieldOperationProductDB>("delete from FieldOperationProductDB where FieldOperationProductID=?", (string)versionedObject["FieldOperationProductID"]);
                //delete this record and exit;
                if ((bool)version["Deleted"] == true)
                    return;


                FieldOperationProductDB fieldOperationProduct = new FieldOperationProductDB();

                fieldOperationProduct.fieldOperationProductID = (string)versionedObject["FieldOperationProductID"];

                fieldOperationProduct.fieldOperationID = (string)versionedObject["FieldOperationID"];
                fieldOperationProduct.herbicideID = (string)versionedObject["HerbicideID"];
                fieldOperationProduct.herbicide = (string)versionedObject["Herbicide"];
                // Rate arrives as a string; a missing or null value is turned into "" before
                // parsing, so Util.StringToDouble decides what an empty value yields.
                fieldOperationProduct.rate = Util.StringToDouble((string)versionedObject["Rate"] ?? "");
                fieldOperationProduct.rateType = (string)versionedObject["RateType"];
                fieldOperationProduct.notes = (string)versionedObject["Notes"];
                fieldOperationProduct.totalQuantityOfProduct = Util.StringToDouble((string)versionedObject["TotalQuantityOfProduct"] ?? "");
                fieldOperationProduct.totalQuantityUnit = (string)versionedObject["TotalQuantityUnit"];
                fieldOperationProduct.hoursRainfast = (string)versionedObject["HoursRainfast"];
                fieldOperationProduct.herbicideGroup = (string)versionedObject["HerbicideGroup"];
                fieldOperationProduct.fieldWorkOrderProductID = (string)versionedObject["FieldWorkOrderProductID"];

                // The server's dates are stored as sent, so the next outgoing toJsonObject call
                // for this row reports this DateChanged as its PreviousDateChanged.
                fieldOperationProduct.previousDateChanged = (string)version["PreviousDateChanged"];
                fieldOperationProduct.dateChanged = (string)version["DateChanged"];

                NonQueryCon.Insert(fieldOperationProduct, fieldOperationProduct.GetType());
            }
            catch (Exception e)
            {
                // When no logger is set the failure is dropped without any record.
                Global.Logger?.LogError(e.ToString());
            }
        }

        /// <summary>
        /// Extension method; delete only sets the Deleted flag, and the full record is still sent
        /// either way.
        /// </summary>
        public static Newtonsoft.Json.Linq.JObject toJsonObject(this FieldOperationProductDB fieldOperationProductDB, bool delete)
        {
            Newtonsoft.Json.Linq.JObject versionJsonObj = new Newtonsoft.Json.Linq.JObject();
            versionJsonObj.Add("ObjectType", "fieldoperationproduct");
            versionJsonObj.Add("ObjectVersion", 1);	//ObjectVersion is always 1.  There is no object that has more than one version of the object type.
            // User and device IDs come from Global.navigationState.ClientDeviceUserDB, which must
            // be loaded before anything is sent.
            versionJsonObj.Add("UserID", Global.navigationState.ClientDeviceUserDB.userid.ToString() ?? "");
            versionJsonObj.Add("ClientDeviceID", Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString() ?? "");
            // The send time, not the record's own dateChanged, becomes this version's DateChanged;
            // ticks are written with the invariant culture as a plain digit string.
            versionJsonObj.Add("DateChanged", DateTime.UtcNow.Ticks.ToString(System.Globalization.CultureInfo.InvariantCulture));
            versionJsonObj.Add("PreviousDateChanged", fieldOperationProductDB.dateChanged ?? "");
            versionJsonObj.Add("Deleted", delete);

            Newtonsoft.Json.Linq.JObject versionedObject = new Newtonsoft.Json.Linq.JObject();

            versionedObject.Add("FieldOperationProductID", fieldOperationProductDB.fieldOperationProductID ?? "");

            versionedObject.Add("FieldOperationID", fieldOperationProductDB.fieldOperationID ?? "");

            versionedObject.Add("HerbicideID", fieldOperationProductDB.herbicideID);
            versionedObject.Add("Herbicide", fieldOperationProductDB.herbicide);
            // These values are added without the "" fallback used for the two IDs, and Rate and
            // TotalQuantityOfProduct go out as JSON numbers rather than strings.
            versionedObject.Add("Rate", fieldOperationProductDB.rate);
            versionedObject.Add("RateType", fieldOperationProductDB.rateType);
            versionedObject.Add("Notes", fieldOperationProductDB.notes);
            versionedObject.Add("TotalQuantityOfProduct", fieldOperationProductDB.totalQuantityOfProduct);
            versionedObject.Add("TotalQuantityUnit", fieldOperationProductDB.totalQuantityUnit);
            versionedObject.Add("HoursRainfast", fieldOperationProductDB.hoursRainfast);
            versionedObject.Add("HerbicideGroup", fieldOperationProductDB.herbicideGroup);
            versionedObject.Add("FieldWorkOrderProductID", fieldOperationProductDB.fieldWorkOrderProductID);

            // The envelope has exactly two keys, Version and VersionedObject, matching the two
            // arguments the incoming method takes.
            Newtonsoft.Json.Linq.JObject returnJsonObj = new Newtonsoft.Json.Linq.JObject();
            returnJsonObj.Add("Version", versionJsonObj);
            returnJsonObj.Add("VersionedObject", versionedObject);

            return returnJsonObj;
        }
    }
}
