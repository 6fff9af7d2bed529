/*
 * Describes a manufacturer within an equipment category, with a sort order and an Obsolete flag,
 * and bool-returning load, save and delete but no reload.
 */
using System;

namespace RenraTec.Models
{
    public interface IEquipmentManufacturer
    {
        string Category { get; set; }
        Guid EquipmentManufacturerID { get; set; }
        string Manufacturer { get; set; }
        Boolean Obsolete { get; set; }
        Int64 SortOrder { get; set; }

        bool Delete();
        bool Delete(Boolean AddRevision);
        bool Load(Guid EquipmentManufacturerIDToLoad);
        Guid RowID();
        bool Save();
    }
}
