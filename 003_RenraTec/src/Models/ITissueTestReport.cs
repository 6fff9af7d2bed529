using System;
using System.Collections.Generic;

namespace RenraTec.Models
{
    /// <summary>
    /// This is the base interface for TissueTestReport objects in CropRecords.
    /// The interface is a required source of abstraction since at a minimum 
    /// it lets us ...
    /// </summary>
    public interface ITissueTestReport
    {

        string Description { get; set; }

        IFarm IFarm { get; set; }

        Guid FarmContactID { get; set; }

        Guid FarmID { get; set; }

        /// <summary>
        /// The report contents are stored as JSON. Read it according to ReportDataVersion.
        /// </summary>
        string ReportDataJSON { get; set; }

        string ReportDataVersion { get; set; }

        DateTime ReportDate { get; set; }

        Guid TissueTestReportID { get; set; }

        /// <summary>
        /// Use the AddRevision overload when the deletion has to be recorded for server sync.
        /// </summary>
        void Delete();

        /// <summary>
        /// Pass AddRevision as true to add the deleted record to the 
        /// ServerRevisions table.
        /// </summary>
        /// <param name="AddRevision"></param>
        void Delete(bool AddRevision);

        bool Load(Guid TissueTestReportIDToLoad);

        /// <summary>
        /// This discards unsaved changes by re-reading the record.
        /// </summary>
        bool Reload();

        /// <summary>
        /// This is the row key used when the record is stored and synced.
        /// </summary>
        Guid RowID();
        void Save();

        /// <summary>
        /// This lists the fields that appear on this report.
        /// </summary>
        List<IField> IFieldsOnReport();

        /// <summary>
        /// This returns the tests on this report for the given field.
        /// </summary>
        List<ITissueTest> IGetTissueTestsOnReportForField(IField field);
    }
}
