using System;

namespace RenraTec.Models
{
    /// <summary>
    /// This is the base interface for TissueTestReportTissueTest objects in CropRecords.
    /// The interface is a required source of abstraction since at a minimum 
    /// it lets us ...
    /// </summary>
    public interface ITissueTestReportTissueTest
    {
        /// <summary>
        /// This link row joins one tissue test to one report.
        /// </summary>
        Guid TissueTestID { get; set; }

        Guid TissueTestReportID { get; set; }

        /// <summary>
        /// This is the key of the link row itself.
        /// </summary>
        Guid TissueTestReportTissueTestID { get; set; }

        /// <summary>
        /// Use the AddRevision overload when the deletion has to be recorded for server sync.
        /// </summary>
        bool Delete();

        /// <summary>
        /// Pass AddRevision as true to add the deleted record to the 
        /// ServerRevisions table.
        /// </summary>
        /// <param name="AddRevision"></param>
        bool Delete(bool AddRevision);

        bool Load(Guid TissueTestReportTissueTestIDToLoad);

        /// <summary>
        /// This is the row key used when the record is stored and synced.
        /// </summary>
        Guid RowID();

        bool Save();
    }
}
