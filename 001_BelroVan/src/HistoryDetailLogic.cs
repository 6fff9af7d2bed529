/*
 * Builds the history of one crop planting as a single list sorted by time. It makes one entry per
 * field operation and one per weed observation. The field, the planting and the variety list are
 * fetched once and shared by reference across all entries. It also turns a work order into a
 * past-tense label for display.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace BelroVan
{
    public class HistoryDetailLogic
    {

        public static List<HistoryDetailListObject> fetchingData(string cropPlantingID)
        {
            List<HistoryDetailListObject> returnValue_HistoryObjectList = new List<HistoryDetailListObject>();

            UserDatabase userDatabase = Global.navigationState.userDatabase;
            CropPlantingDB cropPlantingDB = CropPlantingDB_Manager.getCropPlanting(cropPlantingID);
            FieldDB fieldDB = CropPlantingDB_Manager.Field(cropPlantingDB);
            // The same list instance is assigned to every entry, so changing it through one entry
            // changes all of them.
            List < CropPlantingVarietyDB> cropPlantingVarietyList = CropPlantingDB_Manager.CropPlantingVarieties(cropPlantingDB);

            foreach(var currentFieldOperation in CropPlantingDB_Manager.FieldOperations(cropPlantingDB))
            {
                var historyDetailObject = new HistoryDetailListObject();
                historyDetailObject.fieldOperation = currentFieldOperation;
                historyDetailObject.fieldWorkOrder = FieldOperationDB_Manager.FieldWorkOrder(currentFieldOperation);
                historyDetailObject.field = fieldDB;
                historyDetailObject.cropPlanting = cropPlantingDB;
                historyDetailObject.cropPlantingVarietyList = cropPlantingVarietyList;
                // Adds one yield lookup per variety for each operation. Three varieties give three
                // entries, fetched again for every operation.
                foreach(var currentVariety in historyDetailObject.cropPlantingVarietyList)
                {
                    var variety = userDatabase.getCropPlantingYieldByCropPlanting(currentVariety.cropPlantingVarietyID);
                    historyDetailObject.cropPlantingYieldList.Add(variety);
                }

                historyDetailObject.fieldOperationBlendList = FieldOperationDB_Manager.Blends(currentFieldOperation);
                historyDetailObject.fieldOperationFertilizerList = FieldOperationDB_Manager.Fertilizers(currentFieldOperation);
                historyDetailObject.fieldOperationFieldWorkList = FieldOperationDB_Manager.FieldWork(currentFieldOperation);
                historyDetailObject.fieldOperationProductList = FieldOperationDB_Manager.Products(currentFieldOperation);
                historyDetailObject.fieldOperationSeedRateList = FieldOperationDB_Manager.SeedRates(currentFieldOperation);
                returnValue_HistoryObjectList.Add(historyDetailObject);
            }
            // Observation entries keep the empty operation and yield lists from the constructor.
            foreach(var currentWeedObservation in CropPlantingDB_Manager.getWeedObservations(cropPlantingDB))
            {
                var historyDetailObject = new HistoryDetailListObject();
                historyDetailObject.weedObservation = currentWeedObservation;
                historyDetailObject.fieldOperation = WeedObservationDB_Manager.getFieldOperation(currentWeedObservation);
                
                // When no operation is linked, a placeholder operation takes the observation date
                // so the sort below can place it. A work order flagged as a weed observation makes
                // getWorkOrderType return "Weed Observation".
                if (historyDetailObject.fieldOperation == null)
                {
                    historyDetailObject.fieldOperation = new FieldOperationDB();
                    historyDetailObject.fieldOperation.startTimeStamp = currentWeedObservation.observationDate;
                    historyDetailObject.fieldWorkOrder = new FieldWorkOrderDB();
                    historyDetailObject.fieldWorkOrder.isWeedObservationWorkOrder = true;
                }
                else
                {
                    historyDetailObject.fieldWorkOrder = FieldOperationDB_Manager.FieldWorkOrder(WeedObservationDB_Manager.getFieldOperation(currentWeedObservation));
                }

                historyDetailObject.field = fieldDB;
                historyDetailObject.cropPlanting = cropPlantingDB;
                historyDetailObject.cropPlantingVarietyList = cropPlantingVarietyList;
                historyDetailObject.weedObservationCropStageList = WeedObservationDB_Manager.getWeedObservationCropStages(currentWeedObservation);
                historyDetailObject.weedObservationDetailList = WeedObservationDB_Manager.getWeedObservationDetails(currentWeedObservation);
                historyDetailObject.insectObservationDetailList = WeedObservationDB_Manager.getInsectObservationDetails(currentWeedObservation);
                historyDetailObject.cropHealthObservationDetailList = WeedObservationDB_Manager.getCropHealthObservationDetails(currentWeedObservation);
                historyDetailObject.diseaseObservationDetailList = WeedObservationDB_Manager.getDiseaseObservationDetails(currentWeedObservation);
                returnValue_HistoryObjectList.Add(historyDetailObject);
            }

            // Oldest first by startTimeStamp. List.Sort is unstable, so entries with equal
            // timestamps may come out in any order.
            returnValue_HistoryObjectList.Sort(delegate(HistoryDetailListObject object1, HistoryDetailListObject object2) {
                return object1.fieldOperation.startTimeStamp.CompareTo(object2.fieldOperation.startTimeStamp);
            });

            return returnValue_HistoryObjectList;
        }

        /// <summary>
        /// Flags are checked in a fixed order: seed, with fertilizer giving "Seeded/Fertilized",
        /// then fertilizer, spray, harvest, field work and weed observation. A work order with none
        /// of these flags is "Field Work". fieldOperationFieldWork is only read for field-work
        /// orders and may be null.
        /// </summary>
        public static String getWorkOrderType(FieldWorkOrderDB fieldWorkOrder, FieldOperationFieldWorkDB fieldOperationFieldWork)
        {
            String returnValue = "";

            if (fieldWorkOrder.isSeedWorkOrder)
            {
                if (fieldWorkOrder.isFertilizerWorkOrder)
                {
                    returnValue = "Seeded/Fertilized";
                }
                else
                {
                    returnValue = "Seeded";
                }
            }
            else if (fieldWorkOrder.isFertilizerWorkOrder)
            {
                returnValue = "Fertilized";
            }
            else if (fieldWorkOrder.isSprayWorkOrder)
            {
                returnValue =  "Sprayed";
            }
            else if (fieldWorkOrder.isHarvestWorkOrder)
            {
                returnValue = "Harvested";
            }
            else if (fieldWorkOrder.isFieldWorkWorkOrder)
            {
				if (fieldOperationFieldWork == null)
				{
					returnValue = "Field Work";
				}
				else
				{
					returnValue = fieldOperationFieldWork.fieldWorkType;
				}

                // Turns known field-work types into past tense; for example, "Swath" becomes
                // "Swathed". Any other type, and the "Field Work" default, pass through unchanged.
                // A null fieldWorkType matches no case and is returned as null.
                switch (returnValue)
                {
                    case "Hill":
                        returnValue = "Hilled";
                        break;
                    case "Cultivate":
                        returnValue = "Cultivated";
                        break;
                    case "Swath":
                        returnValue = "Swathed";
                        break;
                    case "Rake":
                        returnValue = "Raked";
                        break;
                    case "Roll":
                        returnValue = "Rolled";
                        break;
                    case "Plow":
                        returnValue = "Plowed";
                        break;
                    case "Ditch":
                        returnValue = "Ditched";
                        break;
                }
            }
            else if(fieldWorkOrder.isWeedObservationWorkOrder)
            {
                returnValue = "Weed Observation";
            }
            else
            {
                returnValue = "Field Work";
            }
            return returnValue;
        }
    }
}
