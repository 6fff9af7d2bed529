using System;

namespace RenraTec.Models
{
    /// <summary>
    /// Link row between a field history report and a stored file, identified by FileReferenceID. It
    /// holds no file content itself.
    /// </summary>
    public interface IFieldHistoryReportFile
    {
        /// <summary>
        /// Property FieldHistoryReportFileID
        /// </summary>
        Guid FieldHistoryReportFileID { get; set; }

        /// <summary>
        /// Property FieldHistoryReportID
        /// </summary>
        Guid FieldHistoryReportID { get; set; }

        /// <summary>
        /// Property FileReferenceID
        /// </summary>
        Guid FileReferenceID { get; set; }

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
        bool Load(Guid FieldHistoryReportFileIDToLoad);

        /// <summary>
        /// RowID
        /// </summary>
        Guid RowID();

        /// <summary>
        /// Save method
        /// </summary>
        bool Save();
    }
}
