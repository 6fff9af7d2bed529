/*
 * Stores and compares variable-rate zone observation rows, and wraps them in
 * VRZoneObservationObject for editing. VRZoneObservationDB_Manager reads rows by ID, saves only
 * when DataIsTheSameAs finds a difference, deletes rows, and resolves a row's field, planting,
 * creating contact and field map file. Every save or delete stamps dateChanged and queues a JSON
 * copy for upload. VRZoneObservationObject_Manager loads a row and its planting's varieties into
 * the wrapper and keeps a cloned Original; ChangesExist later compares the live record with that
 * copy. Clone and DataIsTheSameAs cover the same fields, so a fresh clone compares equal to its
 * source.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Json;
using SQLite;

namespace BelroVan
{
    public static class VRZoneObservationDB_Manager
    {
        public static VRZoneObservationDB getVRZoneObservation(string vrZoneObservationID)
        {
            List<VRZoneObservationDB> vrZoneObservationDBList = Global.navigationState.userDatabase.getCon().Query<VRZoneObservationDB>("select * from VRZoneObservationDB where vrZoneObservationID=?", vrZoneObservationID);
            // Null unless exactly one row has this ID.
            if (vrZoneObservationDBList.Count == 1)
                return vrZoneObservationDBList[0];

            return null;
        }

        public static bool Save(this VRZoneObservationDB vrZoneObservationDB)
        {             
            bool changesExist = false;

            UserDatabase userDB = Global.navigationState.userDatabase;
            DatabaseWrapper dbconn = userDB.getCon();
            VRZoneObservationDB existingVRZoneObservationDB = null;

            // If several rows share the ID, only the first is compared.
            List<VRZoneObservationDB> existingVRZoneObservationDBList = dbconn.Query<VRZoneObservationDB>("select * from VRZoneObservationDB where vrZoneObservationID=?", vrZoneObservationDB.vrZoneObservationID);
            if (existingVRZoneObservationDBList != null)
            {
                if (existingVRZoneObservationDBList.Count > 0)
                    existingVRZoneObservationDB = existingVRZoneObservationDBList[0];
            }

            if (existingVRZoneObservationDB != null)
            {
                // An unchanged record writes and queues nothing, and Save returns false.
                // dateChanged is not compared, so a differing stamp alone never triggers an
                // update.
                if (DataIsTheSameAs(vrZoneObservationDB, existingVRZoneObservationDB))
                {
                }
                else
                {
                    // The stamp is set first so the updated row and the queued JSON carry the same
                    // UTC tick string, formatted in invariant culture.
                    vrZoneObservationDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
                    dbconn.Update(vrZoneObservationDB);
                    userDB.addUploadString(VRZoneObservationDB_Sync.toJsonObject(vrZoneObservationDB, false), vrZoneObservationDB.vrZoneObservationID, typeof(VRZoneObservationDB).ToString());
                    changesExist = true;
                }
            }
            else
            {
                // A new row follows the same steps: stamp, insert, then queue. The caller learns
                // of the write only through the true return.
                vrZoneObservationDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
                dbconn.Insert(vrZoneObservationDB);
                userDB.addUploadString(VRZoneObservationDB_Sync.toJsonObject(vrZoneObservationDB, false), vrZoneObservationDB.vrZoneObservationID, typeof(VRZoneObservationDB).ToString());
                changesExist = true;
            }

            return changesExist;
        }


        /// <summary>
        /// The queued JSON uses the deletion flag true and is built from the in-memory object
        /// before the row is removed, so it still carries the record's data. No check is made that
        /// a stored row exists.
        /// </summary>
        public static void Delete(this VRZoneObservationDB vrZoneObservationDB)
        {
            UserDatabase userDB = Global.navigationState.userDatabase;
            DatabaseWrapper dbconn = userDB.getCon();

            vrZoneObservationDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
            userDB.addUploadString(VRZoneObservationDB_Sync.toJsonObject(vrZoneObservationDB, true), vrZoneObservationDB.vrZoneObservationID, typeof(VRZoneObservationDB).ToString());
            dbconn.Query<VRZoneObservationDB>("delete from VRZoneObservationDB where vrZoneObservationID=?", vrZoneObservationDB.vrZoneObservationID);
        }


        /// <summary>
        /// Compares twenty-two fields, including the ID, and returns false at the first difference.
        /// dateChanged is left out, so the stamps set by Save never count as edits.
        /// </summary>
        public static bool DataIsTheSameAs(this VRZoneObservationDB vrZoneObservation1, VRZoneObservationDB vrZoneObservation2)
        {
            if (vrZoneObservation1.vrZoneObservationID != vrZoneObservation2.vrZoneObservationID)
                return false;

            if (vrZoneObservation1.cropPlantingID != vrZoneObservation2.cropPlantingID)
                return false;

            if (vrZoneObservation1.fieldID != vrZoneObservation2.fieldID)
                return false;

            if (vrZoneObservation1.fileReferenceIDZone1 != vrZoneObservation2.fileReferenceIDZone1)
                return false;

            if (vrZoneObservation1.fileReferenceIDZone2 != vrZoneObservation2.fileReferenceIDZone2)
                return false;

            if (vrZoneObservation1.fileReferenceIDZone3 != vrZoneObservation2.fileReferenceIDZone3)
                return false;

            if (vrZoneObservation1.fileReferenceIDZone4 != vrZoneObservation2.fileReferenceIDZone4)
                return false;

            if (vrZoneObservation1.fileReferenceIDZone5 != vrZoneObservation2.fileReferenceIDZone5)
                return false;

            if (vrZoneObservation1.fileReferenceIDField != vrZoneObservation2.fileReferenceIDField)
                return false;

            if (vrZoneObservation1.notes != vrZoneObservation2.notes)
                return false;

            if (vrZoneObservation1.farmContactID != vrZoneObservation2.farmContactID)
                return false;

            if (vrZoneObservation1.observationDateTicks != vrZoneObservation2.observationDateTicks)
                return false;

            if (vrZoneObservation1.fieldWorkOrderID != vrZoneObservation2.fieldWorkOrderID)
                return false;

            if (vrZoneObservation1.fieldOperationID != vrZoneObservation2.fieldOperationID)
                return false;

            if (vrZoneObservation1.GPSLocationID != vrZoneObservation2.GPSLocationID)
                return false;

            if (vrZoneObservation1.complete != vrZoneObservation2.complete)
                return false;

            if (vrZoneObservation1.fileRefRotZone1 != vrZoneObservation2.fileRefRotZone1)
                return false;

            if (vrZoneObservation1.fileRefRotZone2 != vrZoneObservation2.fileRefRotZone2)
                return false;

            if (vrZoneObservation1.fileRefRotZone3 != vrZoneObservation2.fileRefRotZone3)
                return false;

            if (vrZoneObservation1.fileRefRotZone4 != vrZoneObservation2.fileRefRotZone4)
                return false;

            if (vrZoneObservation1.fileRefRotZone5 != vrZoneObservation2.fileRefRotZone5)
                return false;

            if (vrZoneObservation1.fileRefRotField != vrZoneObservation2.fileRefRotField)
                return false;

            return true;
        }

        public static FieldDB getField(this VRZoneObservationDB vrZoneObservationDB)
        {
            FieldDB f = null;
            f = FieldDB_Manager.getField(vrZoneObservationDB.fieldID);
            return f;
        }

        public static CropPlantingDB getCropPlanting(this VRZoneObservationDB vrZoneObservationDB)
        {
            CropPlantingDB f = null;
            f = CropPlantingDB_Manager.getCropPlanting(vrZoneObservationDB.cropPlantingID);
            return f;
        }

        /// <summary>
        /// Joins contact to farm contact to the observation, and requires both the farmContactID
        /// and the observation ID to match. The result is the contact behind this observation's
        /// farm contact.
        /// </summary>
        public static string getVRZoneObservationCreator(this VRZoneObservationDB vrZoneObservationDB)
        {
            // Returns an empty string when the observation is null or no contact matches.
            // Otherwise the first row's first name and last name are joined by a single space.
            string contactName = "";
            List<ContactDB> farmContactDBs = new List<ContactDB>();
            DatabaseWrapper dbconn = Global.navigationState.userDatabase.getCon();
            if (vrZoneObservationDB != null)
            {
                string query = "SELECT * FROM ContactDB c " 
                                + "JOIN FarmContactDB f ON f.contactID = c.contactID "
                                + "JOIN VRZoneObservationDB vr ON vr.farmContactID = f.farmContactID "
                                + "WHERE vr.farmContactID = ? "
                                + "AND vr.vrZoneObservationID = ?";

                farmContactDBs = dbconn.Query<ContactDB>(query, vrZoneObservationDB.farmContactID, vrZoneObservationDB.vrZoneObservationID);
                if (farmContactDBs != null)
                {
                    if (farmContactDBs.Count > 0)
                    {
                        contactName = farmContactDBs[0].firstName + " " + farmContactDBs[0].lastName;
                    }
                }
            }

            return contactName;

        }

        public static FileReferenceDB fieldMapFileReference(this VRZoneObservationDB vrZoneObservationDB)
        {
            FileReferenceDB fileReferenceDB = FileReferenceDB_Manager.getFileReference(vrZoneObservationDB.fileReferenceIDField);
            return fileReferenceDB;
        }
        
        /// <summary>
        /// Returns an empty string when no field map file reference is found; otherwise returns the
        /// local path from FileReferenceDB_Manager.LocalFileName.
        /// </summary>
        public static string fieldMapFileReferenceFilePath(this VRZoneObservationDB vrZoneObservationDB)
        { 
            string thumbnailFilePath = "";
            FileReferenceDB thumbnailFileReferenceDB = vrZoneObservationDB.fieldMapFileReference();
    
            if (thumbnailFileReferenceDB != null)
                thumbnailFilePath = FileReferenceDB_Manager.LocalFileName(thumbnailFileReferenceDB);

            return thumbnailFilePath;
        }

        /// <summary>
        /// Builds a new record with the same twenty-two fields that DataIsTheSameAs checks.
        /// dateChanged is not copied, which does not affect that comparison.
        /// </summary>
        public static VRZoneObservationDB Clone(this VRZoneObservationDB source)
        {                           
            return new VRZoneObservationDB 
            {
                vrZoneObservationID = source.vrZoneObservationID,
                cropPlantingID = source.cropPlantingID,
                fieldID = source.fieldID,
                fileReferenceIDZone1 = source.fileReferenceIDZone1,
                fileReferenceIDZone2 = source.fileReferenceIDZone2,
                fileReferenceIDZone3 = source.fileReferenceIDZone3,
                fileReferenceIDZone4 = source.fileReferenceIDZone4,
                fileReferenceIDZone5 = source.fileReferenceIDZone5,
                fileReferenceIDField = source.fileReferenceIDField,
                notes = source.notes,
                farmContactID = source.farmContactID,
                observationDateTicks = source.observationDateTicks,
                fieldWorkOrderID = source.fieldWorkOrderID,
                fieldOperationID = source.fieldOperationID,
                GPSLocationID = source.GPSLocationID,
                complete = source.complete,
                fileRefRotZone1 = source.fileRefRotZone1,
                fileRefRotZone2 = source.fileRefRotZone2,
                fileRefRotZone3 = source.fileRefRotZone3,
                fileRefRotZone4 = source.fileRefRotZone4,
                fileRefRotZone5 = source.fileRefRotZone5,
                fileRefRotField = source.fileRefRotField,
            };
        }

    }


    /// <summary>
    /// Holds what is edited together: an observation record, its field, and the varieties of its
    /// planting. Original is the snapshot that ChangesExist compares against.
    /// </summary>
    public class VRZoneObservationObject
    {
        public VRZoneObservationDB vrZoneObservationDB;
        public FieldDB fieldDB;
        public List<CropPlantingVarietyDB> cropPlantingVarietyList;
        public VRZoneObservationObject Original;  // used to determine if there were changes

        /// <summary>
        /// Every member except Original starts non-null, so Clone can iterate the variety list.
        /// ChangesExist reports no change until Original is set.
        /// </summary>
        public VRZoneObservationObject()
        {            
            vrZoneObservationDB = new VRZoneObservationDB();
            fieldDB = new FieldDB();
            cropPlantingVarietyList = new List<CropPlantingVarietyDB>();
        }
    }


    public static class VRZoneObservationObject_Manager
    {
        /// <summary>
        /// LoadFromVRZoneObservationDB
        /// </summary>
        /// <param name="vrZoneObservationObject">Zone Observation object.</param>
        /// <param name="vrZoneObservationDB">Zone Observation DB.</param>
        /// <param name="isAdd">True if this is a new ZoneObservationDB.</param>
        public static void LoadFromVRZoneObservationDB(this VRZoneObservationObject vrZoneObservationObject, VRZoneObservationDB vrZoneObservationDB, bool isAdd)
        {
            // For a new record, the snapshot is taken before the record is assigned. Original
            // therefore holds the object's earlier contents, by default a blank record, and any
            // value filled in later counts as a change.
            if (isAdd)
                vrZoneObservationObject.Original = vrZoneObservationObject.Clone();

            vrZoneObservationObject.vrZoneObservationDB = vrZoneObservationDB;
            CropPlantingDB cropPlantingDB = CropPlantingDB_Manager.getCropPlanting(vrZoneObservationDB.cropPlantingID);
            vrZoneObservationObject.cropPlantingVarietyList = new List<CropPlantingVarietyDB>();
            // The list stays empty when the planting ID finds no planting.
            if (cropPlantingDB != null) vrZoneObservationObject.cropPlantingVarietyList = CropPlantingDB_Manager.CropPlantingVarieties(cropPlantingDB);

            // For an existing record, the snapshot is taken after loading, so ChangesExist is
            // false until the record is edited. For example, changing notes afterwards makes it
            // true.
            if (!isAdd)
            {
                // make a copy of the object "as is" as the Original for change detection
                vrZoneObservationObject.Original = vrZoneObservationObject.Clone();
                // Only existing records get fieldDB from the planting; for a new record, fieldDB
                // keeps whatever the object already held.
                vrZoneObservationObject.fieldDB = CropPlantingDB_Manager.Field(cropPlantingDB);
            }
        }


        /// <summary>
        /// ChangesExist(): Determine whether or not any changes were made to the VR Zone Observation.
        /// </summary>
        /// <returns><c>true</c>, if changes exist, <c>false</c> otherwise.</returns>
        /// <param name="vrZoneObservationObject">Vr Zone Observation Object.</param>
        public static bool ChangesExist(this VRZoneObservationObject vrZoneObservationObject)
        {
            bool changesExist = false;

            if (vrZoneObservationObject.Original != null)
            {
                changesExist = !DataUnchanged(vrZoneObservationObject, vrZoneObservationObject.Original);
            }

            return changesExist;
        }


        /// <summary>
        /// DataUnchanged(): Determine if any data was changed in the zone observation record.
        /// </summary>
        /// <returns><c>true</c>, if the data is unchanged, <c>false</c> otherwise.</returns>
        /// <param name="vrZoneObservationObject">Vr zone observation object.</param>
        /// <param name="origVRZoneObservationObject">Orig vr zone observation object.</param>
        public static bool DataUnchanged(VRZoneObservationObject vrZoneObservationObject, VRZoneObservationObject origVRZoneObservationObject)
        {
            VRZoneObservationDB vrZoneObservationDB = vrZoneObservationObject.vrZoneObservationDB;
            if (!origVRZoneObservationObject.vrZoneObservationDB.DataIsTheSameAs(vrZoneObservationDB))
                return false;

            return true;
        }


        /// <summary>
        /// The record is copied through VRZoneObservationDB.Clone, so edits to the live record do
        /// not reach the copy. Each variety is passed through ShallowClone into a new list. fieldDB
        /// stays the constructor's new FieldDB, and Original stays null.
        /// </summary>
        public static VRZoneObservationObject Clone(this VRZoneObservationObject source)
        {              
            VRZoneObservationObject vrzoneObs = new VRZoneObservationObject();

            vrzoneObs.vrZoneObservationDB = source.vrZoneObservationDB.Clone();
            // clone the related crop planting varieties
            foreach (CropPlantingVarietyDB vr in source.cropPlantingVarietyList)
            {
                CropPlantingVarietyDB cpvDB = CropPlantingVarietyDB_Manager.ShallowClone(vr);
                vrzoneObs.cropPlantingVarietyList.Add(cpvDB);
            }

            return vrzoneObs;
        }

    }
}
