using System;

namespace RenraTec.Models
{
    /// <summary>
    /// One field's part of a field history report. It is tied to the report by FieldHistoryReportID
    /// and to the field by FieldID. ReportDataJSON should be read together with ReportDataVersion
    /// so the stored shape is known.
    /// </summary>
    public interface IFieldHistoryReportField
    {
        /// <summary>
        /// Property Field
        /// </summary>
        IField IField { get; set; }

        /// <summary>
        /// Property FieldHistoryReportFieldID
        /// </summary>
        Guid FieldHistoryReportFieldID { get; set; }

        /// <summary>
        /// Property FieldHistoryReportID
        /// </summary>
        Guid FieldHistoryReportID { get; set; }

        /// <summary>
        /// Property FieldID
        /// </summary>
        Guid FieldID { get; set; }

        /// <summary>
        /// Property ReportDataJSON
        /// </summary>
        string ReportDataJSON { get; set; }

        /// <summary>
        /// Property ReportDataVersion
        /// </summary>
        string ReportDataVersion { get; set; }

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
        bool Delete(bool AddRevision);

        /// <summary>
        /// Load method
        /// </summary>
        /// <returns></returns>
        bool Load(Guid FieldHistoryReportFieldIDToLoad);

        /// <summary>
        /// RowID
        /// </summary>
        Guid RowID();

        /// <summary>
        /// Save method
        /// </summary>
        bool Save();
    }

    /// <summary>
    /// This interface and implementation is needed for sharing with RecordCenter where the JSON does not have the complete structure
    /// FieldHistoryReportField_Data is the complete structure
    /// </summary>
    public interface IFieldHistoryReportField_Data
    {
        /// <summary>
        /// Property ReportDataVersion
        /// </summary>
        string ReportDataVersion { get; set; }

        /// <summary>
        /// Serializes the data structure to the JSON text that is stored in ReportDataJSON.
        /// </summary>
        string ToJson();
    }
}
