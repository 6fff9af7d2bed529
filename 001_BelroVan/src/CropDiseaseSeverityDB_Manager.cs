/*
 * Fetches a single crop disease severity row by ID, returning null unless exactly one matches, and
 * lets a severity find its parent disease through CropDiseaseDB_Manager.
 */
using System.Collections.Generic;
using System.Json;

namespace BelroVan
{
    public static class CropDiseaseSeverityDB_Manager
    {
        public static CropDiseaseSeverityDB getCropDiseaseSeverity(string cropDiseaseSeverityID)
        {
            List<CropDiseaseSeverityDB> cds = Global.navigationState.userDatabase.getCon().Query<CropDiseaseSeverityDB>("select * from CropDiseaseSeverityDB where cropDiseaseSeverityID=?", cropDiseaseSeverityID);

            if (cds.Count == 1)
                return cds[0];

            return null;
        }

        /// <summary>
        /// A missing or duplicated disease ID yields null, following getCropDisease's rule.
        /// </summary>
        public static CropDiseaseDB getCropDisease(this CropDiseaseSeverityDB cropDiseaseSeverity)
        {
            return CropDiseaseDB_Manager.getCropDisease(cropDiseaseSeverity.cropDiseaseID);
        }
    }
}
