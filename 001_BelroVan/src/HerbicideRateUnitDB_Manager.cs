/*
 * Reads rate units from the current user's database: one unit by ID, which is null unless exactly
 * one row matches, or the full list.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

using SQLite;

namespace BelroVan
{
    public static class HerbicideRateUnitDB_Manager
    {
        public static HerbicideRateUnitDB getHerbicideRateUnit(string herbicideRateUnitID)
        {
            List<HerbicideRateUnitDB> ma = Global.navigationState.userDatabase.getCon().Query<HerbicideRateUnitDB>("select * from HerbicideRateUnitDB where herbicideRateUnitID=?", herbicideRateUnitID);
            if (ma.Count == 1)
            {
                return ma[0];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns every unit, unfiltered, ordered by ascending sortOrder for display.
        /// </summary>
        public static List<HerbicideRateUnitDB> getRateUnits()
        {
            string query = "select * from HerbicideRateUnitDB order by sortOrder";
            return Global.navigationState.userDatabase.getCon().Query<HerbicideRateUnitDB>(query);
        }

    }

}
