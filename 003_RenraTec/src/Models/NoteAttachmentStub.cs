using System;

namespace RenraTec.Models
{
    /// <summary>
    /// A note's attachment as the note lists it: the file's name and the file reference that holds
    /// it.
    /// </summary>
    public class NoteAttachmentStub
    {
        public string FileName { get; set; }
        public Guid FileReferenceID { get; set; }
    }
}
