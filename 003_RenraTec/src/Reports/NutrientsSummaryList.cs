/*
 * Merges the readings of one or more ISoilTest results into one flat set of string fields for a
 * report. The first usable value seen for each field is kept, and later tests only fill fields
 * that are still blank. Tests are fed in one at a time through UpdateNutrientSummary or
 * UpdateNutrientSummary_SubSoilCompatibility. Each call first fills the consolidated fields (a
 * value with its unit, a chosen P method, total N in pounds) and then the plain per-field copies.
 * Because nothing is overwritten, the order in which tests are passed in decides which values win.
 */
using System;
using RenraTec.Models;
using RenraTec.Helper;

namespace RenraTec.Reports
{
    /// <summary>
    /// Each string field starts as an empty string. Every update method treats null, empty or
    /// whitespace as "not yet filled", so once a value field holds text, later tests leave it
    /// alone.
    /// </summary>
    public class NutrientsSummaryList
    {

    /// <summary>
    /// The sum of the pounds from the top-soil and sub-soil nitrate readings, set by
    /// UpdateConsolidatedTotalNInPounds from the first test whose total passes the numeric check.
    /// </summary>
    public string N_Total_Consolidated_lb = "";
    /// <summary>
    /// Holds the first usable NO3 value, taken from the pounds reading when one is present and
    /// otherwise from the ppm reading. The paired Unit field is empty in the pounds case and "ppm"
    /// otherwise. The S, Cl and subsoil pairs below follow the same rule.
    /// </summary>
    public string NO3_Consolidated = "";
    public string NO3_ConsolidatedUnit = "";
    public string NO3Subsoil_Consolidated = "";
    public string NO3Subsoil_ConsolidatedUnit = "";
    public string S_Consolidated = "";
    public string S_ConsolidatedUnit = "";
    public string SSubsoil_Consolidated = "";
    public string SSubsoil_ConsolidatedUnit = "";
    public string Cl_Consolidated = "";
    public string Cl_ConsolidatedUnit = "";
    public string Texture = "";
    public string OMPercent = "";
    public string pH = "";
    public string P = "";
    public string P_Olsen = "";
    public string P_Bray = "";
    public string P_Consolidated = "";
    /// <summary>
    /// The label of the method that GetConsolidatedP picked for P_Consolidated. It is empty when
    /// the plain P field was used or when nothing was found.
    /// </summary>
    public string P_ConsolidatedSource = "";
    public string P_Sat = "";
    public string K = "";
    public string K_Percent = "";
    public string S = "";
    public string Cl = "";
    public string Zn = "";
    public string Cu = "";
    public string B = "";
    public string Fe = "";
    public string Al = "";
    public string Na = "";
    public string Salinity = "";
    public string SalinitySubSoil = "";
    public string NO3 = "";
    public string NO3Subsoil = "";
    public string Magnesium_ppm = "";
    public string Mg_Percent = "";
    public string Mn = "";
    public string Calcium_ppm = "";
    public string CEC = "";
    public string Ca_Percent = "";
    public string Na_Percent = "";
    public string H_Percent = "";
    public string NO3_0_6 = "";
    public string NO3_6_24 = "";
    public string Total_N = "";
    public string VAST = "";
    public string SLAN = "";
    public string ExcessLime = "";
    public string PH_SubSoil = "";
    public string PH_Buffer = "";
    public string Solvita = "";
    public string H2O_Nitrate = "";
    public string H2O_Ammoniacal = "";
    public string CN_Ratio = "";
    public string Organic_N_WEON = "";
    public string Inorganic_N = "";
    public string MacWEON = "";
    public string WEOC = "";
    public string Total_Est_N_Release = "";
    public string Total_P_H3A = "";
    public string Inorganic_P_H3A = "";
    public string Organic_P_H3A = "";
    public string Available_P2O5 = "";
    public string K_H3A = "";
    public string Ca_H3A = "";
    public string Ca_Sat = "";
    public string Fe_H3A = "";
    public string Al_H3A = "";
    public string Fe_and_Al_Factor = "";
    public string CropStage = "";
    public string ZoneID = "";
    public string LayerID = "";
    public string SampleID = "";
    public string TestPackage = "";
    public string S_SubSoil_ppm = "";
    public string Mo_ppm = "";
    public string SampleDepth = "";
    public string KperMg = "";
    public string Clay_Percent = "";
    public string Exch_Acid_KCl = "";
    public string Acid_Sat = "";
    public string Ca_Colon_Mg = "";
    public string Ca_Plus_Mg_Over_K = "";
    public string Mg_Colon_K = "";
    public string S_Value = "";
    public string Na_Colon_K = "";
    public string Density = "";
    public string S_ppm = "";
    public string Cl_ppm = "";
    public string S_SubSoil_lb = "";
    public string Sand_Percent = "";
    public string Silt_Percent = "";
    public string Gravel_Percent = "";
    public string P_Percent_Rate = "";
    public string Al_Percent = "";
    public string Al_Percent_Rate = "";
    public string Gfi = "";
    public string P_Kelowna = "";
    public string P_Mehlich_3 = "";
    public string Co = "";
    public string Cr = "";
    public string Ni = "";
    public string Pb = "";
    public string WETK = "";
    public string P_Bray_2 = "";
    public string Silicon_Supplementary = "";
    public string Clay_MIR = "";
    public string OM_MIR = "";
    public string N_Category = "";
    public string N_Volatilization = "";
    public string Reserve_K = "";
    public string Yield_Target = "";
    public string Crop = "";
    public string Recommended_N = "";
    public string Recommended_P = "";
    public string Recommended_K = "";
    public string Recommended_Lime = "";
    public string Recommended_Lime_Type = "";
    public string Recommended_Zn = "";
    public string Recommended_S = "";
    public string Sampling_Date = "";
    public string PH_CaCl2 = "";
    public string Organic_Carbon = "";
    public string Texture2 = "";
    public string NH4 = "";
    public string P_Colwell = "";
    public string PBI_PCol = "";
    public string Ca_cmol = "";
    public string Mg_cmol = "";
    public string K_cmol = "";
    public string Na_cmol = "";
    public string GTRI = "";
    public string ECR = "";
    public string Exchangeable_Acidity = "";
    public string Exchangeable_Al = "";
    public string Exchangeable_H = "";
    public string ECE = "";
    public string TDS = "";
    /// <summary>
    /// The report date of the first test handled by UpdateNutrients. MinValue means no such test
    /// has been merged yet.
    /// </summary>
    public DateTime ReportDate = DateTime.MinValue;
    /// <summary>
    /// The report date of the first top-soil test passed to
    /// UpdateNutrientSummary_SubSoilCompatibility, matched by calendar day against sub-soil tests.
    /// While it still holds MinValue, a sub-soil test is ignored unless its own date falls on that
    /// same day.
    /// </summary>
    DateTime MostRecentTopSoilReportDate_SubSoilCompatibility = DateTime.MinValue;

    public NutrientsSummaryList()
        {
        }

        /// <summary>
        /// The standard merge for one test, whatever its sample depth: consolidated values first,
        /// then the per-field copies. It never reads or sets the top-soil date or any sub-soil
        /// field, so sub-soil results sent here fill the top-soil fields.
        /// </summary>
        public void UpdateNutrientSummary(ISoilTest soiltest)
        {
            UpdateConsolidatedNutrients(soiltest);

            UpdateNutrients(soiltest);

        }

        /// <summary>
        /// The date is set only while it is still MinValue. The first top-soil test passed in
        /// therefore fixes it, and later top-soil tests with newer dates do not move it.
        /// </summary>
        private void TrackMostRecentTopSoilReportDate_SubSoilCompatibility(ISoilTest soiltest, bool isTopSoilSample)
        {
            if (isTopSoilSample && MostRecentTopSoilReportDate_SubSoilCompatibility == DateTime.MinValue)
            {

                MostRecentTopSoilReportDate_SubSoilCompatibility = soiltest.ReportDate;

            }
        }

        /// <summary>
        /// This method use to called UpdateNutrients_SubSoilCompatibility.  Moving nutrients to subsoil was changing the Method used by ALL apps and testing these backwards capabilities
        /// outweighed the benefit of consistency across methods.  Therefore you can call UpdateNutrientSummary_SubSoilCompatibility if you still need to use the subsoil methods. 
        /// </summary>
        /// <param name="soiltest"></param>
        public void UpdateNutrientSummary_SubSoilCompatibility(ISoilTest soiltest)
        {


            // Determine if this is a top soil sample and track the most recent report date associated with the top soil test.
            // Needed so the resulting summary correctly identifies what test date subsoil tests are associated with when dealing with multiple soil tests for a given sampleid.
            bool isTopSoilSample = SoilTestHelper.IsTopSoilSampleDepth(soiltest.SampleDepth);

            // Only top-soil tests can set the date. A sub-soil test sent before any top-soil test
            // is compared against MinValue, so it is skipped both in the consolidated sub-soil
            // pairs and in the per-field sub-soil copies below.
            TrackMostRecentTopSoilReportDate_SubSoilCompatibility(soiltest, isTopSoilSample);

            // Before updating non-Consolidated nutrients, consolidate the nutrients to populate consolidated nutrients first.
            UpdateConsolidatedNutrients_SubSoilCompatibility(soiltest);

            // Update non-Consolidated nutrients
            if (isTopSoilSample)
            {
                // Update nutrients normally
                UpdateNutrients(soiltest);
            }
            else
            {
                // Subsoil nutrients (i.e. 6-24 soil sample test) are mapped to the Subsoil properties.  (Just UpdateNutrient occurring for NO3, S, Salinity, and pH).
                // We only show subsoil nutrients if it is associated with the most recent top soil test.
                if (soiltest.ReportDate.Date == MostRecentTopSoilReportDate_SubSoilCompatibility.Date)
                {
                    // The test's NO3_0_6 reading fills NO3_6_24, and its S fills S_SubSoil_lb.
                    // Each field is still filled only when it is empty and the value passes the
                    // numeric check. UpdateNutrients is not called in this branch, so a sub-soil
                    // test never sets ReportDate, SampleDepth or any top-soil field.
                    NO3_6_24 = UpdateNutrient(NO3_6_24, soiltest.NO3_0_6);
                    NO3Subsoil = UpdateNutrient(NO3Subsoil, soiltest.NO3);
                    SalinitySubSoil = UpdateNutrient(SalinitySubSoil, soiltest.Salinity);
                    S_SubSoil_lb = UpdateNutrient(S_SubSoil_lb, soiltest.S);
                    S_SubSoil_ppm = UpdateNutrient(S_SubSoil_ppm, soiltest.S_ppm);
                    PH_SubSoil = UpdateNutrient(PH_SubSoil, soiltest.pH);
                }
            }
        }

        /// <summary>
        /// Copies each reading of the test into its field through UpdateNutrient, which keeps an
        /// existing value and accepts a new one only if it passes ConvertNumbers.IsPositiveDecimal.
        /// Crop, Texture, Texture2, Sampling_Date and the lime type, Zn and S recommendations use
        /// UpdateStringNutrient, which skips that check. Some fields read differently named
        /// properties, e.g. Fe from Iron_ppm and P_Bray from BrayP1_ppm.
        /// </summary>
        private void UpdateNutrients(ISoilTest soiltest)
        {

            NO3_0_6 = UpdateNutrient(NO3_0_6, soiltest.NO3_0_6);
            NO3 = UpdateNutrient(NO3, soiltest.NO3);
            Total_N = UpdateNutrient(Total_N, soiltest.Total_N);
            Cl = UpdateNutrient(Cl, soiltest.Cl);
            Cl_ppm = UpdateNutrient(Cl_ppm, soiltest.Cl_ppm);
            S = UpdateNutrient(S, soiltest.S);
            S_ppm = UpdateNutrient(S_ppm, soiltest.S_ppm);
            B = UpdateNutrient(B, soiltest.B);
            Fe = UpdateNutrient(Fe, soiltest.Iron_ppm);
            Al = UpdateNutrient(Al, soiltest.Aluminum_ppm);
            Na = UpdateNutrient(Na, soiltest.Na_ppm);
            Cu = UpdateNutrient(Cu, soiltest.Cu);
            K = UpdateNutrient(K, soiltest.K);
            K_Percent = UpdateNutrient(K_Percent, soiltest.K_Percent);
            OMPercent = UpdateNutrient(OMPercent, soiltest.OMPercent);
            P = UpdateNutrient(P, soiltest.P);
            P_Olsen = UpdateNutrient(P_Olsen, soiltest.P_Olsen);
            P_Bray = UpdateNutrient(P_Bray, soiltest.BrayP1_ppm);
            P_Sat = UpdateNutrient(P_Sat, soiltest.P_SaturationPercent);
            pH = UpdateNutrient(pH, soiltest.pH);
            Salinity = UpdateNutrient(Salinity, soiltest.Salinity);
            Zn = UpdateNutrient(Zn, soiltest.Zn);
            Magnesium_ppm = UpdateNutrient(Magnesium_ppm, soiltest.Magnesium_ppm);
            Mg_Percent = UpdateNutrient(Mg_Percent, soiltest.Mg_Percent);
            Mn = UpdateNutrient(Mn, soiltest.Mn);
            Calcium_ppm = UpdateNutrient(Calcium_ppm, soiltest.Calcium_ppm);
            CEC = UpdateNutrient(CEC, soiltest.CEC);
            Ca_Percent = UpdateNutrient(Ca_Percent, soiltest.Ca_Percent);
            Na_Percent = UpdateNutrient(Na_Percent, soiltest.Na_Percent);
            H_Percent = UpdateNutrient(H_Percent, soiltest.H_Percent);
            VAST = UpdateNutrient(VAST, soiltest.VAST);
            SLAN = UpdateNutrient(SLAN, soiltest.SLAN);
            ExcessLime = UpdateNutrient(ExcessLime, soiltest.ExcessLime);
            PH_Buffer = UpdateNutrient(PH_Buffer, soiltest.pH_Buffer);
            Solvita = UpdateNutrient(Solvita, soiltest.Solvita);
            H2O_Nitrate = UpdateNutrient(H2O_Nitrate, soiltest.H2O_Nitrate);
            H2O_Ammoniacal = UpdateNutrient(H2O_Ammoniacal, soiltest.H2O_Ammoniacal);
            CN_Ratio = UpdateNutrient(CN_Ratio, soiltest.CN_Ratio);
            Organic_N_WEON = UpdateNutrient(Organic_N_WEON, soiltest.Organic_N_WEON);
            Inorganic_N = UpdateNutrient(Inorganic_N, soiltest.Inorganic_N);
            MacWEON = UpdateNutrient(MacWEON, soiltest.MacWEON);
            WEOC = UpdateNutrient(WEOC, soiltest.WEOC);
            Total_Est_N_Release = UpdateNutrient(Total_Est_N_Release, soiltest.Total_Est_N_Release);
            Total_P_H3A = UpdateNutrient(Total_P_H3A, soiltest.Total_P_H3A);
            Inorganic_P_H3A = UpdateNutrient(Inorganic_P_H3A, soiltest.Inorganic_P_H3A);
            Organic_P_H3A = UpdateNutrient(Organic_P_H3A, soiltest.Organic_P_H3A);
            Available_P2O5 = UpdateNutrient(Available_P2O5, soiltest.Available_P2O5);
            K_H3A = UpdateNutrient(K_H3A, soiltest.K_H3A);
            Ca_H3A = UpdateNutrient(Ca_H3A, soiltest.Ca_H3A);
            Ca_Sat = UpdateNutrient(Ca_Sat, soiltest.Ca_Sat);
            Fe_H3A = UpdateNutrient(Fe_H3A, soiltest.Fe_H3A);
            Al_H3A = UpdateNutrient(Al_H3A, soiltest.Al_H3A);
            Fe_and_Al_Factor = UpdateNutrient(Fe_and_Al_Factor, soiltest.Fe_and_Al_Factor);
            // CropStage, ZoneID, LayerID, SampleID and TestPackage pass through the same numeric
            // check as the measurements. A value that fails IsPositiveDecimal is not copied, and a
            // later test may fill the field.
            CropStage = UpdateNutrient(CropStage, soiltest.CropStage);
            ZoneID = UpdateNutrient(ZoneID, soiltest.ZoneID);
            LayerID = UpdateNutrient(LayerID, soiltest.LayerID);
            SampleID = UpdateNutrient(SampleID, soiltest.SampleID);
            TestPackage = UpdateNutrient(TestPackage, soiltest.TestPackage);
            Mo_ppm = UpdateNutrient(Mo_ppm, soiltest.Mo_ppm);

            // Only update Sample Depth if nothing is currently stored
            if (string.IsNullOrWhiteSpace(SampleDepth))
            {
                // Taken as is, with no numeric check. The first test with non-blank depth text
                // keeps its place.
                SampleDepth = soiltest.SampleDepth;
            }
           
            KperMg = UpdateNutrient(KperMg, soiltest.KperMg);
            Clay_Percent = UpdateNutrient(Clay_Percent, soiltest.Clay_Percent);
            Exch_Acid_KCl = UpdateNutrient(Exch_Acid_KCl, soiltest.Exch_Acid_KCl);
            Acid_Sat = UpdateNutrient(Acid_Sat, soiltest.Acid_Sat);
            Ca_Colon_Mg = UpdateNutrient(Ca_Colon_Mg, soiltest.Ca_Colon_Mg);
            Ca_Plus_Mg_Over_K = UpdateNutrient(Ca_Plus_Mg_Over_K, soiltest.Ca_Plus_Mg_Over_K);
            Mg_Colon_K = UpdateNutrient(Mg_Colon_K, soiltest.Mg_Colon_K);
            S_Value = UpdateNutrient(S_Value, soiltest.S_Value);
            Na_Colon_K = UpdateNutrient(Na_Colon_K, soiltest.Na_Colon_K);
            Density = UpdateNutrient(Density, soiltest.Density);
            Sand_Percent = UpdateNutrient(Sand_Percent, soiltest.Sand_Percent);
            Silt_Percent = UpdateNutrient(Silt_Percent, soiltest.Silt_Percent);
            Gravel_Percent = UpdateNutrient(Gravel_Percent, soiltest.Gravel_Percent);
            P_Percent_Rate = UpdateNutrient(P_Percent_Rate, soiltest.P_Percent_Rate);
            Al_Percent = UpdateNutrient(Al_Percent, soiltest.Al_Percent);
            Al_Percent_Rate = UpdateNutrient(Al_Percent_Rate, soiltest.Al_Percent_Rate);
            Gfi = UpdateNutrient(Gfi, soiltest.Gfi);
            P_Kelowna = UpdateNutrient(P_Kelowna, soiltest.P_Kelowna);
            P_Mehlich_3 = UpdateNutrient(P_Mehlich_3, soiltest.P_Mehlich_3);
            Co = UpdateNutrient(Co, soiltest.Co);
            Cr = UpdateNutrient(Cr, soiltest.Cr);
            Ni = UpdateNutrient(Ni, soiltest.Ni);
            Pb = UpdateNutrient(Pb, soiltest.Pb);
            WETK = UpdateNutrient(WETK, soiltest.WETK);
            P_Bray_2 = UpdateNutrient(P_Bray_2, soiltest.BrayP2_ppm);
            Silicon_Supplementary = UpdateNutrient(Silicon_Supplementary, soiltest.Silicon_Supplementary);
            Clay_MIR = UpdateNutrient(Clay_MIR, soiltest.Clay_MIR);
            OM_MIR = UpdateNutrient(OM_MIR, soiltest.OM_MIR);
            N_Category = UpdateNutrient(N_Category, soiltest.N_Category);
            N_Volatilization = UpdateNutrient(N_Volatilization, soiltest.N_Volatilization);
            Reserve_K = UpdateNutrient(Reserve_K, soiltest.Reserve_K);
            Yield_Target = UpdateNutrient(Yield_Target, soiltest.Yield_Target);
            Crop = UpdateStringNutrient(Crop, soiltest.Crop);
            Recommended_N = UpdateNutrient(Recommended_N, soiltest.Recommended_N);
            Recommended_P = UpdateNutrient(Recommended_P, soiltest.Recommended_P);
            Recommended_K = UpdateNutrient(Recommended_K, soiltest.Recommended_K);
            Recommended_Lime = UpdateNutrient(Recommended_Lime, soiltest.Recommended_Lime);
            Recommended_Lime_Type = UpdateStringNutrient(Recommended_Lime_Type, soiltest.Recommended_Lime_Type);
            Recommended_Zn = UpdateStringNutrient(Recommended_Zn, soiltest.Recommended_Zn);
            Recommended_S = UpdateStringNutrient(Recommended_S, soiltest.Recommended_S);
            Sampling_Date = UpdateStringNutrient(Sampling_Date, soiltest.Sampling_Date);
            PH_CaCl2 = UpdateNutrient(PH_CaCl2, soiltest.PH_CaCl2);
            Organic_Carbon = UpdateNutrient(Organic_Carbon, soiltest.Organic_Carbon);
            Texture2 = UpdateStringNutrient(Texture2, soiltest.Texture2);
            NH4 = UpdateNutrient(NH4, soiltest.NH4);
            P_Colwell = UpdateNutrient(P_Colwell, soiltest.P_Colwell);
            PBI_PCol = UpdateNutrient(PBI_PCol, soiltest.PBI_PCol);
            Ca_cmol = UpdateNutrient(Ca_cmol, soiltest.Ca_cmol);
            Mg_cmol = UpdateNutrient(Mg_cmol, soiltest.Mg_cmol);
            K_cmol = UpdateNutrient(K_cmol, soiltest.K_cmol);
            Na_cmol = UpdateNutrient(Na_cmol, soiltest.Na_cmol);
            GTRI = UpdateNutrient(GTRI, soiltest.GTRI);
            ECR = UpdateNutrient(ECR, soiltest.ECR);
            Exchangeable_Acidity = UpdateNutrient(Exchangeable_Acidity, soiltest.Exchangeable_Acidity);
            Exchangeable_Al = UpdateNutrient(Exchangeable_Al, soiltest.Exchangeable_Al);
            Exchangeable_H = UpdateNutrient(Exchangeable_H, soiltest.Exchangeable_H);
            ECE = UpdateNutrient(ECE, soiltest.ECE);
            TDS = UpdateNutrient(TDS, soiltest.TDS);
            Texture = UpdateStringNutrient(Texture, soiltest.Texture);

            // track most recent report date
            if (ReportDate == DateTime.MinValue)
            {
                // Set by the first test merged here and never moved to a newer one. It holds the
                // date of whichever test came first, not necessarily the latest.
                ReportDate = soiltest.ReportDate;
            }


        }


        /// <summary>
        /// Fills the NO3, S and Cl pairs and the consolidated P from any test, whatever its depth,
        /// and then tries to set the pounds-of-N total. Each is fixed by the first test that has a
        /// usable value.
        /// </summary>
        private void UpdateConsolidatedNutrients(ISoilTest soiltest)
        {

            // NO3 is passed as the pounds value and NO3_0_6 as the ppm value. For example, NO3
            // blank and NO3_0_6 "14" give NO3_Consolidated "14" with unit "ppm", provided
            // IsPositiveDecimal accepts "14".
            UpdateConsolidatedNutrient(soiltest.NO3, soiltest.NO3_0_6, ref NO3_Consolidated, ref NO3_ConsolidatedUnit);
            
            UpdateConsolidatedNutrient(soiltest.S, soiltest.S_ppm, ref S_Consolidated, ref S_ConsolidatedUnit);

            UpdateConsolidatedNutrient(soiltest.Cl, soiltest.Cl_ppm, ref Cl_Consolidated, ref Cl_ConsolidatedUnit);

            // Update P if nothing has been updated yet
            if (string.IsNullOrWhiteSpace(P_Consolidated))
            {
                // GetConsolidatedP assigns both outputs, so the source label is rewritten together
                // with the value. When it finds nothing, both stay empty and the next test gets
                // another try.
                GetConsolidatedP(soiltest, out P_Consolidated, out P_ConsolidatedSource);
            }

            // Update N Total in lb
            UpdateConsolidatedTotalNInPounds(soiltest);

        }

        /// <summary>
        /// This method use to called UpdateConsolidatedNutrients.  Moving nutrients to subsoil was changing the Method used by ALL apps and testing these backwards capabilities
        /// outweighed the benefit of consistency across methods.  Therefore you can call UpdateConsolidatedNutrients_SubSoilCompatibility if you still need to use the subsoil methods. 
        /// </summary>
        /// <param name="soiltest"></param>
        private void UpdateConsolidatedNutrients_SubSoilCompatibility(ISoilTest soiltest)
        {

            bool isTopSoilSample = SoilTestHelper.IsTopSoilSampleDepth(soiltest.SampleDepth);

            // For top soil samples (0-6, or 6-8) consolidate
            if (isTopSoilSample)
            {

                // Consolidate NO3 and S (if appropriate)
                UpdateConsolidatedNutrient(soiltest.NO3, soiltest.NO3_0_6, ref NO3_Consolidated, ref NO3_ConsolidatedUnit);

                UpdateConsolidatedNutrient(soiltest.S, soiltest.S_ppm, ref S_Consolidated, ref S_ConsolidatedUnit);
                
            }
            else
            {
                // For subsoil samples associated with the most recent top soil test
                if (soiltest.ReportDate.Date == MostRecentTopSoilReportDate_SubSoilCompatibility.Date)
                {

                    // Consolidate NO3 and S (if appropriate) into the subsoil values
                    UpdateConsolidatedNutrient(soiltest.NO3, soiltest.NO3_0_6, ref NO3Subsoil_Consolidated, ref NO3Subsoil_ConsolidatedUnit);

                    // Sub-soil NO3 and S go into their own pairs under the same pounds-first,
                    // then-ppm rule. The top-soil pairs are filled only by top-soil tests.
                    UpdateConsolidatedNutrient(soiltest.S, soiltest.S_ppm, ref SSubsoil_Consolidated, ref SSubsoil_ConsolidatedUnit);
                }
            }

            // Update other consolidated nutrients, first value wins
            UpdateConsolidatedNutrient(soiltest.Cl, soiltest.Cl_ppm, ref Cl_Consolidated, ref Cl_ConsolidatedUnit);

            // Update P if nothing has been updated yet
            if (string.IsNullOrWhiteSpace(P_Consolidated))
            {
                // Cl above and P here are consolidated from every test, whatever its depth or
                // date. A sub-soil test merged before any top-soil test can therefore supply them.
                GetConsolidatedP(soiltest, out P_Consolidated, out P_ConsolidatedSource);
            }

            // Update N Total in lb
            if (isTopSoilSample)
            {
                // Only top-soil tests feed the pounds total, although the total itself also reads
                // that test's sub-soil nitrate fields.
                UpdateConsolidatedTotalNInPounds(soiltest);
            }
        }

        /// <summary>
        /// Converts two nitrate readings of the same test to pounds with
        /// UnitConversion.GetNutrientInPounds, using depths that SoilTestHelper derives from
        /// SampleDepth (with 8 and 24 passed to it), and adds them. A part that fails to parse
        /// counts as 0, since TryParse sets its out value to 0 on failure. For example, parts of 30
        /// and 45 give "75", while a top part of 30 with an unparsable sub part gives "30".
        /// </summary>
        private void UpdateConsolidatedTotalNInPounds(ISoilTest soiltest)
        {

            // Get depth in inches
            var (topSoilDepthInInches, subSoilDepthInInches) = SoilTestHelper.GetSampleDepthInInches(soiltest.SampleDepth, 8d, 24d);

            // Calculate lbs per acre
            double.TryParse(UnitConversion.GetNutrientInPounds(soiltest.NO3, soiltest.NO3_0_6, topSoilDepthInInches, subSoilDepthInInches), out double ppmConvertedTo0_6);
            // Reads NO3SubSoil and NO3_6_24, passing the derived sub-soil depth and 24 where the
            // top part passed the two derived depths.
            double.TryParse(UnitConversion.GetNutrientInPounds(soiltest.NO3SubSoil, soiltest.NO3_6_24, subSoilDepthInInches, 24), out double ppmConvertedTo6_24);
            double total = ppmConvertedTo0_6 + ppmConvertedTo6_24;

            // Update using UpdateNutrient as NO3 value takes precedence over other values
            N_Total_Consolidated_lb = UpdateNutrient(N_Total_Consolidated_lb, total.ToString());

        }

        /// <summary>
        /// Prefers the pounds value over the ppm value. For example, lb "20" with ppm "9" stores
        /// "20" with an empty unit. When neither passes IsPositiveDecimal, both refs keep their
        /// contents, so the pair stays blank for a later test. Once a value is set, neither it nor
        /// its unit changes again.
        /// </summary>
        private void UpdateConsolidatedNutrient(string lbValue, string ppmValue, ref string consolidatedValue, ref string consolidatedUnit)
        {

            // We will use the first value we receive during this logic (ie treating the values as acting more immutable)
            if (string.IsNullOrWhiteSpace(consolidatedValue))
            {
                if (ConvertNumbers.IsPositiveDecimal(lbValue))
                {
                    consolidatedValue = lbValue;
                    consolidatedUnit = string.Empty;
                }
                else if (ConvertNumbers.IsPositiveDecimal(ppmValue))
                {
                    consolidatedValue = ppmValue;
                    consolidatedUnit = "ppm";
                }
            }
        }
        /// <summary>
        /// Fills only a blank field. For example, current "" with new "12.5" gives "12.5", but
        /// current "8" with new "12.5" keeps "8". A new value that fails IsPositiveDecimal never
        /// replaces anything.
        /// </summary>
        private static string UpdateNutrient(string CurrentValue, string NewValue)
        {
            // assume we return the value we got
            string result = CurrentValue;

            // if the value we got was a valid number and we don't already have a value of something that is not a valid number then we need to update
            if (ConvertNumbers.IsPositiveDecimal(NewValue) && string.IsNullOrWhiteSpace(CurrentValue))
            {
                result = NewValue;
            }

            return result;
        }

        /// <summary>
        /// Unlike UpdateNutrient, any new value replaces a blank one, even null or whitespace. That
        /// leaves the field blank, so a later test still gets to fill it. For example, current ""
        /// with new null gives null, and a following test's "Loam" then replaces it.
        /// </summary>
        private static string UpdateStringNutrient(string CurrentValue, string NewValue)
        {
            // assume we return the value we got
            string result = CurrentValue;

            // if we don't already have a value then we need to update
            if (string.IsNullOrWhiteSpace(CurrentValue))
            {
                result = NewValue;
            }

            return result;
        }

        /// <summary>
        /// Tries the P methods in a fixed order: Colwell, Olsen, Bray P1, Mehlich 3, then plain P.
        /// It takes the first value that passes IsPositiveDecimal. For example, Colwell blank,
        /// Olsen "11" and Bray "25" yield "11" with source "Olsen".
        /// </summary>
        private static void GetConsolidatedP(ISoilTest soiltest, out string consolidatedP, out string consolidatedPSource)
        {

            if (ConvertNumbers.IsPositiveDecimal(soiltest.P_Colwell))
            {
                consolidatedP = soiltest.P_Colwell;
                consolidatedPSource = "Colwell";

            }
            else if (ConvertNumbers.IsPositiveDecimal(soiltest.P_Olsen))
            {
                consolidatedP = soiltest.P_Olsen;
                consolidatedPSource = "Olsen";
            }
            else if (ConvertNumbers.IsPositiveDecimal(soiltest.BrayP1_ppm))
            {
                consolidatedP = soiltest.BrayP1_ppm;
                consolidatedPSource = "Bray";
            }
            else if (ConvertNumbers.IsPositiveDecimal(soiltest.P_Mehlich_3))
            {
                consolidatedP = soiltest.P_Mehlich_3;
                consolidatedPSource = "M3";
            }
            else if (ConvertNumbers.IsPositiveDecimal(soiltest.P))
            {
                // The plain P value carries no source label, so an empty P_ConsolidatedSource
                // alone does not mean P_Consolidated is empty.
                consolidatedP = soiltest.P;
                consolidatedPSource = string.Empty;
            }
            else
            {
                // Empty outputs leave P_Consolidated blank, which lets the next merged test run
                // this selection again.
                consolidatedP = string.Empty;
                consolidatedPSource = string.Empty;
            }
        }

    }
}
