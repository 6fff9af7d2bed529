/*
 * Describes a static grid of matric bulk density in g/cm³, and Average is set as its total-grid
 * operation. It passes MatricBulkDensity through unchanged and, alone among the static types
 * shown, uses the "rainbow" color map.
 */
using RenraTec.Helper;

namespace RenraTec.WaterModel
{
    public class HydrologyGridType_Static_MatricBulkDensity_g_per_cm3 : HydrologyGridType_Static
    {
        public HydrologyGridType_Static_MatricBulkDensity_g_per_cm3() : base()
        {
            Title = "Matric Bulk Density (g/cm^3)";
            GridUnits = "g/cm3";
            StandardGrid = true;
            EvapoTranspirationConfigured = false;
            FileName = "Matric_Bulk_Density-g_cm3";
            TotalGridOperation = TotalGridOperation.Average;
            UsesPercentAvailableWaterDate = false;
            ColorMap = "rainbow";
        }

        /// <summary>
        /// Returns MatricBulkDensity without any conversion; the other two arguments are not read.
        /// </summary>
        public override double GetHydrologyValueMid(SoilWaterCharacteristics soilWaterCharacteristics, double percentAvailableWaterLKG, double percentWaterUsedPerDay)
        {
            return (soilWaterCharacteristics.MatricBulkDensity);
        }

        /// <summary>
        /// Rounds to two decimals. For example, 1.456 is shown as "1.46 g/cm3".
        /// </summary>
        public override string GetCalculatedValue(SoilWaterCharacteristics soilWaterCharacteristics)
        {
            return string.Format("{0:0.00} g/cm3", soilWaterCharacteristics.MatricBulkDensity);
        }
    }
}
