/*
 * Declares a part category lookup row with a category name, obsolete flag and sort order. Delete
 * and Save return bool.
 */
using System;
namespace RenraTec.Models
{
    public interface IPartCategory
    {
        string Category { get; set; }
        bool Obsolete { get; set; }
        Guid PartCategoryID { get; set; }
        long SortOrder { get; set; }

        bool Delete();
        bool Delete(bool AddRevision);
        bool Load(Guid PartCategoryIDToLoad);
        Guid RowID();
        bool Save();
    }
}
