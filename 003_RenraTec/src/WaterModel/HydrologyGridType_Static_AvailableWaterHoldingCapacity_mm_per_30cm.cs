/*
 * Describes a static grid of available water holding capacity in mm per 30 cm, and Sum is set as
 * its total-grid operation. Like the in/ft variant, it multiplies AvailableWater by
 * MatricBulkDensity before converting from cm/cm.
 */
using RenraTec.Helper;

namespace RenraTec.WaterModel
{
    public class HydrologyGridType_Static_AvailableWaterHoldingCapacity_mm_per_30cm : HydrologyGridType_Static
    {
        public HydrologyGridType_Static_AvailableWaterHoldingCapacity_mm_per_30cm() : base()
        {
            Title = "Available Water Holding Capacity (mm/30cm)";
            GridUnits = "mm/30cm";
            StandardGrid = true;
            EvapoTranspirationConfigured = false;
            FileName = "Available_Water_Holding_Capacity-mm_30cm";
            TotalGridOperation = TotalGridOperation.Sum;
            UsesPercentAvailableWaterDate = false;
            ColorMap = "desert";
        }

        /// <summary>
        /// Reads only soilWaterCharacteristics. For example, AvailableWater 0.15 and
        /// MatricBulkDensity 1.4 give 0.21 cm/cm before conversion to mm/30cm.
        /// </summary>
        public override double GetHydrologyValueMid(SoilWaterCharacteristics soilWaterCharacteristics, double percentAvailableWaterLKG, double percentWaterUsedPerDay)
        {
            return (UnitConversion.ConvertUnits((soilWaterCharacteristics.AvailableWater * (double)soilWaterCharacteristics.MatricBulkDensity), "cm/cm", "mm/30cm"));
        }
        /// <summary>
        /// Uses the same formula as GetHydrologyValueMid, formatted to one decimal with the
        /// "mm/30cm" suffix.
        /// </summary>
        public override string GetCalculatedValue(SoilWaterCharacteristics soilWaterCharacteristics)
        {
            return string.Format("{0:0.0} mm/30cm", UnitConversion.ConvertUnits((soilWaterCharacteristics.AvailableWater * soilWaterCharacteristics.MatricBulkDensity), "cm/cm", "mm/30cm"));
        }

    }
}
