/*
 * Grid type titled Choose Grid, with no units, whose calculated value is simply its title.
 */
using System;

namespace RenraTec.WaterModel
{
    public class HydrologyGridType_ChooseGrid : HydrologyGridType
    {
        public HydrologyGridType_ChooseGrid()
        {
            Title = "Choose Grid";
            FileName = "Choose_Grid";
        }

        public override string GetCalculatedValue(SoilWaterCharacteristics soilWaterCharacteristics)
        {
            return "Choose Grid";
        }

        public override double GetHydrologyValueMid(SoilWaterCharacteristics soilWaterCharacteristics, double percentAvailableWaterLKG, double percentWaterUsedPerDay)
        {
            // Any attempt to compute a hydrology value for this type fails with
            // NotSupportedException.
            throw new NotSupportedException();
        }
    }
}
