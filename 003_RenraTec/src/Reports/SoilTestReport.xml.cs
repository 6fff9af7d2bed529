/*
 * Defines the data classes that XmlSerializer maps to soil test report XML. A Field element
 * carries field-level text, a Graphs list of image paths, a zones legend and a FieldAreas list;
 * each FieldArea carries one area's values as text, with header and footer classes alongside.
 * Nothing here computes values: callers fill these objects and serialize them. String members
 * default to empty strings, and XmlSerializer omits null strings but writes empty ones, so each
 * element appears even when no value was set. Element names follow member names unless an
 * attribute names them.
 */
using RenraTec.Models;
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace RenraTec.Reports
{
    /// <summary>
    /// [Serializable] has no effect on XmlSerializer. XmlType("Field") names the type Field, which
    /// also becomes the root element name when an instance is serialized on its own.
    /// </summary>
    [Serializable]
    [XmlType("Field")]
    public class SoilTestReportXMLField
    {

        /// <summary>
        /// A bare [XmlElement] writes the property under its own name, such as FieldName. Values
        /// are plain text, and the serializer escapes characters such as &lt; and &amp;.
        /// </summary>
        [XmlElement]
        public string FieldName { get; set; } = "";
        [XmlElement]
        public string Crop { get; set; } = "";
        [XmlElement]
        public string Acres { get; set; } = "";
        /// <summary>
        /// NYear1, NYear2 and NYear3 are three separate elements, not a list.
        /// </summary>
        [XmlElement]
        public string NYear1 { get; set; } = "";
        [XmlElement]
        public string NYear2 { get; set; } = "";
        [XmlElement]
        public string NYear3 { get; set; } = "";
        [XmlElement]
        public string MostRecentSoilTestDate { get; set; } = "";
        /// <summary>
        /// Serialized as a Graphs element containing one Graph element per entry, each with its
        /// Path child. Because the list starts non-null, an empty list still writes an empty Graphs
        /// element.
        /// </summary>
        [XmlArray("Graphs"), XmlArrayItem("Graph", typeof(SoilTestReportXMLGraph))]
        public List<SoilTestReportXMLGraph> Graphs { get; set; } = new List<SoilTestReportXMLGraph>();
        /// <summary>
        /// string.Empty here is the same value as the "" defaults elsewhere.
        /// </summary>
        [XmlElement]
        public string ZonesLegend { get; set; } = string.Empty;
        /// <summary>
        /// Same wrapper pattern as Graphs: a FieldAreas element with one FieldArea child per area,
        /// in list order.
        /// </summary>
        [XmlArray("FieldAreas"), XmlArrayItem("FieldArea", typeof(SoilTestReportXMLFieldArea))]
        public List<SoilTestReportXMLFieldArea> FieldAreas { get; set; } = new List<SoilTestReportXMLFieldArea>();
    }

    /// <summary>
    /// Text values for one area of a field, one element per measurement name.
    /// </summary>
    [Serializable]
    [XmlType("FieldArea")]
    public class SoilTestReportXMLFieldArea
    {
        /// <summary>
        /// The property is FieldAreaName but the element is AreaName, so anything reading the XML
        /// must look for AreaName.
        /// </summary>
        [XmlElement("AreaName")]
        public string FieldAreaName { get; set; } = "";
        [XmlElement]
        public string PercentOfField { get; set; } = "";
        [XmlElement]
        public string N1 { get; set; } = "";
        [XmlElement]
        public string N2 { get; set; } = "";
        [XmlElement]
        public string N3 { get; set; } = "";
        [XmlElement]
        public string Texture { get; set; } = "";
        [XmlElement]
        public string Salinity { get; set; } = "";
        /// <summary>
        /// The only non-string member and the only public field rather than a property.
        /// XmlSerializer writes it in xs:dateTime form, so an unset value comes out as
        /// 0001-01-01T00:00:00.
        /// </summary>
        [XmlElement]
        public DateTime ReportDate;
        /// <summary>
        /// Unlike ReportDate, this date is a string and is written as whatever text was assigned.
        /// </summary>
        [XmlElement]
        public string CMPTDate { get; set; } = "";
        [XmlElement]
        public string OMPercent { get; set; } = "";
        [XmlElement]
        public string PH { get; set; } = "";
        [XmlElement]
        public string P { get; set; } = "";
        [XmlElement]
        public string K { get; set; } = "";
        [XmlElement]
        public string Cu { get; set; } = "";
        [XmlElement]
        public string B { get; set; } = "";
        [XmlElement]
        public string Mn { get; set; } = "";
        [XmlElement]
        public string Zn { get; set; } = "";
        [XmlElement]
        public string S { get; set; } = "";
        [XmlElement]
        public string CL { get; set; } = "";
        [XmlElement]
        public string Calcium_ppm { get; set; } = "";
        [XmlElement]
        public string Magnesium_ppm { get; set; } = "";
        [XmlElement]
        public string CEC { get; set; } = "";
        /// <summary>
        /// Underscores stay in element names exactly as declared, so this element is NO3_0_6.
        /// </summary>
        [XmlElement]
        public string NO3_0_6 { get; set; } = "";
        [XmlElement]
        public string NO3_6_24 { get; set; } = "";
        [XmlElement]
        public string Total_N { get; set; } = "";
        [XmlElement]
        public string NO3 { get; set; } = "";
        [XmlElement]
        public string NO3_SubSoil { get; set; } = "";
        [XmlElement]
        public string VAST { get; set; } = "";
        [XmlElement]
        public string SLAN { get; set; } = "";
        [XmlElement]
        public string P_Bray { get; set; } = "";
        [XmlElement]
        public string P_Olsen { get; set; } = "";
        [XmlElement]
        public string Fe { get; set; } = "";
        [XmlElement]
        public string Al { get; set; } = "";
        [XmlElement]
        public string Na { get; set; } = "";
        [XmlElement]
        public string Salinity_SubSoil { get; set; } = "";
        [XmlElement]
        public string ExcessLime { get; set; } = "";
        [XmlElement]
        public string PH_SubSoil { get; set; } = "";
        [XmlElement]
        public string PH_Buffer { get; set; } = "";
        [XmlElement]
        public string Solvita { get; set; } = "";
        [XmlElement]
        public string H2O_Nitrate { get; set; } = "";
        [XmlElement]
        public string H2O_Ammoniacal { get; set; } = "";
        [XmlElement]
        public string CN_Ratio { get; set; } = "";
        [XmlElement]
        public string Organic_N_WEON { get; set; } = "";
        [XmlElement]
        public string Inorganic_N { get; set; } = "";
        [XmlElement]
        public string MacWEON { get; set; } = "";
        [XmlElement]
        public string WEOC { get; set; } = "";
        [XmlElement]
        public string Total_Est_N_Release { get; set; } = "";
        [XmlElement]
        public string Total_P_H3A { get; set; } = "";
        [XmlElement]
        public string Inorganic_P_H3A { get; set; } = "";
        [XmlElement]
        public string Organic_P_H3A { get; set; } = "";
        [XmlElement]
        public string Available_P2O5 { get; set; } = "";
        [XmlElement]
        public string P_Sat { get; set; } = "";
        [XmlElement]
        public string K_H3A { get; set; } = "";
        [XmlElement]
        public string Ca_H3A { get; set; } = "";
        [XmlElement]
        public string Ca_Sat { get; set; } = "";
        [XmlElement]
        public string Fe_H3A { get; set; } = "";
        [XmlElement]
        public string Al_H3A { get; set; } = "";
        [XmlElement]
        public string Fe_and_Al_Factor { get; set; } = "";
        [XmlElement]
        public string K_Percent { get; set; } = "";
        [XmlElement]
        public string Mg_Percent { get; set; } = "";
        [XmlElement]
        public string Ca_Percent { get; set; } = "";
        [XmlElement]
        public string Na_Percent { get; set; } = "";
        [XmlElement]
        public string H_Percent { get; set; } = "";
        [XmlElement]
        public string SampleDepth { get; set; } = "";
        [XmlElement]
        public string KperMg { get; set; } = "";
        [XmlElement]
        public string S_SubSoil_ppm { get; set; } = "";
        [XmlElement]
        public string Mo_ppm { get; set; } = "";
        [XmlElement]
        public string Clay_Percent { get; set; } = "";
        [XmlElement]
        public string Exch_Acid_KCl { get; set; } = "";
        [XmlElement]
        public string Acid_Sat { get; set; } = "";
        /// <summary>
        /// Names like Ca_Colon_Mg are used verbatim as element names; no punctuation is
        /// substituted.
        /// </summary>
        [XmlElement]
        public string Ca_Colon_Mg { get; set; } = "";
        [XmlElement]
        public string Ca_Plus_Mg_Over_K { get; set; } = "";
        [XmlElement]
        public string Mg_Colon_K { get; set; } = "";
        [XmlElement]
        public string S_Value { get; set; } = "";
        [XmlElement]
        public string Na_Colon_K { get; set; } = "";
        [XmlElement]
        public string Density { get; set; } = "";
        [XmlElement]
        public string S_ppm { get; set; } = "";
        [XmlElement]
        public string Cl_ppm { get; set; } = "";
        [XmlElement]
        public string S_SubSoil_lb { get; set; } = "";
        [XmlElement]
        public string Sand_Percent { get; set; } = "";
        [XmlElement]
        public string Silt_Percent { get; set; } = "";
        [XmlElement]
        public string Gravel_Percent { get; set; } = "";
        [XmlElement]
        public string P_Percent_Rate { get; set; } = "";
        [XmlElement]
        public string Al_Percent { get; set; } = "";
        [XmlElement]
        public string Al_Percent_Rate { get; set; } = "";
        [XmlElement]
        public string Gfi { get; set; } = "";
        [XmlElement]
        public string P_Kelowna { get; set; } = "";
        [XmlElement]
        public string P_Mehlich_3 { get; set; } = "";
        [XmlElement]
        public string Co { get; set; } = "";
        [XmlElement]
        public string Cr { get; set; } = "";
        [XmlElement]
        public string Ni { get; set; } = "";
        [XmlElement]
        public string Pb { get; set; } = "";
        [XmlElement]
        public string N_Total_Consolidated_lb { get; set; } = "";
        [XmlElement]
        public string NO3_Consolidated { get; set; } = "";
        /// <summary>
        /// Each Unit or Source member is an independent string, and nothing here links it to the
        /// element it sits beside.
        /// </summary>
        [XmlElement]
        public string NO3_ConsolidatedUnit { get; set; } = "";
        [XmlElement]
        public string NO3_Consolidated_lb { get; set; } = "";
        [XmlElement]
        public string NO3Subsoil_Consolidated { get; set; } = "";
        [XmlElement]
        public string NO3Subsoil_ConsolidatedUnit { get; set; } = "";
        [XmlElement]
        public string S_Consolidated { get; set; } = "";
        [XmlElement]
        public string S_ConsolidatedUnit { get; set; } = "";
        [XmlElement]
        public string S_Consolidated_lb { get; set; } = "";
        [XmlElement]
        public string SSubsoil_Consolidated { get; set; } = "";
        [XmlElement]
        public string SSubsoil_ConsolidatedUnit { get; set; } = "";
        [XmlElement]
        public string Cl_Consolidated { get; set; } = "";
        [XmlElement]
        public string Cl_ConsolidatedUnit { get; set; } = "";
        [XmlElement]
        public string Cl_Consolidated_lb { get; set; } = "";
        [XmlElement]
        public string P_Consolidated { get; set; } = "";
        [XmlElement]
        public string P_ConsolidatedSource { get; set; } = "";
        [XmlElement]
        public string WETK { get; set; } = "";
        [XmlElement]
        public string P_Bray_2 { get; set; } = "";
        [XmlElement]
        public string Silicon_Supplementary { get; set; } = "";
        [XmlElement]
        public string Clay_MIR { get; set; } = "";
        [XmlElement]
        public string OM_MIR { get; set; } = "";
        [XmlElement]
        public string N_Category { get; set; } = "";
        [XmlElement]
        public string N_Volatilization { get; set; } = "";
        [XmlElement]
        public string Reserve_K { get; set; } = "";
        [XmlElement]
        public string Yield_Target { get; set; } = "";
        /// <summary>
        /// This Crop belongs to the area and is separate from the field-level Crop element.
        /// </summary>
        [XmlElement]
        public string Crop { get; set; } = "";
        [XmlElement]
        public string Recommended_N { get; set; } = "";
        [XmlElement]
        public string Recommended_P { get; set; } = "";
        [XmlElement]
        public string Recommended_K { get; set; } = "";
        [XmlElement]
        public string Recommended_Lime { get; set; } = "";
        [XmlElement]
        public string Recommended_Lime_Type { get; set; } = "";
        [XmlElement]
        public string Recommended_Zn { get; set; } = "";
        [XmlElement]
        public string Recommended_S { get; set; } = "";
        [XmlElement]
        public string Sampling_Date { get; set; } = "";
        [XmlElement]
        public string PH_CaCl2 { get; set; } = "";
        [XmlElement]
        public string Organic_Carbon { get; set; } = "";
        /// <summary>
        /// A separate element from Texture; the two are not merged or checked against each other.
        /// </summary>
        [XmlElement]
        public string Texture2 { get; set; } = "";
        [XmlElement]
        public string NH4 { get; set; } = "";
        [XmlElement]
        public string P_Colwell { get; set; } = "";
        [XmlElement]
        public string PBI_PCol { get; set; } = "";
        [XmlElement]
        public string Ca_cmol { get; set; } = "";
        [XmlElement]
        public string Mg_cmol { get; set; } = "";
        [XmlElement]
        public string K_cmol { get; set; } = "";
        [XmlElement]
        public string Na_cmol { get; set; } = "";
        [XmlElement]
        public string GTRI { get; set; } = "";
        [XmlElement]
        public string ECR { get; set; } = "";
        [XmlElement]
        public string Exchangeable_Acidity { get; set; } = "";
        [XmlElement]
        public string Exchangeable_Al { get; set; } = "";
        [XmlElement]
        public string Exchangeable_H { get; set; } = "";
        [XmlElement]
        public string ECE { get; set; } = "";
        [XmlElement]
        public string TDS { get; set; } = "";
    }

    /// <summary>
    /// Has no XmlType, so serialized on its own it takes the class name. Inside a parent, the
    /// parent member's name is used instead.
    /// </summary>
    [Serializable]
    public class SoilTestReportXMLFooter
    {
        [XmlElement]
        public string ReportDate { get; set; } = "";
        [XmlElement]
        public string ConsultantInfoLine1 { get; set; } = "";
        [XmlElement]
        public string ConsultantInfoLine2 { get; set; } = "";
    }

    /// <summary>
    /// Holds one image path. XmlElement("Path") repeats the default name.
    /// </summary>
    [Serializable]
    [XmlType("Graph")]
    public class SoilTestReportXMLGraph
    {
        [XmlElement("Path")]
        public string Path { get; set; } = "";
    }

    /// <summary>
    /// Typed as ReportHeader. It holds the same five values as the herbicide report header, but as
    /// properties serialized by XmlSerializer.
    /// </summary>
    [Serializable]
    [XmlType("ReportHeader")]
    public class SoilTestReportXMLHeader
    {
        [XmlElement]
        public string ConsultantLogo { get; set; } = "";
        [XmlElement]
        public string FarmName { get; set; } = "";
        [XmlElement]
        public string Date { get; set; } = "";
        [XmlElement]
        public string ConsultantInfoLine1 { get; set; } = "";
        [XmlElement]
        public string ConsultantInfoLine2 { get; set; } = "";
    }
}
