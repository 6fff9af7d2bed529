/*
 * Defines equality for weed observation detail rows by their content alone: type, name, stage,
 * severity and distribution, ignoring IDs and dates.
 */
using System.Collections.Generic;

namespace BelroVan
{
    public class WeedObservationDetailDB_Comparer : IEqualityComparer<WeedObservationDetailDB>
    {
        public bool Equals(WeedObservationDetailDB wod1, WeedObservationDetailDB wod2)
        {
            return wod1.weedType == wod2.weedType &&
                   wod1.weedName == wod2.weedName &&
                   wod1.weedStage == wod2.weedStage &&
                   wod1.severity == wod2.severity &&
                   wod1.distribution == wod2.distribution;
        }

        public int GetHashCode(WeedObservationDetailDB wod)
        {
            // Builds the hash from the same five fields Equals checks, so equal details always
            // hash alike.
            string combineValues = wod.weedType + wod.weedName + wod.weedStage + wod.severity + wod.distribution;
            return combineValues.GetHashCode();
        }
    }
}
