/*
 * Turns crop age into a current rooting depth, and that depth into the cumulative fraction of
 * roots above one cutoff or between two depths. It uses per-crop parameters from RootDistribution.
 * Depth grows at 2 cm per day and is capped at the crop's reported maximum. The fraction formula
 * then limits that depth again to the crop's dmax. The age-based entry point feeds
 * getMaxRootDepth_cm into the between-depths method, which evaluates the above-cutoff curve at
 * both depths and subtracts.
 */
using System;
using System.Collections.Generic;

namespace RenraTec.Helper
{
    public class RootTotalDepth
    {
        public static List<RootDepthData> rdpdpp = new List<RootDepthData>();

        public void populateRDPDPPData()
        {
            if (rdpdpp.Count == 0)
            {
            }
        }

        public static double getMaxRootDepth_cm(double days)
        {

            return getMaxRootDepth_cm(Crop.CropTypes.UNKNOWN, days);
        }
        
        public static double getMaxRootDepth_cm(Crop.CropTypes crop, double days)
        {
            return getMaxRootDepth_cm(crop, days, "UNKNOWN");

        }
        
        /// <summary>
        /// Example for wheat: 30 days gives 60 cm, below the cap. 200 days gives 400 cm, which is
        /// cut back to the declared 300.
        /// </summary>
        public static double getMaxRootDepth_cm(Crop.CropTypes crop, double days, string soilType)
        {
            // 2cm of RootDepth grow per day, capped at the declared maximum for the crop

            double gen = 2;
            double rootVal = 0;

            rootVal = days * gen;

            double declaredMax = RootDistribution.getMaxDeclaredRootDepth(crop);
            if (rootVal > declaredMax)
            {
                rootVal = declaredMax;
            }

            return rootVal;

        }


        public static double getFractionOfRootsBetweenXandYcmForCropTypeAndDays(double x_cm, double y_cm, double ageOfCrop_days, Crop.CropTypes type)
        {
            double maxRootDepth = RootTotalDepth.getMaxRootDepth_cm(type, ageOfCrop_days);
            return RootTotalDepth.getFractionOfRootsBetweenXandYcmForCropType(x_cm, y_cm, maxRootDepth, type);
        }
        /// <summary>
        /// The two depths are put in order first, so passing (x, y) or (y, x) gives the same
        /// result. Because the curve only rises with depth, the difference is not negative. Example
        /// for fully grown wheat: 0 to 17.2 cm gives about 0.507 minus 0, which is 0.507.
        /// </summary>
        public static double getFractionOfRootsBetweenXandYcmForCropType(double x_cm, double y_cm, double currentMaxRootDepthAsAFunctionOfDays, Crop.CropTypes type)
        {
            double relevantLowerDepth = double.MinValue;
            double relevantUpperDepth = double.MinValue;
            if (x_cm <= y_cm)
            {
                relevantLowerDepth = x_cm;
                relevantUpperDepth = y_cm;
            }
            else
            {
                relevantLowerDepth = y_cm;
                relevantUpperDepth = x_cm;
            }

            double fractionRAboveX = getFractionOfRootAboveXcmForCropType(relevantLowerDepth, currentMaxRootDepthAsAFunctionOfDays, type);
            double fractionRAboveY = getFractionOfRootAboveXcmForCropType(relevantUpperDepth, currentMaxRootDepthAsAFunctionOfDays, type);

            return fractionRAboveY - fractionRAboveX;
        }
        public static double getFractionOfRootAboveXcmForCropType(double cutoffLine_cm, double currentMaxRootDepthAsAFunctionOfDays, Crop.CropTypes type)
        {
            // A zero cutoff returns 0 at once, before any table lookup.
            if (cutoffLine_cm == 0)
            {
                return 0;
            }

            double x = cutoffLine_cm;

            double da = RootDistribution.get_da(type);
            double c = RootDistribution.get_c(type);
            double dmax = RootDistribution.get_dmax(type);

            double compareDepth = double.MinValue;
            // compareDepth is the smaller of the current depth and dmax. Since every table row's
            // dmaxReported exceeds its dmax, a fully grown crop always ends up at dmax here.
            if (currentMaxRootDepthAsAFunctionOfDays > dmax)
            {
                compareDepth = dmax;
            }
            else
            {
                compareDepth = currentMaxRootDepthAsAFunctionOfDays;
            }

            //F=1/(1+(x/da)^c)+[1-1/(1+(dmax/da)^c)]*(x/dmax)

            double numerator_above = 1 + Math.Pow((x / da), c);
            double final_above = (1 / numerator_above);

            double denomenator_within = 1 + Math.Pow((compareDepth / da), c);
            double dbelowinv = (1 - (1 / denomenator_within));
            // Wheat with compareDepth 150.4 and x 17.2: the first term is 1/(1+1) = 0.5.
            // (150.4/17.2)^-1.286 ≈ 0.0615, so dbelowinv ≈ 0.058 and final_within ≈ 0.058 × 0.114
            // ≈ 0.0066, giving about 0.507 in total. At x equal to compareDepth, the two terms sum
            // to exactly 1.
            double final_within = dbelowinv * (x / compareDepth);

            return final_above + final_within;

        }


    }


    public class RootDepthData
    {
        public Crop.CropTypes type;
        public string seedName;
        public double time_days;
        public double depth_cm;
        public string authorOrPublication;
        public string source;
        /// <summary>
        /// The arguments are copied into the public fields unchanged.
        /// </summary>
        public RootDepthData(Crop.CropTypes CropType, string SeedStringName, double TimeInDays, double DepthInCm, string AuthorOrPublication, string Source)
        {
            this.type = CropType;
            this.seedName = SeedStringName;
            this.time_days = TimeInDays;
            this.depth_cm = DepthInCm;
            this.authorOrPublication = AuthorOrPublication;
            this.source = Source;

        }

    }
}
