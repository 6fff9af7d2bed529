/*
 * Provides extension and static helpers for weed observation rows in the user database: lookup by
 * ID or date range, saving, deleting, change detection, cloning, and copying an observation with
 * its detail rows into a new one. Save and Delete stamp dateChanged with UTC ticks and queue a
 * JSON copy of the row through addUploadString, so every local change is also recorded for upload.
 * The related-row getters all query the connection from Global.navigationState.userDatabase, keyed
 * on the observation's weedObservationID. CopyAsNew depends on Save running on the new parent
 * before the detail loops, because each child is keyed on newDB.weedObservationID.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using SkiaSharp;

namespace BelroVan
{
    public static class WeedObservationDB_Manager
    {
        /// <summary>
        /// Returns a row only when exactly one matches the ID; no match and duplicate matches both
        /// give null.
        /// </summary>
        public static WeedObservationDB getWeedObservation(string weedObservationID)
        {
            List<WeedObservationDB> l_WeedObservationDB = Global.navigationState.userDatabase.getCon().Query<WeedObservationDB>("select * from WeedObservationDB where weedObservationID=?", weedObservationID);
            if (l_WeedObservationDB.Count == 1)
            {
                return l_WeedObservationDB[0];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Takes the newest date first: the placeholders are bound in order, so MaxDate is the
        /// upper bound and MinDate the lower. Both bounds are inclusive, and results are ordered
        /// newest first.
        /// </summary>
        public static List<WeedObservationDB> getWeedObservations(DateTime MaxDate, DateTime MinDate)
        {
            List<WeedObservationDB> ret = new List<WeedObservationDB>();
            DatabaseWrapper db = Global.navigationState.userDatabase.getCon();
            String queryString = "SELECT * FROM WeedObservationDB wo ";
            queryString += "WHERE wo.observationDate <= ? and wo.observationDate >= ? ";
            queryString += "ORDER BY wo.observationDate DESC";
            ret = db.Query<WeedObservationDB>(queryString, MaxDate, MinDate);
            return ret;
        }

        /// <summary>
        /// Looks up the stored row by weedObservationID to choose between update and insert.
        /// Returns true only when a row was written and an upload entry was queued. An existing row
        /// equal in every compared field is left alone and false is returned.
        /// </summary>
        public static bool Save(this WeedObservationDB weedObservationDB)
        {
            bool recordChanged = false;
            UserDatabase userDataBase = Global.navigationState.userDatabase;
            DatabaseWrapper db = userDataBase.getCon();
            WeedObservationDB previousWeedObservationDB = null;
            List<WeedObservationDB> l_WeedObservationDB = db.Query<WeedObservationDB>("select * from WeedObservationDB where weedObservationID=?", weedObservationDB.weedObservationID);
            if (l_WeedObservationDB != null && l_WeedObservationDB.Count > 0)
            {
                previousWeedObservationDB = l_WeedObservationDB[0];
            }

            if (previousWeedObservationDB != null)
            {
                // Update existing record
                if (!DataIsTheSameAs(weedObservationDB, previousWeedObservationDB))
                {
                    // The timestamp is set before Update and toJsonObject so both the stored row
                    // and the queued upload carry it. DataIsTheSameAs does not compare
                    // dateChanged, so this stamp never makes an unchanged record look changed.
                    weedObservationDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
                    db.Update(weedObservationDB);
                    userDataBase.addUploadString(WeedObservationDB_Sync.toJsonObject(weedObservationDB, false), weedObservationDB.weedObservationID, typeof(WeedObservationDB).ToString());
                    recordChanged = true;
                }
            }
            else
            {
                // Insert new record
                weedObservationDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
                // Insert is used whenever no row has this weedObservationID, including a record
                // whose ID matches nothing stored.
                db.Insert(weedObservationDB);
                userDataBase.addUploadString(WeedObservationDB_Sync.toJsonObject(weedObservationDB, false), weedObservationDB.weedObservationID, typeof(WeedObservationDB).ToString());
                recordChanged = true;
            }
            return recordChanged;
        }

        /// <summary>
        /// The upload entry is queued before the row is removed, with true as the second
        /// toJsonObject argument where Save passes false. The row is removed by weedObservationID
        /// through Query with a delete statement.
        /// </summary>
        public static void Delete(this WeedObservationDB weedObservationDB)
        {
            UserDatabase userDataBase = Global.navigationState.userDatabase;
            DatabaseWrapper db = userDataBase.getCon();
            weedObservationDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
            userDataBase.addUploadString(WeedObservationDB_Sync.toJsonObject(weedObservationDB, true), weedObservationDB.weedObservationID, typeof(WeedObservationDB).ToString());
            db.Query<WeedObservationDB>("delete from WeedObservationDB where weedObservationID=?", weedObservationDB.weedObservationID);
        }

        /// <summary>
        /// Returns true if the compared data fields of weedObservation1 
        /// contain the same data as in weedObservation2.
        /// </summary>
        public static bool DataIsTheSameAs(this WeedObservationDB weedObservation1, WeedObservationDB weedObservation2)
        {
            // Checks 14 fields in turn and returns false at the first mismatch; dateChanged and
            // previousDateChanged are not compared, so two rows differing only in those count as
            // the same.
            if (weedObservation1.weedObservationID != weedObservation2.weedObservationID)
                return false;
            if (weedObservation1.cropPlantingID != weedObservation2.cropPlantingID)
                return false;
            // observationDate is compared with CompareTo rather than !=, so equal values held in
            // separate objects still match.
            if (weedObservation1.observationDate.CompareTo(weedObservation2.observationDate) != 0)
                return false;
            if (weedObservation1.observationType != weedObservation2.observationType)
                return false;
            if (weedObservation1.severity != weedObservation2.severity)
                return false;
            if (weedObservation1.complete != weedObservation2.complete)
                return false;
            if (weedObservation1.fieldMapFileReferenceID != weedObservation2.fieldMapFileReferenceID)
                return false;
            if (weedObservation1.fieldVolunteerRating != weedObservation2.fieldVolunteerRating)
                return false;
            if (weedObservation1.notes != weedObservation2.notes)
                return false;
            if (weedObservation1.farmContactID != weedObservation2.farmContactID)
                return false;
            if (weedObservation1.GPSLocationID != weedObservation2.GPSLocationID)
                return false;
            if (weedObservation1.fieldID != weedObservation2.fieldID)
                return false;
            if (weedObservation1.fieldOperationID != weedObservation2.fieldOperationID)
                return false;
            if (weedObservation1.weedObservationRequestID != weedObservation2.weedObservationRequestID)
                return false;
            return true;
        }

        /// <summary>
        /// The next three helpers follow one ID field on the observation to its related row through
        /// that row's manager.
        /// </summary>
        public static FieldOperationDB getFieldOperation(this WeedObservationDB weedObservationDB)
        {
            return FieldOperationDB_Manager.getFieldOperation(weedObservationDB.fieldOperationID);
        }

        public static CropPlantingDB getCropPlanting(this WeedObservationDB weedObservationDB)
        {
            return CropPlantingDB_Manager.getCropPlanting(weedObservationDB.cropPlantingID);
        }

        public static FieldDB getField(this WeedObservationDB weedObservationDB)
        {
            return FieldDB_Manager.getField(weedObservationDB.fieldID);
        }

        /// <summary>
        /// A null observation yields an empty list rather than a query. The stages come back sorted
        /// by cropVarietyName.
        /// </summary>
        public static List<WeedObservationCropStageDB> getWeedObservationCropStages(this WeedObservationDB weedObservationDB)
        {
            List<WeedObservationCropStageDB> l_WeedObservationCropStageDB = new List<WeedObservationCropStageDB>();
            DatabaseWrapper db = Global.navigationState.userDatabase.getCon();
            if (weedObservationDB != null)
            {
                string qry = "SELECT * FROM WeedObservationCropStageDB " +
                    "WHERE WeedObservationID=? order by cropVarietyName";
                l_WeedObservationCropStageDB =
                    db.Query<WeedObservationCropStageDB>(qry, weedObservationDB.weedObservationID);
            }
            return l_WeedObservationCropStageDB;
        }

        /// <summary>
        /// The four detail getters below share one pattern: each selects the rows in its own table
        /// whose WeedObservationID matches, and returns an empty list for a null observation.
        /// </summary>
        public static List<WeedObservationDetailDB> getWeedObservationDetails(this WeedObservationDB weedObservationDB)
        {
            List<WeedObservationDetailDB> weedObservationDetailDBs = new List<WeedObservationDetailDB>();
            DatabaseWrapper db = Global.navigationState.userDatabase.getCon();
            if (weedObservationDB != null)
            {
                string qry = "SELECT * FROM WeedObservationDetailDB " +
                    "WHERE WeedObservationID=?";
                weedObservationDetailDBs =
                    db.Query<WeedObservationDetailDB>(qry, weedObservationDB.weedObservationID);
            }
            return weedObservationDetailDBs;
        }
        
        public static List<InsectObservationDetailDB> getInsectObservationDetails(this WeedObservationDB weedObservationDB)
        {
            List<InsectObservationDetailDB> insectObservationDetailDBs =
                new List<InsectObservationDetailDB>();
            DatabaseWrapper db = Global.navigationState.userDatabase.getCon();
            if (weedObservationDB != null)
            {
                string qry = "SELECT * FROM InsectObservationDetailDB " +
                    "WHERE WeedObservationID=?";
                insectObservationDetailDBs =
                    db.Query<InsectObservationDetailDB>(qry, weedObservationDB.weedObservationID);
            }
            return insectObservationDetailDBs;
        }

        public static List<CropHealthObservationDetailDB> getCropHealthObservationDetails(this WeedObservationDB weedObservationDB)
        {
            List<CropHealthObservationDetailDB> cropHealthObservationDetailDBs =
                new List<CropHealthObservationDetailDB>();
            DatabaseWrapper db = Global.navigationState.userDatabase.getCon();
            if (weedObservationDB != null)
            {
                string qry = "SELECT * FROM CropHealthObservationDetailDB " +
                    "WHERE WeedObservationID=?";
                cropHealthObservationDetailDBs =
                    db.Query<CropHealthObservationDetailDB>(qry, weedObservationDB.weedObservationID);
            }
            return cropHealthObservationDetailDBs;
        }

        public static List<DiseaseObservationDetailDB> getDiseaseObservationDetails(this WeedObservationDB weedObservationDB)
        {
            List<DiseaseObservationDetailDB> diseaseObservationDetailDBs =
                new List<DiseaseObservationDetailDB>();
            DatabaseWrapper db = Global.navigationState.userDatabase.getCon();
            if (weedObservationDB != null)
            {
                string qry = "SELECT * FROM DiseaseObservationDetailDB " +
                    "WHERE WeedObservationID=?";
                diseaseObservationDetailDBs =
                    db.Query<DiseaseObservationDetailDB>(qry, weedObservationDB.weedObservationID);
            }
            return diseaseObservationDetailDBs;
        }

        /// <summary>
        /// Builds a fresh WeedObservationObject and lets WeedObservationObject_Manager fill it from
        /// this row, passing false as its third argument.
        /// </summary>
        public static WeedObservationObject getWeedObservationObject(this WeedObservationDB weedObservationDB)
        {
            WeedObservationObject weedObservationObject = new WeedObservationObject();
            WeedObservationObject_Manager.LoadFromWeedObservationDB(
                weedObservationObject, weedObservationDB, false);
            return weedObservationObject;
        }
        
        /// <summary>
        /// Resolves the creator's name through one SQL join, ContactDB to FarmContactDB to this
        /// observation. Only the first matching contact is used, as "firstName lastName". Returns
        /// an empty string for a null observation or when nothing matches.
        /// </summary>
        public static string getWeedObservationCreator(this WeedObservationDB weedObservationDB)
        {
            string creator = "";
            List<ContactDB> contactDBs = new List<ContactDB>();
            DatabaseWrapper db = Global.navigationState.userDatabase.getCon();
            if (weedObservationDB != null)
            {
                string qry = "SELECT * FROM ContactDB c " +
                    "JOIN FarmContactDB f ON f.contactID = c.contactID " +
                    "JOIN WeedObservationDB w ON w.farmContactID = f.farmContactID " +
                    "WHERE w.farmContactID = ? AND w.weedObservationID = ?";
                contactDBs =
                    db.Query<ContactDB>(qry, weedObservationDB.farmContactID, weedObservationDB.weedObservationID);
                if (contactDBs != null && contactDBs.Count > 0)
                {
                    creator = contactDBs[0].firstName + " " + contactDBs[0].lastName;
                }
            }
            return creator;
        }

        /// <summary>
        /// Reaches the same contact as getWeedObservationCreator by manager calls instead of a
        /// join: farm contact, then contact, then ContactDB_Manager.FullName. Either lookup
        /// returning null leaves the result as an empty string.
        /// </summary>
        public static string CreatedBy(
            this WeedObservationDB weedObservationDB)
        {
            string fullName = "";
            FarmContactDB farmContactDB = 
                FarmContactDB_Manager.getFarmContact(weedObservationDB.farmContactID);
            if (farmContactDB != null)
            {
                ContactDB contactDB = 
                    FarmContactDB_Manager.ContactDB(farmContactDB);
                if (contactDB != null)
                {
                    fullName = ContactDB_Manager.FullName(contactDB);
                }
            }
            return fullName;
        }
        
        /**
         * SORT
         */
        public static void weedObservationListSort(List<WeedObservationList_Item> sectionItemList, string sortBy)
        {
            // Only the exact string "Date" selects date order; any other value, null included,
            // sorts by field name.
            if (sortBy == "Date")
                sectionItemList.Sort(comparisonDate);
            else
                sectionItemList.Sort(comparisonField);
        }

        /// <summary>
        /// A negative result places obj1 first, so returning 1 when obj1 is earlier pushes it back.
        /// For dates A earlier than B, compare(A, B) is 1 and B is listed before A, giving newest
        /// first.
        /// </summary>
        private static int comparisonDate(WeedObservationList_Item obj1, WeedObservationList_Item obj2)
        {
            /* Sort descending */
            if (obj1.WeedObservationDB.observationDate < obj2.WeedObservationDB.observationDate)
                return 1;
            if (obj1.WeedObservationDB.observationDate > obj2.WeedObservationDB.observationDate)
                return -1;
            return 0;
        }

        /// <summary>
        /// Each comparison looks up both items' FieldDB rows through getField, so sorting n items
        /// runs about 2·n·log n field queries.
        /// </summary>
        private static int comparisonField(WeedObservationList_Item obj1, WeedObservationList_Item obj2)
        {
            /* Sort in ascending order */
            string fieldName1 = getField(obj1.WeedObservationDB).fieldName;
            string fieldName2 = getField(obj2.WeedObservationDB).fieldName;
            // string.CompareTo compares with the current culture, so the order of field names can
            // vary by locale.
            return fieldName1.CompareTo(fieldName2);
        }

        /// <summary>
        /// Resolves the observation's field map through fieldMapFileReferenceID.
        /// </summary>
        public static FileReferenceDB fieldMapFileReference(this WeedObservationDB weedObservationDB)
        {
            return FileReferenceDB_Manager.getFileReference(weedObservationDB.fieldMapFileReferenceID);
        }

        /// <summary>
        /// Returns an empty string when the observation has no field map reference. Otherwise it
        /// returns the local file name that FileReferenceDB_Manager gives for that reference.
        /// </summary>
        public static string fieldMapFileReferenceFilePath(this WeedObservationDB weedObservationDB)
        {
            string filePath = "";
            FileReferenceDB fileReferenceDB = weedObservationDB.fieldMapFileReference();
            if (fileReferenceDB != null)
            {
                filePath = FileReferenceDB_Manager.LocalFileName(fileReferenceDB);
            }
            return filePath;
        }

        /// <summary>
        /// Copies every listed field, including weedObservationID and both date stamps, so the
        /// clone compares equal to its source under DataIsTheSameAs. Saving the clone therefore
        /// updates the source's row rather than inserting a new one.
        /// </summary>
        public static WeedObservationDB Clone(this WeedObservationDB source)
        {
            WeedObservationDB destination = new WeedObservationDB
            {
                complete = source.complete,
                cropPlantingID = source.cropPlantingID,
                dateChanged = source.dateChanged,
                farmContactID = source.farmContactID,
                fieldID = source.fieldID,
                fieldMapFileReferenceID = source.fieldMapFileReferenceID,
                fieldOperationID = source.fieldOperationID,
                fieldVolunteerRating = source.fieldVolunteerRating,
                GPSLocationID = source.GPSLocationID,
                notes = source.notes,
                observationDate = source.observationDate,
                observationType = source.observationType,
                previousDateChanged = source.previousDateChanged,
                severity = source.severity,
                weedObservationID = source.weedObservationID,
                weedObservationRequestID = source.weedObservationRequestID
            };
            return destination;
        }

        public static List<NoteDB> Notes(this WeedObservationDB weedObserationDB, bool UnreadOnly, String UserID)
        {
            List<NoteDB> noteDBs = new List<NoteDB>();
            DatabaseWrapper db = Global.navigationState.userDatabase.getCon();
            if (weedObserationDB != null)
            {
                // Notes are tied to the observation through noteType plus ParentRowID and returned
                // oldest first.
                noteDBs =
                    db.Query<NoteDB>("select * from NoteDB where noteType=? and ParentRowID=? order by dateCreated asc", (int)RenraTec.Models.NoteType.WeedObservationNote, weedObserationDB.weedObservationID);
            }
            return noteDBs;
        }

        /// <summary>
        /// Only builds the note in memory with its type and parent ID; nothing is stored here.
        /// </summary>
        public static NoteDB AddNote(this WeedObservationDB weedObservationDB, String UserID)
        {
            NoteDB noteDB = new NoteDB();
            noteDB.noteType = (int)RenraTec.Models.NoteType.WeedObservationNote;
            noteDB.parentRowID = weedObservationDB.weedObservationID;
            return noteDB;
        }

        /// <summary>
        /// Wraps a new unsaved note in a NoteObject and sets Description as its text. The image is
        /// attached through NoteDB_Manager.AddImageFile, and both the NoteFileDB and the file
        /// reference are added to the object's lists.
        /// </summary>
        public static NoteObject AddImage(this WeedObservationDB weedObservationDB, String UserID, FileReferenceDB fileReference, String Description)
        {
            NoteObject noteObject = new NoteObject(weedObservationDB.AddNote(UserID));
            noteObject.note.noteText = Description;
            NoteFileDB noteFileDB =
                NoteDB_Manager.AddImageFile(noteObject.note, fileReference);
            noteObject.noteFileList.Add(noteFileDB);
            noteObject.fileReferenceList.Add(fileReference);
            return noteObject;
        }

        /// <summary>
        /// Creates a new, incomplete observation on the same field, tied to a current crop
        /// planting, and copies the weed, insect, disease and crop health detail rows under it.
        /// Crop stages and notes are not copied.
        /// </summary>
        public static WeedObservationDB CopyAsNew(this WeedObservationDB weedObservationDB, string UserID, FarmContactDB farmContactDB)
        {
            FieldDB fieldDB = FieldDB_Manager.getField(weedObservationDB.fieldID);
            // Uses the local clock's year. The loop keeps the greatest cropYear not after it: with
            // plantings in years Y-1 and Y+1 and current year Y, cropYear ends as Y-1.
            int currentYear = DateTime.Now.Year;
            int cropYear = 0;
            List<CropPlantingDB> cropPlantingDBList = FieldDB_Manager.CropPlantings(fieldDB);
            foreach (CropPlantingDB cropPlantingDB in cropPlantingDBList)
            {
                if ((cropPlantingDB.cropYear > cropYear) && (cropPlantingDB.cropYear <= currentYear))
                    cropYear = cropPlantingDB.cropYear;
            }
            List<CropPlantingDB> cropPlantingsForYear = cropPlantingDBList.Where(t => t.cropYear == cropYear).ToList();
            CropPlantingDB cropPlantingDBForYear;
            // Keeps the source's own planting when it belongs to the chosen year. Otherwise the
            // first planting listed for that year is used.
            if (cropPlantingsForYear.Any(t => t.cropPlantingID == weedObservationDB.cropPlantingID))
                cropPlantingDBForYear =
                    cropPlantingsForYear.First(t => t.cropPlantingID == weedObservationDB.cropPlantingID);
            else
                cropPlantingDBForYear = cropPlantingsForYear[0];
            // observationDate and weedObservationID are not set here, so the new row keeps
            // WeedObservationDB's defaults for them. The operation, request and GPS links are
            // reset to the empty Guid string.
            WeedObservationDB newDB = new WeedObservationDB
            {
                farmContactID = farmContactDB.farmContactID,
                observationType = weedObservationDB.observationType,
                severity = weedObservationDB.severity,
                fieldMapFileReferenceID = weedObservationDB.fieldMapFileReferenceID,
                fieldVolunteerRating = weedObservationDB.fieldVolunteerRating,
                notes = weedObservationDB.notes,
                cropPlantingID = cropPlantingDBForYear.cropPlantingID,
                complete = false,
                fieldID = weedObservationDB.fieldID,
                fieldOperationID = Guid.Empty.ToString(),
                weedObservationRequestID = Guid.Empty.ToString(),
                GPSLocationID = Guid.Empty.ToString()
            };
            // Must run before the detail loops so the new parent is stored before children
            // referencing newDB.weedObservationID are saved.
            newDB.Save();
            foreach (WeedObservationDetailDB weedObservationDetailDB in weedObservationDB.getWeedObservationDetails())
            {
                // Child IDs and date stamps are not copied, so each Save finds no existing row
                // with that ID and inserts it.
                WeedObservationDetailDB_Manager.Save(new WeedObservationDetailDB
                {
                    weedObservationID = newDB.weedObservationID,
                    weedID = weedObservationDetailDB.weedID,
                    weedStage = weedObservationDetailDB.weedStage,
                    severity = weedObservationDetailDB.severity,
                    distribution = weedObservationDetailDB.distribution,
                    weedName = weedObservationDetailDB.weedName,
                    weedType = weedObservationDetailDB.weedType
                });
            }
            foreach (InsectObservationDetailDB insectObservationDetailDB in weedObservationDB.getInsectObservationDetails())
            {
                InsectObservationDetailDB_Manager.Save(new InsectObservationDetailDB
                {
                    weedObservationID = newDB.weedObservationID,
                    severity = insectObservationDetailDB.severity,
                    distribution = insectObservationDetailDB.distribution,
                    insectName = insectObservationDetailDB.insectName
                });
            }
            foreach (DiseaseObservationDetailDB diseaseObservationDetailDB in weedObservationDB.getDiseaseObservationDetails())
            {
                DiseaseObservationDetailDB_Manager.Save(new DiseaseObservationDetailDB
                {
                    weedObservationID = newDB.weedObservationID,
                    severity = diseaseObservationDetailDB.severity,
                    distribution = diseaseObservationDetailDB.distribution,
                    diseaseName = diseaseObservationDetailDB.diseaseName
                });
            }
            foreach (CropHealthObservationDetailDB cropHealthObservationDetailDB in weedObservationDB.getCropHealthObservationDetails())
            {
                CropHealthObservationDetailDB_Manager.Save(new CropHealthObservationDetailDB
                {
                    weedObservationID = newDB.weedObservationID,
                    severity = cropHealthObservationDetailDB.severity,
                    distribution = cropHealthObservationDetailDB.distribution,
                    cropHealthName = cropHealthObservationDetailDB.cropHealthName
                });
            }
            return newDB;
        }
    }
}
