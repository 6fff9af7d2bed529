/*
 * Lists a field's crop plantings, each paired with its varieties, with the newest crop year first.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

using SQLite;

namespace BelroVan
{
    public class HistoryLogic
    {

        public List<HistoryListObject> fetchingData(string fieldID)
        {
            List<HistoryListObject> returnValue_HistoryObjectList = new List<HistoryListObject>();

            FieldDB fieldDB = FieldDB_Manager.getField(fieldID);
            var cropPlantingList = FieldDB_Manager.CropPlantings(fieldDB);

            foreach (var currentCropPlanting in cropPlantingList)
            {
                var historyObject = new HistoryListObject();
                historyObject.cropPlanting = currentCropPlanting;
                historyObject.cropPlantingVarietyList = CropPlantingDB_Manager.CropPlantingVarieties(currentCropPlanting);
                returnValue_HistoryObjectList.Add(historyObject);
            }
            returnValue_HistoryObjectList.Sort(delegate(HistoryListObject object1, HistoryListObject object2)
            {
                // Negating the comparison reverses the order, so 2021 sorts before 2019. The sort
                // is unstable, so plantings with the same year may come out in any order.
                return -1 * object1.cropPlanting.cropYear.CompareTo(object2.cropPlanting.cropYear);
            });
            return returnValue_HistoryObjectList;
        }
    }
}
