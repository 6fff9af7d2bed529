/*
 * Describes a non-standard static grid type (StandardGrid false), and Sum is set as its total-grid
 * operation. Its display text comes from RootTotalDepth.getMaxRootDepth_cm, called with a fixed
 * argument of 4 and formatted to two decimals.
 */
using System;
using RenraTec.Helper;

namespace RenraTec.WaterModel
{
    public class HydrologyGridType_Static_PlantActualAccessibleWater_mm : HydrologyGridType_Static
    {
        public HydrologyGridType_Static_PlantActualAccessibleWater_mm() : base()
        {
            Title = "Plant Actual Accessible Water (mm)";
            GridUnits = "mm";
            StandardGrid = false;
            EvapoTranspirationConfigured = false;
            FileName = "Plant_Actual_Accessible_Water-mm";
            TotalGridOperation = TotalGridOperation.Sum;
            UsesPercentAvailableWaterDate = false;
            ColorMap = "desert";
        }

        public override double GetHydrologyValueMid(SoilWaterCharacteristics soilWaterCharacteristics, double percentAvailableWaterLKG, double percentWaterUsedPerDay)
        {
            throw new NotImplementedException();
        }

        public override string GetCalculatedValue(SoilWaterCharacteristics soilWaterCharacteristics)
        {
            // Fixed at 4 on every call, so the displayed text does not depend on
            // soilWaterCharacteristics.
            double plantFractionLayer = 4;
            return string.Format("{0:0.00} mm", RootTotalDepth.getMaxRootDepth_cm(plantFractionLayer));

        }
    }
}
