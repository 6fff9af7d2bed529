/*
 * Describes one plant tissue test record. Most nutrients appear as a group of four strings: the
 * value, a _High, a _Low and an _Interp entry. The record also holds Guid links to a field, a
 * field area, a sample name, a GPS location and the importing contact, plus import metadata.
 * Several members have no setter (IField, ITissueTestFieldArea, ReportDateString,
 * ReportTimeString), so their values come from the implementation rather than from assignment.
 * AddValuesToList, two load methods, two Delete overloads and Save complete the contract.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraTec.Models
{
    /// <summary>
    /// This is the base interface for TissueTest objects in CropRecords.
    /// The interface is a required source of abstraction since at a minimum 
    /// it lets us ...
    /// </summary>
    public interface ITissueTest
    {
        /// <summary>
        /// The four Al members follow the per-nutrient pattern repeated through the interface.
        /// Because all four are strings, nothing in this contract compares the value against the
        /// _Low or _High entries.
        /// </summary>
        string Al_Interp { get; set; }

        string Al_ppm { get; set; }

        string Al_ppm_High { get; set; }

        string Al_ppm_Low { get; set; }

        string B_Interp { get; set; }

        string B_ppm { get; set; }

        string B_ppm_High { get; set; }

        string B_ppm_Low { get; set; }

        string Ca_Interp { get; set; }

        string Ca_Percent { get; set; }

        string Ca_Percent_High { get; set; }

        string Ca_Percent_Low { get; set; }

        string Cl_Interp { get; set; }

        string Cl_Percent { get; set; }

        string Cl_Percent_High { get; set; }

        string Cl_Percent_Low { get; set; }

        string Crop { get; set; }

        string Cu_Interp { get; set; }

        string Cu_ppm { get; set; }

        string Cu_ppm_High { get; set; }

        string Cu_ppm_Low { get; set; }

        string Fe_Interp { get; set; }

        string Fe_ppm { get; set; }

        string Fe_ppm_High { get; set; }

        string Fe_ppm_Low { get; set; }

        /// <summary>
        /// Returns the IField object for this TissueTest
        /// </summary>
        IField IField { get; }

        /// <summary>
        /// FieldID has a setter while IField above has only a getter, so through this interface the
        /// ID is the only way to change which field the record refers to.
        /// </summary>
        Guid FieldID { get; set; }

        Guid GPSLocationID { get; set; }

        string GrowthStage { get; set; }

        DateTime ImportDate { get; set; }

        string ImportDescription { get; set; }

        /// <summary>
        /// The contact object and ImportedByFarmContactID are both settable, and the interface does
        /// not keep them consistent with each other.
        /// </summary>
        IFarmContact IImportedByFarmContact { get; set; }

        Guid ImportedByFarmContactID { get; set; }

        string ImportFileName { get; set; }

        string ImportPath { get; set; }

        string ImportType { get; set; }

        string K_Interp { get; set; }

        string K_Percent { get; set; }

        string K_Percent_High { get; set; }

        string K_Percent_Low { get; set; }

        string LabNumber { get; set; }

        string Mg_Interp { get; set; }

        string Mg_Percent { get; set; }

        string Mg_Percent_High { get; set; }

        string Mg_Percent_Low { get; set; }

        string Mn_Interp { get; set; }

        string Mn_ppm { get; set; }

        string Mn_ppm_High { get; set; }

        string Mn_ppm_Low { get; set; }

        string Mo_Interp { get; set; }

        string Mo_ppm { get; set; }

        string Mo_ppm_High { get; set; }

        string Mo_ppm_Low { get; set; }

        string N_Interp { get; set; }

        string N_Percent { get; set; }

        string N_Percent_High { get; set; }

        string N_Percent_Low { get; set; }

        string N1_Interp { get; set; }

        string N1_ppm { get; set; }

        string N1_ppm_High { get; set; }

        string N1_ppm_Low { get; set; }

        string Na_Interp { get; set; }

        string Na_Percent { get; set; }

        string Na_Percent_High { get; set; }

        string Na_Percent_Low { get; set; }

        string NO3N_Interp { get; set; }

        string NO3N_ppm { get; set; }

        string NO3N_ppm_High { get; set; }

        string NO3N_ppm_Low { get; set; }

        string P_Interp { get; set; }

        string P_Percent { get; set; }

        string P_Percent_High { get; set; }

        string P_Percent_Low { get; set; }

        /// <summary>
        /// ReportDate is a settable DateTime, while ReportDateString and ReportTimeString below are
        /// get-only, so their text cannot be assigned directly.
        /// </summary>
        DateTime ReportDate { get; set; }

        string ReportDateString { get; }

        string ReportNumber { get; set; }

        string ReportTimeString { get; }

        /// <summary>
        /// Result_JSON is an opaque string here, and no schema or version is declared alongside it.
        /// </summary>
        string Result_JSON { get; set; }

        string S_Interp { get; set; }

        string S_Percent { get; set; }

        string S_Percent_High { get; set; }

        string S_Percent_Low { get; set; }

        string SampleID { get; set; }

        /// <summary>
        /// Returns the ITissueTestFieldArea object for TissueTestFieldAreaID
        /// </summary>
        ITissueTestFieldArea ITissueTestFieldArea { get; }
        /// <summary>
        /// The Guid type matches what ITissueTestFieldAreaRepository.GetTissueTestFieldAreaIDByName
        /// returns. The get-only ITissueTestFieldArea property above is documented as the object
        /// for this ID.
        /// </summary>
        Guid TissueTestFieldAreaID { get; set; }

        Guid TissueTestID { get; set; }

        Guid TissueTestSampleNameID { get; set; }

        string Zn_Interp { get; set; }

        string Zn_ppm { get; set; }

        string Zn_ppm_High { get; set; }

        string Zn_ppm_Low { get; set; }

        /// <summary>
        /// The method returns void and takes an existing List&lt;string&gt;, so its output reaches
        /// the caller only through changes made to that list.
        /// </summary>
        void AddValuesToList(List<string> list);

        /// <summary>
        /// The parameterless Delete sits beside an overload whose AddRevision flag also records the
        /// deletion in ServerRevisions.
        /// </summary>
        bool Delete();

        /// <summary>
        /// Pass AddRevision as true to add the deleted record to the 
        /// ServerRevisions table.
        /// </summary>
        /// <param name="AddRevision"></param>
        /// <returns>true if the deletion was successful</returns>
        bool Delete(bool AddRevision);

        /// <summary>
        /// Load and LoadTissueTest both take a Guid and return bool, and the interface does not say
        /// how the two differ.
        /// </summary>
        bool Load(Guid TissueTestIDToLoad);

        /// <summary>
        /// Load a record from the sqliteDB using TissueTestIDToLoad.
        /// </summary>
        /// <param name="TissueTestIDToLoad">SLUID to uniquely identify this object</param>
        /// <returns>true if successful</returns>
        bool LoadTissueTest(Guid TissueTestIDToLoad);

        Guid RowID();

        bool Save();
    }
}
