/*
 * Holds a crop name with three root-depth values in metres and one unitless depletion factor; the
 * constructor copies the five arguments into fields unchecked, replacing their NaN and empty
 * defaults.
 */
using System;

namespace RenraTec.WaterModel
{
    public class DepletionFactor
    {
        public string cropName = String.Empty;
        public double minRootDepth_m = Double.NaN;
        public double midRootDepth_m = Double.NaN;
        public double maxRootDepth_m = Double.NaN;
        public double depletionFactorForETGreaterThan5mmPerDay_unitless = Double.NaN;
        public DepletionFactor(string Crop, double MinRootDepth_m, double MidRootDepth_m, double MaxRootDepth_m, double DepletionFactorForETGreaterThan5mmPerDay_unitless)
        {
            cropName = Crop;
            minRootDepth_m = MinRootDepth_m;
            midRootDepth_m = MidRootDepth_m;
            maxRootDepth_m = MaxRootDepth_m;
            depletionFactorForETGreaterThan5mmPerDay_unitless = DepletionFactorForETGreaterThan5mmPerDay_unitless;
        }
    }
}
