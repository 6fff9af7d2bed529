using System;
using System.Collections.Generic;

namespace RenraTec.Models
{
    /// <summary>
    /// Report header that covers several fields. It carries report-wide JSON, with one
    /// IFieldHistoryReportField per field. Delete() returns bool here, but Delete(bool) returns
    /// void, so only the first overload reports its outcome.
    /// </summary>
    public interface IFieldHistoryReport
    {
        /// <summary>
        /// Property Description
        /// </summary>
        string Description { get; set; }

        /// <summary>
        /// Property Farm
        /// </summary>
        IFarm IFarm { get; set; }

        /// <summary>
        /// Property FarmContact
        /// </summary>
        IFarmContact IFarmContact { get; set; }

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
        /// Property ReportDataJSON
        /// </summary>
        string ReportDataJSON { get; set; }

        /// <summary>
        /// Property ReportDataVersion
        /// </summary>
        string ReportDataVersion { get; set; }

        /// <summary>
        /// Property ReportDate
        /// </summary>
        DateTime ReportDate { get; set; }

        /// <summary>
        /// Delete method
        /// </summary>
        /// <returns></returns>
        bool Delete();

        /// <summary>
        /// Delete with AddRevision
        /// </summary>
        /// <param name="AddRevision"></param>
        /// <returns></returns>
        void Delete(bool AddRevision);

        /// <summary>
        /// Load method
        /// </summary>
        /// <returns></returns>
        bool Load(Guid FieldHistoryReportIDToLoad);

        /// <summary>
        /// Reload method
        /// </summary>
        /// <returns></returns>
        bool Reload();

        /// <summary>
        /// RowID
        /// </summary>
        Guid RowID();

        /// <summary>
        /// Save method
        /// </summary>
        bool Save();

        /// <summary>
        /// Gets FieldHistoryReportField
        /// </summary>
        /// <returns></returns>
        List<IFieldHistoryReportField> IFieldHistoryReportFields();
    }
}
