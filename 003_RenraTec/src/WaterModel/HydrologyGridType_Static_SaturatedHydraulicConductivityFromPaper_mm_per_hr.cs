
/*
 * Describes a static grid of the saturated hydraulic conductivity taken from the paper value, in
 * mm/hr, and Average is set as its total-grid operation. It passes
 * SaturatedHydraulicConductivityFromPaper through unchanged, and its FileName differs from the
 * program-derived variant.
 */
namespace RenraTec.WaterModel
{
    public class HydrologyGridType_Static_SaturatedHydraulicConductivityFromPaper_mm_per_hr : HydrologyGridType_Static
    {
        public HydrologyGridType_Static_SaturatedHydraulicConductivityFromPaper_mm_per_hr() : base()
        {
            Title = "Infiltration From Paper (mm/hr)";
            GridUnits = "mm/hr";
            StandardGrid = true;
            EvapoTranspirationConfigured = false;
            FileName = "InfiltrationPaper-mm_hr";
            TotalGridOperation = TotalGridOperation.Average;
            UsesPercentAvailableWaterDate = false;
            ColorMap = "desert";
        }

        /// <summary>
        /// Returns SaturatedHydraulicConductivityFromPaper without conversion; the other arguments
        /// are not read.
        /// </summary>
        public override double GetHydrologyValueMid(SoilWaterCharacteristics soilWaterCharacteristics, double percentAvailableWaterLKG, double percentWaterUsedPerDay)
        {
            return (soilWaterCharacteristics.SaturatedHydraulicConductivityFromPaper);
        }

        /// <summary>
        /// Rounds to two decimals. For example, 12.345 is shown as "12.35 mm/hr".
        /// </summary>
        public override string GetCalculatedValue(SoilWaterCharacteristics soilWaterCharacteristics)
        {
            return string.Format("{0:0.00} mm/hr", soilWaterCharacteristics.SaturatedHydraulicConductivityFromPaper);
        }
    }
}
