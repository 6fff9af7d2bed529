using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraTec.Models
{
    /// <summary>
    /// This is the base interface for SoilTestReport objects in CropRecords.
    /// The interface are a required source of abstraction since at a minimum 
    /// it lets us ...
    /// </summary>
    public interface ISoilTestReport
    {

        string Description { get; set; }

        /// <summary>
        /// This is the farm object that matches FarmID.
        /// </summary>
        IFarm IFarm { get; set; }

        Guid FarmContactID { get; set; }

        Guid FarmID { get; set; }

        /// <summary>
        /// This is a string, compared against the Format of ISoilTestReportFormat.
        /// </summary>
        string Format { get; set; }

        /// <summary>
        /// The report contents are stored as JSON. Read it according to ReportDataVersion.
        /// </summary>
        string ReportDataJSON { get; set; }

        /// <summary>
        /// This version string says how ReportDataJSON is laid out. Update it whenever that layout
        /// changes.
        /// </summary>
        string ReportDataVersion { get; set; }

        DateTime ReportDate { get; set; }

        Guid SoilTestReportID { get; set; }

        /// <summary>
        /// This returns bool, while the overload below that controls the revision entry returns
        /// void.
        /// </summary>
        bool Delete();

        /// <summary>
        /// Pass AddRevision as true to add the deleted record to the 
        /// ServerRevisions table.
        /// </summary>
        /// <param name="AddRevision"></param>
        void Delete(bool AddRevision);

        /// <summary>
        /// Load a record from the sqliteDB using SoilTestReportIDToLoad.
        /// </summary>
        /// <param name="SoilTestReportIDToLoad"></param>
        /// <returns></returns>
        bool Load(Guid SoilTestReportIDToLoad);

        /// <summary>
        /// This throws away unsaved changes by re-reading the record.
        /// </summary>
        bool Reload();

        /// <summary>
        /// This is the row key used when the record is stored and synced.
        /// </summary>
        Guid RowID();

        bool Save();

        /// <summary>
        /// Returns a list of field (including Schedule 12s) associated with this report.
        /// </summary>
        /// <returns></returns>
        List<ISoilTestReportField> ISoilTestReportFields();
    }
}
