/*
 * Describes one crop planting on a field for a crop year: its acreage, the neighboring crop on
 * each side, seeding and harvest progress, and links to farm, field and field region. Its methods
 * fetch related data on demand, such as hydrology settings, varieties, yields, work orders split
 * by harvesting, seeding and spray, prescription exports and fertility plan entries. It also
 * computes a GPS-based acreage estimate.
 */
using System;
using System.Collections.Generic;

namespace RenraTec.Models
{
    /// <summary>
    /// Interface for CropPlanting
    /// Generated 12/20/2018 4:20:45 PM by Database Model Generator
    /// </summary>
    public interface ICropPlanting
	{
        double Acres { get; set; }

        bool AcresLinkedToField { get; set; }

        bool Active { get; set; }

        Guid CropPlantingID { get; set; }

        string CropToEast { get; set; }

        string CropToNorth { get; set; }

        string CropToSouth { get; set; }

        string CropToWest { get; set; }

        int CropYear { get; set; }

        Guid FarmID { get; set; }

        Guid FieldID { get; set; }

        Guid FieldRegionID { get; set; }

        /// <summary>
        /// HarvestPercentComplete and SeedingPercentComplete are both stored as short.
        /// </summary>
        short HarvestPercentComplete { get; set; }

        string PlantingDescription { get; set; }

        short SeedingPercentComplete { get; set; }

        /// <summary>
        /// CompareTo is declared directly rather than through IComparable, so it takes another
        /// ICropPlanting.
        /// </summary>
        int CompareTo(ICropPlanting cropPlanting2);

        bool Delete();

        bool Save();

        ICropPlantingHydrology CropPlantingHydrology();

        string CropsAndVarietiesPlantedString();

        IFarm IFarm { get; set; }

        IField IField { get; set; }

        List<IFieldWorkOrder> IFieldWorkOrdersWithHarvesting();
        List<IFieldWorkOrder> IFieldWorkOrdersWithSeeding();
        List<IFieldWorkOrder> IFieldWorkOrdersWithSpray();

        List<ICropPlantingYield> ICropPlantingYields(bool includeCropPlantingVarietyYields);

        List<ICropPlantingVariety> IVarieties();

        List<IVariableRatePrescriptionExport> IVariableRatePrescriptionExports();

        List<IFertilityPlanCropPlanting> IFertilityPlanCropPlantings();

        double IEstimatedAcresGPS();
    }
}
