/*
 * Describes a note attached to a parent row by ParentRowID. It has text, category, NoteType,
 * company, farm contact, GPS location and creation date, and lists its attachments as stubs.
 */
using System;
using System.Collections.Generic;

namespace RenraTec.Models
{
    public interface INote
    {
        Guid CompanyID { get; set; }
        DateTime DateCreated { get; set; }
        IFarmContact IFarmContact { get; set; }
        Guid FarmContactID { get; set; }
        Guid GPSLocationID { get; set; }
        /// <summary>
        /// The category is plain text here, while INoteCategory rows are keyed by Guid.
        /// </summary>
        string NoteCategory { get; set; }
        Guid NoteID { get; set; }
        string NoteText { get; set; }
        NoteType NoteType { get; set; }
        Guid ParentRowID { get; set; }

        bool Delete();
        bool Delete(bool AddRevision);
        bool Load(Guid NoteIDToLoad);
        bool Reload();
        Guid RowID();
        bool Save();
        List<NoteAttachmentStub> IAttachments();
    }
}
