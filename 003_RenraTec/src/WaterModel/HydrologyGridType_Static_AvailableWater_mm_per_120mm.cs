/*
 * Describes a static grid of available water in mm/120mm, and Average is set as its total-grid
 * operation. It converts AvailableWater from cm/cm with UnitConversion.ConvertUnits and does not
 * use MatricBulkDensity, unlike the holding capacity types.
 */
using RenraTec.Helper;

namespace RenraTec.WaterModel
{
    public class HydrologyGridType_Static_AvailableWater_mm_per_120mm : HydrologyGridType_Static
    {
        public HydrologyGridType_Static_AvailableWater_mm_per_120mm() : base()
        {
            Title = "Available Water (mm/120mm)";
            GridUnits = "mm/120mm";
            StandardGrid = true;
            EvapoTranspirationConfigured = false;
            FileName = "Available_Water-mm_120mm";
            TotalGridOperation = TotalGridOperation.Average;
            ColorMap = "desert";
            UsesPercentAvailableWaterDate = false;
        }


        /// <summary>
        /// Uses only AvailableWater; the percent and usage-rate arguments are not read.
        /// </summary>
        public override double GetHydrologyValueMid(SoilWaterCharacteristics soilWaterCharacteristics, double percentAvailableWaterLKG, double percentWaterUsedPerDay)
        {
            return (UnitConversion.ConvertUnits(soilWaterCharacteristics.AvailableWater, "cm/cm", "mm/120mm"));
        }
        /// <summary>
        /// Uses the same conversion as GetHydrologyValueMid, rounded to two decimals with the
        /// "mm/120mm" suffix.
        /// </summary>
        public override string GetCalculatedValue(SoilWaterCharacteristics soilWaterCharacteristics)
        {
            return string.Format("{0:0.00} mm/120mm", UnitConversion.ConvertUnits(soilWaterCharacteristics.AvailableWater, "cm/cm", "mm/120mm"));
        }

    }
}
