/*
 * Extension methods that summarize a crop planting from its varieties: a comma-separated crop
 * list, plant and crop groups taken from the first variety, and the planting's single
 * fertility-plan entry.
 */
using System.Collections.Generic;

namespace RenraTec.Models
{
    public static class ICropPlanting_Manager
    {
        public static string CropsPlantedString(this ICropPlanting cropPlanting)
        {
            string ret = "";
            int index = 0;
            foreach (ICropPlantingVariety cropPlantingVariety in cropPlanting.IVarieties())
            {
                if (index > 0)
                {
                    ret = ret + ", ";
                }

                string cropName = cropPlantingVariety.ICropVariety.ICrop.CropName;
                // A variety whose crop has no name falls back to its combined crop-and-variety
                // text.
                if (cropName == "")
                {
                    cropName = cropPlantingVariety.CropAndVarietyPlantedString;
                }

                ret = ret + cropName;


                index++;
            }
            return ret;
        }

        public static string PlantGroup(this ICropPlanting cropPlanting)
        {
            string ret = "";
            // Only the first variety is read; the loop breaks after one pass.
            foreach (ICropPlantingVariety cropPlantingVariety in cropPlanting.IVarieties())
            {
                ret = ret + cropPlantingVariety.ICropVariety.ICrop.PlantGroup;
                break;
            }
            if (ret == "")
            {
                // Case-sensitive keyword fallback with Canola tested first: a planting listing
                // both Canola and Wheat becomes "BroadLeaf", and one matching no keyword becomes
                // "Other".
                string cropsPlanted = cropPlanting.CropsAndVarietiesPlantedString();
                if (cropsPlanted.Contains("Canola"))
                {
                    ret = "BroadLeaf";
                }
                else if (cropsPlanted.Contains("Wheat") || cropsPlanted.Contains("Barley") || cropsPlanted.Contains("Oats") || cropsPlanted.Contains("Durham"))
                {
                    ret = "Cereal";
                }
                else
                {
                    ret = "Other";
                }
            }
            return ret;
        }
        /// <summary>
        /// Same first-variety rule as PlantGroup but with no fallback, so a planting without
        /// varieties yields an empty string.
        /// </summary>
        public static string CropGroup(this ICropPlanting cropPlanting)
        {
            string ret = "";
            foreach (ICropPlantingVariety cropPlantingVariety in cropPlanting.IVarieties())
            {
                ret = ret + cropPlantingVariety.ICropVariety.ICrop.CropGroup;
                break;
            }
            return ret;
        }

        public static IFertilityPlanCropPlanting GetFertilityPlanCropPlanting(this ICropPlanting cropPlanting)
        {
            IFertilityPlanCropPlanting ret = null;
            List<IFertilityPlanCropPlanting> cropPlantings = cropPlanting.IFertilityPlanCropPlantings();
            // Zero or several fertility-plan entries both yield null; only a unique one is
            // returned.
            if (cropPlantings.Count == 1)
            {
                ret = cropPlantings[0];
            }
            else
            {
                ret = null;
            }
            return ret;
        }
    }
}
