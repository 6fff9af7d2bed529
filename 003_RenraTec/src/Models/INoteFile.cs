/*
 * Attaches a file reference to a note through a link row that has its own GPS location key.
 */
using System;
namespace RenraTec.Models
{
    public interface INoteFile
    {
        Guid FileReferenceID { get; set; }
        Guid GPSLocationID { get; set; }
        Guid NoteFileID { get; set; }
        Guid NoteID { get; set; }

        bool Delete();
        bool Delete(bool AddRevision);
        bool Load(Guid NoteFileIDToLoad);
        Guid RowID();
        bool Save();
    }
}
