/*
 * Converts field region records, which carry a shape and a shape format, to and from the server's
 * versioned sync JSON. toJsonObject wraps a record in a Version/VersionedObject envelope. It uses
 * the record's stored dateChanged as PreviousDateChanged and the current UTC ticks as DateChanged.
 * fieldRegionSyncFromServer removes the local row whose fieldRegionID matches and stops if the
 * version is marked deleted. Otherwise it inserts a row built from the incoming fields and the
 * version's dates.
 */
using NLog;
using System;
using System.Json;

namespace BelroVan
{
    public static class FieldRegionDB_Sync
    {
        /// <summary>
        /// Extension method; delete only sets the Deleted flag, and the record's fields are still
        /// included.
        /// </summary>
        public static Newtonsoft.Json.Linq.JObject toJsonObject(this FieldRegionDB fieldRegionDB, bool delete)
        {
            Newtonsoft.Json.Linq.JObject versionJsonObj = new Newtonsoft.Json.Linq.JObject();
            versionJsonObj.Add("ObjectType", "fieldregion");
            versionJsonObj.Add("ObjectVersion", 1);	//ObjectVersion is always 1.  There is no object that has more than one version of the object type.
            versionJsonObj.Add("UserID", Global.navigationState.ClientDeviceUserDB.userid.ToString() ?? "");
            versionJsonObj.Add("ClientDeviceID", Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString() ?? "");
            versionJsonObj.Add("DateChanged", DateTime.UtcNow.Ticks.ToString());
            versionJsonObj.Add("PreviousDateChanged", fieldRegionDB.dateChanged ?? "");
            versionJsonObj.Add("Deleted", delete);

            Newtonsoft.Json.Linq.JObject versionedObject = new Newtonsoft.Json.Linq.JObject();

            versionedObject.Add("FieldRegionID", fieldRegionDB.fieldRegionID ?? "");
            versionedObject.Add("FieldID", fieldRegionDB.fieldID ?? "");
            // These are added without the "" fallback used for the IDs; FieldRegionDB defaults
            // them to "", so a new record still sends strings.
            versionedObject.Add("Description", fieldRegionDB.description);
            versionedObject.Add("FieldRegionType", fieldRegionDB.fieldRegionType);
            versionedObject.Add("Shape", fieldRegionDB.shape);
            versionedObject.Add("ShapeFormat", fieldRegionDB.shapeFormat);
            versionedObject.Add("Obsolete", fieldRegionDB.obsolete);

            Newtonsoft.Json.Linq.JObject returnJsonObj = new Newtonsoft.Json.Linq.JObject();
            returnJsonObj.Add("Version", versionJsonObj);
            returnJsonObj.Add("VersionedObject", versionedObject);

            return returnJsonObj;
        }


        /// <summary>
        /// Exceptions are logged and swallowed; one raised after the delete leaves the local row
        /// removed.
        /// </summary>
        public static void fieldRegionSyncFromServer(JsonObject version, JsonObject versionedObject)
        {
            try
            {
                DatabaseWrapper NonQueryCon = Global.navigationState.userDatabase.getCon();
                // The delete comes first, so an update becomes delete-then-insert and a deletion
                // ends right after it.
                NonQueryCon.Query<FieldMapDB>("delete from FieldRegionDB  where fieldRegionID=?", (string)versionedObject["FieldRegionID"]);
                //delete this record and exit;
                if ((bool)version["Deleted"] == true)
                    return;


                FieldRegionDB fieldRegionDB = new FieldRegionDB();

                fieldRegionDB.fieldRegionID = (string)versionedObject["FieldRegionID"];
                fieldRegionDB.fieldID = (string)versionedObject["FieldID"];

                fieldRegionDB.description = (string)versionedObject["Description"];
                fieldRegionDB.fieldRegionType = (string)versionedObject["FieldRegionType"];
                fieldRegionDB.shape = (string)versionedObject["Shape"];
                fieldRegionDB.shapeFormat = (string)versionedObject["ShapeFormat"];
                // Obsolete is read with a bool cast, matching the boolean that toJsonObject sends.
                fieldRegionDB.obsolete = (bool)versionedObject["Obsolete"];



                // Keeping the server's DateChanged means the next local edit sends it back as
                // PreviousDateChanged.
                fieldRegionDB.previousDateChanged = (string)version["PreviousDateChanged"];
                fieldRegionDB.dateChanged = (string)version["DateChanged"];

                NonQueryCon.Insert(fieldRegionDB, fieldRegionDB.GetType());
            }
            catch (Exception e)
            {
                Global.Logger?.LogError(e.ToString());
            }
        }
    }
}
