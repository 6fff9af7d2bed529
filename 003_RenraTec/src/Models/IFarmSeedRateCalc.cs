/*
 * Stores the inputs and results of a seeding rate calculation for one farm, crop year and crop
 * variety: desired plant stand, TKW, germination and mortality percentages, seed lot, and a
 * seeding rate and an alternative rate, each with a unit.
 */
using System;

namespace RenraTec.Models
{
    public interface IFarmSeedRateCalc
    {
        double AltSeedingRate { get; set; }
        string AltSeedingRateUnit { get; set; }
        Guid CropVarietyID { get; set; }
        ICropVariety ICropVariety { get; set; }
        string CropVarietyName { get; set; }
        int CropYear { get; set; }
        double DesiredPlantStand { get; set; }
        string DesiredPlantStandUnit { get; set; }
        IFarm IFarm { get; set; }
        Guid FarmID { get; set; }
        Guid FarmSeedRateCalcID { get; set; }
        double GerminationPct { get; set; }
        double MortalityPct { get; set; }
        /// <summary>
        /// SeedingRate is settable like the inputs, so nothing in the contract recomputes it when
        /// they change.
        /// </summary>
        double SeedingRate { get; set; }
        String SeedingRateUnit { get; set; }
        string SeedLot { get; set; }
        double TKW { get; set; }
        string TKW_Unit { get; set; }

        void Delete();

        void Delete(Boolean AddRevision);

        bool Load(Guid FarmSeedRateCalcIDToLoad);

        bool Reload();

        Guid RowID();
        void Save();
    }
}
