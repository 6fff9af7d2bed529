using System;
using System.Collections.Generic;

namespace RenraTec.Models
{
    /// <summary>
    /// This is the base interface for SybebexMapReport objects in CropRecords.
    /// The interface is a required source of abstraction since at a minimum 
    /// it lets us ...
    /// </summary>
    public interface ISybebexMapReport
    {
        string Description { get; set; }

        /// <summary>
        /// Returns the IFarmContact object for FarmContactID
        /// </summary>
        IFarmContact IFarmContact { get; set; }

        Guid FarmContactID { get; set; }

        Guid FarmID { get; set; }

        /// <summary>
        /// This holds DateTime ticks as a long.
        /// </summary>
        long ReportDateTicks { get; set; }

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

        void Save();

        /// <summary>
        /// Pass true to include obsolete entries in the returned list.
        /// </summary>
        List<ISybebexMapReportField> IGetSybebexMapReportFields(bool includeObsolete);

    }
}
