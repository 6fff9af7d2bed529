/*
 * Extension methods on IField that summarize crop plantings as comma-separated group lists and
 * read nitrate amounts from soil tests. The group methods keep groups in the order first seen and
 * drop repeats. The soil-test methods filter by import type, top-soil depth and nitrogen year,
 * then add top-soil and subsoil nitrate converted to pounds per acre. Tests with import type
 * "VRMR" are read only by the VRMR method, and the other tests only by the other two.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenraTec.Helper;

namespace RenraTec.Models {
    public static class IField_Manager {
        /// <summary>
        /// Joins each planting's crop group into text such as "A,B", in the order first seen and
        /// without repeats. An empty list gives an empty string.
        /// </summary>
        public static string CropGroupForCropPlantings(this IField @field, List<ICropPlanting> cropPlantings) {
            string retVal = "";
            bool isFirst = true;
            List<string> cropGroups = new List<string>();
            foreach (ICropPlanting cp in cropPlantings) {
                string cropGroup = ICropPlanting_Manager.CropGroup(cp);
                if (!cropGroups.Contains(cropGroup)) {
                    cropGroups.Add(cropGroup);
                    // The isFirst flag keeps a comma off the front of the text.
                    if (!isFirst) { retVal += ","; } else { isFirst = false; }
                    retVal += cropGroup;
                }
            }
            return retVal;
        }
        /// <summary>
        /// Same as the crop-group version, but uses plant groups of the field's plantings for the
        /// given crop year.
        /// </summary>
        public static string PlantGroupForYear(this IField @field, int CropYear) {
            string retVal = "";
            bool isFirst = true;
            List<string> plantGroups = new List<string>();
            foreach (ICropPlanting cp in field.ICropPlantingsForYear(CropYear)) {
                string plantGroup = ICropPlanting_Manager.PlantGroup(cp);
                if (!plantGroups.Contains(plantGroup)) {
                    plantGroups.Add(plantGroup);
                    if (!isFirst) { retVal += ","; } else { isFirst = false; }
                    retVal += plantGroup;
                }
            }
            return retVal;
        }
        public static string PlantGroupForCropPlantings(this IField @field, List<ICropPlanting> cropPlantings) {
            string retVal = "";
            bool isFirst = true;
            List<string> plantGroups = new List<string>();
            foreach (ICropPlanting cp in cropPlantings) {
                string plantGroup = ICropPlanting_Manager.PlantGroup(cp);
                if (!plantGroups.Contains(plantGroup)) {
                    plantGroups.Add(plantGroup);
                    if (!isFirst) { retVal += ","; } else { isFirst = false; }
                    retVal += plantGroup;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Returns the first test in the given order that is not VRMR, was reported strictly before
        /// ReportDate, has an OM value other than empty or "0", and is at top-soil depth. Returns
        /// null for a field with an empty ID or when no test matches. Because the first match wins,
        /// the list order decides which test counts as most recent.
        /// </summary>
        public static ISoilTest MostRecentCompleteSoilTestsForFieldAreaAtDate(this IField @field, List<ISoilTest> fieldAreaSoilTests, DateTime ReportDate) {
            ISoilTest retVal = null;

            if (@field.FieldID != Guid.Empty) {
                retVal = fieldAreaSoilTests.FirstOrDefault(t => t.ImportType != "VRMR"
                         && t.ReportDate < ReportDate
                         && t.OMPercent != "" && t.OMPercent != "0"
                         && SoilTestHelper.IsTopSoilSampleDepth(t.SampleDepth));
            }
            return retVal;
        }

        /// <summary>
        /// Takes the first VRMR test at top-soil depth tagged with NYear and adds its top-soil and
        /// subsoil nitrate in pounds per acre. Returns 0 when the list is null or no test matches.
        /// </summary>
        public static double N_ForYear_ForFieldArea_VRMR(this IField @field, List<ISoilTest> allSoilTestsForFieldArea, string NYear) {
            double retVal = 0;
            if (allSoilTestsForFieldArea != null) {
                List<ISoilTest> soilTests = allSoilTestsForFieldArea
                    .Where(t => t.UseForNYear == NYear
                            && t.ImportType == "VRMR"
                            && t.UseForNYear != ""  // may not have this since report needs soil tests spanning back multiple years prior
                            && SoilTestHelper.IsTopSoilSampleDepth(t.SampleDepth)).ToList();
                if (soilTests.Count > 0) {
                    ISoilTest soilTest = soilTests[0];
                    // Item2 serves as the second depth of the top-soil conversion and as the first
                    // depth of the subsoil one, whose other depth is fixed at 24.
                    var sampleDepthResult = SoilTestHelper.GetSampleDepthInInches(soilTest.SampleDepth, 8, 24);
                    double sampleDepth0_6 = sampleDepthResult.Item1;
                    double sampleDepth6_24 = sampleDepthResult.Item2;
                    string NO3 = UnitConversion.GetNutrientInPounds(soilTest.NO3, soilTest.NO3_0_6, sampleDepth0_6, sampleDepth6_24);
                    double soilNLbsPerAc = 0;
                    // A result that does not parse leaves the amount at 0 instead of failing.
                    double.TryParse(NO3, out soilNLbsPerAc);
                    string NO3SubSoil = UnitConversion.GetNutrientInPounds(soilTest.NO3SubSoil, soilTest.NO3_6_24, sampleDepth6_24, 24);
                    double soilNSubSoilLbsPerAc = 0;
                    double.TryParse(NO3SubSoil, out soilNSubSoilLbsPerAc);
                    retVal = soilNLbsPerAc + soilNSubSoilLbsPerAc;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Walks the matching non-VRMR tests in order and uses the first one with any positive
        /// nitrate reading, returning its top-soil plus subsoil pounds per acre. Returns 0 for a
        /// null list or when no test has a positive reading.
        /// </summary>
        public static double N_ForYear_ForFieldArea(this IField @field, List<ISoilTest> allSoilTestsForFieldArea, string NYear) {
            double retVal = 0;
            // The ?. operator gives a null soilTests when the list itself is null, which the check
            // below handles.
            List<ISoilTest> soilTests = allSoilTestsForFieldArea?
                    .Where(t => t.UseForNYear == NYear
                            && t.ImportType != "VRMR"
                            && t.UseForNYear != ""  // may not have this since report needs soil tests spanning back multiple years prior
                            && SoilTestHelper.IsTopSoilSampleDepth(t.SampleDepth)).ToList();
            if (soilTests != null) {
                foreach (ISoilTest soilTest in soilTests) {
                    string NO3 = soilTest.NO3;
                    string NO3_0_6 = soilTest.NO3_0_6;
                    string NO3SubSoil = soilTest.NO3SubSoil;
                    string NO3_6_24 = soilTest.NO3_6_24;
                    if (ConvertNumbers.IsPositiveDecimal(NO3) || ConvertNumbers.IsPositiveDecimal(NO3_0_6) || ConvertNumbers.IsPositiveDecimal(NO3SubSoil) || ConvertNumbers.IsPositiveDecimal(NO3_6_24)) {
                        var sampleDepthResult = SoilTestHelper.GetSampleDepthInInches(soilTest.SampleDepth, 8, 24);
                        double sampleDepth0_6 = sampleDepthResult.Item1;
                        double sampleDepth6_24 = sampleDepthResult.Item2;
                        string NO3_lbsPerAc = UnitConversion.GetNutrientInPounds(NO3, NO3_0_6, sampleDepth0_6, sampleDepth6_24);
                        double soilNLbsPerAc = 0;
                        double.TryParse(NO3_lbsPerAc, out soilNLbsPerAc);
                        string NO3SubSoil_lbsPerAc = UnitConversion.GetNutrientInPounds(NO3SubSoil, NO3_6_24, sampleDepth6_24, 24);
                        double soilNSubSoilLbsPerAc = 0;
                        double.TryParse(NO3SubSoil_lbsPerAc, out soilNSubSoilLbsPerAc);
                        retVal = soilNLbsPerAc + soilNSubSoilLbsPerAc;
                        // Stops at the first test with data, so later matching tests are never
                        // added.
                        break;
                    }
                }
            }
            return retVal;
        }
    }
}
