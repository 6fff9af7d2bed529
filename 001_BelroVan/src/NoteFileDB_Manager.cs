/*
 * Handles database access for NoteFileDB rows, which link a note to a file reference. It follows
 * the same lookup, upsert and delete pattern as the note manager: a compared change stamps
 * dateChanged with UTC ticks and queues a JSON copy through addUploadString. DataIsTheSameAs
 * decides whether Save writes anything. Clone gives NoteObject_Manager independent copies for its
 * snapshots, and FileReference resolves the linked FileReferenceDB.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Xamarin;
using SQLite;
using Microsoft.Extensions.Logging;

namespace BelroVan
{
    public static class NoteFileDB_Manager
    {
        /// <summary>
        /// Returns null unless exactly one row matches noteFileID.
        /// </summary>
        public static NoteFileDB getNoteFile(string noteFileID)
        {
            DatabaseWrapper databaseWrapper = Global.navigationState.userDatabase.getCon();
            List<NoteFileDB> thedata = databaseWrapper.Query<NoteFileDB>("select * from NoteFileDB where noteFileID=?", noteFileID);
            if (thedata.Count == 1)
            {
                return thedata[0];
            }
            return null;
        }

        /// <summary>
        /// Inserts when no row has this noteFileID and otherwise updates only when a compared field
        /// differs. The result is true only when a write and an upload happened.
        /// </summary>
        public static bool Save(this NoteFileDB noteFileDB)
        {
            bool result = false;
            UserDatabase userDatabase = Global.navigationState.userDatabase;
            DatabaseWrapper databaseWrapper = userDatabase.getCon();
            NoteFileDB tempNoteLocation = null;
            List<NoteFileDB> thedata = databaseWrapper.Query<NoteFileDB>("select * from NoteFileDB where noteFileID=?", noteFileDB.noteFileID);
            if (thedata != null && thedata.Count > 0)
            {
                tempNoteLocation = thedata[0];
            }
            if (tempNoteLocation != null)
            {
                if (!noteFileDB.DataIsTheSameAs(tempNoteLocation))
                {
                    noteFileDB.dateChanged = DateTime.UtcNow.Ticks.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    databaseWrapper.Update(noteFileDB);
                    userDatabase.addUploadString(NoteFileDB_Sync.toJsonObject(noteFileDB, false), noteFileDB.noteFileID, typeof(NoteFileDB).ToString());
                    result = true;
                }
            }
            else
            {
                noteFileDB.dateChanged = DateTime.UtcNow.Ticks.ToString(System.Globalization.CultureInfo.InvariantCulture);
                databaseWrapper.Insert(noteFileDB);
                userDatabase.addUploadString(NoteFileDB_Sync.toJsonObject(noteFileDB, false), noteFileDB.noteFileID, typeof(NoteFileDB).ToString());
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Queues the deletion, with the second argument to toJsonObject set to true, before
        /// removing the row.
        /// </summary>
        public static void Delete(this NoteFileDB noteFileDB)
        {
            UserDatabase userDatabase = Global.navigationState.userDatabase;
            DatabaseWrapper databaseWrapper = userDatabase.getCon();
            // Unlike Save, ToString is called here without a culture argument.
            noteFileDB.dateChanged = DateTime.UtcNow.Ticks.ToString();
            userDatabase.addUploadString(NoteFileDB_Sync.toJsonObject(noteFileDB, true), noteFileDB.noteFileID, typeof(NoteFileDB).ToString());
            databaseWrapper.Query<NoteDB>("delete from NoteFileDB where noteFileID=?", noteFileDB.noteFileID);
        }

        /// <summary>
        /// Compares the two IDs, the file reference and the GPS location. dateChanged and
        /// previousDateChanged are not compared.
        /// </summary>
        public static bool DataIsTheSameAs(this NoteFileDB notefile1, NoteFileDB notefile2)
        {
            if (notefile1.noteFileID != notefile2.noteFileID)
            {
                return false;
            }
            if (notefile1.noteID != notefile2.noteID)
            {
                return false;
            }
            if (notefile1.fileReferenceID != notefile2.fileReferenceID)
            {
                return false;
            }
            if (notefile1.gpsLocationID != notefile2.gpsLocationID)
            {
                return false;
            }
            return true;
        }

        public static void Reload(this NoteFileDB noteFileDB)
        {
            noteFileDB = NoteFileDB_Manager.getNoteFile(noteFileDB.noteFileID);
        }

        /// <summary>
        /// Copies every field that DataIsTheSameAs compares, plus both date fields.
        /// </summary>
        public static NoteFileDB Clone(this NoteFileDB source)
        {
            NoteFileDB dest = new NoteFileDB
            {
                noteFileID = source.noteFileID,
                noteID = source.noteID,
                fileReferenceID = source.fileReferenceID,
                gpsLocationID = source.gpsLocationID,
                dateChanged = source.dateChanged,
                previousDateChanged = source.previousDateChanged
            };
            return dest;
        }

        public static FileReferenceDB FileReference(this NoteFileDB noteFileDB)
        {
            return FileReferenceDB_Manager.getFileReference(noteFileDB.fileReferenceID);
        }
    }
}
