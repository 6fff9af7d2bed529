/*
 * Exchanges field work order blend rows with the server as versioned JSON. Incoming data replaces
 * the local row with the same fieldWorkOrderBlendID. The old row is deleted, a deleted version
 * ends there, and otherwise a new row is inserted from the versioned object and the version's
 * dates. Outgoing records are wrapped in a Version/VersionedObject envelope. The amounts are
 * written as invariant-culture strings, and the stored dateChanged becomes PreviousDateChanged.
 */
using NLog;
using System;
using System.Json;

namespace BelroVan
{
    public static class FieldWorkOrderBlendDB_Sync
    {

        /// <summary>
        /// Errors are logged and swallowed; if one occurs after the delete, the row stays deleted
        /// locally.
        /// </summary>
        public static void fieldWorkOrderBlendSyncFromServer(JsonObject version, JsonObject versionedObject)
        {
            try
            {
                DatabaseWrapper NonQueryCon = Global.navigationState.userDatabase.getCon();
                // Deleting first lets an update become delete-then-insert, while a deletion stops
                // right after this step.
                NonQueryCon.Query<FieldWorkOrderBlendDB>("delete from FieldWorkOrderBlendDB  where fieldWorkOrderBlendID=?", (string)versionedObject["FieldWorkOrderBlendID"]);
                //delete this record and exit;
                if ((bool)version["Deleted"] == true)
                    return;

                FieldWorkOrderBlendDB fieldWorkOrderBlendDB = new FieldWorkOrderBlendDB();

                fieldWorkOrderBlendDB.fieldWorkOrderBlendID = (string)versionedObject["FieldWorkOrderBlendID"];
                fieldWorkOrderBlendDB.fieldWorkOrderID = (string)versionedObject["FieldWorkOrderID"];
                fieldWorkOrderBlendDB.blendID = (string)versionedObject["BlendID"];
                // Rate and total quantity arrive as strings, the same form toJsonObject sends; a
                // null becomes "" before Util.StringToDouble parses it.
                fieldWorkOrderBlendDB.rate = Util.StringToDouble((string)versionedObject["Rate"] ?? "");
                fieldWorkOrderBlendDB.rateUnit = (string)versionedObject["RateUnit"];
                fieldWorkOrderBlendDB.totalQuantityOfProduct = Util.StringToDouble((string)versionedObject["TotalQuantityOfProduct"] ?? "");
                fieldWorkOrderBlendDB.totalQuantityUnit = (string)versionedObject["TotalQuantityUnit"];
                // SortOrder from the server overwrites the constructor's current-tick value, so
                // the order set on the sending device is kept.
                fieldWorkOrderBlendDB.sortOrder = (long)versionedObject["SortOrder"];

                // The server's dates are stored so the next outgoing version cites this
                // DateChanged as its previous one.
                fieldWorkOrderBlendDB.previousDateChanged = (string)version["PreviousDateChanged"];
                fieldWorkOrderBlendDB.dateChanged = (string)version["DateChanged"];

                NonQueryCon.Insert(fieldWorkOrderBlendDB, fieldWorkOrderBlendDB.GetType());
            }
            catch (Exception e)
            {
                Global.Logger?.LogError(e.ToString());
            }
        }

        /// <summary>
        /// Extension method; delete only sets the Deleted flag, and the whole line is still sent.
        /// </summary>
        public static Newtonsoft.Json.Linq.JObject toJsonObject(this FieldWorkOrderBlendDB fieldWorkOrderBlendDB, bool delete)
        {
            Newtonsoft.Json.Linq.JObject versionJsonObj = new Newtonsoft.Json.Linq.JObject();
            versionJsonObj.Add("ObjectType", "fieldworkorderblend");
            versionJsonObj.Add("ObjectVersion", 1);	//ObjectVersion is always 1.  There is no object that has more than one version of the object type.
            versionJsonObj.Add("UserID", Global.navigationState.ClientDeviceUserDB.userid.ToString() ?? "");
            versionJsonObj.Add("ClientDeviceID", Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString() ?? "");
            versionJsonObj.Add("DateChanged", DateTime.UtcNow.Ticks.ToString(System.Globalization.CultureInfo.InvariantCulture));
            versionJsonObj.Add("PreviousDateChanged", fieldWorkOrderBlendDB.dateChanged ?? "");
            versionJsonObj.Add("Deleted", delete);

            Newtonsoft.Json.Linq.JObject versionedObject = new Newtonsoft.Json.Linq.JObject();

            versionedObject.Add("FieldWorkOrderBlendID", fieldWorkOrderBlendDB.fieldWorkOrderBlendID ?? "");
            versionedObject.Add("FieldWorkOrderID", fieldWorkOrderBlendDB.fieldWorkOrderID ?? "");
            versionedObject.Add("BlendID", fieldWorkOrderBlendDB.blendID ?? "");
            // Amounts use the invariant culture, so 12.5 goes out as "12.5" on any device locale,
            // and the incoming path parses them back from strings.
            versionedObject.Add("Rate", fieldWorkOrderBlendDB.rate.ToString(System.Globalization.CultureInfo.InvariantCulture) ?? "");
            versionedObject.Add("RateUnit", fieldWorkOrderBlendDB.rateUnit);
            versionedObject.Add("TotalQuantityOfProduct", fieldWorkOrderBlendDB.totalQuantityOfProduct.ToString(System.Globalization.CultureInfo.InvariantCulture));
            versionedObject.Add("TotalQuantityUnit", fieldWorkOrderBlendDB.totalQuantityUnit ?? "");
            // SortOrder goes out as a JSON number, unlike the amounts, and the incoming path reads
            // it with a long cast.
            versionedObject.Add("SortOrder", fieldWorkOrderBlendDB.sortOrder);

            Newtonsoft.Json.Linq.JObject returnJsonObj = new Newtonsoft.Json.Linq.JObject();
            returnJsonObj.Add("Version", versionJsonObj);
            returnJsonObj.Add("VersionedObject", versionedObject);

            return returnJsonObj;
        }

    }
}
