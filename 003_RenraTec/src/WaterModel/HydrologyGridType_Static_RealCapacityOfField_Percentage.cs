
/*
 * Describes a static grid, in percent, of the gap between field capacity and wilting point, and
 * Average is set as its total-grid operation. The numeric value and the display text both use
 * (FieldCapacity − WiltingPoint) × 100.
 */
namespace RenraTec.WaterModel
{
    public class HydrologyGridType_Static_RealCapacityOfField_Percentage : HydrologyGridType_Static
    {
        public HydrologyGridType_Static_RealCapacityOfField_Percentage() : base()
        {
            Title = "Real Capacity of field (%)";
            GridUnits = "%";
            StandardGrid = true;
            EvapoTranspirationConfigured = false;
            FileName = "Real_Capacity_of_field-%";
            TotalGridOperation = TotalGridOperation.Average;
            UsesPercentAvailableWaterDate = false;
            ColorMap = "desert";
        }

        /// <summary>
        /// For example, FieldCapacity 0.30 and WiltingPoint 0.12 give 18. A WiltingPoint above
        /// FieldCapacity gives a negative value, since nothing clamps it.
        /// </summary>
        public override double GetHydrologyValueMid(SoilWaterCharacteristics soilWaterCharacteristics, double percentAvailableWaterLKG, double percentWaterUsedPerDay)
        {
            return ((soilWaterCharacteristics.FieldCapacity - soilWaterCharacteristics.WiltingPoint) * 100);
        }

        /// <summary>
        /// Rounds to two decimals. For example, 0.30 − 0.12 is shown as "18.00 %".
        /// </summary>
        public override string GetCalculatedValue(SoilWaterCharacteristics soilWaterCharacteristics)
        {
            return string.Format("{0:0.00} %", ((soilWaterCharacteristics.FieldCapacity - soilWaterCharacteristics.WiltingPoint) * 100));
        }
    }
}
