/*
 * Ties a machine controller type and version to a piece of equipment, with a default directory
 * path, a description and an Obsolete flag; load, save and delete return bool.
 */
using System;

namespace RenraTec.Models
{
    public interface IEquipmentMachineController
    {
        string DefaultDirectoryPath { get; set; }
        string Description { get; set; }
        Guid EquipmentID { get; set; }
        Guid EquipmentMachineControllerID { get; set; }
        Guid MachineControllerTypeID { get; set; }
        string MachineControllerVersion { get; set; }
        Boolean Obsolete { get; set; }

        bool Delete();
        bool Delete(Boolean AddRevision);
        bool Load(Guid EquipmentMachineControllerIDToLoad);
        Guid RowID();
        bool Save();
    }
}
