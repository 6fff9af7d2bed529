/*
 * Describes one stored copy of a referenced file, linked to its file reference by FileReferenceID.
 * It carries a ready flag and a flag for whether it exists in the database.
 */
using System;
namespace RenraTec.Models
{
    public interface IFileInstance
    {
        bool ExistsInDatabase { get; set; }
        Guid FileInstanceID { get; set; }
        string FileName { get; set; }
        Guid FileReferenceID { get; set; }
        bool Ready { get; set; }
        long TimeStamp { get; set; }

        void Delete();
        void Save();

        string FullFilePath();
    }
}
