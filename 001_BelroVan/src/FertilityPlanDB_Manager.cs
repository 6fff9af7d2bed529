/*
 * Reads and saves FertilityPlanDB rows and lists a plan's crop plantings for the plan's farm. Save
 * first reads the stored row with the same ID. If no row exists it inserts one, and if the stored
 * row differs in any field DataIsTheSameAs checks it updates it. Either write also queues a JSON
 * upload string, and Save returns true only when it wrote. The crop-planting query keeps only
 * plantings on fields that have an active setting for the plan's farm.
 */
using System.Collections.Generic;
using RenraTec;


namespace BelroVan
{
    public static class FertilityPlanDB_Manager
    {
        public static List<FertilityPlanDB> FertilityPlans(string farmID)
        {
            // Lists every plan for the farm, in no set order.
            List<FertilityPlanDB> list = Global.navigationState.userDatabase.getCon().Query<FertilityPlanDB>("select * from FertilityPlanDB where farmID=?", farmID);
            return (list);
        }

        public static FertilityPlanDB getFertilityPlan(string fertilityPlanID)
        {
            List<FertilityPlanDB> list = Global.navigationState.userDatabase.getCon().Query<FertilityPlanDB>("select * from FertilityPlanDB where fertilityPlanID=?", fertilityPlanID);

            // Returns the first plan when duplicates share the ID, and null when none does.
            if(list.Count > 0)
            {
                return list[0];
            }
            return null;
        }

        /// <summary>
        /// Unlike the other methods here, Save uses the database passed in, not the one on
        /// Global.navigationState.
        /// </summary>
        public static bool Save(this FertilityPlanDB fertilityPlanDB, UserDatabase userDatabase)
        {

            // Stays false when the stored row already matches, so callers can tell that nothing
            // was written or queued.
            bool ReturnValue = false;

            DatabaseWrapper db = userDatabase.getCon();

            FertilityPlanDB fertilityPlanDB2 = null;
            List<FertilityPlanDB> list = db.Query<FertilityPlanDB>("select * from FertilityPlanDB where fertilityPlanID=?", fertilityPlanDB.fertilityPlanID);
            if ((list != null) && (list.Count > 0))
            {
                fertilityPlanDB2 = list[0];
            }

            if (fertilityPlanDB2 != null)
            {
                bool isTheSame = (DataIsTheSameAs(fertilityPlanDB, fertilityPlanDB2));

                if (!isTheSame)
                {
                    db.Update(fertilityPlanDB);
                    // The false flag matches the other save paths;
                    // FieldOperationBlendDB_Manager.Delete passes true for its upload.
                    userDatabase.addUploadString(FertilityPlanDB_Sync.toJsonObject(fertilityPlanDB, false), fertilityPlanDB.fertilityPlanID, typeof(FertilityPlanDB).ToString());
                    ReturnValue = true;
                }

            }
            else
            {
                db.Insert(fertilityPlanDB);
                userDatabase.addUploadString(FertilityPlanDB_Sync.toJsonObject(fertilityPlanDB, false), fertilityPlanDB.fertilityPlanID, typeof(FertilityPlanDB).ToString());
                ReturnValue = true;
            }
            return ReturnValue;
        }

        /// <summary>
        /// Compares only these six fields, so a change to any other column is treated as no change
        /// and Save skips it. Both arguments must be non-null.
        /// </summary>
        public static bool DataIsTheSameAs(this FertilityPlanDB db1, FertilityPlanDB db2)
        {

            if (db1.fertilityPlanID != db2.fertilityPlanID)
                return false;
            if (db1.cropYear != db2.cropYear)
                return false;
            if (db1.description != db2.description)
                return false;
            if (db1.farmContactID != db2.farmContactID)
                return false;
            if(db1.farmID != db2.farmID)
                return false;
            if(db1.fertilityPlanTitle != db2.fertilityPlanTitle)
                return false;
            return true;
        }


        public static List<FertilityPlanCropPlantingDB> FertilityPlanCropPlantings(this CoreModels.FertilityPlan fertilityPlan)
        {
            DatabaseWrapper db = Global.navigationState.userDatabase.getCon();

            // The first placeholder is the farm ID and the second is the plan ID, matching the
            // argument order below. Plantings whose field has no active FarmFieldSettingDB row for
            // this farm, or no FieldDB row, are left out.
            string SQL = "SELECT fpcp.* " +
                  "FROM FertilityPlanCropPlantingDB as fpcp " +
                  "INNER JOIN CropPlantingDB as cp on cp.cropPlantingID = fpcp.cropPlantingID " +
                  "INNER JOIN FarmFieldSettingDB as ffs on ffs.fieldID = cp.fieldID and ffs.farmID = ? and ffs.active=1 " +
                  "INNER JOIN FieldDB as fld on ffs.fieldID = fld.fieldID " +
                  "WHERE (fpcp.fertilityplanid = ?) order by fpcp.sortorder"
                  ;

            return db.Query<FertilityPlanCropPlantingDB>(SQL, fertilityPlan.FarmID, fertilityPlan.FertilityPlanID);

        }
    }
}
