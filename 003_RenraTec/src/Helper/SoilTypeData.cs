/*
 * Describes soil types whose three coefficients A, B and C relate a value theta to a scaled factor
 * by A·theta^B + C, with a private inverse. SoilTypeData owns a shared static list of these
 * records, which starts empty.
 */
using System;
using System.Collections.Generic;

namespace RenraTec.Helper
{
    public class SoilTypeData
    {
        /// <summary>
        /// The list is static, so every SoilTypeData instance sees the same list.
        /// </summary>
        public static List<SoilType> soilTypes = new List<SoilType>();
        public void populateSoilTypeData()
        {
            if (soilTypes.Count == 0)
            {

            }
        }

        public double PercentToMillimetersPerDay(CalibrationCurve.CalibrationCurveName name)
        {
            return 1;
        }

        public double MillimetersPerDayToPercent(CalibrationCurve.CalibrationCurveName name)
        {
            return 2;
        }
        public SoilTypeData()
        {
        }





    }

    public class SoilType
    {
        /// <summary>
        /// The values are explicit and start with UNKNOWN at 0, so a name field left at its default
        /// reads as UNKNOWN.
        /// </summary>
        public enum SoilTypeName
        {
            UNKNOWN = 0,
            Silt = 1,
            Silty_Clay = 2,
            Silty_Loam = 3,
            Silty_Clay_Loam = 4,
            Sandy_Loam = 5,
            Loam = 6,
            Clay_Loam = 7,
            Clay = 8,
            Sandy_Clay_Loam = 9,
            Sandy_Clay = 10,
            Loamy_Sand = 11,
            Sand = 12
        }
        public SoilType.SoilTypeName name;
        public string fullName;
        public string soilOrigin;
        public string soilTexture;
        public double val_A;
        public double val_B;
        public double val_C;
        public double val_R2;
        public double val_CV;
        public double val_n;
        public string authorOrPublication;
        public string source;

        public SoilType(SoilType.SoilTypeName CurveName, string FullName, string SoilOrigin, string SoilTexture, double CoefficientA, double CoefficientB, double CoefficientC, double R2, double CV, double n, string AuthorOrPublication, string Source)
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

        /// <summary>
        /// Example with A = 2, B = 0.5 and C = 1: theta 4 gives 2·2 + 1 = 5.
        /// </summary>
        private double scaledFactor(double theta_sub_v)
        {
            return val_A * Math.Pow(theta_sub_v, val_B) + val_C;
        }

        /// <summary>
        /// Inverts scaledFactor. With the example coefficients, 5 gives ((5−1)/2)^2 = 4 again. A
        /// and B must be nonzero. Math.Pow returns NaN when the base is negative and 1/B is not a
        /// whole number.
        /// </summary>
        private double theta(double scaledFactor)
        {
            return Math.Pow(((scaledFactor - val_C) / val_A), (1 / val_B));
        }
    }
}
