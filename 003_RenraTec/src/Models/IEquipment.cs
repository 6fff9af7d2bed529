/*
 * Describes a machine. It holds identity (name, type, category, manufacturer, model, year, serial
 * number, VIN and plate), specs such as engine, axles, tires and dimensions, filters and fluids,
 * two meter readings, ownership and an Active flag. Besides load, reload, save and delete, it
 * returns lists of fertilizing units, air carts and air drills.
 */
using System;
using System.Collections.Generic;

namespace RenraTec.Models
{
    public interface IEquipment
    {
        Boolean Active { get; set; }
        string AirFilter { get; set; }
        string Axles { get; set; }
        string Category { get; set; }
        string Condition { get; set; }
        string Coolant { get; set; }
        string Description { get; set; }
        string Engine { get; set; }
        string EngineOil { get; set; }
        string EngineSize { get; set; }

        System.Guid EquipmentID { get; set; }

        string EquipmentName { get; set; }
        string EquipmentType { get; set; }
        string Fuel { get; set; }
        string FuelFilter { get; set; }
        string Height { get; set; }
        string Length { get; set; }
        string Manufacturer { get; set; }
        string Meter1 { get; set; }
        string Meter2 { get; set; }
        /// <summary>
        /// MfgYear is the only numeric field; sizes, weight and meter values are strings, so any
        /// unit or number format is up to the caller.
        /// </summary>
        Int32 MfgYear { get; set; }
        string Model { get; set; }
        string Notes { get; set; }
        string OilFilter { get; set; }
        string Ownership { get; set; }
        string PlateNumber { get; set; }
        string SerialNumber { get; set; }
        string Tires { get; set; }
        string Transmission { get; set; }
        string TransmissionFluid { get; set; }
        string VIN { get; set; }
        string Weight { get; set; }
        string WheelBase { get; set; }
        string Width { get; set; }

        void Delete();

        void Delete(Boolean AddRevision);

        bool Load(Guid EquipmentIDToLoad);
        bool Reload();
        Guid RowID();
        void Save();
        List<IFertilizingUnit> IFertilizingUnits();
        List<IAirCart> IAirCarts();
        List<IAirDrill> IAirDrills();
    }
}
