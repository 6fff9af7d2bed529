/*
 * Describes a water holding capacity grid in millimetres whose value comes from the
 * Evapotranspiration model. It uses Sum as its total-grid operation, so layer values are added
 * together rather than averaged.
 */
using RenraTec.Helper;

namespace RenraTec.WaterModel
{
    public class HydrologyGridType_Dynamic_Water_Holding_Capacity__mm : HydrologyGridType_Dynamic
    {
        public HydrologyGridType_Dynamic_Water_Holding_Capacity__mm()
        {
            Title = "Water Holding Capacity (mm)";
            GridUnits = "mm";
            this.StandardGrid = false;
            // Runs after the dynamic base constructor, so this type reports DynamicGrid false even
            // though it derives from the dynamic base.
            this.DynamicGrid = false;
            this.EvapoTranspirationConfigured = true;
            this.FileName = "Water_Holding_Capacity";
            this.ProductionGrid = true;
            this.TotalGridOperation = TotalGridOperation.Sum;
            this.ColorMap = "desert";
            this.UsesPercentAvailableWaterDate = false;
        }

        /// <summary>
        /// Ignores intervalToAskFor and returns FieldCapacity_TotalVolume__mm_B32, so every
        /// interval gives the same value.
        /// </summary>
        public override double GetWaterModelValuesFromEvapoTranspiration(Evapotranspiration evapotranspiration, int intervalToAskFor)
        {
            return evapotranspiration.FieldCapacity_TotalVolume__mm_B32();
        }
    }
}
