using System;
using System.Linq;

namespace RenraTec.Models
{
    /// <summary>
    /// This is the base interface for VRZoneReportObservation objects in CropRecords.
    /// The interface are a required source of abstraction since at a minimum 
    /// it lets us ...
    /// </summary>
    public interface IVRZoneReportObservation
    {
        /// <summary>
        /// This access for CropPlanting. It should come from the field planting.
        /// </summary>
        ICropPlanting ICropPlanting { get; set; }

        /// <summary>
        /// This is the key for the ICropPlanting property above.
        /// </summary>
        Guid CropPlantingID { get; set; }

        /// <summary>
        /// This is the field object that matches FieldID.
        /// </summary>
        IField IField { get; set; }

        Guid FieldID { get; set; }

        /// <summary>
        /// Returns the IVRZoneObservation object for VRZoneObservationID
        /// </summary>
        IVRZoneObservation IVRZoneObservation { get; set; }

        /// <summary>
        /// This is the key for the IVRZoneObservation property above.
        /// </summary>
        Guid VRZoneObservationID { get; set; }

        /// <summary>
        /// This links the row to its parent report.
        /// </summary>
        Guid VRZoneReportID { get; set; }

        /// <summary>
        /// This is the key of the link row itself.
        /// </summary>
        Guid VRZoneReportObservationID { get; set; }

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

        bool Load(Guid VRZoneReportObservationIDToLoad);

        /// <summary>
        /// This is the row key used when the record is stored and synced.
        /// </summary>
        Guid RowID();

        /// <summary>
        /// This returns bool, so the caller can see when the save failed.
        /// </summary>
        bool Save();
    }
}
