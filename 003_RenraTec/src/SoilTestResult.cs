/*
 * Holds one soil test record as a flat set of text properties, one per measured, derived or
 * recommended value, with no logic of its own. Every property starts as an empty string, so a
 * fresh instance reads as all blanks rather than nulls, and a reader can tell unset from set only
 * by comparing against empty. Numbers, ratios and the sampling date all arrive and leave as text,
 * so any arithmetic, sorting or date handling has to parse them first.
 */
namespace RenraTec
{
    public class SoilTestResult
    {
        /// <summary>
        /// Test_Units is a separate free-text value; nothing ties it to the unit hints embedded in
        /// other property names, such as _ppm, _Percent or _cmol.
        /// </summary>
        public string Test_Units { get; set; } = string.Empty;
        public string Mo_ppm { get; set; } = string.Empty;
        public string Clay_Percent { get; set; } = string.Empty;
        public string Exch_Acid_KCl { get; set; } = string.Empty;
        public string Acid_Sat { get; set; } = string.Empty;
        /// <summary>
        /// Values like this one are stored exactly as given; the class neither computes the ratio
        /// from its parts nor checks it against them.
        /// </summary>
        public string Ca_Colon_Mg { get; set; } = string.Empty;
        public string Ca_Plus_Mg_Over_K { get; set; } = string.Empty;
        public string Mg_Colon_K { get; set; } = string.Empty;
        public string S_Value { get; set; } = string.Empty;
        public string Na_Colon_K { get; set; } = string.Empty;
        public string Density { get; set; } = string.Empty;
        public string S_ppm { get; set; } = string.Empty;
        public string Cl_ppm { get; set; } = string.Empty;
        public string S_SubSoil_lb { get; set; } = string.Empty;
        public string Sand_Percent { get; set; } = string.Empty;
        public string Silt_Percent { get; set; } = string.Empty;
        public string Gravel_Percent { get; set; } = string.Empty;
        public string P_Percent_Rate { get; set; } = string.Empty;
        public string Al_Percent { get; set; } = string.Empty;
        public string Al_Percent_Rate { get; set; } = string.Empty;
        public string Gfi { get; set; } = string.Empty;
        public string P_Kelowna { get; set; } = string.Empty;
        public string P_Mehlich_3 { get; set; } = string.Empty;
        public string Co { get; set; } = string.Empty;
        public string Cr { get; set; } = string.Empty;
        public string Ni { get; set; } = string.Empty;
        public string Pb { get; set; } = string.Empty;
        public string WETK { get; set; } = string.Empty;
        public string BrayP2_ppm { get; set; } = string.Empty;
        public string Silicon_Supplementary { get; set; } = string.Empty;
        public string Clay_MIR { get; set; } = string.Empty;
        public string OM_MIR { get; set; } = string.Empty;
        public string N_Category { get; set; } = string.Empty;
        public string N_Volatilization { get; set; } = string.Empty;
        public string Reserve_K { get; set; } = string.Empty;
        public string Yield_Target { get; set; } = string.Empty;
        /// <summary>
        /// Crop, Yield_Target and the Recommended_ properties sit alongside the measured values in
        /// the same record, so one instance carries both the test and the advice built on it.
        /// </summary>
        public string Crop { get; set; } = string.Empty;
        public string Recommended_N { get; set; } = string.Empty;
        public string Recommended_P { get; set; } = string.Empty;
        public string Recommended_K { get; set; } = string.Empty;
        public string Recommended_Lime { get; set; } = string.Empty;
        public string Recommended_Lime_Type { get; set; } = string.Empty;
        public string Recommended_Zn { get; set; } = string.Empty;
        public string Recommended_S { get; set; } = string.Empty;
        /// <summary>
        /// Kept as a string in whatever format the source used; no date type or format is imposed
        /// here.
        /// </summary>
        public string Sampling_Date { get; set; } = string.Empty;
        public string PH_CaCl2 { get; set; } = string.Empty;
        public string Organic_Carbon { get; set; } = string.Empty;
        public string Texture2 { get; set; } = string.Empty;
        public string NH4 { get; set; } = string.Empty;
        public string P_Colwell { get; set; } = string.Empty;
        public string PBI_PCol { get; set; } = string.Empty;
        public string Ca_cmol { get; set; } = string.Empty;
        public string Mg_cmol { get; set; } = string.Empty;
        public string K_cmol { get; set; } = string.Empty;
        public string Na_cmol { get; set; } = string.Empty;
        public string GTRI { get; set; } = string.Empty;
        public string ECR { get; set; } = string.Empty;
        public string Exchangeable_Acidity { get; set; } = string.Empty;
        public string Exchangeable_Al { get; set; } = string.Empty;
        public string Exchangeable_H { get; set; } = string.Empty;
        public string ECE { get; set; } = string.Empty;
        public string TDS { get; set; } = string.Empty;
    }
}
