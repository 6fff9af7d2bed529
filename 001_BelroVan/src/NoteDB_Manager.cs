/*
 * Handles database access for NoteDB rows: lookup, upsert, delete and field comparison. It also
 * covers the note's read-by-user state in UserNoteDB, the name of the contact who created it, and
 * its attached NoteFileDB rows. Writes follow the same pattern throughout: dateChanged is stamped
 * with UTC ticks and a JSON copy is queued through addUploadString. Save runs a DataIsTheSameAs
 * check first, so unchanged notes cause no write and no upload. Delete removes attached note files
 * first, and each of those queues its own upload. All database access goes through
 * Global.navigationState.userDatabase.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Xamarin;
using SQLite;
using Microsoft.Extensions.Logging;

namespace BelroVan
{
    public static class NoteDB_Manager
    {
        /// <summary>
        /// Returns null unless exactly one row has this noteID, so both a missing note and a
        /// duplicated ID give null.
        /// </summary>
        public static NoteDB getNote(string noteID)
        {
            DatabaseWrapper database = Global.navigationState.userDatabase.getCon();
            List<NoteDB> thedata = database.Query<NoteDB>("select * from NoteDB where noteID=?", noteID);
            if (thedata.Count == 1)
            {
                return thedata[0];
            }
            return null;
        }

        /// <summary>
        /// Inserts when no row has this noteID and otherwise updates, but only when a compared
        /// field differs. The result is true only when a write and an upload were queued.
        /// </summary>
        public static bool Save(this NoteDB noteDB)
        {
            bool result = false;
            UserDatabase userDatabase = Global.navigationState.userDatabase;
            DatabaseWrapper databaseWrapper = userDatabase.getCon();
            NoteDB tempNote = null;
            var thedata = databaseWrapper.Query<NoteDB>("select * from NoteDB where noteID=?", noteDB.noteID);
            if (thedata != null && thedata.Count > 0)
            {
                tempNote = thedata[0];
            }
            if (tempNote != null)
            {
                // dateChanged is not compared, so a new timestamp alone does not trigger an
                // update.
                if (!noteDB.DataIsTheSameAs(tempNote))
                {
                    noteDB.dateChanged = DateTime.UtcNow.Ticks.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    databaseWrapper.Update(noteDB);
                    userDatabase.addUploadString(NoteDB_Sync.toJsonObject(noteDB, false), noteDB.noteID, typeof(NoteDB).ToString());
                    result = true;
                }
            }
            else
            {
                noteDB.dateChanged = DateTime.UtcNow.Ticks.ToString(System.Globalization.CultureInfo.InvariantCulture);
                databaseWrapper.Insert(noteDB);
                userDatabase.addUploadString(NoteDB_Sync.toJsonObject(noteDB, false), noteDB.noteID, typeof(NoteDB).ToString());
                result = true;
            }
            return result;
        }

        /// <summary>
        /// The child files are deleted before the note, and each child deletion queues its own
        /// upload, so the queue lists the files ahead of their note.
        /// </summary>
        public static void Delete(this NoteDB noteDB)
        {
            UserDatabase userDatabase = Global.navigationState.userDatabase;
            DatabaseWrapper databaseWrapper = userDatabase.getCon();
            // first delete all NoteFiles
            List<NoteFileDB> noteFiles = noteDB.NoteFiles();
            foreach (NoteFileDB noteFileDB in noteFiles)
            {
                noteFileDB.Delete();
            }
            // then delete NoteDB
            noteDB.dateChanged = DateTime.UtcNow.Ticks.ToString(System.Globalization.CultureInfo.InvariantCulture);
            // The note's deletion is queued before its row is removed, with the second argument to
            // toJsonObject set to true, unlike Save.
            userDatabase.addUploadString(NoteDB_Sync.toJsonObject(noteDB, true), noteDB.noteID, typeof(NoteDB).ToString());
            databaseWrapper.Query<NoteDB>("delete from NoteDB where noteID=?", noteDB.noteID);
        }

        /// <summary>
        /// Compares nine fields and returns false at the first difference. dateChanged and
        /// previousDateChanged are ignored.
        /// </summary>
        public static bool DataIsTheSameAs(this NoteDB note1, NoteDB note2)
        {
            if (note1.noteID != note2.noteID)
            {
                return false;
            }
            if (note1.noteCategory != note2.noteCategory)
            {
                return false;
            }
            if (note1.noteText != note2.noteText)
            {
                return false;
            }
            if (note1.dateCreated != note2.dateCreated)
            {
                return false;
            }
            if (note1.farmContactID != note2.farmContactID)
            {
                return false;
            }
            if (note1.noteType != note2.noteType)
            {
                return false;
            }
            if (note1.GPSLocationID != note2.GPSLocationID)
            {
                return false;
            }
            if (note1.parentRowID != note2.parentRowID)
            {
                return false;
            }
            if (note1.CompanyID != note2.CompanyID)
            {
                return false;
            }
            return true;
        }

        public static void Reload(this NoteDB noteDB)
        {
            noteDB = NoteDB_Manager.getNote(noteDB.noteID);
        }

        /// <summary>
        /// Returns the viewed flag from the first UserNoteDB row for this note and user. It returns
        /// false when no row exists.
        /// </summary>
        public static bool HasBeenReadByUser(this NoteDB noteDB, string UserID)
        {
            bool HasBeenViewed = false;
            DatabaseWrapper databaseWrapper = Global.navigationState.userDatabase.getCon();
            List<UserNoteDB> thedata = databaseWrapper.Query<UserNoteDB>("select * from UserNoteDB where noteID=? and userID=?", noteDB.noteID, UserID);
            if (thedata != null && thedata.Count > 0)
            {
                HasBeenViewed = thedata[0].viewed;
            }
            return HasBeenViewed;
        }

        /// <summary>
        /// An existing row changes only while viewed is still false. Once it has been marked
        /// viewed, further calls do nothing, including calls with Read set to false.
        /// </summary>
        public static void SetHasBeenReadByUser(this NoteDB noteDB, string UserID, bool Read)
        {
            UserDatabase userDatabase = Global.navigationState.userDatabase;
            DatabaseWrapper databaseWrapper = userDatabase.getCon();
            List<UserNoteDB> thedata = databaseWrapper.Query<UserNoteDB>("select * from UserNoteDB where noteID=? and userID=?", noteDB.noteID, UserID);
            if (thedata != null && thedata.Count > 0)
            {
                UserNoteDB userNote = thedata[0];
                if (userNote.viewed == false)
                {
                    userNote.viewed = Read;
                    userNote.dateViewed = DateTime.UtcNow;
                    userNote.dateChanged = DateTime.UtcNow.Ticks.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    // previousDateChanged is set to the same tick string as the new dateChanged.
                    userNote.previousDateChanged = userNote.dateChanged;
                    userDatabase.updateUserNote(userNote);
                }
            }
            else
            {   // create a new one
                // When no row matches, a new row is created with a fresh GUID and
                // previousDateChanged set to "0". Its userID comes from
                // Global.navigationState.ClientDeviceUserDB.
                UserNoteDB newUserNote = new UserNoteDB();
                newUserNote.userNoteID = Guid.NewGuid().ToString();
                newUserNote.noteID = noteDB.noteID;
                newUserNote.userID = Global.navigationState.ClientDeviceUserDB.userid.ToString();
                newUserNote.viewed = Read;
                newUserNote.dateViewed = DateTime.UtcNow;
                newUserNote.dateChanged = DateTime.UtcNow.Ticks.ToString(System.Globalization.CultureInfo.InvariantCulture);
                newUserNote.previousDateChanged = "0";
                userDatabase.insertUserNote(newUserNote);
            }
        }

        /// <summary>
        /// Resolves the creator in two steps: farmContactID gives a FarmContactDB, whose contactID
        /// gives a ContactDB. It returns an empty string if either lookup finds nothing.
        /// </summary>
        public static string CreatedByContactName(this NoteDB noteDB)
        {
            string fullname = "";
            DatabaseWrapper databaseWrapper = Global.navigationState.userDatabase.getCon();
            List<FarmContactDB> contactdata = databaseWrapper.Query<FarmContactDB>("select * from FarmContactDB where farmContactID=?", noteDB.farmContactID);
            if (contactdata != null && contactdata.Count > 0)
            {
                List<ContactDB> thedata = databaseWrapper.Query<ContactDB>("select * from ContactDB where contactID=?", contactdata[0].contactID);
                if (thedata != null && thedata.Count > 0)
                {
                    fullname = thedata[0].FullName();
                }
            }
            return fullname;
        }

        /// <summary>
        /// Returns an empty list, not null, when noteDB is null, so callers can loop over the
        /// result without a check.
        /// </summary>
        public static List<NoteFileDB> NoteFiles(this NoteDB noteDB)
        {
            List<NoteFileDB> notefiles = new List<NoteFileDB>();
            DatabaseWrapper databaseWrapper = Global.navigationState.userDatabase.getCon();
            if (noteDB != null)
            {
                string query = "SELECT * FROM NoteFileDB WHERE noteID=?";
                notefiles = databaseWrapper.Query<NoteFileDB>(query, noteDB.noteID);
            }
            return notefiles;
        }

        /// <summary>
        /// Only builds the link object in memory. Nothing is saved, and noteFileID is not assigned
        /// here.
        /// </summary>
        public static NoteFileDB AddImageFile(this NoteDB noteDB, FileReferenceDB fileReference)
        {
            NoteFileDB noteFile = new NoteFileDB
            {
                noteID = noteDB.noteID,
                fileReferenceID = fileReference.fileReferenceID
            };
            return noteFile;
        }

        /// <summary>
        /// Unlike Map3DDB's Clone, this copy also carries dateChanged and previousDateChanged.
        /// </summary>
        public static NoteDB Clone(this NoteDB source)
        {
            NoteDB dest = new NoteDB
            {
                dateChanged = source.dateChanged,
                dateCreated = source.dateCreated,
                noteCategory = source.noteCategory,
                noteText = source.noteText,
                noteType = source.noteType,
                previousDateChanged = source.previousDateChanged,

                farmContactID = source.farmContactID,
                noteID = source.noteID,
                parentRowID = source.parentRowID,

                GPSLocationID = source.GPSLocationID,
                CompanyID = source.CompanyID
            };
            return dest;
        }

        /// <summary>
        /// Skips link rows whose fileReferenceID is null, empty or the all-zeros GUID text. Each
        /// remaining reference is fetched separately through FileReference.
        /// </summary>
        public static List<FileReferenceDB> getAllFileReferences(this NoteDB note)
        {
            List<FileReferenceDB> fileReferenceList = new List<FileReferenceDB>();
            List<NoteFileDB> noteFileDBList = note.NoteFiles();
            foreach (NoteFileDB noteFile in noteFileDBList)
            {
                if (string.IsNullOrEmpty(noteFile.fileReferenceID) == false && (noteFile.fileReferenceID.Equals("00000000-0000-0000-0000-000000000000") == false))
                {
                    fileReferenceList.Add(noteFile.FileReference());
                }
            }
            return fileReferenceList;
        }
    }
}
