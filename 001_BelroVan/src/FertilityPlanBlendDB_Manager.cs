/*
 * Reads fertility-plan blend rows from the user database reached through Global.navigationState.
 * One method lists a plan's blend rows by plan ID. The other two follow a single blend row's
 * blendID or fertilizerID through an inner join and return the matching BlendDB or FertilizerDB.
 * Nothing here writes to the database.
 */
using System.Collections.Generic;
using RenraTec;


namespace BelroVan
{
    public static class FertilityPlanBlendDB_Manager
    {
        public static List<FertilityPlanBlendDB> FertilityPlanBlends(string fertilityPlanID)
        {
            List<FertilityPlanBlendDB> list = Global.navigationState.userDatabase.getCon().Query<FertilityPlanBlendDB>("select * from FertilityPlanBlendDB where fertilityPlanID=?", fertilityPlanID);

            return list;
        }

        public static BlendDB GetBlend(string fertilityPlanBlendID)
        {
            // The inner join drops a blend row whose blendID has no BlendDB match, so that case
            // returns null like an unknown ID.
            List<BlendDB> list = Global.navigationState.userDatabase.getCon().Query<BlendDB>("select bl.* from FertilityPlanBlendDB as fpb inner join BlendDB as bl on fpb.blendID = bl.blendID where fpb.fertilityPlanBlendID=?", fertilityPlanBlendID);
            // Only the first row is returned when several match.
            if (list.Count > 0)
            {
                return list[0];
            }
            return null;
        }

        public static FertilizerDB GetFertilizer(string fertilityPlanBlendID)
        {
            // Same pattern as GetBlend, but it joins on fertilizerID, so a blend row that names
            // only a blend and no fertilizer yields null.
            List<FertilizerDB> list = Global.navigationState.userDatabase.getCon().Query<FertilizerDB>("select bl.* from FertilityPlanBlendDB as fpb inner join FertilizerDB as bl on fpb.fertilizerID = bl.fertilizerID where fpb.fertilityPlanBlendID=?", fertilityPlanBlendID);
            if (list.Count > 0)
            {
                return list[0];
            }
            return null;
        }

    }
}
