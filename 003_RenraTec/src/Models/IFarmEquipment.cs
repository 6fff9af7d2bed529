/*
 * Links a piece of equipment to a farm and records whether the farm owns or rents it; the two
 * flags are separate, so both can be set.
 */
using System;

namespace RenraTec.Models
{
    public interface IFarmEquipment
    {
        Guid EquipmentID { get; set; }
        Guid FarmEquipmentID { get; set; }
        Guid FarmID { get; set; }
        Boolean IsOwner { get; set; }
        Boolean IsRenter { get; set; }
        bool Delete();

        bool Delete(Boolean AddRevision);

        bool Load(Guid FarmEquipmentIDToLoad);
        Guid RowID();
        bool Save();
    }
}
