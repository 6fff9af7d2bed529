/*
 * Holds harvest results for one variety in one planting: yield with its unit, bushel weight,
 * dockage, protein, green and fusarium percentages, and total quantity with its unit.
 */
using System;

namespace RenraTec.Models
{
    public interface ICropPlantingYield
    {
        string BushelWeight { get; set; }
        string BushelWeightUnit { get; set; }
        ICropPlanting ICropPlanting { get; set; }
        Guid CropPlantingID { get; set; }
        ICropPlantingVariety ICropPlantingVariety { get; set; }
        Guid CropPlantingVarietyID { get; set; }
        Guid CropPlantingYieldID { get; set; }
        string Dockage { get; set; }
        string PercentFusarium { get; set; }
        string PercentGreen { get; set; }
        string Protein { get; set; }
        string TotalQuantity { get; set; }
        string TotalQuantityUnit { get; set; }
        /// <summary>
        /// Yield is the only numeric measure here; the rest are strings, so a caller must parse
        /// them before doing arithmetic.
        /// </summary>
        double Yield { get; set; }
        string YieldUnit { get; set; }

        void Delete();
        void Delete(Boolean AddRevision);
        Boolean Load(Guid CropPlantingYieldIDToLoad);
        Boolean Reload();
        Guid RowID();
        void Save();
    }
}
