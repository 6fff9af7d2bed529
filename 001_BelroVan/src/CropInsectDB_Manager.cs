/*
 * Looks up crop insect rows and walks from a crop planting through its varieties and crops to
 * gather the severity names allowed for a named insect. The single-row lookup returns null unless
 * exactly one row matches.
 */
using System;
using System.Collections.Generic;

namespace BelroVan
{
    public static class CropInsectDB_Manager
    {

        public static CropInsectDB getCropInsect(string cropInsectID)
        {

            List<CropInsectDB> rtnVals = Global.navigationState.userDatabase.getCon().Query<CropInsectDB>("select * from CropInsectDB where cropInsectID=?", cropInsectID);

            if (rtnVals.Count == 1)
            {
                return rtnVals[0];
            }
            return null;
        }

        /// <summary>
        /// Returns every row for the crop, possibly none. No obsolete filter is applied here,
        /// unlike getCropInsectSeverities.
        /// </summary>
        public static List<CropInsectDB> getCropInsectListByCropID(string CropID)
        {

            return Global.navigationState.userDatabase.getCon().Query<CropInsectDB>("select * from CropInsectDB where CropID=?", CropID);

        }

        public static CropDB getCrop(this CropInsectDB cropInsect)
        {
            return CropDB_Manager.getCrop(cropInsect.cropID);
        }

        public static List<CropInsectSeverityDB> getCropInsectSeverities(this CropInsectDB cropInsect)
        {
            // Only rows with obsolete=0 are returned, ordered by sortOrder ascending.
            return Global.navigationState.userDatabase.getCon().Query<CropInsectSeverityDB>("select * from CropInsectSeverityDB WHERE obsolete=0 and cropInsectID=? order by sortOrder", cropInsect.cropInsectID);
        }

        /// <summary>
        /// Follows each planting variety to its crop variety and crop, skipping any null link. For
        /// each crop insect whose insectName exactly equals InsectName, it collects that insect's
        /// severities. Duplicates are dropped and first-seen order is kept: two varieties of one
        /// crop that both list Low then High give [Low, High] once.
        /// </summary>
        public static List<string> GetCropInsectSeveritiesList(CropPlantingDB cropPlanting, string InsectName)
        {
            List<string> severities = new List<string>();
            foreach (CropPlantingVarietyDB cpv in cropPlanting.CropPlantingVarieties())
            {
                CropVarietyDB crv = cpv.CropVarietyDb();
                if (crv != null)
                {
                    CropDB crop = crv.Crop();
                    if (crop != null)
                    {
                        foreach (CropInsectDB ci in crop.getCropInsects())
                        {
                            if (ci.insectName == InsectName)
                            {
                                foreach (CropInsectSeverityDB cis in ci.getCropInsectSeverities())
                                {
                                    // Contains keeps the result distinct, and an empty list comes
                                    // back when nothing matches.
                                    if (!severities.Contains(cis.severity))
                                    {
                                        severities.Add(cis.severity);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return severities;
        }
    }
}
