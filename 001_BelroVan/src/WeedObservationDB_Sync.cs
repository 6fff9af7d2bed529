/*
 * Converts weed observation rows between the local WeedObservationDB table and the server's
 * two-part envelope. The envelope is a Version header with identity, change stamps and a Deleted
 * flag, plus a VersionedObject body holding the fields. The download path replaces the local row
 * by id, or only removes it for a delete. The upload path reads a row and the device identity from
 * Global.navigationState. The observation date travels as text, written with the "s" format on
 * upload and parsed back on download.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Json;
using BelroVan;
namespace BelroVan
{
    public static class WeedObservationDB_Sync
    {
        public static void weedObservationSyncFromServer(System.Json.JsonObject version, System.Json.JsonObject versionedObject)
        {
            try
            {
                //delete in case of
                DatabaseWrapper cpv = Global.navigationState.userDatabase.getCon();
                // This delete keyed on the payload id runs before the Deleted check, so a server
                // delete and a server update both start by clearing the local copy.
                cpv.Query<WeedObservationDB>("delete from WeedObservationDB where weedObservationID=?", (string)versionedObject["WeedObservationID"]);
                //delete this record if the record has been deleted on the server
                if (version["Deleted"])
                {
                    return;
                }
                WeedObservationDB newWeedObservation = new WeedObservationDB();
                newWeedObservation.weedObservationID = versionedObject["WeedObservationID"];
                newWeedObservation.cropPlantingID = versionedObject["CropPlantingID"];
                // Convert.ToDateTime parses under the current culture. Text written by
                // toJsonObject follows the pattern yyyy-MM-ddTHH:mm:ss with no zone, so the result
                // has DateTimeKind Unspecified and whole seconds. A parse failure lands in the
                // catch after the old row is already gone.
                newWeedObservation.observationDate = Convert.ToDateTime((string)versionedObject["ObservationDate"] ?? "");
                newWeedObservation.observationType = versionedObject["ObservationType"];
                newWeedObservation.severity = versionedObject["Severity"];
                newWeedObservation.fieldMapFileReferenceID = versionedObject["FieldMapFileReferenceID"];
                newWeedObservation.fieldVolunteerRating = versionedObject["FieldVolunteerRating"];
                newWeedObservation.notes = versionedObject["Notes"];
                newWeedObservation.farmContactID = versionedObject["FarmContactID"];
                newWeedObservation.GPSLocationID = versionedObject["GPSLocationID"];
                newWeedObservation.fieldID = versionedObject["FieldID"];
                newWeedObservation.fieldOperationID = versionedObject["FieldOperationID"];
                newWeedObservation.weedObservationRequestID = versionedObject["WeedObservationRequestID"];
                newWeedObservation.previousDateChanged = version["PreviousDateChanged"];
                newWeedObservation.dateChanged = version["DateChanged"];
                cpv.Insert(newWeedObservation, newWeedObservation.GetType());
            }
            catch (Exception ok)
            {
                // The null-conditional call skips logging when no logger is set; either way the
                // exception is swallowed.
                BelroVan.Global.Logger?.LogError(ok.ToString());
            }
        }
        /// <summary>
        /// Returns a new JObject and leaves the row unchanged. For a row with dateChanged "100",
        /// the header carries PreviousDateChanged "100" and a DateChanged equal to the current UTC
        /// ticks. An exception from reading Global.navigationState is not caught here.
        /// </summary>
        public static JObject toJsonObject(this WeedObservationDB weedObservationDB, bool delete)
        {
            JObject version = new JObject();
            version.Add("ObjectType", "weedobservation");
            version.Add("ObjectVersion", 1);
            version.Add("UserID", Global.navigationState.ClientDeviceUserDB.userid.ToString() ?? "");
            version.Add("ClientDeviceID", Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString() ?? "");
            version.Add("DateChanged", DateTime.UtcNow.Ticks.ToString());
            version.Add("PreviousDateChanged", weedObservationDB.dateChanged ?? "");
            version.Add("Deleted", delete);
            JObject versionedObject = new JObject();
            versionedObject.Add("WeedObservationID", weedObservationDB.weedObservationID ?? "");
            versionedObject.Add("CropPlantingID", weedObservationDB.cropPlantingID ?? "");
            // The "s" format writes the stored value without any time zone conversion and drops
            // sub-second precision and Kind, matching what the download path parses.
            versionedObject.Add("ObservationDate", weedObservationDB.observationDate.ToString("s", System.Globalization.CultureInfo.InvariantCulture) ?? "");
            versionedObject.Add("ObservationType", weedObservationDB.observationType ?? "");
            versionedObject.Add("Severity", weedObservationDB.severity ?? "");
            versionedObject.Add("FieldMapFileReferenceID", weedObservationDB.fieldMapFileReferenceID ?? "");
            versionedObject.Add("FieldVolunteerRating", weedObservationDB.fieldVolunteerRating ?? "");
            versionedObject.Add("Notes", weedObservationDB.notes ?? "");
            versionedObject.Add("FarmContactID", weedObservationDB.farmContactID ?? "");
            versionedObject.Add("GPSLocationID", weedObservationDB.GPSLocationID ?? "");
            versionedObject.Add("FieldID", weedObservationDB.fieldID ?? "");
            versionedObject.Add("FieldOperationID", weedObservationDB.fieldOperationID ?? "");
            versionedObject.Add("WeedObservationRequestID", weedObservationDB.weedObservationRequestID ?? "");
            JObject objectToSendToCloud = new JObject();
            objectToSendToCloud.Add("Version", version);
            objectToSendToCloud.Add("VersionedObject", versionedObject);
            return objectToSendToCloud;
        }
    }
}
