/*
 * Looks up crop diseases in the user's database by ID, by crop, or all at once. Extension methods
 * walk from a disease to its crop or to its active severities. GetCropDiseaseSeverities combines
 * these: it follows a planting through its varieties to their crops, picks the diseases whose name
 * matches, and gathers their severity labels.
 */
using System;
using System.Collections.Generic;
using System.Json;
using SQLite;

namespace BelroVan
{
    public static class CropDiseaseDB_Manager
    {

        /// <summary>
        /// Null unless exactly one row has this ID.
        /// </summary>
        public static CropDiseaseDB getCropDisease(string cropDiseaseID)
        {
            List<CropDiseaseDB> diseaseDBList = Global.navigationState.userDatabase.getCon().Query<CropDiseaseDB>("select * from CropDiseaseDB where cropDiseaseID=?", cropDiseaseID);

            if (diseaseDBList.Count == 1)
                return diseaseDBList[0];

            return null;
        }

        public static List<CropDiseaseDB> getCropDiseaseListByCropID(string CropID)
        {
            return Global.navigationState.userDatabase.getCon().Query<CropDiseaseDB>("select * from CropDiseaseDB where CropID=?", CropID);
        }

        /// <summary>
        /// Returns every row, with no filter or ordering.
        /// </summary>
        public static List<CropDiseaseDB> getall() 
        {
            return Global.navigationState.userDatabase.getCon().Query<CropDiseaseDB>("select * from CropDiseaseDB");
        }


        public static CropDB getCrop(this CropDiseaseDB cropDisease)
        {
            return CropDB_Manager.getCrop(cropDisease.cropID);
        }

        /// <summary>
        /// Skips rows flagged obsolete and orders the rest by sortOrder.
        /// </summary>
        public static List<CropDiseaseSeverityDB> getCropDiseaseSeverities(this CropDiseaseDB cropDisease)
        {
            return Global.navigationState.userDatabase.getCon().Query<CropDiseaseSeverityDB>("select * from CropDiseaseSeverityDB WHERE obsolete=0 and cropDiseaseID=? order by sortOrder", cropDisease.cropDiseaseID);
        }

        /// <summary>
        /// Gets the crop disease severities.
        /// </summary>
        /// <returns>The crop disease severities.</returns>
        /// <param name="cropPlanting">Crop planting.</param>
        /// <param name="DiseaseName">Disease name.</param>
        public static List<string> GetCropDiseaseSeverities(CropPlantingDB cropPlanting, string DiseaseName)
        {
            // Severity labels are collected across all matching diseases without repeats, in
            // first-seen order. For example, if two varieties of the same crop each yield a
            // disease with severities Low then High, the result is one list: Low, High.
            List<string> diseaseSeverityList = new List<string>();
            List<CropPlantingVarietyDB> cropPlantingVarietyList = CropPlantingDB_Manager.CropPlantingVarieties(cropPlanting);
            foreach (CropPlantingVarietyDB item in cropPlantingVarietyList)
            {
                CropVarietyDB cropVarietyDB = CropPlantingVarietyDB_Manager.CropVarietyDb(item);
                // A variety whose crop variety or crop cannot be resolved is skipped rather than
                // ending the lookup.
                if (cropVarietyDB != null)
                {
                    CropDB cropDB = CropVarietyDB_Manager.Crop(cropVarietyDB);
                    if (cropDB != null)
                    {
                        List<CropDiseaseDB> cropOpMaterialList = CropDB_Manager.getCropDiseases(cropDB);
                        foreach (CropDiseaseDB cropDisease in cropOpMaterialList)
                        {
                            // The name must match exactly, including case.
                            if (cropDisease.diseaseName == DiseaseName)
                            {
                                List<CropDiseaseSeverityDB> diseaseSeverities = getCropDiseaseSeverities(cropDisease);
                                foreach (CropDiseaseSeverityDB cropDiseaseSeveritie in diseaseSeverities)
                                {
                                    if (!diseaseSeverityList.Contains(cropDiseaseSeveritie.severity))
                                        diseaseSeverityList.Add(cropDiseaseSeveritie.severity);
                                }
                            }
                        }
                    }
                }
            }

            return diseaseSeverityList;
        }

    }


}
