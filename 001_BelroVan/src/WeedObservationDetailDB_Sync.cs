/*
 * Converts weed observation detail rows between the local WeedObservationDetailDB table and the
 * server's Version/VersionedObject envelope. On download, the row with the payload's id is deleted
 * and, unless the header is marked Deleted, rebuilt from the body and inserted. On upload, the row
 * is copied into a new envelope whose header carries the device identity from
 * Global.navigationState and fresh change stamps. DateCreated travels as "s"-formatted text in
 * both directions.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Json;
using BelroVan;
namespace BelroVan
{
    public static class WeedObservationDetailDB_Sync
    {
        public static void weedObservationDetailSyncFromServer(System.Json.JsonObject version, System.Json.JsonObject versionedObject)
        {
            try
            {
                //delete in case of
                DatabaseWrapper cpv = Global.navigationState.userDatabase.getCon();
                // Removing by id keeps the following Insert from hitting an existing primary key,
                // and it is the entire action when Deleted is set.
                cpv.Query<WeedObservationDetailDB>("delete from WeedObservationDetailDB where weedObservationDetailID=?", (string)versionedObject["WeedObservationDetailID"]);
                //delete this record if the record has been deleted on the server
                if (version["Deleted"])
                {
                    return;
                }
                WeedObservationDetailDB newWeedObservationDetail = new WeedObservationDetailDB();
                newWeedObservationDetail.weedObservationDetailID = versionedObject["WeedObservationDetailID"];
                newWeedObservationDetail.weedObservationID = versionedObject["WeedObservationID"];
                newWeedObservationDetail.weedStage = versionedObject["WeedStage"];
                newWeedObservationDetail.weedID = versionedObject["WeedID"];
                newWeedObservationDetail.severity = versionedObject["Severity"];
                newWeedObservationDetail.distribution = versionedObject["Distribution"];
                // Parsed under the current culture; an "s" value like those toJsonObject writes
                // becomes a DateTime of Unspecified kind with whole seconds.
                newWeedObservationDetail.dateCreated = Convert.ToDateTime((string)versionedObject["DateCreated"] ?? "");
                // WeedName and WeedType are stored as sent in the payload, not looked up from the
                // local WeedDB table.
                newWeedObservationDetail.weedName = versionedObject["WeedName"];
                newWeedObservationDetail.weedType = versionedObject["WeedType"];
                newWeedObservationDetail.previousDateChanged = version["PreviousDateChanged"];
                newWeedObservationDetail.dateChanged = version["DateChanged"];
                cpv.Insert(newWeedObservationDetail, newWeedObservationDetail.GetType());
            }
            catch (Exception ok)
            {
                // Logging happens only when a logger exists; the exception is never rethrown, so
                // the caller cannot tell the row was skipped.
                BelroVan.Global.Logger?.LogError(ok.ToString());
            }
        }
        /// <summary>
        /// Builds the upload envelope from the row without altering it; with delete true, only the
        /// Deleted flag changes and the body is still filled. PreviousDateChanged is the row's
        /// stored dateChanged, and DateChanged is the current UTC ticks written with the invariant
        /// culture.
        /// </summary>
        public static JObject toJsonObject(this WeedObservationDetailDB weedObservationDetailDB, bool delete)
        {
            JObject version = new JObject();
            version.Add("ObjectType", "weedobservationdetail");
            version.Add("ObjectVersion", 1);
            version.Add("UserID", Global.navigationState.ClientDeviceUserDB.userid.ToString() ?? "");
            version.Add("ClientDeviceID", Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString() ?? "");
            version.Add("DateChanged", DateTime.UtcNow.Ticks.ToString(System.Globalization.CultureInfo.InvariantCulture));
            version.Add("PreviousDateChanged", weedObservationDetailDB.dateChanged ?? "");
            version.Add("Deleted", delete);
            JObject versionedObject = new JObject();
            versionedObject.Add("WeedObservationDetailID", weedObservationDetailDB.weedObservationDetailID ?? "");
            versionedObject.Add("WeedObservationID", weedObservationDetailDB.weedObservationID ?? "");
            versionedObject.Add("WeedStage", weedObservationDetailDB.weedStage ?? "");
            versionedObject.Add("WeedID", weedObservationDetailDB.weedID ?? "");
            versionedObject.Add("Severity", weedObservationDetailDB.severity ?? "");
            versionedObject.Add("Distribution", weedObservationDetailDB.distribution ?? "");
            // dateCreated is written as stored, with no time zone conversion, and any fraction of
            // a second is lost.
            versionedObject.Add("DateCreated", weedObservationDetailDB.dateCreated.ToString("s", System.Globalization.CultureInfo.InvariantCulture) ?? "");
            versionedObject.Add("WeedName", weedObservationDetailDB.weedName ?? "");
            versionedObject.Add("WeedType", weedObservationDetailDB.weedType ?? "");
            JObject objectToSendToCloud = new JObject();
            objectToSendToCloud.Add("Version", version);
            objectToSendToCloud.Add("VersionedObject", versionedObject);
            return objectToSendToCloud;
        }
    }
}
