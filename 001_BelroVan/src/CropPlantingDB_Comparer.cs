/*
 * Treats two crop plantings as equal when their crop-and-variety display strings match, and hashes
 * that same string so equal plantings share a hash code; each call reads variety rows from the
 * database.
 */
using System.Collections.Generic;

namespace BelroVan
{
    public class CropPlantingDB_Comparer : IEqualityComparer<CropPlantingDB>
    {
        public bool Equals(CropPlantingDB cp1, CropPlantingDB cp2)
        {
            return (CropPlantingDB_Manager.CropsAndVarietiesPlantedString(cp1) == CropPlantingDB_Manager.CropsAndVarietiesPlantedString(cp2));
        }

        public int GetHashCode(CropPlantingDB cp)
        {
            string crops = CropPlantingDB_Manager.CropsAndVarietiesPlantedString(cp);
            return crops.GetHashCode();
        }
    }
}
