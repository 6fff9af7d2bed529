/*
 * Row type linking a global user to a farm by id and name, plus helpers that write it through the
 * global database connection held in Global.navigationState.
 */
using System;
using System.Linq;

namespace BelroVan
{
    public class GlobalFarmDB
    {
        [SQLite.PrimaryKeyAttribute]
        public string GlobalFarmID { get; set; }

        public string farmName { get; set; }
        public string GlobalUserID { get; set; }
        public string FarmID { get; set; }

        

        public GlobalFarmDB()
        {

        }
    }
}

namespace BelroVan
{
    public static class GlobalFarmDB_Manager
    {
        /// <summary>
        /// Upserts by GlobalFarmID: updates when a row with that id exists and inserts otherwise.
        /// It always returns true, and any database exception propagates to the caller.
        /// </summary>
        public static bool Save(this GlobalFarmDB globalFarmDB)
        {
            bool saveResult = true;
            var con = Global.navigationState.globalDatabase.getGlobalConnection();
            GlobalFarmDB originalGlobalFarmDB = null;
            var results = con.Query<GlobalFarmDB>("select * from GlobalFarmDB where globalFarmID=?", globalFarmDB.GlobalFarmID);
            if (results != null)
            {
                if (results.Count > 0)
                {
                    originalGlobalFarmDB = results[0];
                }
            }

            if (originalGlobalFarmDB != null)
            {
                con.Update(globalFarmDB);
            }
            else {
                con.Insert(globalFarmDB);
            }

                return saveResult;
        }

        public static void UpdateFarmName(string GlobalUserID,String FarmName, string FarmID)
        {
            var con = Global.navigationState.globalDatabase.getGlobalConnection();
            // Renames every row matching both the user and the farm id. The UPDATE runs through
            // Query and its result is not used.
            var results = con.Query<GlobalFarmDB>("update GlobalFarmDB set farmName=? where GlobalUserID=? and FarmID=?",FarmName, GlobalUserID, FarmID);
            
        }


    }
}
