/*
 * Describes a static grid of available water in mm/100mm, and Average is set as its total-grid
 * operation. It converts AvailableWater from cm/cm with UnitConversion.ConvertUnits and, unlike
 * the holding capacity types, does not multiply by MatricBulkDensity.
 */
using RenraTec.Helper;

namespace RenraTec.WaterModel
{
    public class HydrologyGridType_Static_AvailableWater_mm_per_100mm : HydrologyGridType_Static
    {
        public HydrologyGridType_Static_AvailableWater_mm_per_100mm() : base()
        {
            Title = "Available Water (mm/100mm)";
            GridUnits = "mm/100mm";
            StandardGrid = true;
            EvapoTranspirationConfigured = false;
            FileName = "Available_Water-mm_100mm";
            TotalGridOperation = TotalGridOperation.Average;
            ColorMap = "desert";
            UsesPercentAvailableWaterDate = false;
        }


        /// <summary>
        /// Uses only AvailableWater; the percent and usage-rate arguments are not read.
        /// </summary>
        public override double GetHydrologyValueMid(SoilWaterCharacteristics soilWaterCharacteristics, double percentAvailableWaterLKG, double percentWaterUsedPerDay)
        {
            return (UnitConversion.ConvertUnits(soilWaterCharacteristics.AvailableWater, "cm/cm", "mm/100mm"));
        }
        /// <summary>
        /// Uses the same conversion as GetHydrologyValueMid, rounded to two decimals with the unit
        /// appended.
        /// </summary>
        public override string GetCalculatedValue(SoilWaterCharacteristics soilWaterCharacteristics)
        {
            return string.Format("{0:0.00} mm/100mm", UnitConversion.ConvertUnits(soilWaterCharacteristics.AvailableWater, "cm/cm", "mm/100mm"));
        }

    }
}
