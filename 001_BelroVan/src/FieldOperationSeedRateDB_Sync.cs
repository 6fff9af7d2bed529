/*
 * Moves field operation seed rate rows between the local user database and the server's versioned
 * JSON. The incoming method deletes the local row with the incoming ID and returns if the version
 * is flagged deleted. Otherwise it inserts a new row filled from the versioned object and the
 * version's two dates. toJsonObject builds the matching outgoing envelope. It takes the record's
 * stored dateChanged as PreviousDateChanged and stamps DateChanged with the current UTC ticks.
 */
using NLog;
using System;
using System.Json;

namespace BelroVan
{
    public static class FieldOperationSeedRateDB_Sync
    {
        /// <summary>
        /// Errors from missing keys, casts or the database are logged and swallowed; if one happens
        /// after the delete, the local row stays removed.
        /// </summary>
        public static void fieldOperationSeedRateSyncFromServer(JsonObject version, JsonObject versionedObject)
        {
            try
            {
                DatabaseWrapper NonQueryCon = Global.navigationState.userDatabase.getCon();
                // The delete runs before the Deleted check, so an update is a delete followed by
                // an insert, and a deletion needs nothing more.
                NonQueryCon.Query<FieldOperationSeedRateDB>("delete from FieldOperationSeedRateDB  where FieldOperationSeedRateID=?", (string)versionedObject["FieldOperationSeedRateID"]);
                //delete this record and exit;
                if ((bool)version["Deleted"] == true)
                    return;


                FieldOperationSeedRateDB fieldOperationSeedRateDB = new FieldOperationSeedRateDB();

                fieldOperationSeedRateDB.fieldOperationSeedRateID = (string)versionedObject["FieldOperationSeedRateID"];

                fieldOperationSeedRateDB.fieldOperationID = (string)versionedObject["FieldOperationID"];
                fieldOperationSeedRateDB.fieldWorkOrderSeedRateID = (string)versionedObject["FieldWorkOrderSeedRateID"];
                // Rate is read with a direct double cast rather than through Util.StringToDouble
                // as the product sync does.
                fieldOperationSeedRateDB.rate = (double)versionedObject["Rate"];
                fieldOperationSeedRateDB.rateUnit = (string)versionedObject["RateUnit"];
                fieldOperationSeedRateDB.cropVarietyID = (string)versionedObject["CropVarietyID"];
                fieldOperationSeedRateDB.cropVarietyName = (string)versionedObject["CropVarietyName"];
                fieldOperationSeedRateDB.cropPlantingVarietyID = (string)versionedObject["CropPlantingVarietyID"];

                // Storing the server's dates makes the next outgoing version of this row cite this
                // DateChanged as its previous one.
                fieldOperationSeedRateDB.previousDateChanged = (string)version["PreviousDateChanged"];
                fieldOperationSeedRateDB.dateChanged = (string)version["DateChanged"];

                NonQueryCon.Insert(fieldOperationSeedRateDB, fieldOperationSeedRateDB.GetType());
            }
            catch (Exception e)
            {
                Global.Logger?.LogError(e.ToString());
            }
        }

        /// <summary>
        /// Extension method; with delete true the full record is still sent, and only the Deleted
        /// flag changes.
        /// </summary>
        public static Newtonsoft.Json.Linq.JObject toJsonObject(this FieldOperationSeedRateDB fieldOperationSeedRateDB, bool delete)
        {
            Newtonsoft.Json.Linq.JObject versionJsonObj = new Newtonsoft.Json.Linq.JObject();
            versionJsonObj.Add("ObjectType", "fieldoperationseedrate");
            versionJsonObj.Add("ObjectVersion", 1);	//ObjectVersion is always 1.  There is no object that has more than one version of the object type.
            versionJsonObj.Add("UserID", Global.navigationState.ClientDeviceUserDB.userid.ToString() ?? "");
            versionJsonObj.Add("ClientDeviceID", Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString() ?? "");
            // DateChanged is the send time; the record's own dateChanged goes into
            // PreviousDateChanged on the next line.
            versionJsonObj.Add("DateChanged", DateTime.UtcNow.Ticks.ToString(System.Globalization.CultureInfo.InvariantCulture));
            versionJsonObj.Add("PreviousDateChanged", fieldOperationSeedRateDB.dateChanged ?? "");
            versionJsonObj.Add("Deleted", delete);

            Newtonsoft.Json.Linq.JObject versionedObject = new Newtonsoft.Json.Linq.JObject();

            versionedObject.Add("FieldOperationSeedRateID", fieldOperationSeedRateDB.fieldOperationSeedRateID ?? "");

            versionedObject.Add("FieldOperationID", fieldOperationSeedRateDB.fieldOperationID ?? "");

            versionedObject.Add("FieldWorkOrderSeedRateID", fieldOperationSeedRateDB.fieldWorkOrderSeedRateID ?? "");
            // Rate goes out as an invariant-culture string, so 2.5 is sent as "2.5" whatever the
            // device locale.
            versionedObject.Add("Rate", fieldOperationSeedRateDB.rate.ToString(System.Globalization.CultureInfo.InvariantCulture) ?? "");
            versionedObject.Add("RateUnit", fieldOperationSeedRateDB.rateUnit ?? "");
            versionedObject.Add("CropVarietyID", fieldOperationSeedRateDB.cropVarietyID ?? "");
            versionedObject.Add("CropVarietyName", fieldOperationSeedRateDB.cropVarietyName ?? "");
            versionedObject.Add("CropPlantingVarietyID", fieldOperationSeedRateDB.cropPlantingVarietyID ?? "");

            // The envelope pairs the version metadata with the record under the two keys the
            // incoming method receives as separate arguments.
            Newtonsoft.Json.Linq.JObject returnJsonObj = new Newtonsoft.Json.Linq.JObject();
            returnJsonObj.Add("Version", versionJsonObj);
            returnJsonObj.Add("VersionedObject", versionedObject);

            return returnJsonObj;
        }
    }
}
