/*
 * Declares a field observation linked to a farm contact, a field, a crop planting, a field
 * operation and an observation request, with a date, a type string, a severity, notes and a
 * Complete flag. Despite the weed name, it returns detail lists for weeds, diseases, insects and
 * crop health as well as notes, and weed details are also offered sorted by weed type. Crop stages
 * are looked up by crop planting variety ID, one IWeedObservationCropStage per call. Load and
 * Reload return a Boolean, and Delete and Save return nothing.
 */
using RenraTec;
using System;
using System.Collections.Generic;

namespace RenraTec.Models
{
    public interface IWeedObservation
    {
        Guid                        WeedObservationID                   { get; set; }
        Guid                        WeedObservationRequestID            { get; set; }
        Guid                        FarmContactID                       { get; set; }
        Guid                        FieldID                             { get; set; }
        DateTime                    ObservationDate                     { get; set; }
        /// <summary>
        /// ObservationType is a plain string, so this interface does not fix the set of types.
        /// </summary>
        string                      ObservationType                     { get; set; }
        Guid                        CropPlantingID                      { get; set; }
        Guid                        FieldOperationID                    { get; set; }
        /// <summary>
        /// A map file is referenced both by this Guid and by the IFieldMapFileReference object view
        /// below.
        /// </summary>
        Guid                        FieldMapFileReferenceID             { get; set; }
        string                      FieldVolunteerRating                { get; set; }
        Guid                        GPSLocationID                       { get; set; }
        string                      Notes                               { get; set; }
        string                      Severity                            { get; set; }
        Boolean                     Complete                            { get; set; }

        ICropPlanting               ICropPlanting                       { get; set; }
        IFarmContact                IFarmContact                        { get; set; }
        IField                      IField                              { get; set; }
        IFileReference              IFieldMapFileReference              { get; set; }

        void                        Delete();
        void                        Delete(Boolean AddRevision);
        Boolean                     Load(Guid WeedObservationIDToLoad);
        Boolean                     Reload();
        Guid                        RowID();
        void                        Save();

        /// <summary>
        /// The sorted and unsorted weed-detail lists have the same element type,
        /// IWeedObservationDetail.
        /// </summary>
        List<IWeedObservationDetail> 
                                    IWeedObservationDetailsSortedByWeedType();
        List<IWeedObservationDetail> 
                                    IWeedObservationDetails();
        List<IDiseaseObservationDetail>
                                    IDiseaseObservationDetails();
        List<IInsectObservationDetail>
                                    IInsectObservationDetails();
        List<ICropHealthObservationDetail>
                                    ICropHealthObservationDetails();
        List<INote>                 INotes();

        IWeedObservationCropStage   IGetCropStageForCropPlantingVariety
                                                                        (Guid cropPlantingVarietyID);
    }
}
