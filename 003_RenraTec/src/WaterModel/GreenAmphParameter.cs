/*
 * Holds one soil type's Green-Ampt infiltration parameters as public fields, which the constructor
 * fills in a single step.
 */
namespace RenraTec.WaterModel
{
    public class GreenAmphParameter
    {
        /// <summary>
        /// Defaults of empty, NaN and int.MinValue mark a field that was never set, though the only
        /// constructor assigns every one of them.
        /// </summary>
        public string soilType = string.Empty;
        public double porosity = double.NaN;
        public double effectivePorosity = double.NaN;
        public double suctionHead__mm = double.NaN;
        /// <summary>
        /// Millimetre and centimetre versions of suction head and conductivity are stored as
        /// separate values. The constructor copies both as given and neither converts nor checks
        /// one against the other, so a caller must supply matching pairs, such as 110 mm with 11
        /// cm.
        /// </summary>
        public double suctionHead__cm = double.NaN;
        public double hydraulicConductivity__mm_per_hr = double.NaN;
        public double hydraulicConductivity__cm_per_hr = double.NaN;
        public double initialEffectiveSaturationFromWaterBalance__percentage = double.NaN;
        public double increaseInSoilMoistureDuringInfiltration__percentage = double.NaN;
        public double calculatedInfiltrationRateT0__mm_per_hr = double.NaN;
        public double infiltrationRateAdjustedT1__mm_per_hr = double.NaN;
        public int sampleSize_count = int.MinValue;

        public GreenAmphParameter(string SoilType,
            double Porosity, double EffectivePorosity, double SuctionHead__mm, double SuctionHead__cm, double HydraulicConductivity__mm_per_hr, double HydraulicConductivity__cm_per_hr,
            double InitialEffectiveSaturationFromWaterBalance__percentage, double IncreaseInSoilMoistureDuringInfiltration__percentage, double CalculatedInfiltrationRateT0__mm_per_hr, double InfiltrationRateAdjustedT1__mm_per_hr,
            int SampleSize_count)
        {
            soilType = SoilType;
            porosity = Porosity;
            effectivePorosity = EffectivePorosity;
            suctionHead__mm = SuctionHead__mm;
            suctionHead__cm = SuctionHead__cm;
            hydraulicConductivity__mm_per_hr = HydraulicConductivity__mm_per_hr;
            hydraulicConductivity__cm_per_hr = HydraulicConductivity__cm_per_hr;
            initialEffectiveSaturationFromWaterBalance__percentage = InitialEffectiveSaturationFromWaterBalance__percentage;
            increaseInSoilMoistureDuringInfiltration__percentage = IncreaseInSoilMoistureDuringInfiltration__percentage;
            calculatedInfiltrationRateT0__mm_per_hr = CalculatedInfiltrationRateT0__mm_per_hr;
            infiltrationRateAdjustedT1__mm_per_hr = InfiltrationRateAdjustedT1__mm_per_hr;
            sampleSize_count = SampleSize_count;
        }
    }
}
