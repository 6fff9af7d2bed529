/*
 * Declares the crop stage recorded for one crop planting variety within an observation. It stores
 * both the planting variety ID and the crop variety ID, a copy of the variety name, the stage
 * string, a read-only CropAndVarietyString and settable object views of both varieties.
 */
using System;

namespace RenraTec.Models
{
    public interface IWeedObservationCropStage
    {
        Guid                WeedObservationCropStageID { get; set; }
        Guid                WeedObservationID { get; set; }
        Guid                CropPlantingVarietyID { get; set; }
        Guid                CropVarietyID { get; set; }
        string              CropVarietyName { get; set; }
        string              CropStage { get; set; }

        string              CropAndVarietyString { get; }
        ICropPlantingVariety
                            ICropPlantingVariety { get; set; }
        ICropVariety        ICropVariety { get; set; }

        void                Delete();
        void                Delete(Boolean AddRevision);
        Boolean             Load(Guid WeedObservationCropStageIDToLoad);
        Guid                RowID();
        void                Save();
    }
}
