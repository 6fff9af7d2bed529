/*
 * Places a plant stand observation in a report through a link row, also keyed by field and crop
 * planting.
 */
using System;
namespace RenraTec.Models
{
    public interface IPlantStandReportObservation
    {
        /// <summary>
        /// ICropPlanting, IField and IPlantStandObservation have getters only. Through this
        /// interface they change only via their Guid keys.
        /// </summary>
        ICropPlanting ICropPlanting { get; }
        Guid CropPlantingID { get; set; }
        IField IField { get; }
        Guid FieldID { get; set; }
        Guid PlantStandObservationID { get; set; }
        Guid PlantStandReportID { get; set; }
        Guid PlantStandReportObservationID { get; set; }
        IPlantStandObservation IPlantStandObservation { get; }

        bool Delete();
        bool Delete(bool AddRevision);
        bool Load(Guid PlantStandReportObservationIDToLoad);
        bool Reload();
        Guid RowID();
        bool Save();
    }
}
