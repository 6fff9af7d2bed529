using System;
using System.Collections.Generic;

namespace RenraTec.Models
{
    /// <summary>
    /// This is the base interface for VRZoneReport objects in CropRecords.
    /// The interface is a required source of abstraction since at a minimum 
    /// it lets us ...
    /// </summary>
    public interface IVRZoneReport
    {
        string Description { get; set; }

        /// <summary>
        /// This is the farm object that matches FarmID.
        /// </summary>
        IFarm IFarm { get; set; }

        /// <summary>
        /// Returns the IFarmContact object for FarmContactID.
        /// </summary>
        IFarmContact IFarmContact { get; set; }

        Guid FarmContactID { get; set; }

        Guid FarmID { get; set; }

        /// <summary>
        /// This holds DateTime ticks as a long.
        /// </summary>
        long ReportDateTicks { get; set; }

        Guid VRZoneReportID { get; set; }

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

        bool Load(Guid VRZoneReportIDToLoad);

        /// <summary>
        /// This discards unsaved changes by re-reading the record.
        /// </summary>
        bool Reload();

        /// <summary>
        /// This is the row key used when the record is stored and synced.
        /// </summary>
        Guid RowID();

        bool Save();

        /// <summary>
        /// This returns the link rows that tie observations to this report.
        /// </summary>
        List<IVRZoneReportObservation> IVRZoneReportObservations();
    }
}
