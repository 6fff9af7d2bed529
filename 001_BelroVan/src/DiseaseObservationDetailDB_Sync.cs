/*
 * Converts disease observation detail records between the local table and the server's two-part
 * JSON change format. The inbound method deletes the local row by ID and, unless the change is
 * marked deleted, reinserts it from the server fields. The outbound extension method builds the
 * same Version/VersionedObject pair from a local row. It stamps a new DateChanged and carries the
 * row's current stamp as PreviousDateChanged. Inbound reading uses System.Json, while outbound
 * building uses Newtonsoft's JObject, so the key names on both sides must match by hand.
 */
using BelroVan;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Json;

namespace BelroVan
{
    public static class DiseaseObservationDetailDB_Sync
    {
        public static void diseaseObservationDetailSyncFromServer(JsonObject version, JsonObject versionedObject)
        {
            try
            {
                // Delete and then insert should still work
                DatabaseWrapper databaseWrapper = Global.navigationState.userDatabase.getCon();
                // Removing the row before reading the Deleted flag lets one path serve both cases:
                // a deletion ends after this step, and an update is delete-then-insert of the same
                // ID.
                databaseWrapper.Query<CropVarietyDB>("delete from DiseaseObservationDetailDB where diseaseObservationDetailID=?", (String?)versionedObject["DiseaseObservationDetailID"]);

                bool deleted = (bool)version["Deleted"];
                if (deleted) { return; }

                DiseaseObservationDetailDB diseaseObservationDetailDB = new DiseaseObservationDetailDB();
                diseaseObservationDetailDB.diseaseObservationDetailID = (String?)versionedObject["DiseaseObservationDetailID"];
                diseaseObservationDetailDB.weedObservationID = (String?)versionedObject["WeedObservationID"];
                diseaseObservationDetailDB.severity = (String?)versionedObject["Severity"];
                diseaseObservationDetailDB.distribution = (String?)versionedObject["Distribution"];
                diseaseObservationDetailDB.diseaseName = (String?)versionedObject["DiseaseName"];
                // A null DateCreated is replaced by an empty string, which Convert.ToDateTime
                // cannot parse. The resulting exception sends the whole change to the catch block,
                // and nothing is inserted.
                diseaseObservationDetailDB.dateCreated = Convert.ToDateTime((String?)versionedObject["DateCreated"] ?? "");
                diseaseObservationDetailDB.dateChanged = (String?)version["DateChanged"];
                diseaseObservationDetailDB.previousDateChanged = (String?)version["PreviousDateChanged"]; ;

                databaseWrapper.Insert(diseaseObservationDetailDB, diseaseObservationDetailDB.GetType());
            }
            catch (Exception e)
            {
                Global.Logger?.LogError(e.ToString());
            }
        } 

        /// <summary>
        /// Called as detail.toJsonObject(delete). With delete set to true the envelope announces a
        /// deletion, but the record's field values are still included in VersionedObject.
        /// </summary>
        public static JObject toJsonObject(this DiseaseObservationDetailDB diseaseObservationDetailDB, bool delete)
        {
            JObject ver = new JObject();
            ver.Add("ObjectType", "diseaseobservationdetail");
            ver.Add("ObjectVersion", 1);
            // The user and device IDs come from the signed-in device user held on
            // Global.navigationState, so that must be set before this is called.
            ver.Add("UserID", (string)(Global.navigationState.ClientDeviceUserDB.userid.ToString() ?? ""));
            ver.Add("ClientDeviceID", (string)(Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString() ?? ""));
            ver.Add("DateChanged", (DateTime.UtcNow.Ticks).ToString());
            // This pair links the change to the version it replaces. For example, a row stamped
            // "100" is sent with PreviousDateChanged "100" and a freshly generated, larger
            // DateChanged.
            ver.Add("PreviousDateChanged", (string)(diseaseObservationDetailDB.dateChanged ?? ""));
            ver.Add("Deleted", delete);
            JObject val = new JObject();
            val.Add("DiseaseObservationDetailID", (string)(diseaseObservationDetailDB.diseaseObservationDetailID ?? ""));
            val.Add("WeedObservationID", (string)(diseaseObservationDetailDB.weedObservationID ?? ""));
            val.Add("Severity", (string)(diseaseObservationDetailDB.severity ?? ""));
            val.Add("Distribution", (string)(diseaseObservationDetailDB.distribution ?? ""));
            val.Add("DiseaseName", (string)(diseaseObservationDetailDB.diseaseName ?? ""));
            // The "s" sortable pattern writes year-month-day, then T and hours:minutes:seconds,
            // with no fraction and no zone. The inbound Convert.ToDateTime can read this back, but
            // sub-second precision is lost.
            val.Add("DateCreated", (string)(diseaseObservationDetailDB.dateCreated.ToString("s") ?? ""));
            JObject newObject = new JObject();
            newObject.Add("Version", ver);
            newObject.Add("VersionedObject", val);
            return newObject;
        }
    }
}
