/*
 * Converts FieldDB rows to and from the server's Version/VersionedObject JSON pairs. toJsonObject
 * always writes version 5. fieldSyncFromServer accepts versions 1 to 5 and reads each later field
 * only when the payload's ObjectVersion includes it. The active and farmFieldSettingID columns
 * appear in neither direction, so sync never changes them.
 */
using System;
using System.Globalization;

using SQLite;
using Newtonsoft.Json.Linq;
using System.Json;

namespace BelroVan
{
    public static class FieldDB_Sync
    {
        /// <summary>
        /// Builds the upload form of a field. The delete flag sends the same fields marked as
        /// removed.
        /// </summary>
        public static JObject toJsonObject(this FieldDB fieldDB, bool delete)
        {

            JObject version = new JObject();
            version.Add("ObjectType", "field");
            // Version 5 is the newest layout the reader below understands, so every gated field is
            // included.
            version.Add("ObjectVersion", 5); 
            version.Add("UserID", Global.navigationState.ClientDeviceUserDB.userid.ToString() ?? "");
            version.Add("ClientDeviceID", Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString() ?? "");
            version.Add("DateChanged", DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture));
            // Linking to the row's current dateChanged lets the receiver tell which earlier
            // version this change was based on.
            version.Add("PreviousDateChanged", fieldDB.dateChanged ?? "");
            version.Add("Deleted", delete);

            JObject versionedObject = new JObject();
            versionedObject.Add("FieldID", fieldDB.fieldID ?? "");
            versionedObject.Add("FieldName", fieldDB.fieldName ?? "");
            versionedObject.Add("LandLocation", fieldDB.landLocation);
            // Acreage is sent as invariant-culture text. The reader turns it back into a double
            // through Util.StringToDouble.
            versionedObject.Add("AcresGPS", fieldDB.acresGPS.ToString(CultureInfo.InvariantCulture));
            versionedObject.Add("AcresNominal", fieldDB.acresNominal.ToString(CultureInfo.InvariantCulture));
            versionedObject.Add("FileSyncDirectoryName", fieldDB.fileSyncDirectoryName);
            versionedObject.Add("TestField", fieldDB.testField);
            versionedObject.Add("VRWarnings", fieldDB.vrWarnings);
            versionedObject.Add("LandForms", fieldDB.landForms);
            versionedObject.Add("SoilSurveyPolygonID", fieldDB.soilSurveyPolygonID);
            versionedObject.Add("AcresUnit", fieldDB.acresUnit);

            JObject fieldDBObject = new JObject();
            fieldDBObject.Add("Version", version);
            fieldDBObject.Add("VersionedObject", versionedObject);

            return fieldDBObject;
        }

        /// <summary>
        /// Replaces the local field with the server's copy, or only removes it when the record is
        /// flagged Deleted.
        /// </summary>
        public static void fieldSyncFromServer(JsonObject version, JsonObject versionedObject)
        {
            try {
                DatabaseWrapper db = Global.navigationState.userDatabase.getCon();

                // The delete comes first, so the later Insert never collides with the primary key,
                // even for a record that was seen before.
                db.Query<FieldDB>("delete from FieldDB where fieldID=?", (String)versionedObject["FieldID"]);

                if ((bool)version["Deleted"])
                    return;

                int version0ObjectVersion = (int)version["ObjectVersion"];

                FieldDB fieldDB = new FieldDB();
                fieldDB.fieldID = (String)versionedObject["FieldID"];
                fieldDB.fieldName = (String)versionedObject["FieldName"];
                fieldDB.landLocation = (String)versionedObject["LandLocation"];
                fieldDB.acresGPS = Util.StringToDouble((String)versionedObject["AcresGPS"] ?? "");
                fieldDB.acresNominal = Util.StringToDouble((String)versionedObject["AcresNominal"] ?? "");
                fieldDB.previousDateChanged = (String)version["PreviousDateChanged"];
                fieldDB.dateChanged = (String)version["DateChanged"];

                // Each block adds the fields of one payload version. For example, a version 4
                // payload sets the directory, warnings, test flag, landForms and
                // soilSurveyPolygonID, but leaves acresUnit at "acres".
                if (version0ObjectVersion >= 2)
                {
                    fieldDB.fileSyncDirectoryName = (String)versionedObject["FileSyncDirectoryName"];
                    fieldDB.vrWarnings = (String)versionedObject["VRWarnings"];
                    fieldDB.testField = (bool)versionedObject["TestField"];
                }
                if (version0ObjectVersion >= 3)
                {
                    fieldDB.landForms = (String)versionedObject["LandForms"];
                }
                if (version0ObjectVersion >= 4)
                {
                    fieldDB.soilSurveyPolygonID = (long)versionedObject["SoilSurveyPolygonID"];
                }
                if (version0ObjectVersion >= 5)
                {
                    // This is the last gated field. A newer field would need its own block and a
                    // higher ObjectVersion in toJsonObject.
                    fieldDB.acresUnit = (String)versionedObject["AcresUnit"];
                }
                db.Insert(fieldDB);
            }
            catch (Exception ex)
            {
                // Exceptions are logged only. A cast failure after the delete leaves that field
                // absent locally until a later sync succeeds.
                Global.Logger?.LogError(ex.ToString());
            }
        }
    }
}
