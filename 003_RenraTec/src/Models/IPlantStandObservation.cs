/*
 * Records a plant stand observation for one field and crop planting, also keyed by field operation
 * and work order. It holds a field image and five zones. Each zone has a file key and object, a
 * rotation, raw counts as text and a numeric stand value. Beside these sit the average, unit, row
 * spacing, count length, notes and observation time in ticks.
 */
using System;

namespace RenraTec.Models
{
    public interface IPlantStandObservation
    {
        bool Complete { get; set; }
        ICropPlanting ICropPlanting { get; }
        Guid CropPlantingID { get; set; }
        IFarmContact IFarmContact { get; }
        Guid FarmContactID { get; set; }
        IField IField { get; }
        /// <summary>
        /// The field-level image is named IFieldFileReference, with key FileReferenceIDField. The
        /// zone images use IFileReferenceZoneN and FileReferenceIDZoneN instead.
        /// </summary>
        IFileReference IFieldFileReference { get; set; }
        Guid FieldID { get; set; }
        Guid FieldOperationID { get; set; }
        Guid FieldWorkOrderID { get; set; }
        Guid FileReferenceIDField { get; set; }
        Guid FileReferenceIDZone1 { get; set; }
        Guid FileReferenceIDZone2 { get; set; }
        Guid FileReferenceIDZone3 { get; set; }
        Guid FileReferenceIDZone4 { get; set; }
        Guid FileReferenceIDZone5 { get; set; }
        IFileReference IFileReferenceZone1 { get; set; }
        IFileReference IFileReferenceZone2 { get; set; }
        IFileReference IFileReferenceZone3 { get; set; }
        IFileReference IFileReferenceZone4 { get; set; }
        IFileReference IFileReferenceZone5 { get; set; }
        /// <summary>
        /// There is one rotation per image: FileRefRotField for the field image, then
        /// FileRefRotZone1 to 5 for the zones in the same order.
        /// </summary>
        double FileRefRotField { get; set; }
        double FileRefRotZone1 { get; set; }
        double FileRefRotZone2 { get; set; }
        double FileRefRotZone3 { get; set; }
        double FileRefRotZone4 { get; set; }
        double FileRefRotZone5 { get; set; }
        Guid GPSLocationID { get; set; }
        string Notes { get; set; }
        long ObservationDateTicks { get; set; }
        double PlantStandAvg { get; set; }
        string PlantStandCountLength { get; set; }
        /// <summary>
        /// This is a getter-only pair of a number and a unit. Through this interface only the
        /// string PlantStandCountLength can be assigned. RowSpacingAndUnit pairs with RowSpacing in
        /// the same way.
        /// </summary>
        Tuple<double, string> PlantStandCountLengthAndUnit { get; }
        string PlantStandCountsZone1 { get; set; }
        string PlantStandCountsZone2 { get; set; }
        string PlantStandCountsZone3 { get; set; }
        string PlantStandCountsZone4 { get; set; }
        string PlantStandCountsZone5 { get; set; }
        Guid PlantStandObservationID { get; set; }
        string PlantStandUnit { get; set; }
        double PlantStandZone1 { get; set; }
        double PlantStandZone2 { get; set; }
        double PlantStandZone3 { get; set; }
        double PlantStandZone4 { get; set; }
        double PlantStandZone5 { get; set; }
        string RowSpacing { get; set; }
        Tuple<double, string> RowSpacingAndUnit { get; }

        void Delete();
        void Delete(bool AddRevision);
        bool Load(Guid PlantStandObservationIDToLoad);
        bool Reload();
        Guid RowID();
        void Save();
    }
}
