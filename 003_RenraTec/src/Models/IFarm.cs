/*
 * Describes a farm: name, location, acreage and its unit, time zone, country, province and city,
 * UTM zone, soil test sample depths and unit, and the owning company. It answers crop-year queries
 * for plantings, planted fields, seed rates and the product price from IGetNPriceForCropYear for a
 * season. It also lists fields, air seeders and fertilizer applicators. IComparable lets farms be
 * sorted.
 */
using System;
using System.Collections.Generic;

namespace RenraTec.Models
{
    public interface IFarm : IComparable<IFarm>
    {
        Guid FarmID { get; set; }
        string FarmName { get; set; }
        string Location { get; set; }

        double Acres { get; set; }
        Guid OwnedByCompanyID { get; set; }
        string TimeZone { get; set; }

        // for saving new farm in progress
        bool NewFarm { get; set; }
        string FileSyncDirectoryName { get; set; }
        bool TestFarm { get; set; }
        string Country { get; set; }
        string Province { get; set; }
        string City { get; set; }
        /// <summary>
        /// Has the same signature as IGetCropPlantingsForCropYear, and the contract does not say
        /// how the two differ.
        /// </summary>
        List<ICropPlanting> CropPlantingsForCropYear(int CropYear);

        bool ListInDirectory { get; set; }
        string UTMZone { get; set; }

        List<IField> IFields();

        bool ExistsInDatabase { get; set; }
        long SoilTestSampleDepth0 { get; set; }
        long SoilTestSampleDepth1 { get; set; }
        string SoilTestSampleUnit { get; set; }

        string AcresUnit { get; set; }
        bool Reload();
        /// <summary>
        /// This overload takes no year; in both overloads, the flag decides whether fields planted
        /// by other farms are included.
        /// </summary>
        List<IField> IFieldsPlanted(bool includeFieldsPlantedByOtherFarms);
        List<IField> IFieldsPlanted(int cropYear, bool includeFieldsPlantedByOtherFarms);
        int IMostRecentCropYear();
        List<ICropPlanting> IGetCropPlantingsForCropYear(int cropYear);
        List<IFarmSeedRateCalc> ISeedRates();
        List<IFarmSeedRateCalc> ISeedRates(int cropYear);
        List<IEquipment> IAirSeeders();
        List<IEquipment> IFertilizerApplicators();
        IProductPrice IGetNPriceForCropYear(int cropYear, Season season);
    }
}
