/*
 * Describes a static grid of wilting point as a volume percentage, and Average is set as its
 * total-grid operation. It scales the WiltingPoint fraction by 100 for both the numeric value and
 * the display text.
 */
using RenraTec.Helper;

namespace RenraTec.WaterModel
{
    public class HydrologyGridType_Static_WiltingPoint_PercentageVolume : HydrologyGridType_Static
    {
        public HydrologyGridType_Static_WiltingPoint_PercentageVolume() : base()
        {
            Title = "Wilting Point (%Vol)";
            GridUnits = "%Vol";
            StandardGrid = true;
            EvapoTranspirationConfigured = false;
            FileName = "WiltingPoint-%Vol";
            TotalGridOperation = TotalGridOperation.Average;
            UsesPercentAvailableWaterDate = false;
            ColorMap = "desert";
        }

        /// <summary>
        /// Turns the fraction into a percentage. For example, 0.12 gives 12.
        /// </summary>
        public override double GetHydrologyValueMid(SoilWaterCharacteristics soilWaterCharacteristics, double percentAvailableWaterLKG, double percentWaterUsedPerDay)
        {
            return (soilWaterCharacteristics.WiltingPoint * 100);
        }

        /// <summary>
        /// Rounds to two decimals. For example, 0.12 is shown as "12.00 %Vol".
        /// </summary>
        public override string GetCalculatedValue(SoilWaterCharacteristics soilWaterCharacteristics)
        {
            return string.Format("{0:0.00} %Vol", soilWaterCharacteristics.WiltingPoint * 100);
        }
    }
}
