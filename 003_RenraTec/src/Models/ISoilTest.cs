/*
 * Describes one soil test record. It holds Guid links to a field area, a sample name, a field, a
 * GPS location, the importing contact, a variable rate prescription and an import batch, along
 * with import metadata. It also carries a long list of lab measurements and recommendations, and
 * Delete, Reload and Save methods that each report their outcome as a bool. Almost every
 * measurement is typed as string, so callers must parse values before doing arithmetic. The
 * exceptions are PercentOfField as double, NO3_0_12ppm as int, and the DateTime dates.
 */
using System;
using RenraTec.Reports;

namespace RenraTec.Models
{
    /// <summary>
    /// This is the base interface for SoilTest objects in CropRecords.
    /// The interface are a required source of abstraction since at a minimum 
    /// it lets us ...
    /// </summary>
    public interface ISoilTest
    {
        /// <summary>
        /// SoilTestID is this record's own Guid key, and it is distinct from every foreign Guid
        /// below.
        /// </summary>
        System.Guid SoilTestID { get; set; }
        /// <summary>
        /// This has the same name and Guid type as the key of ISoilTestFieldArea, which
        /// ISoilTestFieldAreaRepository.GetSoilTestFieldAreaIDByName returns from a name lookup.
        /// </summary>
        System.Guid SoilTestFieldAreaID { get; set; }
        System.Guid SoilTestSampleNameID { get; set; }

        /// <summary>
        /// This raw sample name string sits beside the Guid SoilTestSampleNameID, and the interface
        /// does not keep the two in step, so setting one leaves the other unchanged.
        /// </summary>
        string SoilTestSampleNameRaw { get; set; }
        System.Guid FieldID { get; set; }
        string ReportNumber { get; set; }
        DateTime ReportDate { get; set; }
        /// <summary>
        /// PercentOfField is a double with no range check in this contract, so any value, including
        /// zero or a negative, can be assigned.
        /// </summary>
        double PercentOfField { get; set; }

        string ImportPath { get; set; }
        string ImportType { get; set; }
        string ImportFileName { get; set; }
        string ImportIdentifier { get; set; }
        /// <summary>
        /// ExistsInDatabase has only a getter, so callers can read whether the record is stored but
        /// cannot assign it; the implementation decides the answer.
        /// </summary>
        bool ExistsInDatabase { get; }
        DateTime ImportDate { get; set; }
        string ImportDescription { get; set; }

        string UseForNYear { get; set; }
        string pH { get; set; }
        string Mn { get; set; }
        string NO3 { get; set; }
        string Cu { get; set; }
        string K { get; set; }
        string Cl { get; set; }
        string P { get; set; }
        string Salinity { get; set; }
        string B { get; set; }
        string Zn { get; set; }
        string Texture { get; set; }
        string S { get; set; }
        string OMPercent { get; set; }
        /// <summary>
        /// Unlike the neighbouring measurements, this value is an int. It therefore has no empty
        /// state distinct from 0, and it must be converted when listed beside the string values.
        /// </summary>
        int NO3_0_12ppm { get; set; }
        string BrayP1_ppm { get; set; }
        string Magnesium_ppm { get; set; }
        string Calcium_ppm { get; set; }
        string Iron_ppm { get; set; }
        string Aluminum_ppm { get; set; }
        string Na_ppm { get; set; }
        string P_SaturationPercent { get; set; }
        string Mg_Percent { get; set; }
        string Ca_Percent { get; set; }
        string H_Percent { get; set; }
        string Na_Percent { get; set; }
        string K_Percent { get; set; }
        string SampleDepth { get; set; }
        string LabNumber { get; set; }

        string pH_Buffer { get; set; }
        string CEC { get; set; }
        string KperMg { get; set; }
        string NO3SubSoil { get; set; }
        string SalinitySubSoil { get; set; }
        string Bicarb { get; set; }
        string P_Olsen { get; set; }
        string P_MK { get; set; }
        string S_SubSoil_ppm { get; set; }
        /// <summary>
        /// These three Guids are set independently of each other and of FieldID, and nothing here
        /// checks that they point at related records.
        /// </summary>
        Guid GPSLocationID { get; set; }
        Guid ImportedByFarmContactID { get; set; }
        Guid VariableRatePrescriptionID { get; set; }

        string NO3_0_6 { get; set; }
        string NO3_6_24 { get; set; }
        string Total_N { get; set; }
        string VAST { get; set; }
        string SLAN { get; set; }
        string ExcessLime { get; set; }
        string PH_SubSoil { get; set; }
        string Solvita { get; set; }
        string H2O_Nitrate { get; set; }
        string H2O_Ammoniacal { get; set; }
        string CN_Ratio { get; set; }
        string Organic_N_WEON { get; set; }
        string Inorganic_N { get; set; }
        string MacWEON { get; set; }
        string WEOC { get; set; }
        string Total_Est_N_Release { get; set; }
        string Total_P_H3A { get; set; }
        string Inorganic_P_H3A { get; set; }
        string Organic_P_H3A { get; set; }
        string Available_P2O5 { get; set; }
        string K_H3A { get; set; }
        string Ca_H3A { get; set; }
        string Ca_Sat { get; set; }
        string Fe_H3A { get; set; }
        string Al_H3A { get; set; }
        string Fe_and_Al_Factor { get; set; }
        string CropStage { get; set; }
        string ZoneID { get; set; }
        string LayerID { get; set; }

        string SampleID { get; set; }
        string TestPackage { get; set; }

        /// <summary>
        /// SoilTestImportID is a Guid link held separately from the string import fields above
        /// (ImportPath, ImportFileName, ImportIdentifier), which are not derived from it here.
        /// </summary>
        Guid SoilTestImportID { get; set; }

        string Acid_Sat { get; set; }
        string Ca_Colon_Mg { get; set; }
        string Ca_Plus_Mg_Over_K { get; set; }
        string Cl_ppm { get; set; }
        string Clay_Percent { get; set; }
        string Density { get; set; }
        string Exch_Acid_KCl { get; set; }
        string Mg_Colon_K { get; set; }
        string Mo_ppm { get; set; }
        string Na_Colon_K { get; set; }
        string S_ppm { get; set; }
        string S_SubSoil_lb { get; set; }
        string S_Value { get; set; }
        string Test_Units { get; set; }
        string Sand_Percent { get; set; }
        string Silt_Percent { get; set; }
        string Gravel_Percent { get; set; }
        string P_Percent_Rate { get; set; }
        string Al_Percent { get; set; }
        string Al_Percent_Rate { get; set; }
        string Gfi { get; set; }
        string P_Kelowna { get; set; }
        string P_Mehlich_3 { get; set; }
        string Co { get; set; }
        string Cr { get; set; }
        string Ni { get; set; }
        string Pb { get; set; }
        string BrayP2_ppm { get; set; }
        string WETK { get; set; }
        string Silicon_Supplementary { get; set; }
        string Clay_MIR { get; set; }
        string OM_MIR { get; set; }

        string N_Category { get; set; }
        string N_Volatilization { get; set; }
        string Reserve_K { get; set; }

        /// <summary>
        /// The yield target, crop and Recommended_* values are plain strings like the lab results,
        /// so no unit or numeric format is enforced for them.
        /// </summary>
        string Yield_Target { get; set; }
        string Crop {  get; set; }
        string Recommended_N { get; set; }
        string Recommended_P { get; set; }
        string Recommended_K { get; set; }
        string Recommended_Lime { get; set; }
        string Recommended_Lime_Type { get; set; }
        string Recommended_Zn { get; set; }
        string Recommended_S { get; set; }

        string Sampling_Date { get; set; }
        string PH_CaCl2 { get; set; }
        string Organic_Carbon { get; set; }
        string Texture2 { get; set; }
        string NH4 { get; set; }
        string P_Colwell { get; set; }
        string PBI_PCol { get; set; }
        string Ca_cmol { get; set; }
        string Mg_cmol { get; set; }
        string K_cmol { get; set; }
        string Na_cmol { get; set; }
        string GTRI { get; set; }
        string ECR { get; set; }
        string Exchangeable_Acidity { get; set; }
        string Exchangeable_Al { get; set; }
        string Exchangeable_H { get; set; }
        string ECE { get; set; }
        string TDS { get; set; }

        // These are not in the database -- helper methods
        bool Delete();
        /// <summary>
        /// Reload and Save return only a bool, so a caller learns whether the call succeeded but
        /// gets no reason for a failure through this interface.
        /// </summary>
        bool Reload();
        bool Save();
    }
}
