/*
 * Holds one entry of a crop planting's history, built from either a field operation or a weed
 * observation, together with the field, planting, work order and the detail lists that go with it.
 */
using System.Collections.Generic;

namespace BelroVan
{
    public class HistoryDetailListObject
    {
        public FieldOperationDB fieldOperation;
        public FieldWorkOrderDB fieldWorkOrder;
        public FieldDB field;
        public CropPlantingDB cropPlanting;
        public WeedObservationDB weedObservation;
        public List<CropPlantingVarietyDB> cropPlantingVarietyList;
        public List<FieldOperationBlendDB> fieldOperationBlendList;
        public List<FieldOperationFertilizerDB> fieldOperationFertilizerList;
        public List<FieldOperationFieldWorkDB> fieldOperationFieldWorkList;
        public List<FieldOperationProductDB> fieldOperationProductList;
        public List<FieldOperationSeedRateDB> fieldOperationSeedRateList;
        public List<CropPlantingYieldDB> cropPlantingYieldList;
        public List<WeedObservationCropStageDB> weedObservationCropStageList;
        public List<WeedObservationDetailDB> weedObservationDetailList;
        public List<InsectObservationDetailDB> insectObservationDetailList;
        public List<CropHealthObservationDetailDB> cropHealthObservationDetailList;
        public List<DiseaseObservationDetailDB> diseaseObservationDetailList;

        /// <summary>
        /// Fills every field with an empty object or list so consumers can read members and call
        /// Add without null checks. HistoryDetailLogic relies on this: it adds yields straight into
        /// cropPlantingYieldList and sorts on fieldOperation.startTimeStamp. Lists that a given
        /// entry type never fills stay empty.
        /// </summary>
        public HistoryDetailListObject()
        {
            fieldWorkOrder = new FieldWorkOrderDB();
            fieldOperation = new FieldOperationDB();
            field = new FieldDB();
            cropPlanting = new CropPlantingDB();
            weedObservation = new WeedObservationDB();
            cropPlantingVarietyList = new List<CropPlantingVarietyDB>();
            fieldOperationBlendList = new List<FieldOperationBlendDB>();
            fieldOperationFertilizerList = new List<FieldOperationFertilizerDB>();
            fieldOperationFieldWorkList = new List<FieldOperationFieldWorkDB>();
            fieldOperationProductList = new List<FieldOperationProductDB>();
            fieldOperationSeedRateList = new List<FieldOperationSeedRateDB>();
            cropPlantingYieldList = new List<CropPlantingYieldDB>();
            weedObservationCropStageList = new List<WeedObservationCropStageDB>();
            weedObservationDetailList = new List<WeedObservationDetailDB>();
            insectObservationDetailList = new List<InsectObservationDetailDB>();
            cropHealthObservationDetailList = new List<CropHealthObservationDetailDB>();
            diseaseObservationDetailList = new List<DiseaseObservationDetailDB>();
        }
    }
}
