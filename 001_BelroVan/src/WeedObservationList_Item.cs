/*
 * Wraps one WeedObservationDB for a list row, with settable flags for cell expansion and an item
 * group. The number of crop planting varieties is computed once in the constructor.
 */
using System.Collections.Generic;

namespace BelroVan
{
    public class WeedObservationList_Item
    {
        WeedObservationDB _WeedObservationDB;
        int _CropPlantingVarietyCount;
        bool _ExpandCell;
        bool _ShowItemGroup1;

        public int CropPlantingVarietyCount
        {
            get { return _CropPlantingVarietyCount; }
        }

        public bool ExpandCell
        {
            get { return _ExpandCell; }
            set { _ExpandCell = value; }
        }
        public bool ShowItemGroup1
        {
            get { return _ShowItemGroup1; }
            set { _ShowItemGroup1 = value; }
        }

        public WeedObservationDB WeedObservationDB
        {
            get { return _WeedObservationDB; }
        }

        public WeedObservationList_Item(WeedObservationDB weedObservationDB)
        {
            _WeedObservationDB = weedObservationDB;
            // Resolves the observation's crop planting and counts its varieties; the count is not
            // updated after construction.
            List<CropPlantingVarietyDB> varieties = CropPlantingDB_Manager.CropPlantingVarieties(WeedObservationDB_Manager.getCropPlanting(weedObservationDB));
            _CropPlantingVarietyCount = varieties.Count;
        }
    }
}
