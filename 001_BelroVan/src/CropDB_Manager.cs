/*
 * Reads crop reference rows through the user database connection held on Global.navigationState
 * and exposes them as static lookups and CropDB extension methods. Each method issues one or two
 * parameterized SQL queries. The variety, insect and disease lists leave out rows flagged
 * obsolete. DefaultVariety falls back to the alphabetically first non-obsolete variety when no
 * default row exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;


namespace  BelroVan
{
    public static class CropDB_Manager
    {

        /// <summary>
        /// Returns the single row whose cropID matches; zero matches or more than one yield a
        /// freshly constructed CropDB rather than null, so callers never get null from this lookup.
        /// </summary>
        public static CropDB getCrop(string cropID)
        {

            List<CropDB> Croplist = Global.navigationState.userDatabase.getCon().Query<CropDB>("select * from CropDB where cropID=?", cropID);
            if (Croplist.Count == 1)
            {

                return Croplist[0];
            }
            else
            {
                return new CropDB();

            }
        }

        /// <summary>
        /// Returns null when cropDB is null or when the crop has no non-obsolete varieties at all.
        /// </summary>
        public static CropVarietyDB DefaultVariety(this CropDB cropDB)
        {
            CropVarietyDB varietyDB = null;
            DatabaseWrapper db = Global.navigationState.userDatabase.getCon();
            // Get the CropVariety that is the default for this crop.  Currently the  
            // default has an empty string as the Crop Variety Name.
            if (cropDB != null)
            {
                String defaultVarietyName = ""; //Hard Coded for now since there is no marker for the default in the database.
                String strsql = "SELECT * FROM CropVarietyDB WHERE CropVarietyDB.cropID=? and CropVarietyDB.cropVariety=? and CropVarietyDB.obsolete=0";
                List<CropVarietyDB> queryResult = db.Query<CropVarietyDB>(strsql, cropDB.cropID, defaultVarietyName);
                if (queryResult != null && queryResult.Count > 0)
                    varietyDB = queryResult[0];

                // With no default row, the first non-obsolete variety in cropVariety order is
                // used, so varieties B and A give A.
                if (varietyDB == null)
                {
                    strsql = "SELECT * FROM CropVarietyDB WHERE CropVarietyDB.cropID=? and CropVarietyDB.obsolete=0 ORDER BY CropVarietyDB.CropVariety";
                    List<CropVarietyDB> queryResult2 = db.Query<CropVarietyDB>(strsql, cropDB.cropID);
                    if (queryResult2 != null && queryResult2.Count > 0)
                        varietyDB = queryResult2[0];

                }
            }

            return varietyDB;

        }

        /// <summary>
        /// cropDB must not be null; the result excludes obsolete rows and is sorted by cropVariety
        /// ascending.
        /// </summary>
        public static List<CropVarietyDB> getCropVarieties(this CropDB cropDB)
        {
            List<CropVarietyDB> varieties = Global.navigationState.userDatabase.getCon().Query<CropVarietyDB>("select * from CropVarietyDB where cropID=? and obsolete=0 ORDER BY cropVariety", cropDB.cropID);
            return varieties;
        }

        public static List<CropInsectDB> getCropInsects(this CropDB crop)
        {
            // Insects here and diseases below are sorted by name descending, while varieties above
            // sort ascending.
            List<CropInsectDB> insects = Global.navigationState.userDatabase.getCon().Query<CropInsectDB>("select * from CropInsectDB WHERE obsolete=0 and cropID=? order by insectName desc", crop.cropID);
            return insects;
        }
        public static List<CropDiseaseDB> getCropDiseases(this CropDB crop)
        {
            List<CropDiseaseDB> diseases = Global.navigationState.userDatabase.getCon().Query<CropDiseaseDB>("select * from CropDiseaseDB WHERE obsolete=0 and cropID=? order by diseaseName desc", crop.cropID);
            return diseases;
        }
    }
}
