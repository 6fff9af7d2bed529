/*
 * Declares an inoculant record with name, type and standard rates as text. Delete and Save return
 * bool.
 */
using System;
namespace RenraTec.Models
{
    public interface IInoculant
    {
        Guid InoculantID { get; set; }
        string InoculantName { get; set; }
        string InoculantType { get; set; }
        string StandardRates { get; set; }

        bool Delete();
        bool Delete(bool AddRevision);
        bool Load(Guid InoculantIDToLoad);
        Guid RowID();
        bool Save();
    }
}
