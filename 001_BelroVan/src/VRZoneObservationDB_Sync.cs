/*
 * Moves VR zone observation rows between the local database and the server's sync envelope, in
 * both directions. vrZoneSyncFromServer takes a Version header and a VersionedObject body. It
 * clears any local row with the same id and, unless the header is marked Deleted, rebuilds the row
 * from the body and the header's change stamps. toJsonObject goes the other way, wrapping a local
 * row in the same two-part envelope for upload. Both read shared state from
 * Global.navigationState, which must be set before either is called.
 */
using Newtonsoft.Json.Linq;
using System;
namespace BelroVan
{
    public static class VRZoneObservationDB_Sync
    {
        public static void vrZoneSyncFromServer(System.Json.JsonObject version, System.Json.JsonObject versionedObject)
        {
            try
            {
                // If navigationState or userDatabase is not set yet, the resulting exception is
                // caught below and only logged.
                DatabaseWrapper cpv = Global.navigationState.userDatabase.getCon();
                //delete in case of
                cpv.Query<VRZoneObservationDB>("delete from VRZoneObservationDB where vrZoneObservationID=?", (string)versionedObject["VRZoneObservationID"]);
                // For a server-side delete the method stops here, and the removal above is the
                // whole effect.
                if (version["Deleted"])
                {
                    return;
                }
                // Every field is overwritten from the payload through the JsonValue implicit
                // conversions. If a read or conversion fails, control jumps to the catch after the
                // old row has already been deleted.
                VRZoneObservationDB cpvDB = new VRZoneObservationDB();
                cpvDB.vrZoneObservationID = versionedObject["VRZoneObservationID"];
                cpvDB.cropPlantingID = versionedObject["CropPlantingID"];
                cpvDB.fieldID = versionedObject["FieldID"];
                cpvDB.fileReferenceIDZone1 = versionedObject["FileReferenceIDZone1"];
                cpvDB.fileReferenceIDZone2 = versionedObject["FileReferenceIDZone2"];
                cpvDB.fileReferenceIDZone3 = versionedObject["FileReferenceIDZone3"];
                cpvDB.fileReferenceIDZone4 = versionedObject["FileReferenceIDZone4"];
                cpvDB.fileReferenceIDZone5 = versionedObject["FileReferenceIDZone5"];
                cpvDB.fileReferenceIDField = versionedObject["FileReferenceIDField"];
                cpvDB.notes = versionedObject["Notes"];
                cpvDB.farmContactID = versionedObject["FarmContactID"];
                // The raw JSON value is turned into text and parsed by Util.StringToLong, rather
                // than converted implicitly like the other fields.
                cpvDB.observationDateTicks = Util.StringToLong(versionedObject["ObservationDateTicks"].ToString() ?? "");
                cpvDB.fieldWorkOrderID = versionedObject["FieldWorkOrderID"];
                cpvDB.fieldOperationID = versionedObject["FieldOperationID"];
                cpvDB.GPSLocationID = versionedObject["GPSLocationID"];
                cpvDB.complete = versionedObject["Complete"];
                cpvDB.fileRefRotZone1 = versionedObject["FileRefRotZone1"];
                cpvDB.fileRefRotZone2 = versionedObject["FileRefRotZone2"];
                cpvDB.fileRefRotZone3 = versionedObject["FileRefRotZone3"];
                cpvDB.fileRefRotZone4 = versionedObject["FileRefRotZone4"];
                cpvDB.fileRefRotZone5 = versionedObject["FileRefRotZone5"];
                cpvDB.fileRefRotField = versionedObject["FileRefRotField"];
                // The stamps come from the Version header, not the body, so the stored row keeps
                // the server's DateChanged.
                cpvDB.previousDateChanged = version["PreviousDateChanged"];
                cpvDB.dateChanged = version["DateChanged"];
                cpv.Insert(cpvDB, cpvDB.GetType());
            }
            catch (Exception ok)
            {
                // With no logger set, the null-conditional call does nothing and the exception is
                // still swallowed, so callers never see a failure.
                Global.Logger?.LogError(ok.ToString());
            }
        }
        /// <summary>
        /// Builds a new envelope without changing the row. The row's stored dateChanged moves into
        /// PreviousDateChanged, and DateChanged becomes the current UTC ticks; a row holding "100"
        /// yields PreviousDateChanged "100". Setting delete to true only sets the Deleted flag, and
        /// the full body is still sent. Nothing here is in a try, so a missing ClientDeviceUserDB
        /// throws to the caller.
        /// </summary>
        public static JObject toJsonObject(this VRZoneObservationDB vrZoneObservationDB, bool delete)
        {
            JObject version = new JObject();
            version.Add("ObjectType", "vrzoneobservation");
            version.Add("ObjectVersion", 1);
            version.Add("UserID", Global.navigationState.ClientDeviceUserDB.userid.ToString() ?? "");
            version.Add("ClientDeviceID", Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString() ?? "");
            version.Add("DateChanged", DateTime.UtcNow.Ticks.ToString());
            version.Add("PreviousDateChanged", vrZoneObservationDB.dateChanged ?? "");
            version.Add("Deleted", delete);
            JObject versionedObject = new JObject();
            // Null strings go out as empty strings; ObservationDateTicks, Complete and the
            // FileRefRot values are added with no such fallback.
            versionedObject.Add("VRZoneObservationID", vrZoneObservationDB.vrZoneObservationID ?? "");
            versionedObject.Add("CropPlantingID", vrZoneObservationDB.cropPlantingID ?? "");
            versionedObject.Add("FieldID", vrZoneObservationDB.fieldID ?? "");
            versionedObject.Add("FileReferenceIDZone1", vrZoneObservationDB.fileReferenceIDZone1 ?? "");
            versionedObject.Add("FileReferenceIDZone2", vrZoneObservationDB.fileReferenceIDZone2 ?? "");
            versionedObject.Add("FileReferenceIDZone3", vrZoneObservationDB.fileReferenceIDZone3 ?? "");
            versionedObject.Add("FileReferenceIDZone4", vrZoneObservationDB.fileReferenceIDZone4 ?? "");
            versionedObject.Add("FileReferenceIDZone5", vrZoneObservationDB.fileReferenceIDZone5 ?? "");
            versionedObject.Add("FileReferenceIDField", vrZoneObservationDB.fileReferenceIDField ?? "");
            versionedObject.Add("Notes", vrZoneObservationDB.notes ?? "");
            versionedObject.Add("FarmContactID", vrZoneObservationDB.farmContactID ?? "");
            versionedObject.Add("ObservationDateTicks", vrZoneObservationDB.observationDateTicks);
            versionedObject.Add("FieldWorkOrderID", vrZoneObservationDB.fieldWorkOrderID ?? "");
            versionedObject.Add("FieldOperationID", vrZoneObservationDB.fieldOperationID ?? "");
            versionedObject.Add("GPSLocationID", vrZoneObservationDB.GPSLocationID ?? "");
            versionedObject.Add("Complete", vrZoneObservationDB.complete);
            versionedObject.Add("FileRefRotZone1", vrZoneObservationDB.fileRefRotZone1);
            versionedObject.Add("FileRefRotZone2", vrZoneObservationDB.fileRefRotZone2);
            versionedObject.Add("FileRefRotZone3", vrZoneObservationDB.fileRefRotZone3);
            versionedObject.Add("FileRefRotZone4", vrZoneObservationDB.fileRefRotZone4);
            versionedObject.Add("FileRefRotZone5", vrZoneObservationDB.fileRefRotZone5);
            versionedObject.Add("FileRefRotField", vrZoneObservationDB.fileRefRotField);
            JObject objectToSendToCloud = new JObject();
            objectToSendToCloud.Add("Version", version);
            objectToSendToCloud.Add("VersionedObject", versionedObject);
            return objectToSendToCloud;
        }
    }
}
