/*
 * Holds one power-law calibration curve as public fields: three fitted coefficients A, B and C,
 * fit statistics, soil descriptions and provenance strings, keyed by a member of the nested
 * CalibrationCurveName enum. The two private methods apply the curve in each direction:
 * scaledFactor = A·θ^B + C, and its algebraic inverse θ = ((scaledFactor − C) / A)^(1/B). Both
 * read the coefficient fields directly, so changing val_A, val_B or val_C after construction
 * changes every later conversion. The constructor copies its twelve arguments into the twelve
 * fields one to one and does no validation.
 */
using System;

namespace RenraTec.Helper
{
    public class CalibrationCurve
    {
        /// <summary>
        /// Forward conversion of theta_sub_v through the power law. Example with A = 2, B = 0.5, C
        /// = 1: theta_sub_v = 4 gives 2 · 4^0.5 + 1 = 2 · 2 + 1 = 5. A negative theta_sub_v with a
        /// non-integer B makes Math.Pow return NaN.
        /// </summary>
        private double scaledFactor(double theta_sub_v)
        {
            double tmp;
            tmp = val_A * Math.Pow(theta_sub_v, val_B) + val_C;
            return tmp;
        }
        /// <summary>
        /// Inverse of scaledFactor: subtract C, divide by A, then raise to 1/B. With A = 2, B =
        /// 0.5, C = 1, an input of 5 gives ((5 − 1) / 2)^(1/0.5) = 2^2 = 4, which recovers the
        /// forward example. A negative base with a non-integer 1/B gives NaN, A = 0 divides by
        /// zero, and B = 0 makes the exponent infinite.
        /// </summary>
        private double theta(double scaledFactor)
        {
            double tmp;
            tmp = Math.Pow((scaledFactor - val_C) / val_A,
                1.0 / val_B);
            return tmp;
        }
        
        /// <summary>
        /// Stores every argument unchanged. Coefficients are not checked, so zero or negative
        /// values reach the conversion methods as given.
        /// </summary>
        public CalibrationCurve(
            CalibrationCurveName CurveName,
            string FullName,
            string SoilOrigin,
            string SoilTexture,
            double CoefficientA,
            double CoefficientB,
            double CoefficientC,
            double R2,
            double CV,
            double n,
            string AuthorOrPublication,
            string Source)
        {
            name = CurveName;
            fullName = FullName;
            soilOrigin = SoilOrigin;
            soilTexture = SoilTexture;
            val_A = CoefficientA;
            val_B = CoefficientB;
            val_C = CoefficientC;
            val_R2 = R2;
            val_CV = CV;
            val_n = n;
            authorOrPublication = AuthorOrPublication;
            source = Source;
        }

        public CalibrationCurveName name;
        public String fullName;
        public String soilOrigin;
        public String soilTexture;
        public double val_A;
        public double val_B;
        public double val_C;
        /// <summary>
        /// val_R2, val_CV and val_n are stored alongside the coefficients, but neither conversion
        /// method reads them.
        /// </summary>
        public double val_R2;
        public double val_CV;
        public double val_n;
        public String authorOrPublication;
        public String source;
        /// <summary>
        /// Identifies each known curve, and the name field holds one of these members. Member order
        /// sets the underlying integer values, so inserting or reordering members changes any value
        /// that was stored or compared as a number.
        /// </summary>
        public enum CalibrationCurveName
        {
            DefaultSentekCalibration,
            ASIC_Combined_Soils_Sentek,
            ASIC_Sand_Sentek,
            ASIC_Silt_Loam_Sentek,
            ASIC_Silty_Clay_Loam_Sentek,
            Diviner_2000_Combined_Soils_Sentek,
            Diviner_2000_Default_Calibration_Sentek,
            Diviner_2000_Light_to_Medium_Clay_Loam_Sentek_NOVA,
            Diviner_2000_Revised_Default_Calibration_Sentek,
            Diviner_2000_Sand_Sentek,
            Diviner_2000_Sandy_Loam_Sentek_RBGM,
            Diviner_2000_Silt_Loam_Sentek,
            Diviner_2000_Silty_Clay_Loam_Sentek,
            Drill_and_Drop_Combined_Soils_Sentek,
            Drill_and_Drop_Heavy_Clay_Sentek,
            Drill_and_Drop_Sand_Sentek,
            Drill_and_Drop_Silt_Loam_Sentek,
            Drill_and_Drop_Silty_Clay_Loam_Sentek,
            Drill_and_Drop_Silty_Sand_in_KTS_USA,
            EnviroSCAN_Calibration_42_Sentek,
            EnviroSCAN_Clay_Loam_NOVA,
            EnviroSCAN_Clay_USDA,
            EnviroSCAN_Coarse_Sand_USDA,
            EnviroSCAN_Combined_Soils_USDA,
            EnviroSCAN_Heavy_Cracking_Clay_Emerald_10cm_Hassall,
            EnviroSCAN_Heavy_Cracking_Clay_Emerald_20cm_Hassall,
            EnviroSCAN_Heavy_Cracking_Clay_Emerald_30cm_Hassall,
            EnviroSCAN_Heavy_Cracking_Clay_Emerald_40cm_Hassall,
            EnviroSCAN_Heavy_Cracking_Clay_Emerald_50cm_Hassall,
            EnviroSCAN_Heavy_Cracking_Clay_Emerald_60cm_Hassall,
            EnviroSCAN_Heavy_Cracking_Clay_Emerald_70cm_Hassall,
            EnviroSCAN_Heavy_Cracking_Clay_Emerald_80cm_Hassall,
            EnviroSCAN_Heavy_Cracking_Clay_Emerald_100cm_Hassall,
            EnviroSCAN_Heavy_Cracking_Clay_Narrabri_10cm_Hassall,
            EnviroSCAN_Heavy_Cracking_Clay_Narrabri_20cm_Hassall,
            EnviroSCAN_Heavy_Cracking_Clay_Narrabri_30cm_Hassall,
            EnviroSCAN_Heavy_Cracking_Clay_Narrabri_40cm_Hassall,
            EnviroSCAN_Heavy_Cracking_Clay_Narrabri_50cm_Hassall,
            EnviroSCAN_Heavy_Cracking_Clay_Narrabri_60cm_Hassall,
            EnviroSCAN_Heavy_Cracking_Clay_Narrabri_70cm_Hassall,
            EnviroSCAN_Heavy_Cracking_Clay_Narrabri_80cm_Hassall,
            EnviroSCAN_Heavy_Cracking_Clay_Narrabri_100cm_Hassall,
            EnviroSCAN_Heavy_Cracking_Clay_Trangie_10cm_Hassall,
            EnviroSCAN_Heavy_Cracking_Clay_Trangie_20cm_Hassall,
            EnviroSCAN_Heavy_Cracking_Clay_Trangie_30cm_Hassall,
            EnviroSCAN_Heavy_Cracking_Clay_Trangie_40cm_Hassall,
            EnviroSCAN_Heavy_Cracking_Clay_Trangie_50cm_Hassall,
            EnviroSCAN_Heavy_Cracking_Clay_Trangie_60cm_Hassall,
            EnviroSCAN_Heavy_Cracking_Clay_Trangie_70cm_Hassall,
            EnviroSCAN_Heavy_Cracking_Clay_Trangie_80cm_Hassall,
            EnviroSCAN_Heavy_Cracking_Clay_Trangie_100cm_Hassall,
            EnviroSCAN_Heavy_Cracking_Clay_Warren_10cm_Hassall,
            EnviroSCAN_Heavy_Cracking_Clay_Warren_20cm_Hassall,
            EnviroSCAN_Heavy_Cracking_Clay_Warren_30cm_Hassall,
            EnviroSCAN_Heavy_Cracking_Clay_Warren_40cm_Hassall,
            EnviroSCAN_Heavy_Cracking_Clay_Warren_50cm_Hassall,
            EnviroSCAN_Heavy_Cracking_Clay_Warren_60cm_Hassall,
            EnviroSCAN_Heavy_Cracking_Clay_Warren_70cm_Hassall,
            EnviroSCAN_Heavy_Cracking_Clay_Warren_80cm_Hassall,
            EnviroSCAN_Heavy_Cracking_Clay_Warren_100cm_Hassall,
            EnviroSCAN_Light_Medium_Clay_NOVA,
            EnviroSCAN_Light_Medium_Clay_over_Clay_Loam_NOVA,
            EnviroSCAN_Mattapex_Silt_Loam_USDA,
            EnviroSCAN_Sandy_Loam_val_1_point_3_g_per_cm3_from_USDA,
            EnviroSCAN_Sandy_Loam_val_1_point_5_g_per_cm3_from_USDA,
            EnviroSCAN_Sandy_Loam_RBGM,
            EnviroSCAN_Sandy_Organic_Loam_over_Sandy_Loam_RBGM,
            EnviroSCAN_Sandy_Organic_Loam_RBGM
        }
    }
}
