
/*
 * Describes a static days grid, and Sum is set as its total-grid operation.
 * UsesPercentAvailableWaterDate is true, so this type flags that it depends on a daily usage input
 * as well as soil characteristics.
 */
namespace RenraTec.WaterModel
{
    public class HydrologyGridType_Static_DaysUntilWiltingPoint_Days : HydrologyGridType_Static
    {
        public HydrologyGridType_Static_DaysUntilWiltingPoint_Days() : base()
        {
            Title = "Days Until Wilting Point (days)";
            GridUnits = "days";
            StandardGrid = true;
            EvapoTranspirationConfigured = false;
            FileName = "Days_Until_Wilting_Point-days";
            TotalGridOperation = TotalGridOperation.Sum;
            UsesPercentAvailableWaterDate = true;
            ColorMap = "desert";
        }

        /// <summary>
        /// Divides the gap between field capacity and wilting point by the daily usage rate. For
        /// example, 0.30 − 0.12 = 0.18, and 0.18 / 0.02 gives 9 days. A usage rate of zero gives an
        /// infinite or NaN double instead of an exception.
        /// </summary>
        public override double GetHydrologyValueMid(SoilWaterCharacteristics soilWaterCharacteristics, double percentAvailableWaterLKG, double percentWaterUsedPerDay)
        {
            return ((soilWaterCharacteristics.FieldCapacity - soilWaterCharacteristics.WiltingPoint) / percentWaterUsedPerDay);
        }

        public override string GetCalculatedValue(SoilWaterCharacteristics soilWaterCharacteristics)
        {
            return string.Format("{0:0.00} Days", (soilWaterCharacteristics.WiltingPoint) * 100);
        }
    }
}
