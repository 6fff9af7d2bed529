/*
 * Describes a static grid of soil texture class, coded as a number by
 * Grid.ConvertTextureTypeToNumber. FirstLayerOnly is set as its total-grid operation, and ColorMap
 * is left at whatever the base class assigns.
 */
using RenraTec.GIS.SurferGrid;

namespace RenraTec.WaterModel
{
    public class HydrologyGridType_Static_Texture_nounits : HydrologyGridType_Static
    {
        public HydrologyGridType_Static_Texture_nounits() : base()
        {
            Title = "Texture Class (nounits)";
            GridUnits = "nounits";
            StandardGrid = true;
            EvapoTranspirationConfigured = false;
            FileName = "Texture_Class-nounits";
            // FirstLayerOnly is used instead of Sum or Average, because texture codes are
            // categories, not amounts.
            this.TotalGridOperation = TotalGridOperation.FirstLayerOnly;
            UsesPercentAvailableWaterDate = false;
        }

        /// <summary>
        /// The numeric code depends only on Texture; the percent and usage-rate arguments are not
        /// read.
        /// </summary>
        public override double GetHydrologyValueMid(SoilWaterCharacteristics soilWaterCharacteristics, double percentAvailableWaterLKG, double percentWaterUsedPerDay)
        {
            double value = Grid.ConvertTextureTypeToNumber(soilWaterCharacteristics.Texture);
            return value;
        }

        /// <summary>
        /// Returns fixed text for every input.
        /// </summary>
        public override string GetCalculatedValue(SoilWaterCharacteristics soilWaterCharacteristics)
        {
            return "Not A Number";
        }
    }
}
