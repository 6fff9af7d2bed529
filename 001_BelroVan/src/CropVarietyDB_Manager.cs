/*
 * Looks up crop varieties by ID and formats a variety as display text using its parent crop's
 * name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace  BelroVan
{
    public static class CropVarietyDB_Manager
    {
        /// <summary>
        /// Returns null unless exactly one row has the ID.
        /// </summary>
        public static CropVarietyDB getCropVariety(string cropVarietyID)
        {

            List<CropVarietyDB> CropVarietylist = Global.navigationState.userDatabase.getCon().Query<CropVarietyDB>("select * from CropVarietyDB where cropVarietyID=?", cropVarietyID);
            if (CropVarietylist.Count == 1)
            {

                return CropVarietylist[0];
            }
            else
            {
                return null;
            }
        }

        public static CropDB Crop(this CropVarietyDB cropVarietyDB)
        {
            return CropDB_Manager.getCrop(cropVarietyDB.cropID);
        }

        /// <summary>
        /// A null variety gives an empty string, and an empty variety name gives only the crop
        /// name; otherwise the variety is appended in parentheses, e.g. crop Wheat with variety AC
        /// gives Wheat(AC).
        /// </summary>
        public static String CropAndVarietyString(this CropVarietyDB cropVarietyDB)
        {
            String cropAndVariety = "";
            if (cropVarietyDB != null)
            {
                if (cropVarietyDB.cropVariety == "")
                    cropAndVariety += Crop(cropVarietyDB).cropName;
                else
                    cropAndVariety += Crop(cropVarietyDB).cropName + "(" + cropVarietyDB.cropVariety + ")";
            }

            return cropAndVariety;
        }
    }
}
