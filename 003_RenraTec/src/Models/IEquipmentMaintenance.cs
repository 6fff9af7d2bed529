/*
 * Records a maintenance job on a piece of equipment over a date range, tied to a work order and a
 * contact, with type, performer, vendor, notes, two taxes and several cost figures.
 */
using System;

namespace RenraTec.Models
{
    public interface IEquipmentMaintenance
    {
        /// <summary>
        /// Cost, Cost2 and Cost3 sit beside separate labour and parts costs; the contract does not
        /// relate any of them to one another.
        /// </summary>
        double Cost { get; set; }
        double Cost2 { get; set; }
        double Cost3 { get; set; }
        DateTime DateFrom { get; set; }
        DateTime DateTo { get; set; }
        string Description { get; set; }
        Guid EquipmentID { get; set; }
        Guid EquipmentMaintenanceID { get; set; }
        Guid EquipmentWorkOrderID { get; set; }
        Guid FarmContactID { get; set; }
        double LabourCost { get; set; }
        string MaintenanceType { get; set; }
        string Notes { get; set; }
        double PartsCost { get; set; }
        string PerformedBy { get; set; }
        double Tax1 { get; set; }
        double Tax2 { get; set; }
        string Vendor { get; set; }

        void Delete();

        void Delete(Boolean AddRevision);
        bool Load(Guid EquipmentMaintenanceIDToLoad);
        bool Reload();
        Guid RowID();
        void Save();
    }
}
