/*
 * Links a variable-rate prescription to an equipment machine controller by their Guid keys, with
 * its own key and bool-returning load, save and delete.
 */
using System;

namespace RenraTec.Models
{
    public interface IEquipmentVariableRatePrescription
    {
        Guid EquipmentMachineControllerID { get; set; }

        Guid EquipmentVariableRatePrescriptionID { get; set; }

        Guid VariableRatePrescriptionID { get; set; }

        bool Delete();
        bool Delete(Boolean AddRevision);
        bool Load(Guid EquipmentVariableRatePrescriptionIDToLoad);
        Guid RowID();
        bool Save();
    }
}
