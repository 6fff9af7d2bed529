/*
 * Declares a field work type lookup row with description, obsolete flag and sort order. Delete and
 * Save report success as bool.
 */
using System;
namespace RenraTec.Models
{
    public interface IFieldWorkType
    {
        string Description { get; set; }
        Guid FieldWorkTypeID { get; set; }
        bool Obsolete { get; set; }
        long SortOrder { get; set; }

        bool Delete();
        bool Delete(bool AddRevision);
        bool Load(Guid FieldWorkTypeIDToLoad);
        Guid RowID();
        bool Save();
    }
}
