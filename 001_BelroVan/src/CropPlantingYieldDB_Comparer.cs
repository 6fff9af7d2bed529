/*
 * Compares two CropPlantingYieldDB rows by passing them to
 * CropPlantingYieldDB_Manager.DataIsTheSameAs, and hashes them on four joined field values.
 */
using System.Collections.Generic;

namespace BelroVan
{
    public class CropPlantingYieldDB_Comparer : IEqualityComparer<CropPlantingYieldDB>
    {
        public bool Equals(CropPlantingYieldDB item1, CropPlantingYieldDB item2)
        {
            return CropPlantingYieldDB_Manager.DataIsTheSameAs(item1, item2);
            

        }
        public int GetHashCode(CropPlantingYieldDB od)
        {
            // Joins bushel weight, its unit and both planting IDs into one string and hashes that
            // string; a null argument throws NullReferenceException here.
            return (od.bushelWeight + od.bushelWeightUnit + od.cropPlantingID + od.cropPlantingVarietyID).GetHashCode();
            
        }
    }
}
