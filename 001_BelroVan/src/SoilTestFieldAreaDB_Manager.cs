/*
 * Looks up soil test field areas, either one by ID, null unless exactly one row matches, or all
 * non-obsolete ones, which SoilTestDB_Manager feeds into its sorting comparer.
 */
using System.Collections.Generic;

namespace BelroVan
{
    public static class SoilTestFieldAreaDB_Manager
    {
        public static SoilTestFieldAreaDB getSoilTestFieldArea(string soilTestFieldAreaID)
        {
            var q = Global.navigationState.userDatabase.getCon().Query<SoilTestFieldAreaDB>("select * from SoilTestFieldAreaDB where soilTestFieldAreaID=?", soilTestFieldAreaID);
            if (q.Count == 1)
            {
                return q[0];
            }
            else
            {
                return null;
            }

        }

        public static List<SoilTestFieldAreaDB> SoilTestFieldAreas()
        {
            var con = Global.navigationState.userDatabase.getCon();
            // Obsolete areas are left out, so the comparer in SoilTestsByNutrientAndDate never
            // sees them.
            var q = "SELECT * FROM SoilTestFieldAreaDB WHERE obsolete = 0";
            var results = con.Query<SoilTestFieldAreaDB>(q);
            return results;
        }
    }
}
