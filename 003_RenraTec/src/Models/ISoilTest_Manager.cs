/*
 * Turns imported soil test records into a per-field-area summary, and normalises their sample
 * depths when they are imported. SoilTestSummary walks a list of tests and adds one labelled entry
 * for each usable value. It uses NutrientHasData to drop blank and zero-looking text, and the
 * summary's own add helpers for the rest. ProcessImportedSoilTest gets default depths from
 * GetDefaultSoilTestSampleDepths and rewrites the test's SampleDepth text. For surface samples it
 * may split off a sub-soil record built by CreateSubSoilTestFromBlendedSoilTest, which it then
 * saves. Warnings from the depth formatting are collected across calls and logged once at the end.
 */
using System;
using System.Collections.Generic;
using RenraTec.Helper;
using NLog;

namespace RenraTec.Models
{
    /// <summary>
    /// Helper methods for soil test records.
    /// </summary>
    public static class ISoilTest_Manager
    {
        /// <summary>
        /// Unit codes as stored on farm and company settings and passed to the depth helpers.
        /// ProcessImportedSoilTest compares a stored unit to UnitInch with exact, case-sensitive
        /// string equality, so a unit saved as "In" or "inch" is not treated as inches there.
        /// </summary>
        public const string UnitInch = "in";
        public const string UnitCentimetre = "cm";

        /// <summary>
        /// Class-wide logger, used only to write the sample depth warnings that
        /// ProcessImportedSoilTest collects, prefixed with the company name.
        /// </summary>
        private static readonly NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Gets a soil test summary from a list of soil tests.
        /// </summary>
        /// <param name="soilTests">Soil tests.</param>
        public static SoilTestSummary SoilTestSummary(this List<ISoilTest> soilTests)
        {
            // One summary is shared by every test in the list. Each entry is tagged with the
            // test's SoilTestFieldAreaID, ImportDate and SampleDepth, so values from different
            // field areas and depths stay apart. An empty list returns an empty summary, and a
            // null list throws a NullReferenceException when the foreach starts.
            var dataDictionary = new SoilTestSummary();
            // Every test runs the same fixed sequence of checks. A test with no usable values adds
            // nothing, and nothing reports that it was skipped.
            foreach (var soilTest in soilTests)
            {
                // Strings are easy, they need to be non-blank.
                if (NutrientHasData(soilTest.pH))
                    dataDictionary.Add(soilTest.SoilTestFieldAreaID, "pH", soilTest.pH, soilTest.ImportDate, soilTest.SampleDepth);

                // Text values go straight to NutrientHasData, so "0", "0.00" or whitespace is
                // skipped, while "0.0000", "-0" or "n/a" is kept as data.
                if (NutrientHasData(soilTest.Mn))
                    dataDictionary.Add(soilTest.SoilTestFieldAreaID, "Mn", soilTest.Mn, soilTest.ImportDate, soilTest.SampleDepth);

                if (NutrientHasData(soilTest.NO3))
                    dataDictionary.Add(soilTest.SoilTestFieldAreaID, "NO3", soilTest.NO3, soilTest.ImportDate, soilTest.SampleDepth);

                if (NutrientHasData(soilTest.Cu))
                    dataDictionary.Add(soilTest.SoilTestFieldAreaID, "Cu", soilTest.Cu, soilTest.ImportDate, soilTest.SampleDepth);

                if (NutrientHasData(soilTest.K))
                    dataDictionary.Add(soilTest.SoilTestFieldAreaID, "K", soilTest.K, soilTest.ImportDate, soilTest.SampleDepth);

                if (NutrientHasData(soilTest.Cl))
                    dataDictionary.Add(soilTest.SoilTestFieldAreaID, "Cl", soilTest.Cl, soilTest.ImportDate, soilTest.SampleDepth);

                if (NutrientHasData(soilTest.P))
                    dataDictionary.Add(soilTest.SoilTestFieldAreaID, "P", soilTest.P, soilTest.ImportDate, soilTest.SampleDepth);

                // Salinity is reformatted with the "0.00" pattern before the test, so the summary
                // shows the formatted text rather than the raw field. If that text comes out as
                // one of the zero spellings NutrientHasData rejects, the entry is dropped.
                var salinity = NumericString.NumericStringFormat(soilTest.Salinity, "0.00");
                if (NutrientHasData(salinity))
                    dataDictionary.Add(soilTest.SoilTestFieldAreaID, "Salinity", salinity, soilTest.ImportDate, soilTest.SampleDepth);

                if (NutrientHasData(soilTest.B))
                    dataDictionary.Add(soilTest.SoilTestFieldAreaID, "B", soilTest.B, soilTest.ImportDate, soilTest.SampleDepth);

                if(NutrientHasData(soilTest.Zn))
                    dataDictionary.Add(soilTest.SoilTestFieldAreaID, "Zn", soilTest.Zn, soilTest.ImportDate, soilTest.SampleDepth);

                // Texture is free text, so in practice only blank text is dropped here, although a
                // texture written as "0" would also be left out.
                if(NutrientHasData(soilTest.Texture))
                    dataDictionary.Add(soilTest.SoilTestFieldAreaID, "Texture", soilTest.Texture, soilTest.ImportDate, soilTest.SampleDepth);

                if(NutrientHasData(soilTest.S))
                    dataDictionary.Add(soilTest.SoilTestFieldAreaID, "S", soilTest.S, soilTest.ImportDate, soilTest.SampleDepth);

                // Labels are free text chosen at each call and do not always match the property
                // name, as "OM %" for OMPercent shows. The label, not the property, is what the
                // summary stores.
                if(NutrientHasData(soilTest.OMPercent))
                    dataDictionary.Add(soilTest.SoilTestFieldAreaID, "OM %", soilTest.OMPercent, soilTest.ImportDate, soilTest.SampleDepth);

                // Decimals are all handled by NutrientHasData first converting nutrient to a string.

                var no3_0_12ppm = soilTest.NO3_0_12ppm.ToString();
                // From here each value goes through ToString first. If the property is a decimal,
                // ToString keeps its stored scale: 0m gives "0" and 0.000m gives "0.000", which
                // are both dropped, while 0.0000m gives "0.0000" and is kept.
                if (NutrientHasData(no3_0_12ppm))
                    dataDictionary.Add(soilTest.SoilTestFieldAreaID, "N03 0-12\" ppm", no3_0_12ppm, soilTest.ImportDate, soilTest.SampleDepth);

                var brayP1_ppm = soilTest.BrayP1_ppm.ToString();
                if (NutrientHasData(brayP1_ppm))
                    dataDictionary.Add(soilTest.SoilTestFieldAreaID, "Bray P1 ppm", brayP1_ppm, soilTest.ImportDate, soilTest.SampleDepth);

                var magnesium_ppm = soilTest.Magnesium_ppm.ToString();
                if (NutrientHasData(magnesium_ppm))
                    dataDictionary.Add(soilTest.SoilTestFieldAreaID, "Mg ppm", magnesium_ppm, soilTest.ImportDate, soilTest.SampleDepth);

                var calcium_ppm = soilTest.Calcium_ppm.ToString();
                if (NutrientHasData(calcium_ppm))
                    dataDictionary.Add(soilTest.SoilTestFieldAreaID, "Ca ppm", calcium_ppm, soilTest.ImportDate, soilTest.SampleDepth);

                var iron_ppm = soilTest.Iron_ppm.ToString();
                if (NutrientHasData(iron_ppm))
                    dataDictionary.Add(soilTest.SoilTestFieldAreaID, "Iron ppm", iron_ppm, soilTest.ImportDate, soilTest.SampleDepth);

                var aluminum_ppm = soilTest.Aluminum_ppm.ToString();
                if (NutrientHasData(aluminum_ppm))
                    dataDictionary.Add(soilTest.SoilTestFieldAreaID, "Al ppm", aluminum_ppm, soilTest.ImportDate, soilTest.SampleDepth);

                var na_ppm = soilTest.Na_ppm.ToString();
                if (NutrientHasData(na_ppm))
                    dataDictionary.Add(soilTest.SoilTestFieldAreaID, "Na ppm", na_ppm, soilTest.ImportDate, soilTest.SampleDepth);

                var p_SaturationPercent = soilTest.P_SaturationPercent.ToString();
                if (NutrientHasData(p_SaturationPercent))
                    dataDictionary.Add(soilTest.SoilTestFieldAreaID, "P Sat %", p_SaturationPercent, soilTest.ImportDate, soilTest.SampleDepth);

                var mg_Percent = soilTest.Mg_Percent.ToString();
                if (NutrientHasData(mg_Percent))
                    dataDictionary.Add(soilTest.SoilTestFieldAreaID, "Mg %", mg_Percent, soilTest.ImportDate, soilTest.SampleDepth);

                var ca_Percent = soilTest.Ca_Percent.ToString();
                if (NutrientHasData(ca_Percent))
                    dataDictionary.Add(soilTest.SoilTestFieldAreaID, "Ca %", ca_Percent, soilTest.ImportDate, soilTest.SampleDepth);

                var h_Percent = soilTest.H_Percent.ToString();
                if (NutrientHasData(h_Percent))
                    dataDictionary.Add(soilTest.SoilTestFieldAreaID, "H %", h_Percent, soilTest.ImportDate, soilTest.SampleDepth);

                var na_Percent = soilTest.Na_Percent.ToString();
                if (NutrientHasData(na_Percent))
                    dataDictionary.Add(soilTest.SoilTestFieldAreaID, "Na %", na_Percent, soilTest.ImportDate, soilTest.SampleDepth);

                var k_Percent = soilTest.K_Percent.ToString();
                if (NutrientHasData(k_Percent))
                    dataDictionary.Add(soilTest.SoilTestFieldAreaID, "K %", k_Percent, soilTest.ImportDate, soilTest.SampleDepth);

                // SampleDepth is also reported as its own entry, besides being the depth tag on
                // every entry, so it appears next to the nutrient values.
                var sampleDepth = soilTest.SampleDepth.ToString();
                if (NutrientHasData(sampleDepth))
                    dataDictionary.Add(soilTest.SoilTestFieldAreaID, "Sample Depth", sampleDepth, soilTest.ImportDate, soilTest.SampleDepth);

                // Identifiers such as LabNumber, ZoneID, LayerID and SampleID face the same zero
                // test as the measurements, so an identifier whose text is "0" is left out of the
                // summary.
                var labNumber = soilTest.LabNumber.ToString();
                if (NutrientHasData(labNumber))
                    dataDictionary.Add(soilTest.SoilTestFieldAreaID, "Lab Number", labNumber, soilTest.ImportDate, soilTest.SampleDepth);

                var pH_Buffer = soilTest.pH_Buffer.ToString();
                if (NutrientHasData(pH_Buffer))
                    dataDictionary.Add(soilTest.SoilTestFieldAreaID, "pH Buffer", pH_Buffer, soilTest.ImportDate, soilTest.SampleDepth);

                // CEC is formatted with "0.#", at most one decimal place, unlike Salinity's two.
                // The formatted result then faces the same zero test.
                var cec = NumericString.NumericStringFormat(soilTest.CEC, "0.#");
                if (NutrientHasData(cec))
                    dataDictionary.Add(soilTest.SoilTestFieldAreaID, "CEC", cec, soilTest.ImportDate, soilTest.SampleDepth);

                var kperMg = soilTest.KperMg.ToString();
                if (NutrientHasData(kperMg))
                    dataDictionary.Add(soilTest.SoilTestFieldAreaID, "KperMg", kperMg, soilTest.ImportDate, soilTest.SampleDepth);

                var nO3SubSoil = soilTest.NO3SubSoil.ToString();
                if (NutrientHasData(nO3SubSoil))
                    dataDictionary.Add(soilTest.SoilTestFieldAreaID, "NO3 Subsoil", nO3SubSoil, soilTest.ImportDate, soilTest.SampleDepth);

                var salinitySubSoil = soilTest.SalinitySubSoil.ToString();
                if (NutrientHasData(salinitySubSoil))
                    dataDictionary.Add(soilTest.SoilTestFieldAreaID, "Salinity Subsoil", salinitySubSoil, soilTest.ImportDate, soilTest.SampleDepth);

                var bicarb = soilTest.Bicarb.ToString();
                if (NutrientHasData(bicarb))
                    dataDictionary.Add(soilTest.SoilTestFieldAreaID, "Bicarb", bicarb, soilTest.ImportDate, soilTest.SampleDepth);

                var p_Olsen = soilTest.P_Olsen.ToString();
                if (NutrientHasData(p_Olsen))
                    dataDictionary.Add(soilTest.SoilTestFieldAreaID, "P_Olsen", p_Olsen, soilTest.ImportDate, soilTest.SampleDepth);

                var p_MK = soilTest.P_MK.ToString();
                if (NutrientHasData(p_MK))
                    dataDictionary.Add(soilTest.SoilTestFieldAreaID, "P_MK", p_MK, soilTest.ImportDate, soilTest.SampleDepth);

                var s_SubSoil_ppm = soilTest.S_SubSoil_ppm.ToString();
                if (NutrientHasData(s_SubSoil_ppm))
                    dataDictionary.Add(soilTest.SoilTestFieldAreaID, "S Subsoil ppm", s_SubSoil_ppm, soilTest.ImportDate, soilTest.SampleDepth);

                // This label and the 6-24 one carry a literal inch mark, written as an escaped
                // double quote inside the C# string.
                var nO3_0_6 = soilTest.NO3_0_6.ToString();
                if (NutrientHasData(nO3_0_6))
                    dataDictionary.Add(soilTest.SoilTestFieldAreaID, "NO3 0-6\"", nO3_0_6, soilTest.ImportDate, soilTest.SampleDepth);

                var nO3_6_24 = soilTest.NO3_6_24.ToString();
                if (NutrientHasData(nO3_6_24))
                    dataDictionary.Add(soilTest.SoilTestFieldAreaID, "NO3 6-24\"", nO3_6_24, soilTest.ImportDate, soilTest.SampleDepth);

                var total_N = soilTest.Total_N.ToString();
                if (NutrientHasData(total_N))
                    dataDictionary.Add(soilTest.SoilTestFieldAreaID, "Total N", total_N, soilTest.ImportDate, soilTest.SampleDepth);

                var vast = soilTest.VAST.ToString();
                if (NutrientHasData(vast))
                    dataDictionary.Add(soilTest.SoilTestFieldAreaID, "VAST", vast, soilTest.ImportDate, soilTest.SampleDepth);

                var slan = soilTest.VAST.ToString();
                if (NutrientHasData(slan))
                    dataDictionary.Add(soilTest.SoilTestFieldAreaID, "SLAN", slan, soilTest.ImportDate, soilTest.SampleDepth);

                var excessLime = soilTest.ExcessLime.ToString();
                if (NutrientHasData(excessLime))
                    dataDictionary.Add(soilTest.SoilTestFieldAreaID, "Excess Lime", excessLime, soilTest.ImportDate, soilTest.SampleDepth);

                var pH_SubSoil = soilTest.PH_SubSoil.ToString();
                if (NutrientHasData(pH_SubSoil))
                    dataDictionary.Add(soilTest.SoilTestFieldAreaID, "pH SubSoil", pH_SubSoil, soilTest.ImportDate, soilTest.SampleDepth);

                var solvita = soilTest.Solvita.ToString();
                if (NutrientHasData(solvita))
                    dataDictionary.Add(soilTest.SoilTestFieldAreaID, "Solvita", solvita, soilTest.ImportDate, soilTest.SampleDepth);

                var h2o_Nitrate = soilTest.H2O_Nitrate.ToString();
                if (NutrientHasData(h2o_Nitrate))
                    dataDictionary.Add(soilTest.SoilTestFieldAreaID, "H2O Nitrate", h2o_Nitrate, soilTest.ImportDate, soilTest.SampleDepth);

                var h2o_Ammoniacal = soilTest.H2O_Ammoniacal.ToString();
                if (NutrientHasData(h2o_Ammoniacal))
                    dataDictionary.Add(soilTest.SoilTestFieldAreaID, "H2O Ammoniacal", h2o_Ammoniacal, soilTest.ImportDate, soilTest.SampleDepth);

                var cN_Ratio = soilTest.CN_Ratio.ToString();
                if (NutrientHasData(cN_Ratio))
                    dataDictionary.Add(soilTest.SoilTestFieldAreaID, "CN Ratio", cN_Ratio, soilTest.ImportDate, soilTest.SampleDepth);

                var organic_N_WEON = soilTest.Organic_N_WEON.ToString();
                if (NutrientHasData(organic_N_WEON))
                    dataDictionary.Add(soilTest.SoilTestFieldAreaID, "Organic N WEON", organic_N_WEON, soilTest.ImportDate, soilTest.SampleDepth);

                var inorganic_N = soilTest.Inorganic_N.ToString();
                if (NutrientHasData(inorganic_N))
                    dataDictionary.Add(soilTest.SoilTestFieldAreaID, "InOrganic N", inorganic_N, soilTest.ImportDate, soilTest.SampleDepth);

                var macWEON = soilTest.MacWEON.ToString();
                if (NutrientHasData(macWEON))
                    dataDictionary.Add(soilTest.SoilTestFieldAreaID, "MAC WEON", macWEON, soilTest.ImportDate, soilTest.SampleDepth);

                var wEOC = soilTest.WEOC.ToString();
                if (NutrientHasData(wEOC))
                    dataDictionary.Add(soilTest.SoilTestFieldAreaID, "WEOC", wEOC, soilTest.ImportDate, soilTest.SampleDepth);

                var total_Est_N_Release = soilTest.Total_Est_N_Release.ToString();
                if (NutrientHasData(total_Est_N_Release))
                    dataDictionary.Add(soilTest.SoilTestFieldAreaID, "Total Est N Release", total_Est_N_Release, soilTest.ImportDate, soilTest.SampleDepth);

                var total_P_H3A = soilTest.Total_P_H3A.ToString();
                if (NutrientHasData(total_P_H3A))
                    dataDictionary.Add(soilTest.SoilTestFieldAreaID, "Total P H3A", total_P_H3A, soilTest.ImportDate, soilTest.SampleDepth);

                var inorganic_P_H3A = soilTest.Inorganic_P_H3A.ToString();
                if (NutrientHasData(inorganic_P_H3A))
                    dataDictionary.Add(soilTest.SoilTestFieldAreaID, "Inorganic P H3A", inorganic_P_H3A, soilTest.ImportDate, soilTest.SampleDepth);

                var available_P2O5 = soilTest.Available_P2O5.ToString();
                if (NutrientHasData(available_P2O5))
                    dataDictionary.Add(soilTest.SoilTestFieldAreaID, "Available P205", available_P2O5, soilTest.ImportDate, soilTest.SampleDepth);

                var k_H3A = soilTest.K_H3A.ToString();
                if (NutrientHasData(k_H3A))
                    dataDictionary.Add(soilTest.SoilTestFieldAreaID, "K H3A", k_H3A, soilTest.ImportDate, soilTest.SampleDepth);

                var ca_H3A = soilTest.Ca_H3A.ToString();
                if (NutrientHasData(ca_H3A))
                    dataDictionary.Add(soilTest.SoilTestFieldAreaID, "Ca H3A", ca_H3A, soilTest.ImportDate, soilTest.SampleDepth);

                var ca_Sat = soilTest.Ca_Sat.ToString();
                if (NutrientHasData(ca_Sat))
                    dataDictionary.Add(soilTest.SoilTestFieldAreaID, "Ca Sat", ca_Sat, soilTest.ImportDate, soilTest.SampleDepth);

                var fe_H3A = soilTest.Fe_H3A.ToString();
                if (NutrientHasData(fe_H3A))
                    dataDictionary.Add(soilTest.SoilTestFieldAreaID, "Fe H3A", fe_H3A, soilTest.ImportDate, soilTest.SampleDepth);

                var fe_and_Al_Factor = soilTest.Fe_and_Al_Factor.ToString();
                if (NutrientHasData(fe_and_Al_Factor))
                    dataDictionary.Add(soilTest.SoilTestFieldAreaID, "Fe and Al Factor", fe_and_Al_Factor, soilTest.ImportDate, soilTest.SampleDepth);

                // CropStage, ZoneID, LayerID, SampleID and TestPackage use the same
                // ToString-then-test path as the numeric values. Whatever text ToString produces
                // for them decides whether they are kept.
                var cropStage = soilTest.CropStage.ToString();
                if (NutrientHasData(cropStage))
                    dataDictionary.Add(soilTest.SoilTestFieldAreaID, "CropStage", cropStage, soilTest.ImportDate, soilTest.SampleDepth);

                var zoneID = soilTest.ZoneID.ToString();
                if (NutrientHasData(zoneID))
                    dataDictionary.Add(soilTest.SoilTestFieldAreaID, "ZoneID", zoneID, soilTest.ImportDate, soilTest.SampleDepth);

                var layerID = soilTest.LayerID.ToString();
                if (NutrientHasData(layerID))
                    dataDictionary.Add(soilTest.SoilTestFieldAreaID, "LayerID", layerID, soilTest.ImportDate, soilTest.SampleDepth);

                var sampleID = soilTest.SampleID.ToString();
                if (NutrientHasData(sampleID))
                    dataDictionary.Add(soilTest.SoilTestFieldAreaID, "SampleID", sampleID, soilTest.ImportDate, soilTest.SampleDepth);

                var testPackage = soilTest.TestPackage.ToString();
                if (NutrientHasData(testPackage))
                    dataDictionary.Add(soilTest.SoilTestFieldAreaID, "Test Package", testPackage, soilTest.ImportDate, soilTest.SampleDepth);

                var acid_Sat = soilTest.Acid_Sat.ToString();
                if (NutrientHasData(acid_Sat))
                    dataDictionary.Add(soilTest.SoilTestFieldAreaID, "Acid Sat", acid_Sat, soilTest.ImportDate, soilTest.SampleDepth);

                var ca_Colon_Mg = soilTest.Ca_Colon_Mg.ToString();
                if (NutrientHasData(ca_Colon_Mg))
                    dataDictionary.Add(soilTest.SoilTestFieldAreaID, "Ca:Mg", ca_Colon_Mg, soilTest.ImportDate, soilTest.SampleDepth);

                // Ratio values such as Ca:Mg and (Ca+Mg)/K are stored under these exact label
                // strings, punctuation included.
                var ca_Plus_Mg_Over_K = soilTest.Ca_Plus_Mg_Over_K.ToString();
                if (NutrientHasData(ca_Plus_Mg_Over_K))
                    dataDictionary.Add(soilTest.SoilTestFieldAreaID, "(Ca+Mg)/K AmAc", ca_Plus_Mg_Over_K, soilTest.ImportDate, soilTest.SampleDepth);

                var cl_ppm = soilTest.Cl_ppm.ToString();
                if (NutrientHasData(cl_ppm))
                    dataDictionary.Add(soilTest.SoilTestFieldAreaID, "Cl ppm", cl_ppm, soilTest.ImportDate, soilTest.SampleDepth);

                var clay_Percent = soilTest.Clay_Percent.ToString();
                if (NutrientHasData(clay_Percent))
                    dataDictionary.Add(soilTest.SoilTestFieldAreaID, "Clay %", clay_Percent, soilTest.ImportDate, soilTest.SampleDepth);

                var density = soilTest.Density.ToString();
                if (NutrientHasData(density))
                    dataDictionary.Add(soilTest.SoilTestFieldAreaID, "Density", density, soilTest.ImportDate, soilTest.SampleDepth);

                var exch_Acid_KCl = soilTest.Exch_Acid_KCl.ToString();
                if (NutrientHasData(exch_Acid_KCl))
                    dataDictionary.Add(soilTest.SoilTestFieldAreaID, "Exch Acid KCl", exch_Acid_KCl, soilTest.ImportDate, soilTest.SampleDepth);

                var mg_Colon_K = soilTest.Mg_Colon_K.ToString();
                if (NutrientHasData(mg_Colon_K))
                    dataDictionary.Add(soilTest.SoilTestFieldAreaID, "Mg:K", mg_Colon_K, soilTest.ImportDate, soilTest.SampleDepth);

                var mo_ppm = soilTest.Mo_ppm.ToString();
                if (NutrientHasData(mo_ppm))
                    dataDictionary.Add(soilTest.SoilTestFieldAreaID, "Mo ppm", mo_ppm, soilTest.ImportDate, soilTest.SampleDepth);

                var na_Colon_K = soilTest.Na_Colon_K.ToString();
                if (NutrientHasData(na_Colon_K))
                    dataDictionary.Add(soilTest.SoilTestFieldAreaID, "Na:K", na_Colon_K, soilTest.ImportDate, soilTest.SampleDepth);

                var s_ppm = soilTest.S_ppm.ToString();
                if (NutrientHasData(s_ppm))
                    dataDictionary.Add(soilTest.SoilTestFieldAreaID, "S ppm", s_ppm, soilTest.ImportDate, soilTest.SampleDepth);

                var s_SubSoil_lb = soilTest.S_SubSoil_lb.ToString();
                if (NutrientHasData(s_SubSoil_lb))
                    dataDictionary.Add(soilTest.SoilTestFieldAreaID, "S SubSoil lb", s_SubSoil_lb, soilTest.ImportDate, soilTest.SampleDepth);

                var s_Value = soilTest.S_Value.ToString();
                if (NutrientHasData(s_Value))
                    dataDictionary.Add(soilTest.SoilTestFieldAreaID, "S Value", s_Value, soilTest.ImportDate, soilTest.SampleDepth);

                var test_Units = soilTest.Test_Units.ToString();
                if (NutrientHasData(test_Units))
                    dataDictionary.Add(soilTest.SoilTestFieldAreaID, "Test Units", test_Units, soilTest.ImportDate, soilTest.SampleDepth);

                // These were not being imported
                var sand_Percent = soilTest.Sand_Percent.ToString();
                // Sand, silt and gravel percentages follow the same ToString-then-zero-test path
                // as the values above.
                if (NutrientHasData(sand_Percent))
                    dataDictionary.Add(soilTest.SoilTestFieldAreaID, "Sand %", sand_Percent, soilTest.ImportDate, soilTest.SampleDepth);

                var silt_Percent = soilTest.Silt_Percent.ToString();
                if (NutrientHasData(silt_Percent))
                    dataDictionary.Add(soilTest.SoilTestFieldAreaID, "Silt %", silt_Percent, soilTest.ImportDate, soilTest.SampleDepth);

                var gravel_Percent = soilTest.Gravel_Percent.ToString();
                if (NutrientHasData(gravel_Percent))
                    dataDictionary.Add(soilTest.SoilTestFieldAreaID, "Gravel %", gravel_Percent, soilTest.ImportDate, soilTest.SampleDepth);

                // These are Decimals and so we need to test for non zero values (do not use NutriendHasData(decimal) there are rounding errors in the precision only hasd to 4 or 5 decimal places

                dataDictionary.AddIfIsPositiveDecimal(soilTest.SoilTestFieldAreaID, "P Percent Rate", soilTest.P_Percent_Rate, soilTest.ImportDate, soilTest.SampleDepth);
                // For these values the keep-or-skip decision belongs to AddIfIsPositiveDecimal in
                // the summary class, not to NutrientHasData, so the zero-spelling list does not
                // apply to them.
                dataDictionary.AddIfIsPositiveDecimal(soilTest.SoilTestFieldAreaID, "Al Percent", soilTest.Al_Percent, soilTest.ImportDate, soilTest.SampleDepth);
                dataDictionary.AddIfIsPositiveDecimal(soilTest.SoilTestFieldAreaID, "Al Percent Rate", soilTest.Al_Percent_Rate, soilTest.ImportDate, soilTest.SampleDepth);
                dataDictionary.AddIfIsPositiveDecimal(soilTest.SoilTestFieldAreaID, "Gfi", soilTest.Gfi, soilTest.ImportDate, soilTest.SampleDepth);
                dataDictionary.AddIfIsPositiveDecimal(soilTest.SoilTestFieldAreaID, "P Kelowna", soilTest.P_Kelowna, soilTest.ImportDate, soilTest.SampleDepth);
                dataDictionary.AddIfIsPositiveDecimal(soilTest.SoilTestFieldAreaID, "P Mehlich_3", soilTest.P_Mehlich_3, soilTest.ImportDate, soilTest.SampleDepth);
                dataDictionary.AddIfIsPositiveDecimal(soilTest.SoilTestFieldAreaID, "Co", soilTest.Co, soilTest.ImportDate, soilTest.SampleDepth);
                dataDictionary.AddIfIsPositiveDecimal(soilTest.SoilTestFieldAreaID, "Cr", soilTest.Cr, soilTest.ImportDate, soilTest.SampleDepth);
                dataDictionary.AddIfIsPositiveDecimal(soilTest.SoilTestFieldAreaID, "Ni", soilTest.Ni, soilTest.ImportDate, soilTest.SampleDepth);
                dataDictionary.AddIfIsPositiveDecimal(soilTest.SoilTestFieldAreaID, "Pb", soilTest.Pb, soilTest.ImportDate, soilTest.SampleDepth);
                dataDictionary.AddIfIsPositiveDecimal(soilTest.SoilTestFieldAreaID, "WETK", soilTest.WETK, soilTest.ImportDate, soilTest.SampleDepth);
                dataDictionary.AddIfIsPositiveDecimal(soilTest.SoilTestFieldAreaID, "Bray P2 ppm", soilTest.BrayP2_ppm, soilTest.ImportDate, soilTest.SampleDepth);
                dataDictionary.AddIfIsPositiveDecimal(soilTest.SoilTestFieldAreaID, "Silicon Supplementary", soilTest.Silicon_Supplementary, soilTest.ImportDate, soilTest.SampleDepth);
                dataDictionary.AddIfIsPositiveDecimal(soilTest.SoilTestFieldAreaID, "Clay MIR", soilTest.Clay_MIR, soilTest.ImportDate, soilTest.SampleDepth);
                dataDictionary.AddIfIsPositiveDecimal(soilTest.SoilTestFieldAreaID, "OM MIR", soilTest.OM_MIR, soilTest.ImportDate, soilTest.SampleDepth);
                dataDictionary.AddIfIsPositiveDecimal(soilTest.SoilTestFieldAreaID, "N Category", soilTest.N_Category, soilTest.ImportDate, soilTest.SampleDepth);
                dataDictionary.AddIfIsPositiveDecimal(soilTest.SoilTestFieldAreaID, "N Volatilization", soilTest.N_Volatilization, soilTest.ImportDate, soilTest.SampleDepth);
                dataDictionary.AddIfIsPositiveDecimal(soilTest.SoilTestFieldAreaID, "Reserve K", soilTest.Reserve_K, soilTest.ImportDate, soilTest.SampleDepth);
                dataDictionary.AddIfIsPositiveDecimal(soilTest.SoilTestFieldAreaID, "Yield Target", soilTest.Yield_Target, soilTest.ImportDate, soilTest.SampleDepth);

                // Crop and the other AddString calls hand the text to AddString, which decides on
                // its own whether the value is kept. NutrientHasData is not applied, so a Crop of
                // "0" is not filtered here.
                dataDictionary.AddString(soilTest.SoilTestFieldAreaID, "Crop", soilTest.Crop, soilTest.ImportDate, soilTest.SampleDepth);

                dataDictionary.AddIfIsPositiveDecimal(soilTest.SoilTestFieldAreaID, "Recommended N", soilTest.Recommended_N, soilTest.ImportDate, soilTest.SampleDepth);
                dataDictionary.AddIfIsPositiveDecimal(soilTest.SoilTestFieldAreaID, "Recommended P", soilTest.Recommended_P, soilTest.ImportDate, soilTest.SampleDepth);
                dataDictionary.AddIfIsPositiveDecimal(soilTest.SoilTestFieldAreaID, "Recommended K", soilTest.Recommended_K, soilTest.ImportDate, soilTest.SampleDepth);
                dataDictionary.AddIfIsPositiveDecimal(soilTest.SoilTestFieldAreaID, "Recommended Lime", soilTest.Recommended_Lime, soilTest.ImportDate, soilTest.SampleDepth);
                dataDictionary.AddString(soilTest.SoilTestFieldAreaID, "Recommended Lime Type", soilTest.Recommended_Lime_Type, soilTest.ImportDate, soilTest.SampleDepth);
                dataDictionary.AddString(soilTest.SoilTestFieldAreaID, "Recommended Zinc", soilTest.Recommended_Zn, soilTest.ImportDate, soilTest.SampleDepth);
                dataDictionary.AddString(soilTest.SoilTestFieldAreaID, "Recommended Sulphur", soilTest.Recommended_S, soilTest.ImportDate, soilTest.SampleDepth);

                // Sampling_Date is kept as text and is separate from ImportDate, which tags every
                // entry.
                dataDictionary.AddString(soilTest.SoilTestFieldAreaID, "Sampling Date", soilTest.Sampling_Date, soilTest.ImportDate, soilTest.SampleDepth);

                dataDictionary.AddIfIsPositiveDecimal(soilTest.SoilTestFieldAreaID, "PH CaCl2", soilTest.PH_CaCl2, soilTest.ImportDate, soilTest.SampleDepth);
                dataDictionary.AddIfIsPositiveDecimal(soilTest.SoilTestFieldAreaID, "Organic_Carbon", soilTest.Organic_Carbon, soilTest.ImportDate, soilTest.SampleDepth);
                dataDictionary.AddString(soilTest.SoilTestFieldAreaID, "Texture 2", soilTest.Texture2, soilTest.ImportDate, soilTest.SampleDepth);
                dataDictionary.AddIfIsPositiveDecimal(soilTest.SoilTestFieldAreaID, "NH4", soilTest.NH4, soilTest.ImportDate, soilTest.SampleDepth);
                dataDictionary.AddIfIsPositiveDecimal(soilTest.SoilTestFieldAreaID, "P Colwell", soilTest.P_Colwell, soilTest.ImportDate, soilTest.SampleDepth);
                dataDictionary.AddIfIsPositiveDecimal(soilTest.SoilTestFieldAreaID, "PBI + P Colwell", soilTest.PBI_PCol, soilTest.ImportDate, soilTest.SampleDepth);
                dataDictionary.AddIfIsPositiveDecimal(soilTest.SoilTestFieldAreaID, "Ca (cmol)", soilTest.Ca_cmol, soilTest.ImportDate, soilTest.SampleDepth);
                dataDictionary.AddIfIsPositiveDecimal(soilTest.SoilTestFieldAreaID, "Mg (cmol)", soilTest.Mg_cmol, soilTest.ImportDate, soilTest.SampleDepth);
                dataDictionary.AddIfIsPositiveDecimal(soilTest.SoilTestFieldAreaID, "K (cmol)", soilTest.K_cmol, soilTest.ImportDate, soilTest.SampleDepth);
                dataDictionary.AddIfIsPositiveDecimal(soilTest.SoilTestFieldAreaID, "Na (cmol)", soilTest.Na_cmol, soilTest.ImportDate, soilTest.SampleDepth);
                dataDictionary.AddIfIsPositiveDecimal(soilTest.SoilTestFieldAreaID, "GTRI", soilTest.GTRI, soilTest.ImportDate, soilTest.SampleDepth);
                dataDictionary.AddIfIsPositiveDecimal(soilTest.SoilTestFieldAreaID, "ECR", soilTest.ECR, soilTest.ImportDate, soilTest.SampleDepth);
                dataDictionary.AddIfIsPositiveDecimal(soilTest.SoilTestFieldAreaID, "Exchangeable Acidity", soilTest.Exchangeable_Acidity, soilTest.ImportDate, soilTest.SampleDepth);
                dataDictionary.AddIfIsPositiveDecimal(soilTest.SoilTestFieldAreaID, "Exchangeable Al", soilTest.Exchangeable_Al, soilTest.ImportDate, soilTest.SampleDepth);
                dataDictionary.AddIfIsPositiveDecimal(soilTest.SoilTestFieldAreaID, "Exchangeable H", soilTest.Exchangeable_H, soilTest.ImportDate, soilTest.SampleDepth);
                dataDictionary.AddIfIsPositiveDecimal(soilTest.SoilTestFieldAreaID, "ECE", soilTest.ECE, soilTest.ImportDate, soilTest.SampleDepth);
                dataDictionary.AddIfIsPositiveDecimal(soilTest.SoilTestFieldAreaID, "TDS", soilTest.TDS, soilTest.ImportDate, soilTest.SampleDepth);


            }
            // Entries from all tests are in one summary, added in list order. Nothing here sorts
            // or merges, so two tests with the same field area and depth both add their values,
            // and the summary's Add methods decide what that means.
            return dataDictionary;
        }
        /// <summary>
        /// Checks the nutrient value against what is consider to be empty data.
        /// </summary>
        /// <returns><c>true</c>, if has data, <c>false</c> otherwise.</returns>
        /// <param name="nutrientValue">Nutrient value.</param>
        static bool NutrientHasData(string nutrientValue)
        {
            // Callers must pass non-null text, because Trim on null throws a
            // NullReferenceException. Trimming lets " 0.0 " match the zero spellings below.
            nutrientValue = nutrientValue.Trim();
            // 0, 0.0, 0.00, 0.000
            // Other four to five decimal point values could be accepted (in theory), but are currently only a result of rounding errors in the database.
            if (nutrientValue == string.Empty || nutrientValue == "0" || nutrientValue == "0.0" || nutrientValue == "0.00" || nutrientValue == "0.000")
                return false;

            // Anything else counts as data, including "0.0000", "-0", "00", "0." and non-numeric
            // text such as "n/a". Only an empty string and the four listed zero spellings are
            // rejected.
            return true;
        }

        /// <summary>
        /// Rewrites one imported test's SampleDepth text in place and may create and save a
        /// sub-soil record from its blended values. lastFieldAreaId and lastSampleDepth describe
        /// the previously processed test, so a bare number can carry on from that test's range.
        /// That only works if the caller passes the previous test's values. The soilTest itself is
        /// changed here but not saved.
        /// </summary>
        public static void ProcessImportedSoilTest(ICRDataContext dataContext, ISoilTest soilTest, ICompany company,
                                                   Guid farmID, Guid lastFieldAreaId, string lastSampleDepth)
        {
            // Defaults come from the farm, then the company, then fallbacks. The tuple is a value
            // type copy, so the unit overrides below do not change any stored farm or company
            // settings.
            var defaultDepths = GetDefaultSoilTestSampleDepths(dataContext, company, farmID);

            // ImportType is lowercased with the invariant culture and matched by prefix, so any
            // import type starting with either name takes this path. A null ImportType throws
            // here.
            if (soilTest.ImportType.ToLowerInvariant().StartsWith("sasri") || soilTest.ImportType.ToLowerInvariant().StartsWith("agricore"))
            {
                // For these import types, an unset unit becomes centimetres and an exact "in" unit
                // is converted. Any other stored unit is left as it is.
                if (string.IsNullOrWhiteSpace(defaultDepths.depth2Unit))
                    // No unit set, default to centimetres
                    defaultDepths.depth2Unit = UnitCentimetre;
                else if (defaultDepths.depth2Unit == UnitInch)
                {
                    // Sasri only offers cm
                    defaultDepths.depth2Unit = UnitCentimetre;

                    // Both default depths are converted and rounded to whole centimetres. With the
                    // standard 2.54 factor, 6 in becomes 15.24 and rounds to 15, and 24 in becomes
                    // 60.96 and rounds to 61. Math.Round rounds halves to even by default, so 12.5
                    // would give 12.
                    defaultDepths.depth0 = (long)Math.Round(UnitConversion.ConvertUnits(defaultDepths.depth0, UnitInch, UnitCentimetre));
                    defaultDepths.depth1 = (long)Math.Round(UnitConversion.ConvertUnits(defaultDepths.depth1, UnitInch, UnitCentimetre));
                }
            }

            // surface sample depths having a starting depth of zero

            bool isSurfaceSampleDepth = true;

            // Collects warnings from every GetFormattedSoilTestSampleDepth call in this method
            // through ref parameters; they are logged once at the end.
            var sampleDepthTypeWarning = string.Empty;

            // A depth the helper parses as a range with a start above zero is treated as a
            // sub-soil sample. A parsed range that starts at zero, or text the helper cannot
            // parse, moves on to the next checks.
            if (SoilTestHelper.TryParseSoilTestSampleDepth(soilTest.SampleDepth, defaultDepths.depth2Unit, out long depth0, out long depth1, out string unit) && depth0 > 0)
            {
                // Marks the test as sub-soil, so no extra sub-soil record is split from it later.
                isSurfaceSampleDepth = false;

                // It is a specific range

                SoilTestHelper.GetFormattedSoilTestSampleDepth(soilTest.SampleDepth, depth0, depth1, unit, "Sub-soil", out string formattedDepthDescription, ref sampleDepthTypeWarning);

                // The raw depth text is replaced by the helper's description, formatted with the
                // Sub-soil label.
                soilTest.SampleDepth = formattedDepthDescription;
            }
            else if (double.TryParse(soilTest.SampleDepth, out double customStart) && soilTest.SoilTestFieldAreaID == lastFieldAreaId)
            {
                //  If the import is just a plain old number then the end of the last sample depth
                //  of the same field area (or zero) is the start of the range

                if (SoilTestHelper.TryParseSoilTestSampleDepth(lastSampleDepth, defaultDepths.depth2Unit, out _, out long lastEndDepth, out _))
                {
                    // A bare number carries on from the previous range of the same field area. If
                    // the last depth ends at 6 and this test says 12, the new range runs from 6 to
                    // 12 in the default unit, with customStart used as the end. A bare number for
                    // a different field area skips this branch and goes to Standard.
                    soilTest.SampleDepth = SoilTestHelper.CreateFormattedSampleDepth(lastEndDepth, (long)Math.Round(customStart), defaultDepths.depth2Unit);
                }
                else
                {
                    // When the previous depth cannot be parsed, the range starts at zero, so a
                    // test reading "12" gets a range of 0 to 12.
                    soilTest.SampleDepth = SoilTestHelper.CreateFormattedSampleDepth(0, (long)Math.Round(customStart), defaultDepths.depth2Unit);
                }
            }
            else
            {
                // Standard

                SoilTestHelper.GetFormattedSoilTestSampleDepth(soilTest.SampleDepth, 0, defaultDepths.depth0,
                                                               defaultDepths.depth2Unit, "Standard", out string standardDepthDescription, ref sampleDepthTypeWarning);

                // Standard path: the helper gets 0 and the default depth0 with the default unit.
                // For example, farm defaults of 15 and 60 cm pass 0 and 15 with cm. It also
                // receives the raw text and may add a warning.
                soilTest.SampleDepth = standardDepthDescription;
            }

            // Both the Standard path and the bare-number path leave this flag true, since only the
            // sub-soil branch clears it, so either of them may produce a sub-soil record.
            if (isSurfaceSampleDepth)
            {
                // Blended record might have a sub-soil depths sample
                var blended = CreateSubSoilTestFromBlendedSoilTest(dataContext, soilTest);
                // A null result means the test has no positive sub-soil values, so nothing more is
                // created.
                if (blended != null)
                {
                    string blendedDepthDescription;

                    // The surface depth just written is parsed again, and its end depth becomes
                    // the start of the sub-soil range. For a surface range of 0 to 6 in and a
                    // depth1 of 24, the sub-soil range runs from 6 to 24 in the parsed unit.
                    var blendedParse = SoilTestHelper.TryParseSoilTestSampleDepth(soilTest.SampleDepth,
                                                                                  defaultDepths.depth2Unit,
                                                                                  out _, out long blendedStartDepth, out string blendedUnit);

                    if (blendedParse)
                    {
                        SoilTestHelper.GetFormattedSoilTestSampleDepth(
                            blended.SampleDepth, blendedStartDepth, defaultDepths.depth1, blendedUnit,
                            "Sub-soil", out blendedDepthDescription, ref sampleDepthTypeWarning);
                    }
                    else
                    {
                        // If the written surface text cannot be parsed, the sub-soil range falls
                        // back to depth0 through depth1 in the default unit, for example 15 to 60
                        // cm.
                        SoilTestHelper.GetFormattedSoilTestSampleDepth(
                            blended.SampleDepth, defaultDepths.depth0, defaultDepths.depth1, defaultDepths.depth2Unit,
                            "Sub-soil", out blendedDepthDescription, ref sampleDepthTypeWarning);
                    }

                    blended.SampleDepth = blendedDepthDescription;
                    // Only the new sub-soil record is saved in this method. It points back to the
                    // surface test through SoilTestImportID, which was set from
                    // soilTest.SoilTestID when the record was built.
                    blended.Save();
                }
            }

            // Warnings are written only when a company is given; with a null company they are
            // dropped. The company name is joined directly to the warning text, with no separator
            // added here.
            if (!string.IsNullOrWhiteSpace(sampleDepthTypeWarning) && company != null)
                logger.Error(company.CompanyName + sampleDepthTypeWarning);
        }

        /// <summary>
        /// Works out the surface end depth (depth0), the sub-soil end depth (depth1) and the unit,
        /// and the first rule that matches wins. The order is farm settings, then company settings,
        /// then the two fixed company IDs, then the farm's country, and otherwise 6 and 24 inches.
        /// </summary>
        public static (long depth0, long depth1, string depth2Unit) GetDefaultSoilTestSampleDepths(
            ICRDataContext dataContext, ICompany company, Guid farmID)
        {
            // Two companies use 8-24 inch default sample depths for all farms.
            bool isKansasTrial = company != null && company.CompanyID.ToString() == "48e00a9a-1dd5-4059-bfd7-07b1dd54a03e";
            // Guid.ToString() gives lowercase hyphenated text, which is the form these literals
            // are compared against. The two flags are only checked after the farm and company
            // settings have had their turn.
            bool isKSUSoilSamples = company != null && company.CompanyID.ToString() == "b18b24fc-a993-4d39-8430-26cc861a9530";

            // Farm members are read without a null check, so the code relies on GetByID returning
            // an object. ExistsInDatabase decides whether that farm's settings count.
            var farm = dataContext.GetFarmRepository().GetByID(farmID);

            // Built-in fallback, used when no later branch applies, including when the farm is not
            // in the database and the company has no depth settings.
            long depth0 = 6;
            long depth1 = 24;
            string depth2Unit = UnitInch;

            // Check if farm has default sample depths (and that there is a unit specified)

            if (farm.ExistsInDatabase && !string.IsNullOrWhiteSpace(farm.SoilTestSampleUnit) && farm.SoilTestSampleDepth0 > 0)
            {
                // Farm settings win only when the farm exists, has a non-blank unit and has a
                // positive depth0. depth1 is taken as stored, with no check against depth0.
                depth0 = farm.SoilTestSampleDepth0;
                depth1 = farm.SoilTestSampleDepth1;
                depth2Unit = farm.SoilTestSampleUnit;
            }
            else
            if (company != null && !string.IsNullOrWhiteSpace(company.SoilTestSampleUnit) && company.SoilTestSampleDepth0 > 0)
            {
                // Company settings use the same rule: a non-blank unit and a positive depth0. A
                // company with only depth1 set, or only a unit, is passed over.
                depth0 = company.SoilTestSampleDepth0;
                depth1 = company.SoilTestSampleDepth1;
                depth2Unit = company.SoilTestSampleUnit;
            }
            else if (isKansasTrial | isKSUSoilSamples)
            {
                // 8 to 24 inches for the two fixed company IDs. The single | gives the same result
                // as || here, because both sides are booleans that were already computed.
                depth0 = 8;
                depth1 = 24;
                depth2Unit = UnitInch;
            }
            else if (farm.ExistsInDatabase)
            {
                // Country is matched with exact, case-sensitive equality, so any other spelling of
                // these two names takes the metric branch.
                if (farm.Country == "Canada" || farm.Country == "USA")
                {
                    depth0 = 6;
                    depth1 = 24;
                    depth2Unit = UnitInch;
                }
                else
                {
                    // Any other country on an existing farm gets 15 and 60 centimetres.
                    depth0 = 15;
                    depth1 = 60;
                    depth2Unit = UnitCentimetre;
                }
            }

            // Named tuple elements let callers read depth0, depth1 and depth2Unit by name and
            // assign to them on their own copy.
            return (depth0, depth1, depth2Unit);
        }

        /// <summary>
        /// Builds, but does not save, a new test that holds the sub-soil values of a blended
        /// surface test. It returns null when ConvertNumbers.IsPositiveDecimal finds none of the
        /// six sub-soil fields positive. ProcessImportedSoilTest then sets the new record's
        /// SampleDepth and saves it.
        /// </summary>
        public static ISoilTest CreateSubSoilTestFromBlendedSoilTest(ICRDataContext dataContext, ISoilTest soilTest)
        {
            ISoilTest subSoilTest = null;
            // Blended record might have a sub-soil depths sample
            if (ConvertNumbers.IsPositiveDecimal(soilTest.NO3SubSoil) || ConvertNumbers.IsPositiveDecimal(soilTest.NO3_6_24)
             || ConvertNumbers.IsPositiveDecimal(soilTest.PH_SubSoil) || ConvertNumbers.IsPositiveDecimal(soilTest.SalinitySubSoil)
             || ConvertNumbers.IsPositiveDecimal(soilTest.S_SubSoil_lb) || ConvertNumbers.IsPositiveDecimal(soilTest.S_SubSoil_ppm))
            {
                // A fresh record from the repository. Only the fields set below are copied, so
                // surface measurements such as P, K and OM keep whatever value CreateNew gave
                // them.
                subSoilTest = dataContext.GetSoilTestRepository().CreateNew();

                // Location, field, import and report metadata are copied so the sub-soil record
                // matches its surface test on those fields.
                subSoilTest.GPSLocationID = soilTest.GPSLocationID;
                subSoilTest.FieldID = soilTest.FieldID;
                subSoilTest.ImportDate = soilTest.ImportDate;
                subSoilTest.ImportDescription = soilTest.ImportDescription;
                subSoilTest.ImportedByFarmContactID = soilTest.ImportedByFarmContactID;
                subSoilTest.ImportFileName = soilTest.ImportFileName;
                // The suffix makes the identifier differ from the surface record's; for example,
                // "A12" becomes "A12 (sub-soil)".
                if (!string.IsNullOrEmpty(soilTest.ImportIdentifier)) // if null or blank make no change, thus allowing default on save to work.
                    subSoilTest.ImportIdentifier = soilTest.ImportIdentifier + " (sub-soil)";
                subSoilTest.ImportPath = soilTest.ImportPath;
                subSoilTest.ImportType = soilTest.ImportType;
                subSoilTest.LabNumber = soilTest.LabNumber;
                subSoilTest.LayerID = soilTest.LayerID;
                subSoilTest.PercentOfField = soilTest.PercentOfField;
                subSoilTest.ReportDate = soilTest.ReportDate;
                subSoilTest.ReportNumber = soilTest.ReportNumber;
                // Left empty here; ProcessImportedSoilTest works out the sub-soil range from the
                // surface depth before saving.
                subSoilTest.SampleDepth = string.Empty; //  fill this in later
                subSoilTest.SampleID = soilTest.SampleID;
                subSoilTest.SoilTestFieldAreaID = soilTest.SoilTestFieldAreaID;
                subSoilTest.SoilTestSampleNameID = soilTest.SoilTestSampleNameID;
                subSoilTest.SoilTestSampleNameRaw = soilTest.SoilTestSampleNameRaw;
                subSoilTest.TestPackage = soilTest.TestPackage;
                subSoilTest.Test_Units = soilTest.Test_Units;
                subSoilTest.VariableRatePrescriptionID = soilTest.VariableRatePrescriptionID;
                subSoilTest.ZoneID = soilTest.ZoneID;
                subSoilTest.UseForNYear = soilTest.UseForNYear;
                // Links the new record back to the surface test it was split from.
                subSoilTest.SoilTestImportID = soilTest.SoilTestID;

                // put subsoil data in the non suffixed fields
                subSoilTest.NO3 = soilTest.NO3SubSoil;
                // NO3_6_24 goes into NO3_0_6 and NO3SubSoil goes into NO3, so a summary of the
                // sub-soil record shows them under the surface labels, tagged with the sub-soil
                // depth.
                subSoilTest.NO3_0_6 = soilTest.NO3_6_24;
                subSoilTest.pH = soilTest.PH_SubSoil;
                subSoilTest.Salinity = soilTest.SalinitySubSoil;
                subSoilTest.S = soilTest.S_SubSoil_lb;
                subSoilTest.S_ppm = soilTest.S_SubSoil_ppm;
            }

            // Null when no sub-soil value was positive; callers must check for null before using
            // the result.
            return subSoilTest;
        }

    }
}
