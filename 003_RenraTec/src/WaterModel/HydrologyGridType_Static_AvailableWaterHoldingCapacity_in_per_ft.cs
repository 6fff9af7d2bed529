/*
 * Describes a static grid of available water holding capacity in inches per foot, and Sum is set
 * as its total-grid operation. It multiplies AvailableWater by MatricBulkDensity and then converts
 * the product from cm/cm to in/ft with UnitConversion.ConvertUnits.
 */
using RenraTec.Helper;

namespace RenraTec.WaterModel
{
    public class HydrologyGridType_Static_AvailableWaterHoldingCapacity_in_per_ft : HydrologyGridType_Static
    {
        public HydrologyGridType_Static_AvailableWaterHoldingCapacity_in_per_ft() : base()
        {
            Title = "Available Water Holding Capacity (in/ft)";
            GridUnits = "in/ft";
            StandardGrid = true;
            EvapoTranspirationConfigured = false;
            FileName = "Available_Water_Holding_Capacity-in_ft";
            TotalGridOperation = TotalGridOperation.Sum;
            UsesPercentAvailableWaterDate = false;
            ColorMap = "desert";
        }

        /// <summary>
        /// Of the three inputs only soilWaterCharacteristics is used. For example, AvailableWater
        /// 0.15 and MatricBulkDensity 1.4 give 0.21 cm/cm, which is then converted.
        /// </summary>
        public override double GetHydrologyValueMid(SoilWaterCharacteristics soilWaterCharacteristics, double percentAvailableWaterLKG, double percentWaterUsedPerDay)
        {
            return (UnitConversion.ConvertUnits((soilWaterCharacteristics.AvailableWater * (double)soilWaterCharacteristics.MatricBulkDensity), "cm/cm", "in/ft"));
        }
        /// <summary>
        /// Uses the same product and conversion as GetHydrologyValueMid, formatted to one decimal
        /// with the unit appended.
        /// </summary>
        public override string GetCalculatedValue(SoilWaterCharacteristics soilWaterCharacteristics)
        {
            return string.Format("{0:0.0} in/ft", UnitConversion.ConvertUnits((soilWaterCharacteristics.AvailableWater * soilWaterCharacteristics.MatricBulkDensity), "cm/cm", "in/ft"));
        }

    }
}
