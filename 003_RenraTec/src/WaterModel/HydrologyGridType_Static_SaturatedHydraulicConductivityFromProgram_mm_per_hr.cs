
/*
 * Describes a static grid of the program-derived saturated hydraulic conductivity, in mm/hr, and
 * Average is set as its total-grid operation. It passes SaturatedHydraulicConductivityFromProgram
 * through unchanged, and its FileName differs from the paper-based variant.
 */
namespace RenraTec.WaterModel
{
    public class HydrologyGridType_Static_SaturatedHydraulicConductivityFromProgram_mm_per_hr : HydrologyGridType_Static
    {
        public HydrologyGridType_Static_SaturatedHydraulicConductivityFromProgram_mm_per_hr() : base()
        {
            Title = "Infiltration From Program (mm/hr)";
            GridUnits = "mm/hr";
            StandardGrid = true;
            EvapoTranspirationConfigured = false;
            FileName = "Infiltration-mm_hr";
            TotalGridOperation = TotalGridOperation.Average;
            UsesPercentAvailableWaterDate = false;
            ColorMap = "desert";
        }

        /// <summary>
        /// Returns SaturatedHydraulicConductivityFromProgram without conversion; the other
        /// arguments are not read.
        /// </summary>
        public override double GetHydrologyValueMid(SoilWaterCharacteristics soilWaterCharacteristics, double percentAvailableWaterLKG, double percentWaterUsedPerDay)
        {
            return (soilWaterCharacteristics.SaturatedHydraulicConductivityFromProgram);
        }

        /// <summary>
        /// Rounds to two decimals. For example, 7.2 is shown as "7.20 mm/hr".
        /// </summary>
        public override string GetCalculatedValue(SoilWaterCharacteristics soilWaterCharacteristics)
        {
            return string.Format("{0:0.00} mm/hr", soilWaterCharacteristics.SaturatedHydraulicConductivityFromProgram);
        }
    }
}
