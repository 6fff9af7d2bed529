/*
 * Holds one soil test row of a variable rate map report as public fields. All of them are text
 * defaulting to "" except ReportDate. toXML finds the fields by reflection, turns each value into
 * text with Convert.ToString, passes it through CleanXML and wraps it in an element named after
 * the field. A public field added here therefore appears in the output with no change to toXML,
 * and renaming a field renames its element.
 */
using System;
using System.Text;

namespace RenraTec.Reports
{
    /// <summary>
    /// One soil test row of a variable rate map: a field area's share of the field, its most
    /// recent nutrients and the N of up to three years, as text apart from the report date.
    /// </summary>
    public class VariableRateMapReportSoilTest
    {
        /// <summary>
        /// Values are kept as ready-to-print text, so the fields do no numeric checking and hold
        /// whatever formatting the caller gives them.
        /// </summary>
        public string PercentOfField = "";
        public string FieldAreaName = "";
        public string CMPTDate = "";
        public string OMPercent = "";
        public string PH = "";
        public string P = "";
        public string K = "";
        public string S = "";
        public string CL = "";
        public string Calcium_ppm = "";
        public string Magnesium_ppm = "";
        public string CEC = "";
        public string Mn = "";
        public string Zn = "";
        public string Cu = "";
        public string B = "";
        public string Salinity = "";
        public string Texture = "";
        public string N1 = "";
        public string N2 = "";
        public string N3 = "";
        public string NO3_0_6 = "";
        public string NO3_6_24 = "";
        public string Total_N = "";
        public string NO3 = "";
        public string NO3_SubSoil = "";
        public string VAST = "";
        public string SLAN = "";
        public string P_Bray = "";
        public string P_Olsen = "";
        public string Fe = "";
        public string Al = "";
        public string Na = "";
        public string Salinity_SubSoil = "";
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
        public string P_Sat = "";
        public string K_H3A = "";
        public string Ca_H3A = "";
        public string Ca_Sat = "";
        public string Fe_H3A = "";
        public string Al_H3A = "";
        public string Fe_and_Al_Factor = "";
        public string K_Percent = "";
        public string Mg_Percent = "";
        public string Ca_Percent = "";
        public string Na_Percent = "";
        public string H_Percent = "";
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
        public string N_Total_Consolidated_lb = "";
        /// <summary>
        /// Each *_Consolidated value has a *_ConsolidatedUnit field beside it, and both go out as
        /// separate elements. A caller that sets a value should set its unit as well, or the unit
        /// element stays empty.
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
        public string Sand_Percent = "";
        public string Silt_Percent = "";
        public string Gravel_Percent = "";
        public string P_Percent_Rate = "";
        public string Al_Percent = "";
        public string Al_Percent_Rate = "";
        public string Gfi = "";
        public string P_Kelowna = "";
        public string P_Mehlich_3 = "";
        /// <summary>
        /// ReportDate is the only field that is not a string, and DateTime.MinValue stands for "not
        /// set". toXML does not test for it, so an unset date writes the text of DateTime.MinValue
        /// instead of an empty element. The date's text also follows the current culture, because
        /// Convert.ToString formats a DateTime that way.
        /// </summary>
        public DateTime ReportDate = DateTime.MinValue;
        /// <summary>
        /// These fields come after ReportDate, but they still reach the XML in the same way as the
        /// fields above.
        /// </summary>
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
        /// Writes every value above, in order, as an element of the same name inside one SoilTest
        /// element.
        /// </summary>
        public string toXML()
        {
            // Each line ends in a carriage return alone ("\r"), not "\r\n".
            var s = new StringBuilder("<SoilTest>\r");
            // GetFields() with no arguments returns only public fields, so a private field or a
            // property added to this class is left out of the XML.
            foreach (var value in GetType().GetFields())
            {
                // Convert.ToString lets the DateTime field share this loop with the string fields,
                // and it gives "" for a field set to null, so a null writes an empty element. Only
                // the value goes through CleanXML; the field name becomes the tag as it is.
                s.Append("\t<" + value.Name + ">" + ReportsHelper.CleanXML(Convert.ToString(value.GetValue(this))) + "</" + value.Name + ">\r");
            }
            // The closing tag also ends in "\r", so rows appended one after another each start on
            // a new line.
            s.Append("</SoilTest>\r");
            return s.ToString();
        }
    }
}
