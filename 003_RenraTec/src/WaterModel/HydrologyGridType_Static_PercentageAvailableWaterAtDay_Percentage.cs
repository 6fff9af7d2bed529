
/*
 * Describes a static grid of percent available water at a day, and Average is set as its
 * total-grid operation. UsesPercentAvailableWaterDate is true because the value depends on the
 * percentAvailableWaterLKG argument.
 */
namespace RenraTec.WaterModel
{
    public class HydrologyGridType_Static_PercentageAvailableWaterAtDay_Percentage : HydrologyGridType_Static
    {
        public HydrologyGridType_Static_PercentageAvailableWaterAtDay_Percentage() : base()
        {
            Title = "Percentage Available Water at Day (%)";
            GridUnits = "%";
            StandardGrid = true;
            EvapoTranspirationConfigured = false;
            FileName = "Percentage_Available_Water_at_Day-%";
            TotalGridOperation = TotalGridOperation.Average;
            UsesPercentAvailableWaterDate = true;
            ColorMap = "desert";
        }

        /// <summary>
        /// Divides percentAvailableWaterLKG by (FieldCapacity − WiltingPoint) and multiplies by
        /// MatricBulkDensity. For example, 0.09 / (0.30 − 0.12) = 0.5, and 0.5 × 1.3 gives 0.65.
        /// When FieldCapacity equals WiltingPoint the division gives an infinite or NaN double.
        /// </summary>
        public override double GetHydrologyValueMid(SoilWaterCharacteristics soilWaterCharacteristics, double percentAvailableWaterLKG, double percentWaterUsedPerDay)
        {
            return ((percentAvailableWaterLKG / (soilWaterCharacteristics.FieldCapacity - soilWaterCharacteristics.WiltingPoint)) * soilWaterCharacteristics.MatricBulkDensity);
        }

        public override string GetCalculatedValue(SoilWaterCharacteristics soilWaterCharacteristics)
        {
            return string.Format("{0:0.00} %Vol", (soilWaterCharacteristics.WiltingPoint) * 100);
        }
    }


}
