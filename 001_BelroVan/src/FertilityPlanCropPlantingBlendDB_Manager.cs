/*
 * Reads the blend rows attached to one crop planting within a fertility plan. The list method
 * filters by the crop planting's ID. The single-row lookup returns the first match or null. The
 * extension method turns a core-model blend into a FertilizerDB lookup by fertilizer ID.
 */
using System.Collections.Generic;
using RenraTec;
using RenraTec.Models;


namespace BelroVan
{
    public static class FertilityPlanCropPlantingBlendDB_Manager
    {
        public static List<FertilityPlanCropPlantingBlendDB> FertilityPlanCropPlantingBlends(string fertilityPlanCropPlantingID)
        {
            // The result is empty, not null, when the crop planting has no blends.
            List<FertilityPlanCropPlantingBlendDB> list = Global.navigationState.userDatabase.getCon().Query<FertilityPlanCropPlantingBlendDB>("select * from FertilityPlanCropPlantingBlendDB where fertilityPlanCropPlantingID=?", fertilityPlanCropPlantingID);
             
            return list;
        }

        public static FertilityPlanCropPlantingBlendDB GetFertilityPlanCropPlantingBlend(string fertilityPlanCropPlantingBlendID)
        {
            // The row is read from a join onto BlendDB and mapped to
            // FertilityPlanCropPlantingBlendDB, so only columns whose names match that type are
            // filled.
            List<FertilityPlanCropPlantingBlendDB> list = Global.navigationState.userDatabase.getCon().Query<FertilityPlanCropPlantingBlendDB>("select bl.* from FertilityPlanCropPlantingBlendDB as fpcpb inner join BlendDB as bl on fpcpb.blendID = bl.blendID where fpcpb.fertilityPlanCropPlantingID=?", fertilityPlanCropPlantingBlendID);
            if (list.Count > 0)
            {
                return list[0];
            }
            return null;
        }

        public static FertilizerDB GetFertilizer(this CoreModels.FertilityPlanCropPlantingBlend fertilityPlanCropPlantingBlend, string fertilizerID)
        {
            // Returns whatever FertilizerDB_Manager.getFertilizer returns for the ID, which is
            // null when no row matches.
            return FertilizerDB_Manager.getFertilizer(fertilizerID);
        }

    }
}
