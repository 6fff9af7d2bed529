using System;

namespace RenraTec.Models
{
	/// <summary>
	/// Record of a produced PDF for a field history report. It repeats FarmID, FarmContactID and
	/// ReportDate so it can be listed without loading the report. Its Save and Delete return void,
	/// so failures cannot come back as a bool.
	/// </summary>
	public interface IFieldHistoryReportPDF
	{
        /// <summary>
        /// Property FarmContactID
        /// </summary>
        Guid FarmContactID { get; set; }

        /// <summary>
        /// Property FarmID
        /// </summary>
        Guid FarmID { get; set; }

        /// <summary>
        /// Property FieldHistoryReportID
        /// </summary>
        Guid FieldHistoryReportID { get; set; }

        /// <summary>
        /// Property FieldHistoryReportPDFID
        /// </summary>
        Guid FieldHistoryReportPDFID { get; set; }

        /// <summary>
        /// Property FileReferenceID
        /// </summary>
        Guid FileReferenceID { get; set; }

        /// <summary>
        /// Property ReportDate
        /// </summary>
        DateTime ReportDate { get; set; }

        /// <summary>
        /// Delete method
        /// </summary>
        /// <returns></returns>
        void Delete();

        /// <summary>
        /// Delete with AddRevision
        /// </summary>
        /// <param name="AddRevision"></param>
        /// <returns></returns>
        void Delete(bool AddRevision);

        /// <summary>
        /// RowID
        /// </summary>
        Guid RowID();

        /// <summary>
        /// Save method
        /// </summary>
        void Save();
	}
}
