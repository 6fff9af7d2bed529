/*
 * Describes a named equipment type with a sort order and an Obsolete flag, offering load, save and
 * delete that each return bool.
 */
using System;

namespace RenraTec.Models
{
    public interface IEquipmentType
    {
        Guid EquipmentTypeID { get; set; }
        String EquipmentTypeName { get; set; }
        Boolean Obsolete { get; set; }
        Int64 SortOrder { get; set; }

        bool Delete();

        bool Delete(Boolean AddRevision);

        bool Load(Guid EquipmentTypeIDToLoad);
        Guid RowID();
        bool Save();
    }
}
