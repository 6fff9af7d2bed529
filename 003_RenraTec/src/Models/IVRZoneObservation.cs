using System;

namespace RenraTec.Models
{
    /// <summary>
    /// This is the base interface for VRZoneObservation objects in CropRecords.
    /// The interface is a required source of abstraction since at a minimum 
    /// it lets us ...
    /// </summary>
    public interface IVRZoneObservation
    {
        /// <summary>
        /// This marks whether the observation is finished.
        /// </summary>
        bool Complete { get; set; }

        ICropPlanting ICropPlanting { get; set; }

        Guid CropPlantingID { get; set; }

        /// <summary>
        /// This IFarmContact should be the one taking the observation.
        /// </summary>
        IFarmContact IFarmContact { get; set; }

        Guid FarmContactID { get; set; }

        /// <summary>
        /// This is the field object that matches FieldID.
        /// </summary>
        IField IField { get; set; }

        /// <summary>
        /// This is the whole-field image object that matches FileReferenceIDField.
        /// </summary>
        IFileReference IFieldFileReference { get; set; }

        Guid FieldID { get; set; }

        /// <summary>
        /// This ties the observation to a field operation and a work order.
        /// </summary>
        Guid FieldOperationID { get; set; }

        Guid FieldWorkOrderID { get; set; }

        /// <summary>
        /// There is one field image and up to five zone images. Each ID goes with the file and
        /// rotation that have the same suffix.
        /// </summary>
        Guid FileReferenceIDField { get; set; }

        Guid FileReferenceIDZone1 { get; set; }

        Guid FileReferenceIDZone2 { get; set; }

        Guid FileReferenceIDZone3 { get; set; }

        Guid FileReferenceIDZone4 { get; set; }

        Guid FileReferenceIDZone5 { get; set; }

        /// <summary>
        /// These are the zone image objects, each matching the FileReferenceIDZone with the same
        /// number.
        /// </summary>
        IFileReference IFileReferenceZone1 { get; set; }

        IFileReference IFileReferenceZone2 { get; set; }

        IFileReference IFileReferenceZone3 { get; set; }

        IFileReference IFileReferenceZone4 { get; set; }

        IFileReference IFileReferenceZone5 { get; set; }

        /// <summary>
        /// These are rotation values for each image. Their unit is not defined here.
        /// </summary>
        double FileRefRotField { get; set; }

        double FileRefRotZone1 { get; set; }

        double FileRefRotZone2 { get; set; }

        double FileRefRotZone3 { get; set; }

        double FileRefRotZone4 { get; set; }

        double FileRefRotZone5 { get; set; }

        Guid GPSLocationID { get; set; }

        string Notes { get; set; }

        /// <summary>
        /// This holds DateTime ticks as a long.
        /// </summary>
        long ObservationDateTicks { get; set; }

        Guid VRZoneObservationID { get; set; }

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

        bool Load(Guid VRZoneObservationIDToLoad);

        /// <summary>
        /// This discards unsaved changes by re-reading the record.
        /// </summary>
        bool Reload();

        /// <summary>
        /// This is the row key used when the record is stored and synced.
        /// </summary>
        Guid RowID();

        /// <summary>
        /// Handles the saving of other objects as necessary.
        /// </summary>
        void Save();
    }

}
