
/*
 * Describes a static grid of the gap between field capacity and wilting point, and Sum is set as
 * its total-grid operation. It computes (FieldCapacity − WiltingPoint) × 100 in both methods, the
 * same formula as HydrologyGridType_Static_RealCapacityOfField_Percentage, which averages instead
 * of summing.
 */
namespace RenraTec.WaterModel
{
    public class HydrologyGridType_Static_RealCapacityOfField_mm_per_600mm : HydrologyGridType_Static
    {
        public HydrologyGridType_Static_RealCapacityOfField_mm_per_600mm() : base()
        {
            Title = "Real Capacity of field (mm)";
            GridUnits = "mm/600mm";
            StandardGrid = true;
            EvapoTranspirationConfigured = false;
            FileName = "Real_Capacity_of_field-mm";
            TotalGridOperation = TotalGridOperation.Sum;
            UsesPercentAvailableWaterDate = false;
            ColorMap = "desert";
        }

        /// <summary>
        /// For example, FieldCapacity 0.30 and WiltingPoint 0.12 give 18; nothing clamps a negative
        /// difference.
        /// </summary>
        public override double GetHydrologyValueMid(SoilWaterCharacteristics soilWaterCharacteristics, double percentAvailableWaterLKG, double percentWaterUsedPerDay)
        {
            return ((soilWaterCharacteristics.FieldCapacity - soilWaterCharacteristics.WiltingPoint) * 100);
        }

        /// <summary>
        /// Uses the same formula, rounded to two decimals with a "%" suffix.
        /// </summary>
        public override string GetCalculatedValue(SoilWaterCharacteristics soilWaterCharacteristics)
        {
            return string.Format("{0:0.00} %", ((soilWaterCharacteristics.FieldCapacity - soilWaterCharacteristics.WiltingPoint) * 100));
        }
    }
}
