/*
 * Describes a static grid of available water in mm/30cm, and Average is set as its total-grid
 * operation. It converts AvailableWater from cm/cm without the MatricBulkDensity factor that
 * HydrologyGridType_Static_AvailableWaterHoldingCapacity_mm_per_30cm applies to the same target
 * unit.
 */
using RenraTec.Helper;

namespace RenraTec.WaterModel
{
    public class HydrologyGridType_Static_AvailableWater_mm_per_30cm : HydrologyGridType_Static
    {
        public HydrologyGridType_Static_AvailableWater_mm_per_30cm() : base()
        {
            Title = "Available Water (mm/30cm)";
            GridUnits = "mm/30cm";
            StandardGrid = true;
            EvapoTranspirationConfigured = false;
            FileName = "Available_Water-mm_30cm";
            TotalGridOperation = TotalGridOperation.Average;
            ColorMap = "desert";
            UsesPercentAvailableWaterDate = false;
        }

        /// <summary>
        /// Uses only AvailableWater; the percent and usage-rate arguments are not read.
        /// </summary>
        public override double GetHydrologyValueMid(SoilWaterCharacteristics soilWaterCharacteristics, double percentAvailableWaterLKG, double percentWaterUsedPerDay)
        {
            return (UnitConversion.ConvertUnits(soilWaterCharacteristics.AvailableWater, "cm/cm", "mm/30cm"));
        }
        /// <summary>
        /// Uses the same conversion as GetHydrologyValueMid, rounded to two decimals.
        /// </summary>
        public override string GetCalculatedValue(SoilWaterCharacteristics soilWaterCharacteristics)
        {
            return string.Format("{0:0.00} mm/30cm", UnitConversion.ConvertUnits(soilWaterCharacteristics.AvailableWater, "cm/cm", "mm/30cm"));
        }

    }
}
