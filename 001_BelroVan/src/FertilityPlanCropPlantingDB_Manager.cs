/*
 * Links fertility plans to crop plantings through FertilityPlanCropPlantingDB rows, all read from
 * the user database. One query returns the CropPlantingDB rows a plan covers by joining on
 * cropPlantingID. Another returns the raw link rows for a plan. The extension lists the blend rows
 * for one core-model crop planting by its ID.
 */
using RenraTec.Models;
using System.Collections.Generic;
using RenraTec;


namespace BelroVan
{
    public static class FertilityPlanCropPlantingDB_Manager
    {
        public static List<CropPlantingDB> GetCropPlantings(string  fertilityPlanID)
        {

            // The inner join skips link rows whose cropPlantingID has no CropPlantingDB row, so
            // the count can be lower than FertilityPlanCropPlantings for the same plan.
            List<CropPlantingDB> list = Global.navigationState.userDatabase.getCon().Query<CropPlantingDB>("select cp.* from FertilityPlanCropPlantingDB as fpc inner join CropPlantingDB as cp on fpc.cropPlantingID = cp.cropPlantingID where fpc.fertilityPlanID=?", fertilityPlanID);

            return (list);


        }

        public static List<FertilityPlanCropPlantingDB> FertilityPlanCropPlantings(string fertilityPlanID)
        {
            List<FertilityPlanCropPlantingDB> list = Global.navigationState.userDatabase.getCon().Query<FertilityPlanCropPlantingDB>("select * from FertilityPlanCropPlantingDB where fertilityPlanID=?", fertilityPlanID);
            
            return list;
        }

        public static List<FertilityPlanCropPlantingBlendDB> FertilityPlanCropPlantingBlends(this CoreModels.FertilityPlanCropPlanting fertilityPlanCropPlanting)
        {
            // The ID comes from the core model, so it goes to the query in whatever form that
            // property holds.
            List<FertilityPlanCropPlantingBlendDB> list =Global.navigationState.userDatabase.getCon().Query<FertilityPlanCropPlantingBlendDB>("select fpc.* from FertilityPlanCropPlantingBlendDB as fpc where fpc.fertilityPlanCropPlantingID=?", fertilityPlanCropPlanting.FertilityPlanCropPlantingID);

            return (list);
        }
    }
}
