/*
 * Manages a NoteObject's edit cycle. A snapshot is stored in Original when loading or creating,
 * the live object is later compared with that snapshot, and only the differences are written.
 * SaveChanges deletes note files that were removed since the snapshot and saves those that were
 * added, then takes a new snapshot. Comparisons match note files by noteFileID. GPS locations are
 * saved independently of the change check.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace BelroVan
{
    public static class NoteObject_Manager
    {
        /// <summary>
        /// Deep-copies the note, each note file and each file reference. gpsLocation and Original
        /// are not copied, so a clone has a null location and no snapshot.
        /// </summary>
        public static NoteObject Clone(this NoteObject source)
        {
            NoteObject dest = new NoteObject();
            dest.note = source.note.Clone();
            if (source.noteFileList != null)
            {
                foreach (NoteFileDB origNoteFile in source.noteFileList)
                {
                    NoteFileDB newNoteFile = origNoteFile.Clone();
                    dest.noteFileList.Add(newNoteFile);
                }
            }
            if (source.fileReferenceList != null)
            {
                foreach (FileReferenceDB origFileReference in source.fileReferenceList)
                {
                    FileReferenceDB newFileReference = origFileReference.Clone();
                    dest.fileReferenceList.Add(newFileReference);
                }
            }
            return dest;
        }

        /// <summary>
        /// Returns false when there is no snapshot. Otherwise it checks the note fields and note
        /// files, and then checks both directions for any noteFileID present on only one side.
        /// </summary>
        public static bool ChangesExist(this NoteObject noteObject)
        {
            bool changesExist = false;
            if (noteObject.Original != null)
            {
                if (!noteObject.DataIsTheSameAs(noteObject.Original))
                {
                    return true;
                }
                foreach (var origNoteFile in noteObject.Original.noteFileList)
                {
                    if (!noteObject.noteFileList.Any(t => t.noteFileID == origNoteFile.noteFileID))
                    {
                        return true;
                    }
                }
                foreach (var noteFile in noteObject.noteFileList)
                {
                    if (!noteObject.Original.noteFileList.Any(t => t.noteFileID == noteFile.noteFileID))
                    {
                        return true;
                    }
                }
            }
            return changesExist;
        }

        /// <summary>
        /// When the live noteFileList is null, files are not compared and only the note fields
        /// decide the result.
        /// </summary>
        public static bool DataIsTheSameAs(this NoteObject validationNoteObject, NoteObject origNoteObject)
        {
            if (!NoteDB_Manager.DataIsTheSameAs(validationNoteObject.note, origNoteObject.note))
            {
                return false;
            }
            if (validationNoteObject.noteFileList != null)
            {
                if (!NoteFileListUnchanged(validationNoteObject.noteFileList, origNoteObject.noteFileList))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns true when either list is null. Otherwise the counts must match, and every file
        /// in validationList must have a file in origList with the same noteFileID and equal
        /// compared fields.
        /// </summary>
        public static bool NoteFileListUnchanged(List<NoteFileDB> validationList, List<NoteFileDB> origList)
        {
            bool result = true;
            if ((validationList != null) && (origList != null))
            {
                if (validationList.Count != origList.Count)
                {
                    return false;
                }
                foreach (NoteFileDB validationNoteFile in validationList)
                {
                    result = false;
                    foreach (NoteFileDB origNoteFile in origList)
                    {
                        if (validationNoteFile.noteFileID == origNoteFile.noteFileID)
                        {
                            result = true;
                            if (!NoteFileDB_Manager.DataIsTheSameAs(validationNoteFile, origNoteFile))
                            {
                                return false;
                            }
                        }
                    }
                    if (!result)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Pairs objects by note.noteID. Counts must match, and every validation object needs a
        /// partner with equal data. Two empty lists compare as unchanged.
        /// </summary>
        public static bool NoteObjectsUnchanged(List<NoteObject> validationList, List<NoteObject> origList)
        {
            bool result = false;
            if (validationList.Count != origList.Count)
            {
                return false;
            }
            foreach (NoteObject validationNoteObject in validationList)
            {
                foreach (NoteObject origNoteObject in origList)
                {
                    if (validationNoteObject.note.noteID.Equals(origNoteObject.note.noteID))
                    {
                        if (!validationNoteObject.DataIsTheSameAs(origNoteObject))
                        {
                            return false;
                        }
                        result = true;
                        // Stops scanning once the partner is found. Otherwise the reset below
                        // would clear result for later entries that do not match.
                        break;
                    }

                    result = false;
                }
                if (!result)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Copies the editable note fields, but not noteID, dateCreated or previousDateChanged. The
        /// lists receive the source's own instances, not clones, so both objects share those
        /// entries afterwards.
        /// </summary>
        public static void CopyFrom(this NoteObject destinationNoteObject, NoteObject sourceNoteObject)
        {
            var destinationNote = destinationNoteObject.note;
            var sourceNote = sourceNoteObject.note;
            destinationNote.dateChanged = sourceNote.dateChanged;
            destinationNote.farmContactID = sourceNote.farmContactID;
            destinationNote.GPSLocationID = sourceNote.GPSLocationID;
            destinationNote.noteCategory = sourceNote.noteCategory;
            destinationNote.noteText = sourceNote.noteText;
            destinationNote.noteType = sourceNote.noteType;
            destinationNote.parentRowID = sourceNote.parentRowID;
            destinationNote.CompanyID = sourceNote.CompanyID;

            destinationNoteObject.noteFileList.Clear();
            foreach (NoteFileDB sourceNoteFile in sourceNoteObject.noteFileList)
            {
                destinationNoteObject.noteFileList.Add(sourceNoteFile);
            }

            destinationNoteObject.fileReferenceList.Clear();
            foreach (FileReferenceDB sourceFileReference in sourceNoteObject.fileReferenceList)
            {
                destinationNoteObject.fileReferenceList.Add(sourceFileReference);
            }
        }

        /// <summary>
        /// Saves gpsLocation when one is set, without checking for changes.
        /// </summary>
        public static void InsertGPSLocation(this NoteObject noteObject)
        {
            if (noteObject.gpsLocation != null)
            {
                GPSLocationDB_Manager.Save(noteObject.gpsLocation);
            }
        }

        public static void SaveCopy(this NoteObject noteobject)
        {
            noteobject.Original = noteobject.Clone();
        }

        /// <summary>
        /// The GPS location is saved first, even when nothing else changed. Note files are compared
        /// with Original by ID: files missing from the live list are deleted and files new to it
        /// are saved. A file present on both sides is not saved here, even if its fields differ.
        /// Every file reference is saved, and then the snapshot is refreshed so the next call
        /// starts clean.
        /// </summary>
        public static void SaveChanges(this NoteObject noteobject)
        {
            noteobject.InsertGPSLocation();
            if (noteobject.ChangesExist())
            {
                noteobject.note.Save();
                foreach (var origNoteFile in noteobject.Original.noteFileList)
                {
                    if (!noteobject.noteFileList.Any(t => t.noteFileID == origNoteFile.noteFileID))
                    {
                        origNoteFile.Delete();
                    }
                }
                foreach (var noteFile in noteobject.noteFileList)
                {
                    if (!noteobject.Original.noteFileList.Any(t => t.noteFileID == noteFile.noteFileID))
                    {
                        noteFile.Save();
                    }
                }
                foreach (var fileReference in noteobject.fileReferenceList)
                {
                    fileReference.Save();
                }
                noteobject.Original = noteobject.Clone();
            }
        }

        /// <summary>
        /// Keeps note.GPSLocationID in step with gpsLocation. Clearing the location stores the
        /// all-zeros GUID text instead of null.
        /// </summary>
        public static void SetGPSLocation(this NoteObject noteobject, GPSLocationDB gpsLocationDB)
        {
            noteobject.gpsLocation = gpsLocationDB;
            if (gpsLocationDB != null)
            {
                noteobject.note.GPSLocationID = gpsLocationDB.gpsLocationID;
            }
            else
            {
                noteobject.note.GPSLocationID = Guid.Empty.ToString();
            }
        }

        /// <summary>
        /// Loads the note, its files and its location, then snapshots, so ChangesExist starts out
        /// false. fileReferenceList is not filled here.
        /// </summary>
        public static void LoadFromNoteDB(this NoteObject noteObject, NoteDB noteDB)
        {
            noteObject.note = noteDB;
            noteObject.noteFileList = noteDB.NoteFiles();
            noteObject.gpsLocation = GPSLocationDB_Manager.getGPSLocation(noteDB.GPSLocationID);
            noteObject.noteFileList = noteDB.NoteFiles();
            noteObject.Original = noteObject.Clone();
        }

        /// <summary>
        /// Replaces the note with a fresh NoteDB and snapshots it. noteID is not set here, so it
        /// must be assigned before Save for rows to be matched by ID.
        /// </summary>
        public static void CreateNewNote(this NoteObject noteObject, int noteType, string farmContactID, string parentRowID, string companyID)
        {
            noteObject.note = new NoteDB();
            noteObject.note.farmContactID = farmContactID;
            noteObject.note.noteType = noteType;
            noteObject.note.parentRowID = parentRowID;
            noteObject.note.CompanyID = companyID;
            noteObject.Original = noteObject.Clone();
        }

        /// <summary>
        /// Does nothing when note is null. Otherwise it deletes the note row along with its note
        /// files.
        /// </summary>
        public static void Delete(this NoteObject noteObject)
        {
            if (noteObject.note != null)
            {
                noteObject.note.Delete();
            }
        }


    }
}
