/*
 * Pairs one crop planting with its varieties to make one row of a field's history list.
 */
using BelroVan;
using System.Collections.Generic;

namespace BelroVan
{
    public class HistoryListObject
    {
        public CropPlantingDB cropPlanting;
        public List<CropPlantingVarietyDB> cropPlantingVarietyList;

        public HistoryListObject()
        {
        }
    }
}
