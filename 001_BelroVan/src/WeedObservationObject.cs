/*
 * Holds one weed observation together with its farm, field, crop planting, GPS location, detail
 * lists, crop planting varieties, crop stages and notes, as public fields for callers to fill.
 */
using System.Collections.Generic;

namespace BelroVan
{
    public class WeedObservationObject
    {
        public WeedObservationDB weedObservation;
        public FarmDB farm;
        public CropPlantingDB cropPlanting;
        public FieldDB field;
        public GPSLocationDB gpsLocation;
        public List<CropHealthObservationDetailDB> cropHealthObservationDetailList;
        public List<CropPlantingVarietyDB> cropPlantingVarietyList;
        public List<DiseaseObservationDetailDB> diseaseObservationDetailList;
        public List<InsectObservationDetailDB> insectObservationDetailList;
        public List<WeedObservationDetailDB> weedObservationDetailList;
        public List<WeedObservationCropStageDB> weedObservationCropStageList;
        public List<NoteObject> noteObjectList;
        /// <summary>
        /// Holds a second WeedObservationObject. The constructor leaves it null.
        /// </summary>
        public WeedObservationObject Original;

        /// <summary>
        /// Gives every member except gpsLocation and Original a non-null empty instance, so callers
        /// can add to the lists without null checks.
        /// </summary>
        public WeedObservationObject()
        {
            weedObservation = new WeedObservationDB();
            field = new FieldDB();
            farm = new FarmDB();
            cropPlanting = new CropPlantingDB();
            cropHealthObservationDetailList = new List<CropHealthObservationDetailDB>();
            cropPlantingVarietyList = new List<CropPlantingVarietyDB>();
            diseaseObservationDetailList = new List<DiseaseObservationDetailDB>();
            insectObservationDetailList = new List<InsectObservationDetailDB>();
            weedObservationDetailList = new List<WeedObservationDetailDB>();
            weedObservationCropStageList = new List<WeedObservationCropStageDB>();
            noteObjectList = new List<NoteObject>();
        }
    }
}
