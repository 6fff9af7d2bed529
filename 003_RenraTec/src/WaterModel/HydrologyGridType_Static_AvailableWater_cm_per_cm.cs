
/*
 * Describes a static grid of available water in cm/cm, and Average is set as its total-grid
 * operation. Both the numeric value and the display text are AvailableWater taken as it is, with
 * no unit conversion or density factor.
 */
namespace RenraTec.WaterModel
{
    public class HydrologyGridType_Static_AvailableWater_cm_per_cm : HydrologyGridType_Static
    {
        public HydrologyGridType_Static_AvailableWater_cm_per_cm() : base()
        {
            Title = "Available Water (cm/cm)";
            GridUnits = "cm/cm";
            StandardGrid = true;
            EvapoTranspirationConfigured = false;
            FileName = "Available_Water-cm_cm";
            TotalGridOperation = TotalGridOperation.Average;
            ColorMap = "desert";
            UsesPercentAvailableWaterDate = false;
        }

        /// <summary>
        /// Returns AvailableWater directly, with no scaling.
        /// </summary>
        public override double GetHydrologyValueMid(SoilWaterCharacteristics soilWaterCharacteristics, double percentAvailableWaterLKG, double percentWaterUsedPerDay)
        {
            return (soilWaterCharacteristics.AvailableWater);
        }
        /// <summary>
        /// Rounds to two decimals. For example, 0.1234 is shown as "0.12 cm/cm".
        /// </summary>
        public override string GetCalculatedValue(SoilWaterCharacteristics soilWaterCharacteristics)
        {
            return string.Format("{0:0.00} cm/cm", soilWaterCharacteristics.AvailableWater);
        }

    }
}
