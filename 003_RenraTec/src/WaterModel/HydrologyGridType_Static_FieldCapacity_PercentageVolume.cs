
/*
 * Describes a static grid of field capacity as a volume percentage, and Average is set as its
 * total-grid operation. It scales the FieldCapacity fraction by 100 for both the numeric value and
 * the display text.
 */
namespace RenraTec.WaterModel
{
    public class HydrologyGridType_Static_FieldCapacity_PercentageVolume : HydrologyGridType_Static
    {
        public HydrologyGridType_Static_FieldCapacity_PercentageVolume() : base()
        {
            Title = "Field Capacity (%Vol)";
            GridUnits = "%Vol";
            StandardGrid = true;
            EvapoTranspirationConfigured = false;
            FileName = "Field_Capacity-%Vol";
            TotalGridOperation = TotalGridOperation.Average;
            UsesPercentAvailableWaterDate = false;
            ColorMap = "desert";
        }

        /// <summary>
        /// Turns the fraction into a percentage. For example, 0.27 gives 27.
        /// </summary>
        public override double GetHydrologyValueMid(SoilWaterCharacteristics soilWaterCharacteristics, double percentAvailableWaterLKG, double percentWaterUsedPerDay)
        {
            return (soilWaterCharacteristics.FieldCapacity * 100);
        }
        /// <summary>
        /// Rounds to two decimals. For example, 0.27 is shown as "27.00 %Vol".
        /// </summary>
        public override string GetCalculatedValue(SoilWaterCharacteristics soilWaterCharacteristics)
        {
            return string.Format("{0:0.00} %Vol", soilWaterCharacteristics.FieldCapacity * 100);
        }
    }
}
