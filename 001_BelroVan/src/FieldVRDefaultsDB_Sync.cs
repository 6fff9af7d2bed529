/*
 * Syncs the per-field variable rate defaults with the server. The incoming method keys on FieldID,
 * the table's primary key. It deletes the field's existing row and returns if the version is
 * flagged deleted. Otherwise it inserts a row rebuilt from the versioned object and the version's
 * dates. The outgoing method builds the Version/VersionedObject envelope, with the record's stored
 * dateChanged as PreviousDateChanged and the current UTC ticks as DateChanged.
 */
using NLog;
using System;
using System.Json;

namespace BelroVan
{
    public static class FieldVRDefaultsDB_Sync
    {
        /// <summary>
        /// Failures are logged and swallowed; one that happens after the delete leaves the field
        /// without a defaults row.
        /// </summary>
        public static void FieldVRDefaultsSyncFromServer(JsonObject version, JsonObject versionedObject)
        {
            try
            {
                DatabaseWrapper NonQueryCon = Global.navigationState.userDatabase.getCon();
                // Deleting by field ID before checking Deleted turns an update into
                // delete-then-insert and keeps one row per field.
                NonQueryCon.Query<FieldVRDefaultsDB>("delete from FieldVRDefaultsDB where fieldID=?", (string)versionedObject["FieldID"]);

                //delete this record and exit;
                if ((bool)version["Deleted"] == true)
                    return;

                FieldVRDefaultsDB fvrdDB = new FieldVRDefaultsDB();

                fvrdDB.fieldID = (string)versionedObject["FieldID"];
                fvrdDB.mapFileReferenceID = (string)versionedObject["MapFileReferenceID"];
                fvrdDB.prescriptionJson = (string)versionedObject["PrescriptionJson"];
                fvrdDB.prescriptionFormat = (string)versionedObject["PrescriptionFormat"];
                // The server's dates are kept so the next outgoing change names this DateChanged
                // as its predecessor.
                fvrdDB.previousDateChanged = (string)version["PreviousDateChanged"];
                fvrdDB.dateChanged = (string)version["DateChanged"];

                NonQueryCon.Insert(fvrdDB, fvrdDB.GetType());
            }
            catch (Exception e)
            {
                Global.Logger?.LogError(e.ToString());
            }
        }

        /// <summary>
        /// Extension method; every versioned field gets a "" fallback, so none goes out as null.
        /// </summary>
        public static Newtonsoft.Json.Linq.JObject toJsonObject(this FieldVRDefaultsDB fvrdDB, bool delete)
        {
            Newtonsoft.Json.Linq.JObject versionJsonObj = new Newtonsoft.Json.Linq.JObject();

            versionJsonObj.Add("ObjectType", "fieldvrdefault");
            versionJsonObj.Add("ObjectVersion", 1); //ObjectVersion is always 1.  There is no object that has more than one version of the object type.
            versionJsonObj.Add("UserID", Global.navigationState.ClientDeviceUserDB.userid.ToString() ?? "");
            versionJsonObj.Add("ClientDeviceID", Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString() ?? "");
            versionJsonObj.Add("DateChanged", DateTime.UtcNow.Ticks.ToString(System.Globalization.CultureInfo.InvariantCulture));
            versionJsonObj.Add("PreviousDateChanged", fvrdDB.dateChanged ?? "");
            versionJsonObj.Add("Deleted", delete);


            Newtonsoft.Json.Linq.JObject versionedObject = new Newtonsoft.Json.Linq.JObject();

            versionedObject.Add("FieldID", fvrdDB.fieldID ?? "");
            versionedObject.Add("MapFileReferenceID", fvrdDB.mapFileReferenceID ?? "");
            // PrescriptionJson is added as a string value, so the prescription travels as escaped
            // text inside the JSON, not as a nested object.
            versionedObject.Add("PrescriptionJson", fvrdDB.prescriptionJson ?? "");
            versionedObject.Add("PrescriptionFormat", fvrdDB.prescriptionFormat ?? "");

            Newtonsoft.Json.Linq.JObject returnJsonObj = new Newtonsoft.Json.Linq.JObject();
            returnJsonObj.Add("Version", versionJsonObj);
            returnJsonObj.Add("VersionedObject", versionedObject);

            return returnJsonObj;
        }
    }
}
