/*
 * Describes a static grid of saturation as a volume percentage, and Average is set as its
 * total-grid operation. It scales the Saturation fraction by 100 for both the numeric value and
 * the display text.
 */
using RenraTec.Helper;

namespace RenraTec.WaterModel
{
    public class HydrologyGridType_Static_Saturation_PercentageVolume : HydrologyGridType_Static
    {
        public HydrologyGridType_Static_Saturation_PercentageVolume() : base()
        {
            Title = "Saturation (%Vol)";
            GridUnits = "%Vol";
            StandardGrid = true;
            EvapoTranspirationConfigured = false;
            FileName = "Saturation-%Vol";
            TotalGridOperation = TotalGridOperation.Average;
            UsesPercentAvailableWaterDate = false;
            ColorMap = "desert";
        }

        /// <summary>
        /// Turns the fraction into a percentage. For example, 0.45 gives 45.
        /// </summary>
        public override double GetHydrologyValueMid(SoilWaterCharacteristics soilWaterCharacteristics, double percentAvailableWaterLKG, double percentWaterUsedPerDay)
        {
            return (soilWaterCharacteristics.Saturation * 100);
        }

        /// <summary>
        /// Rounds to two decimals. For example, 0.45 is shown as "45.00 %Vol".
        /// </summary>
        public override string GetCalculatedValue(SoilWaterCharacteristics soilWaterCharacteristics)
        {
            return string.Format("{0:0.00} %Vol", soilWaterCharacteristics.Saturation * 100);
        }
    }
}
