using System;

namespace RenraTec.WaterModel
{
    /// <summary>
    /// One growth stage with its value of one minus field coverage. NaN marks a value that was
    /// never supplied.
    /// </summary>
    public class CropGrowthStage
    {
        public string stage = String.Empty;
        public double value_oneMinusFieldCoverage = Double.NaN;
        public CropGrowthStage(string FieldStage, double oneMinusFieldCoverage)
        {
            value_oneMinusFieldCoverage = oneMinusFieldCoverage;
            stage = FieldStage;
        }
        /// <summary>
        /// This entry has an empty stage name and a NaN coverage value, so code reading it must not
        /// treat it as a real stage.
        /// </summary>
        public CropGrowthStage() //note this is a special entry to use for actually starting a corp 
        {
            value_oneMinusFieldCoverage = Double.NaN;
            stage = String.Empty;
        }
    }
}
