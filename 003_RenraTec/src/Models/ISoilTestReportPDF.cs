using System;

namespace RenraTec.Models
{
    /// <summary>
    /// This is the base interface for SoilTestReportPDF
    /// objects in CropRecords.
    /// The interface is a required source of abstraction since at a minimum 
    /// it lets us ...
    /// </summary>
    public interface ISoilTestReportPDF
    {
        /// <summary>
        /// A PDF record ties a stored file to a soil test report through FileReferenceID.
        /// </summary>
        Guid FarmContactID { get; set; }

        Guid FarmID { get; set; }

        /// <summary>
        /// This points to the stored PDF file, not to its contents.
        /// </summary>
        Guid FileReferenceID { get; set; }

        DateTime ReportDate { get; set; }

        /// <summary>
        /// This links the PDF to its parent report.
        /// </summary>
        Guid SoilTestReportID { get; set; }

        Guid SoilTestReportPDFID { get; set; }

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
