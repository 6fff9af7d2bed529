using System;

namespace RenraTec.Models
{
    /// <summary>
    /// This is the base interface for SprayReportPDF objects in CropRecords.
    /// The interface are a required source of abstraction since at a minimum 
    /// it lets us ...
    /// </summary>
    public interface ISprayReportPDF
    {
        /// <summary>
        /// A PDF record ties a stored file to a spray report.
        /// </summary>
        Guid FarmContactID { get; set; }

        Guid FarmID { get; set; }

        Guid FileReferenceID { get; set; }

        DateTime ReportDate { get; set; }

        /// <summary>
        /// ReportType tells apart the kinds of PDF that belong to the same spray report.
        /// </summary>
        string ReportType { get; set; }

        Guid SprayReportID { get; set; }

        /// <summary>
        /// This is the key of the PDF record itself.
        /// </summary>
        Guid SprayReportPDFID { get; set; }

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

        /// <summary>
        /// This is the row key used when the record is stored and synced.
        /// </summary>
        Guid RowID();

        void Save();
    }
}
