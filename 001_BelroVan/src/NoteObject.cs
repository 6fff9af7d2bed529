/*
 * Groups a NoteDB with its GPS location, note-file links and file references. Original holds a
 * snapshot that NoteObject_Manager compares against to decide what to save.
 */
using System.Collections.Generic;

using Xamarin.Forms;


namespace BelroVan
{
    public class NoteObject
    {

        public NoteDB note;
        public GPSLocationDB gpsLocation;
        public List<NoteFileDB> noteFileList;
        public List<FileReferenceDB> fileReferenceList;

        public NoteObject Original;

        #region Constructors

        /// <summary>
        /// gpsLocation stays null here. Only the note and the two lists are initialized.
        /// </summary>
        public NoteObject()
        {
            note = new NoteDB();
            noteFileList = new List<NoteFileDB>();
            fileReferenceList = new List<FileReferenceDB>();
        }

        /// <summary>
        /// Keeps the caller's NoteDB instance itself and loads its GPS location by ID. The file
        /// lists start empty and are not loaded from the database.
        /// </summary>
        public NoteObject(NoteDB existingNote)
        {
            note = existingNote;
            gpsLocation = GPSLocationDB_Manager.getGPSLocation(existingNote.GPSLocationID);
            noteFileList = new List<NoteFileDB>();
            fileReferenceList = new List<FileReferenceDB>();
        }

        #endregion

    }
}
