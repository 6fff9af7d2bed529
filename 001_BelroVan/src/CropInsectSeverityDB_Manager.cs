/*
 * Looks up one crop insect severity by ID, returning null unless exactly one row matches, and
 * follows its cropInsectID back to the parent crop insect.
 */
using System.Collections.Generic;
using SQLite;

namespace BelroVan
{
    public static  class CropInsectSeverityDB_Manager
    {
        public static CropInsectSeverityDB getCropInsectSeverity(string cropInsectSeverityID)
        {

            List<CropInsectSeverityDB> rtnVals = Global.navigationState.userDatabase.getCon().Query<CropInsectSeverityDB>("select * from CropInsectSeverityDB where cropInsectSeverityID=?", cropInsectSeverityID);

            if (rtnVals.Count == 1)
            {
                return rtnVals[0];
            }
            return null;
        }

        /// <summary>
        /// Delegates to CropInsectDB_Manager.getCropInsect, so a missing or duplicated parent also
        /// yields null.
        /// </summary>
        public static CropInsectDB getCropInsect(this CropInsectSeverityDB cropInsectSeverity)
        {
            return CropInsectDB_Manager.getCropInsect(cropInsectSeverity.cropInsectID);
        }



    }
}
