using System;
using System.Linq;

namespace RenraTec.Models
{
    /// <summary>
    /// A format holds the settings for how a soil test report is laid out, and can belong to a
    /// contact.
    /// </summary>
    public interface ISoilTestReportFormat
    {
        Guid ContactID { get; set; }

        string Description { get; set; }

        string Format { get; set; }

        /// <summary>
        /// An obsolete format is kept so older reports can still refer to it.
        /// </summary>
        bool Obsolete { get; set; }

        /// <summary>
        /// This holds the format's settings object, typed in the Reports namespace.
        /// </summary>
        RenraTec.Reports.SoilTestReportFormat_Data ISoilTestReportFormat_Data { get; set; }

        Guid SoilTestReportFormatID { get; set; }

        /// <summary>
        /// This returns void, so a failure is not reported through a return value.
        /// </summary>
        void Delete();

        /// <summary>
        /// Pass AddRevision as true to add the deleted record to the 
        /// ServerRevisions table.
        /// </summary>
        /// <param name="AddRevision"></param>
        void Delete(bool AddRevision);

        /// <summary>
        /// Gets the record from the database.
        /// </summary>
        bool Reload();

        /// <summary>
        /// This is the row key used when the record is stored and synced.
        /// </summary>
        Guid RowID();

        void Save();

        string ToString();
    }
}
