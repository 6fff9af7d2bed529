/*
 * Converts weed observation crop stage rows between local storage and the server's
 * Version/VersionedObject envelope. weedObservationCropStageSyncFromServer replaces the local row
 * whose id matches the payload, or only removes it when the header is marked Deleted. toJsonObject
 * builds the envelope for upload from a local row. The header stamps link the two: a dateChanged
 * stored on download is what the next upload reports as PreviousDateChanged.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Json;
using BelroVan;
namespace BelroVan
{
    public static class WeedObservationCropStageDB_Sync
    {
        public static void weedObservationCropStageSyncFromServer(System.Json.JsonObject version, System.Json.JsonObject versionedObject)
        {
            try
            {
                //delete in case of
                DatabaseWrapper cpv = Global.navigationState.userDatabase.getCon();
                // Clearing by id first lets the Insert below go in without clashing with an
                // existing primary key. For a server-side delete, this is the whole effect.
                cpv.Query<WeedObservationCropStageDB>("delete from WeedObservationCropStageDB where weedObservationCropStageID=?", (string)versionedObject["WeedObservationCropStageID"]);
                //delete this record if the record has been deleted on the server
                if (version["Deleted"])
                {
                    return;
                }
                WeedObservationCropStageDB newWeedObservationCropStage = new WeedObservationCropStageDB();
                newWeedObservationCropStage.weedObservationCropStageID = versionedObject["WeedObservationCropStageID"];
                newWeedObservationCropStage.weedObservationID = versionedObject["WeedObservationID"];
                newWeedObservationCropStage.cropPlantingVarietyID = versionedObject["CropPlantingVarietyID"];
                newWeedObservationCropStage.cropStage = versionedObject["CropStage"];
                newWeedObservationCropStage.cropVarietyID = versionedObject["CropVarietyID"];
                newWeedObservationCropStage.cropVarietyName = versionedObject["CropVarietyName"];
                // The constructor's fresh id and current-time dateChanged are all overwritten
                // before the insert, so the stored row matches the server's values.
                newWeedObservationCropStage.previousDateChanged = version["PreviousDateChanged"];
                newWeedObservationCropStage.dateChanged = version["DateChanged"];
                cpv.Insert(newWeedObservationCropStage, newWeedObservationCropStage.GetType());
            }
            catch (Exception ok)
            {
                // Exceptions, including a failed read after the delete has run, are logged only
                // when a logger exists and are never rethrown.
                BelroVan.Global.Logger?.LogError(ok.ToString());
            }
        }
        /// <summary>
        /// ObjectVersion is fixed at 1, and DateChanged is the current UTC ticks. The row's own
        /// dateChanged becomes PreviousDateChanged, and the row itself is not updated. When delete
        /// is true, the body is still filled in full with Deleted set.
        /// </summary>
        public static JObject toJsonObject(this WeedObservationCropStageDB weedObservationCropStageDB, bool delete)
        {
            JObject version = new JObject();
            version.Add("ObjectType", "weedobservationcropstage");
            version.Add("ObjectVersion", 1);
            version.Add("UserID", Global.navigationState.ClientDeviceUserDB.userid.ToString() ?? "");
            version.Add("ClientDeviceID", Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString() ?? "");
            version.Add("DateChanged", DateTime.UtcNow.Ticks.ToString());
            version.Add("PreviousDateChanged", weedObservationCropStageDB.dateChanged ?? "");
            version.Add("Deleted", delete);
            JObject versionedObject = new JObject();
            versionedObject.Add("WeedObservationCropStageID", weedObservationCropStageDB.weedObservationCropStageID ?? "");
            versionedObject.Add("WeedObservationID", weedObservationCropStageDB.weedObservationID ?? "");
            versionedObject.Add("CropPlantingVarietyID", weedObservationCropStageDB.cropPlantingVarietyID ?? "");
            versionedObject.Add("CropStage", weedObservationCropStageDB.cropStage ?? "");
            versionedObject.Add("CropVarietyID", weedObservationCropStageDB.cropVarietyID ?? "");
            versionedObject.Add("CropVarietyName", weedObservationCropStageDB.cropVarietyName ?? "");
            JObject objectToSendToCloud = new JObject();
            objectToSendToCloud.Add("Version", version);
            objectToSendToCloud.Add("VersionedObject", versionedObject);
            return objectToSendToCloud;
        }
    }
}
