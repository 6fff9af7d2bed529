/*
 * Records one fuel fill for a piece of equipment: when, who filled it, the contact, vendor and
 * transaction number, fuel type, machine hours, quantity and price with units, two taxes and a
 * total cost.
 */
using System;

namespace RenraTec.Models
{
    public interface IEquipmentFuel
    {
        string Description { get; set; }
        Guid EquipmentFuelID { get; set; }
        Guid EquipmentID { get; set; }
        Guid FarmContactID { get; set; }
        string FilledBy { get; set; }
        DateTime FuelTimeStamp { get; set; }
        string FuelType { get; set; }
        double MachineHours { get; set; }
        string Notes { get; set; }
        double Price { get; set; }
        string PriceUnit { get; set; }
        double Quantity { get; set; }
        string QuantityUnit { get; set; }
        double Tax1 { get; set; }
        double Tax2 { get; set; }
        /// <summary>
        /// TotalCost is settable on its own, so nothing in this contract ties it to Price, Quantity
        /// or the taxes.
        /// </summary>
        double TotalCost { get; set; }
        string TransactionNumber { get; set; }
        string Vendor { get; set; }

        void Delete();
        void Delete(Boolean AddRevision);
        bool Load(Guid EquipmentFuelIDToLoad);
        bool Reload();
        Guid RowID();
        void Save();
    }
}
