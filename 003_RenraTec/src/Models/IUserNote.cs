using System;

namespace RenraTec.Models
{
    /// <summary>
    /// UserNotes let a user record if they have viewed a specific Note.
    /// </summary>
    public interface IUserNote
    {
        /// <summary>
        /// Only meaningful when Viewed is true.
        /// </summary>
        DateTime DateViewed { get; set; }

        /// <summary>
        /// One row records one user's view of one note.
        /// </summary>
        Guid NoteID { get; set; }

        Guid UserID { get; set; }

        Guid UserNoteID { get; set; }

        bool Viewed { get; set; }

        /// <summary>
        /// Use the AddRevision overload when the deletion has to be recorded for server sync.
        /// </summary>
        bool Delete();

        /// <summary>
        /// Pass AddRevision as true to add the deleted record to the 
        /// ServerRevisions table.
        /// </summary>
        /// <param name="AddRevision"></param>
        bool Delete(bool AddRevision);

        bool Load(Guid UserNoteIDToLoad);

        /// <summary>
        /// This is the row key used when the record is stored and synced.
        /// </summary>
        Guid RowID();

        /// <summary>
        /// Save the object to the sqliteDB.
        /// </summary>
        bool Save();
    }
}
