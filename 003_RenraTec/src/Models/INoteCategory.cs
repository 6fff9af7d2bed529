/*
 * Declares a note category lookup row with name, obsolete flag and sort order. Delete and Save
 * return bool.
 */
using System;
namespace RenraTec.Models
{
    public interface INoteCategory
    {
        Guid NoteCategoryID { get; set; }
        string NoteCategoryName { get; set; }
        bool Obsolete { get; set; }
        long SortOrder { get; set; }

        bool Delete();
        bool Delete(bool AddRevision);
        bool Load(Guid NoteCategoryIDToLoad);
        Guid RowID();
        bool Save();
    }
}
