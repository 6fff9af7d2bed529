using System;

namespace RenraTec.Models
{
    /// <summary>
    /// One field's entry in a scouting report. It ties a field and a crop planting to a weed
    /// observation. Each object property has a matching ID property, and the two should refer to
    /// the same record.
    /// </summary>
    public interface IFieldScoutingReportField
    {
        /// <summary>
        /// Property CropPlanting
        /// </summary>
        ICropPlanting ICropPlanting { get; set; }

        /// <summary>
        /// Property CropPlantingID
        /// </summary>
        Guid CropPlantingID { get; set; }

        /// <summary>
        /// Property Field
        /// </summary>
        IField IField { get; set; }

        /// <summary>
        /// Property FieldID
        /// </summary>
        Guid FieldID { get; set; }

        /// <summary>
        /// Property FieldScoutingReportFieldID
        /// </summary>
        Guid FieldScoutingReportFieldID { get; set; }

        /// <summary>
        /// Property FieldScoutingReportID
        /// </summary>
        Guid FieldScoutingReportID { get; set; }

        /// <summary>
        /// Property WeedObservationID
        /// </summary>
        Guid WeedObservationID { get; set; }

        /// <summary>
        /// Property WeedObservation
        /// </summary>
        IWeedObservation IWeedObservation { get; set; }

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
        bool Load(Guid FieldScoutingReportFieldIDToLoad);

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
