/*
 * Stores and reads release notes, tracking through a viewed flag which ones the user has seen.
 */
using System.Collections.Generic;

namespace BelroVan
{
    public static class ReleaseNoteDB_Manager
    {
        /// <summary>
        /// Inserts through the DatabaseWrapper passed in rather than the global user database;
        /// viewed and sortOrder keep their default values.
        /// </summary>
        public static void AddReleaseNote(DatabaseWrapper db, string NoteVersion, string NoteText)
        {
            ReleaseNoteDB releaseNoteDB = new ReleaseNoteDB()
            {
                noteVersion = NoteVersion,
                noteText = NoteText,
            };
            db.Insert(releaseNoteDB);
        }

        public static void SetAllReleaseNotesToRead()
        {
            // Marks every unread note as read in one statement; the rows mapped by Query are
            // discarded.
            Global.navigationState.userDatabase.getCon().Query<ReleaseNoteDB>("update ReleaseNoteDB set viewed=1 where viewed=0");
        }

        public static List<ReleaseNoteDB> releaseNotes()
        {
            return Global.navigationState.userDatabase.getCon().Query<ReleaseNoteDB>("SELECT * FROM ReleaseNoteDB ORDER BY sortOrder DESC");
        }

        /// <summary>
        /// True when at least one row has viewed=0; a null result counts as none.
        /// </summary>
        public static bool UnReadReleaseNotesExist()
        {
            List<ReleaseNoteDB> UnReadReleaseNotes = Global.navigationState.userDatabase.getCon().Query<ReleaseNoteDB>("SELECT * FROM ReleaseNoteDB WHERE viewed=0");
            if ((UnReadReleaseNotes != null) && (UnReadReleaseNotes.Count > 0))
            {
                return true;
            }
            return false;
        }
    }
}
