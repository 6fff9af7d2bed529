using System;

namespace RenraTec.Models
{
    /// <summary>
    /// This is the base interface for SybebexMapReportField objects in CropRecords.
    /// The interface is a required source of abstraction since at a minimum 
    /// it lets us ...
    /// </summary>
    public interface ISybebexMapReportField
    {
        /// <summary>
        /// This links one map to a report, through SybebexMapReportID.
        /// </summary>
        Guid SybebexMapID { get; set; }

        Guid SybebexMapReportFieldID { get; set; }

        /// <summary>
        /// This links the row to its parent report.
        /// </summary>
        Guid SybebexMapReportID { get; set; }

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

        /// <summary>
        /// This returns void, so a failed save is not reported through a return value.
        /// </summary>
        void Save();

        /// <summary>
        /// Lazy load
        /// </summary>
        ISybebexMap ISybebexMap { get; set; }

    }
}
