/*
 * Reads, writes, compares and copies plant stand observation records in the local user database,
 * and follows their links to fields, crop plantings, contacts and file references. Save and Delete
 * each stamp dateChanged with the current UTC tick count and pass a JSON form of the record to the
 * user database's upload queue; the second toJsonObject argument is true only on the delete path.
 * Save relies on DataIsTheSameAs to skip the write when no compared field has changed. Clone
 * copies the same fields that DataIsTheSameAs checks, so a clone compares equal to its source
 * until one of them is edited.
 */
namespace BelroVan
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using RenraTec.Helper;
    using Xamarin.Forms;
    /// <summary>
    /// Extension methods on PlantStandObservationDB. Most take the database as a parameter, but
    /// getPlantStandObservationCreator reads it from Global.navigationState, and getField and
    /// getCropPlanting go through other managers that take no database argument.
    /// </summary>
    public static class PlantStandObservationDB_Manager
    {
        #region Get PlantStandObservationDB methods...

        /// <summary>
        /// Returns the row only when exactly one row matches the ID. No match and duplicate IDs
        /// both give null, so a caller cannot tell those two cases apart.
        /// </summary>
        public static PlantStandObservationDB getPlantStandObservation(string plantStandObservationID, UserDatabase dbconn)
        {
            var sql = "select * from PlantStandObservationDB where plantStandObservationID=?";

            // The ID is bound to the ? placeholder as a parameter rather than being joined into
            // the SQL text.
            var listPlantStandObservations = dbconn.getCon().Query<PlantStandObservationDB>(sql, plantStandObservationID);

            if (listPlantStandObservations.Count == 1)
            {
                return listPlantStandObservations[0];
            }

            return null;
        }
        #endregion Get PlantStandObservationDB methods...

        #region Save/Delete PlantStandObservationDB methods...

        /// <summary>
        /// Inserts the record when no row has its ID, and otherwise updates it only if a compared
        /// field differs. It returns true exactly when a write was made and an upload entry was
        /// queued. Example: saving an unedited record loaded from the database finds the stored
        /// row, DataIsTheSameAs returns true, nothing is written or queued, and the result is
        /// false.
        /// </summary>
        public static bool Save(this PlantStandObservationDB plantStandObservationDB, UserDatabase userDatabase)
        {
            bool saved = false;

            DatabaseWrapper db = userDatabase.getCon();
            PlantStandObservationDB origPlantStandObservation = null;
            List<PlantStandObservationDB> plantStandObservationList = db.Query<PlantStandObservationDB>("select * from PlantStandObservationDB where plantStandObservationID=?", plantStandObservationDB.plantStandObservationID);
            // When more than one row has this ID, only the first one is used as the stored version
            // for the comparison.
            if ((plantStandObservationList != null) && (plantStandObservationList.Count > 0))
            {
                origPlantStandObservation = plantStandObservationList[0];
            }
            if (origPlantStandObservation != null)
            {
                // dateChanged is not among the compared fields, so the stamp set below can never
                // make an otherwise unchanged record look edited on a later save.
                if (!DataIsTheSameAs(plantStandObservationDB, origPlantStandObservation))
                {
                    // The stamp is set before Update, so the stored row and the queued JSON carry
                    // the same value.
                    plantStandObservationDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
                    db.Update(plantStandObservationDB);

                    // The upload entry is keyed by the observation ID and the full type name
                    // string, and it is queued only after the database write has run.
                    userDatabase.addUploadString(PlantStandObservationDB_Sync.toJsonObject(plantStandObservationDB, false), plantStandObservationDB.plantStandObservationID, typeof(PlantStandObservationDB).ToString());
                    saved = true;
                }
            }
            else
            {
                // New rows follow the same order as updates: stamp first, then write, then queue.
                plantStandObservationDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
                db.Insert(plantStandObservationDB);

                userDatabase.addUploadString(PlantStandObservationDB_Sync.toJsonObject(plantStandObservationDB, false), plantStandObservationDB.plantStandObservationID, typeof(PlantStandObservationDB).ToString());
                saved = true;
            }

            return saved;
        }

        /// <summary>
        /// Queues an upload entry with the delete flag set, then removes every row with this ID.
        /// The new dateChanged is set only on the passed object and is never written to the table,
        /// so it reaches the upload JSON but not the stored row.
        /// </summary>
        public static void Delete(this PlantStandObservationDB plantStandObservationDB, UserDatabase dbconn)
        {
            DatabaseWrapper conn = dbconn.getCon();

            plantStandObservationDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);

            // The queue step runs before the delete, so the JSON is built from the caller's
            // object, not from the stored row.
            dbconn.addUploadString(PlantStandObservationDB_Sync.toJsonObject(plantStandObservationDB, true), plantStandObservationDB.plantStandObservationID, typeof(PlantStandObservationDB).ToString());
            var sql = "delete from PlantStandObservationDB where plantStandObservationID=?";
            // The delete statement runs through Query, and the list it returns is discarded.
            conn.Query<PlantStandObservationDB>(sql, plantStandObservationDB.plantStandObservationID);
        }
        #endregion Save/Delete PlantStandObservationDB methods...

        /// <summary>
        /// Compares the two records field by field and returns false at the first difference;
        /// dateChanged is not compared. Numeric values use exact equality, so zone values of 2.4
        /// and 2.4000001 count as different and Save would write.
        /// </summary>
        public static bool DataIsTheSameAs(this PlantStandObservationDB plantStandObservation1, PlantStandObservationDB plantStandObservation2)
        {
            if (plantStandObservation1.plantStandObservationID != plantStandObservation2.plantStandObservationID)
            {
                return false;
            }
            if (plantStandObservation1.cropPlantingID != plantStandObservation2.cropPlantingID)
            {
                return false;
            }
            if (plantStandObservation1.fieldID != plantStandObservation2.fieldID)
            {
                return false;
            }
            if (plantStandObservation1.plantStandUnit != plantStandObservation2.plantStandUnit)
            {
                return false;
            }
            if (plantStandObservation1.plantStandZone1 != plantStandObservation2.plantStandZone1)
            {
                return false;
            }
            if (plantStandObservation1.plantStandZone2 != plantStandObservation2.plantStandZone2)
            {
                return false;
            }
            if (plantStandObservation1.plantStandZone3 != plantStandObservation2.plantStandZone3)
            {
                return false;
            }
            if (plantStandObservation1.plantStandZone4 != plantStandObservation2.plantStandZone4)
            {
                return false;
            }
            if (plantStandObservation1.plantStandZone5 != plantStandObservation2.plantStandZone5)
            {
                return false;
            }
            if (plantStandObservation1.plantStandAvg != plantStandObservation2.plantStandAvg)
            {
                return false;
            }
            if (plantStandObservation1.fileReferenceIDZone1 != plantStandObservation2.fileReferenceIDZone1)
            {
                return false;
            }
            if (plantStandObservation1.fileReferenceIDZone2 != plantStandObservation2.fileReferenceIDZone2)
            {
                return false;
            }
            if (plantStandObservation1.fileReferenceIDZone3 != plantStandObservation2.fileReferenceIDZone3)
            {
                return false;
            }
            if (plantStandObservation1.fileReferenceIDZone4 != plantStandObservation2.fileReferenceIDZone4)
            {
                return false;
            }
            if (plantStandObservation1.fileReferenceIDZone5 != plantStandObservation2.fileReferenceIDZone5)
            {
                return false;
            }
            if (plantStandObservation1.fileReferenceIDField != plantStandObservation2.fileReferenceIDField)
            {
                return false;
            }
            if (plantStandObservation1.notes != plantStandObservation2.notes)
            {
                return false;
            }
            if (plantStandObservation1.farmContactID != plantStandObservation2.farmContactID)
            {
                return false;
            }
            // observationDateTicks is compared, so changing only the observation date counts as an
            // edit.
            if (plantStandObservation1.observationDateTicks != plantStandObservation2.observationDateTicks)
            {
                return false;
            }
            if (plantStandObservation1.fieldWorkOrderID != plantStandObservation2.fieldWorkOrderID)
            {
                return false;
            }
            if (plantStandObservation1.fieldOperationID != plantStandObservation2.fieldOperationID)
            {
                return false;
            }
            if (plantStandObservation1.GPSLocationID != plantStandObservation2.GPSLocationID)
            {
                return false;
            }
            if (plantStandObservation1.complete != plantStandObservation2.complete)
            {
                return false;
            }
            if (plantStandObservation1.fileRefRotZone1 != plantStandObservation2.fileRefRotZone1)
            {
                return false;
            }
            if (plantStandObservation1.fileRefRotZone2 != plantStandObservation2.fileRefRotZone2)
            {
                return false;
            }
            if (plantStandObservation1.fileRefRotZone3 != plantStandObservation2.fileRefRotZone3)
            {
                return false;
            }
            if (plantStandObservation1.fileRefRotZone4 != plantStandObservation2.fileRefRotZone4)
            {
                return false;
            }
            if (plantStandObservation1.fileRefRotZone5 != plantStandObservation2.fileRefRotZone5)
            {
                return false;
            }
            if (plantStandObservation1.fileRefRotField != plantStandObservation2.fileRefRotField)
            {
                return false;
            }
            if (plantStandObservation1.plantStandCountsZone1 != plantStandObservation2.plantStandCountsZone1)
            {
                return false;
            }
            if (plantStandObservation1.plantStandCountsZone2 != plantStandObservation2.plantStandCountsZone2)
            {
                return false;
            }
            if (plantStandObservation1.plantStandCountsZone3 != plantStandObservation2.plantStandCountsZone3)
            {
                return false;
            }
            if (plantStandObservation1.plantStandCountsZone4 != plantStandObservation2.plantStandCountsZone4)
            {
                return false;
            }
            if (plantStandObservation1.plantStandCountsZone5 != plantStandObservation2.plantStandCountsZone5)
            {
                return false;
            }
            if (plantStandObservation1.rowSpacing != plantStandObservation2.rowSpacing)
            {
                return false;
            }
            if (plantStandObservation1.plantStandCountLength != plantStandObservation2.plantStandCountLength)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Looks up the field by fieldID; what a missing ID gives back depends on
        /// FieldDB_Manager.getField.
        /// </summary>
        public static FieldDB getField(this PlantStandObservationDB plantStandObservationDB)
        {
            return FieldDB_Manager.getField(plantStandObservationDB.fieldID);
        }

        public static CropPlantingDB getCropPlanting(this PlantStandObservationDB plantStandObservationDB)
        {
            return CropPlantingDB_Manager.getCropPlanting(plantStandObservationDB.cropPlantingID);
        }

        /// <summary>
        /// Returns the creator's name as first name, a space, then last name. The name is found by
        /// joining ContactDB to FarmContactDB on contactID, and that to this observation on
        /// farmContactID. A null observation or no matching contact gives an empty string, and when
        /// several contacts match, the first row is used.
        /// </summary>
        public static string getPlantStandObservationCreator(this PlantStandObservationDB plantStandObservationDB)
        {
            string createdByName = "";
            List<ContactDB> contactList = new List<ContactDB>();

            // Get the connection to the UserDatabase...
            DatabaseWrapper conn = Global.navigationState.userDatabase.getCon();

            if (plantStandObservationDB != null)
            {
                string contactSQL = "SELECT * FROM ContactDB c JOIN FarmContactDB f ON f.contactID = c.contactID JOIN PlantStandObservationDB ps ON ps.farmContactID = f.farmContactID WHERE ps.farmContactID = ? AND ps.plantStandObservationID = ?";
                contactList = conn.Query<ContactDB>(contactSQL, plantStandObservationDB.farmContactID, plantStandObservationDB.plantStandObservationID);

                if ((contactList != null) && (contactList.Count > 0))
                {
                    createdByName = contactList[0].firstName + " " + contactList[0].lastName;
                }
            }

            return createdByName;
        }

        public static FileReferenceDB fieldMapFileReference(this PlantStandObservationDB plantStandObservationDB)
        {
            return FileReferenceDB_Manager.getFileReference(plantStandObservationDB.fileReferenceIDField);
        }

        /// <summary>
        /// Returns the local file name of the field-map file reference, or an empty string when
        /// fileReferenceIDField finds no reference.
        /// </summary>
        public static string fieldMapFileReferenceFilePath(this PlantStandObservationDB plantStandObservationDB)
        {
            string filePath = "";

            FileReferenceDB fileReference = plantStandObservationDB.fieldMapFileReference();
            if (fileReference != null)
            {
                filePath = FileReferenceDB_Manager.LocalFileName(fileReference);
            }

            return filePath;
        }

        /// <summary>
        /// Builds a new record holding every field that DataIsTheSameAs compares. dateChanged is
        /// left at the new object's default, which does not affect equality with the source.
        /// </summary>
        public static PlantStandObservationDB Clone(this PlantStandObservationDB source)
        {
            PlantStandObservationDB destination = new PlantStandObservationDB();

            destination.plantStandObservationID = source.plantStandObservationID;
            destination.cropPlantingID = source.cropPlantingID;
            destination.fieldID = source.fieldID;
            destination.plantStandUnit = source.plantStandUnit;
            destination.plantStandZone1 = source.plantStandZone1;
            destination.plantStandZone2 = source.plantStandZone2;
            destination.plantStandZone3 = source.plantStandZone3;
            destination.plantStandZone4 = source.plantStandZone4;
            destination.plantStandZone5 = source.plantStandZone5;
            destination.plantStandAvg = source.plantStandAvg;
            destination.fileReferenceIDZone1 = source.fileReferenceIDZone1;
            destination.fileReferenceIDZone2 = source.fileReferenceIDZone2;
            destination.fileReferenceIDZone3 = source.fileReferenceIDZone3;
            destination.fileReferenceIDZone4 = source.fileReferenceIDZone4;
            destination.fileReferenceIDZone5 = source.fileReferenceIDZone5;
            destination.fileReferenceIDField = source.fileReferenceIDField;
            destination.notes = source.notes;
            destination.farmContactID = source.farmContactID;
            destination.observationDateTicks = source.observationDateTicks;
            destination.fieldWorkOrderID = source.fieldWorkOrderID;
            destination.fieldOperationID = source.fieldOperationID;
            destination.GPSLocationID = source.GPSLocationID;
            destination.complete = source.complete;
            destination.fileRefRotZone1 = source.fileRefRotZone1;
            destination.fileRefRotZone2 = source.fileRefRotZone2;
            destination.fileRefRotZone3 = source.fileRefRotZone3;
            destination.fileRefRotZone4 = source.fileRefRotZone4;
            destination.fileRefRotZone5 = source.fileRefRotZone5;
            destination.fileRefRotField = source.fileRefRotField;
            destination.plantStandCountsZone1 = source.plantStandCountsZone1;
            destination.plantStandCountsZone2 = source.plantStandCountsZone2;
            destination.plantStandCountsZone3 = source.plantStandCountsZone3;
            destination.plantStandCountsZone4 = source.plantStandCountsZone4;
            destination.plantStandCountsZone5 = source.plantStandCountsZone5;
            destination.rowSpacing = source.rowSpacing;
            destination.plantStandCountLength = source.plantStandCountLength;

            return destination;
        }
    }
}
