/*
 * Converts PlantStandObservationDB rows to and from the server sync envelope. The envelope is a
 * Version object (type, schema version, user, device, change stamps, deleted flag) next to a
 * VersionedObject that holds the row's fields under matching key names. Incoming items are read
 * with System.Json and replace the local row, while outgoing items are built with Newtonsoft
 * JObject. Both sides use ObjectVersion 2, which adds the per-zone count text, row spacing and
 * count length.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Json;

namespace BelroVan
{
    public static class PlantStandObservationDB_Sync
    {
        
        public static void plantStandSyncFromServer(JsonObject version, JsonObject versionedObject)
        {

            try
            {
                var dbcon = Global.navigationState.userDatabase.getCon();

                // Deleting first makes the insert below an upsert on plantStandObservationID and
                // also handles deleted items, which return right after. This runs before any other
                // field is read, so a later failure leaves the old row removed.
                dbcon.Query<PlantStandObservationDB>("delete from PlantStandObservationDB where plantStandObservationID=?", (string)versionedObject["PlantStandObservationID"]);

                if ((bool)version["Deleted"] == true)
                    return;

                // This is read before the row is built because the fields that are present depend
                // on it: version 1 payloads lack the count, spacing and length keys. A missing
                // ObjectVersion throws before anything is inserted.
                int version_number = (int)version["ObjectVersion"];

                var PlantStand = new PlantStandObservationDB();

                PlantStand.plantStandObservationID = (string)versionedObject["PlantStandObservationID"];
                PlantStand.cropPlantingID = (string)versionedObject["CropPlantingID"];
                PlantStand.fieldID = (string)versionedObject["FieldID"];
                PlantStand.plantStandUnit = (string)versionedObject["PlantStandUnit"];
                PlantStand.plantStandZone1 = (double)versionedObject["PlantStandZone1"];
                PlantStand.plantStandZone2 = (double)versionedObject["PlantStandZone2"];
                PlantStand.plantStandZone3 = (double)versionedObject["PlantStandZone3"];
                PlantStand.plantStandZone4 = (double)versionedObject["PlantStandZone4"];
                PlantStand.plantStandZone5 = (double)versionedObject["PlantStandZone5"];
                PlantStand.plantStandAvg = (double)versionedObject["PlantStandAvg"];
                PlantStand.fileReferenceIDZone1 = (string)versionedObject["FileReferenceIDZone1"];
                PlantStand.fileReferenceIDZone2 = (string)versionedObject["FileReferenceIDZone2"];
                PlantStand.fileReferenceIDZone3 = (string)versionedObject["FileReferenceIDZone3"];
                PlantStand.fileReferenceIDZone4 = (string)versionedObject["FileReferenceIDZone4"];
                PlantStand.fileReferenceIDZone5 = (string)versionedObject["FileReferenceIDZone5"];
                PlantStand.fileReferenceIDField = (string)versionedObject["FileReferenceIDField"];
                PlantStand.notes = (string)versionedObject["Notes"];
                PlantStand.farmContactID = (string)versionedObject["FarmContactID"];
                // Read back as a long, matching the raw tick number that toJsonObject writes.
                PlantStand.observationDateTicks = (long)versionedObject["ObservationDateTicks"];
                PlantStand.fieldWorkOrderID = (string)versionedObject["FieldWorkOrderID"];
                PlantStand.fieldOperationID = (string)versionedObject["FieldOperationID"];
                PlantStand.GPSLocationID = (string)versionedObject["GPSLocationID"];
                PlantStand.complete = (bool)versionedObject["Complete"];
                PlantStand.fileRefRotZone1 = (double)versionedObject["FileRefRotZone1"];
                PlantStand.fileRefRotZone2 = (double)versionedObject["FileRefRotZone2"];
                PlantStand.fileRefRotZone3 = (double)versionedObject["FileRefRotZone3"];
                PlantStand.fileRefRotZone4 = (double)versionedObject["FileRefRotZone4"];
                PlantStand.fileRefRotZone5 = (double)versionedObject["FileRefRotZone5"];
                PlantStand.fileRefRotField = (double)versionedObject["FileRefRotField"];

                // For example, an item with ObjectVersion 1 skips this block, so the row keeps the
                // empty count strings, "12 inches" and "24 inches" from the constructor.
                // ObjectVersion 2 or later overwrites all seven fields from the payload.
                if (version_number >= 2)
                {
                    PlantStand.plantStandCountsZone1 = (string)(versionedObject["PlantStandCountsZone1"] as JsonValue);
                    PlantStand.plantStandCountsZone2 = (string)(versionedObject["PlantStandCountsZone2"] as JsonValue);
                    PlantStand.plantStandCountsZone3 = (string)(versionedObject["PlantStandCountsZone3"] as JsonValue);
                    PlantStand.plantStandCountsZone4 = (string)(versionedObject["PlantStandCountsZone4"] as JsonValue);
                    PlantStand.plantStandCountsZone5 = (string)(versionedObject["PlantStandCountsZone5"] as JsonValue);

                    PlantStand.rowSpacing = (string)(versionedObject["RowSpacing"] as JsonValue);
                    PlantStand.plantStandCountLength = (string)(versionedObject["PlantStandCountLength"] as JsonValue);
                }

                // The change stamps come from the Version object and overwrite the constructor's
                // fresh dateChanged, so the local row carries the server's stamps.
                PlantStand.previousDateChanged = (string)version["PreviousDateChanged"];
                PlantStand.dateChanged = (string)version["DateChanged"];


                // GetType() makes SQLite-net map the insert to the PlantStandObservationDB table.
                dbcon.Insert(PlantStand, PlantStand.GetType());

            }
            catch (Exception ex)
            {
                // Errors such as a missing key or an unconvertible value are only logged. Because
                // the delete above has already run, an item that fails after it leaves no local
                // row for that ID.
                Global.Logger?.LogError(ex.ToString());
            }
        }


        /// <summary>
        /// Extension that builds the outgoing envelope for a row. The delete argument sets the
        /// Deleted flag, and the full field set is sent either way.
        /// </summary>
        public static JObject toJsonObject(this PlantStandObservationDB plantStandObservationDB, bool delete)
        {
            JObject version = new JObject();
            version.Add("ObjectType", "plantstandobservation");
            // Version 2 tells the receiving side to read the count, spacing and length fields
            // added further down.
            version.Add("ObjectVersion", 2);
            version.Add("UserID", Global.navigationState.ClientDeviceUserDB.userid.ToString() ?? "");
            version.Add("ClientDeviceID", Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString() ?? "");
            // A fresh UTC tick stamp is taken here, and the row's stored dateChanged becomes
            // PreviousDateChanged, which chains this change to the last known one. For example, a
            // row with dateChanged "500" is sent with PreviousDateChanged "500" and DateChanged
            // set to the current ticks. The row itself is not modified, so its dateChanged stays
            // "500".
            version.Add("DateChanged", DateTime.UtcNow.Ticks.ToString());
            version.Add("PreviousDateChanged", plantStandObservationDB.dateChanged ?? "");
            version.Add("Deleted", delete);

            JObject versionedObject = new JObject();
            versionedObject.Add("PlantStandObservationID", plantStandObservationDB.plantStandObservationID ?? "");
            versionedObject.Add("CropPlantingID", plantStandObservationDB.cropPlantingID ?? "");
            versionedObject.Add("FieldID", plantStandObservationDB.fieldID ?? "");

            versionedObject.Add("PlantStandUnit", plantStandObservationDB.plantStandUnit ?? "");
            // Zone counts and the average go out as text from double.ToString(), which follows the
            // current culture. For example, 2.5 becomes "2,5" under a culture that uses a comma as
            // the decimal separator.
            versionedObject.Add("PlantStandZone1", plantStandObservationDB.plantStandZone1.ToString() ?? "");
            versionedObject.Add("PlantStandZone2", plantStandObservationDB.plantStandZone2.ToString() ?? "");
            versionedObject.Add("PlantStandZone3", plantStandObservationDB.plantStandZone3.ToString() ?? "");
            versionedObject.Add("PlantStandZone4", plantStandObservationDB.plantStandZone4.ToString() ?? "");
            versionedObject.Add("PlantStandZone5", plantStandObservationDB.plantStandZone5.ToString() ?? "");
            versionedObject.Add("PlantStandAvg", plantStandObservationDB.plantStandAvg.ToString() ?? "");

            versionedObject.Add("FileReferenceIDZone1", plantStandObservationDB.fileReferenceIDZone1 ?? "");
            versionedObject.Add("FileReferenceIDZone2", plantStandObservationDB.fileReferenceIDZone2 ?? "");
            versionedObject.Add("FileReferenceIDZone3", plantStandObservationDB.fileReferenceIDZone3 ?? "");
            versionedObject.Add("FileReferenceIDZone4", plantStandObservationDB.fileReferenceIDZone4 ?? "");
            versionedObject.Add("FileReferenceIDZone5", plantStandObservationDB.fileReferenceIDZone5 ?? "");
            versionedObject.Add("FileReferenceIDField", plantStandObservationDB.fileReferenceIDField ?? "");

            versionedObject.Add("Notes", plantStandObservationDB.notes ?? ""); 
    
            versionedObject.Add("FarmContactID", plantStandObservationDB.farmContactID ?? "");
            versionedObject.Add("ObservationDateTicks", plantStandObservationDB.observationDateTicks); 
            versionedObject.Add("FieldWorkOrderID", plantStandObservationDB.fieldWorkOrderID ?? ""); 
            versionedObject.Add("FieldOperationID", plantStandObservationDB.fieldOperationID ?? ""); 
            versionedObject.Add("GPSLocationID", plantStandObservationDB.GPSLocationID ?? "");
            // Complete and the FileRefRot values are added as native JSON boolean and number
            // values, not as strings.
            versionedObject.Add("Complete", plantStandObservationDB.complete);
            versionedObject.Add("FileRefRotZone1", plantStandObservationDB.fileRefRotZone1);
            versionedObject.Add("FileRefRotZone2", plantStandObservationDB.fileRefRotZone2);
            versionedObject.Add("FileRefRotZone3", plantStandObservationDB.fileRefRotZone3);
            versionedObject.Add("FileRefRotZone4", plantStandObservationDB.fileRefRotZone4);
            versionedObject.Add("FileRefRotZone5", plantStandObservationDB.fileRefRotZone5);
            versionedObject.Add("FileRefRotField", plantStandObservationDB.fileRefRotField);

            // These version 2 fields are added without the ?? "" fallback used above, so a null
            // property is passed to the JObject as it is rather than replaced by an empty string.
            versionedObject.Add("PlantStandCountsZone1", plantStandObservationDB.plantStandCountsZone1);
            versionedObject.Add("PlantStandCountsZone2", plantStandObservationDB.plantStandCountsZone2);
            versionedObject.Add("PlantStandCountsZone3", plantStandObservationDB.plantStandCountsZone3);
            versionedObject.Add("PlantStandCountsZone4", plantStandObservationDB.plantStandCountsZone4);
            versionedObject.Add("PlantStandCountsZone5", plantStandObservationDB.plantStandCountsZone5);

            versionedObject.Add("RowSpacing", plantStandObservationDB.rowSpacing);
            versionedObject.Add("PlantStandCountLength", plantStandObservationDB.plantStandCountLength);

            // The envelope pairs Version with VersionedObject under the same key names that
            // plantStandSyncFromServer reads.
            JObject item = new JObject();
            item.Add("Version", version);
            item.Add("VersionedObject", versionedObject);

            return item;
        }

    }

}
