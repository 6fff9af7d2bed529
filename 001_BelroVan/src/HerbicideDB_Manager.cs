/*
 * Reads herbicides from the current user's database: one herbicide by ID, null unless exactly one
 * row matches, and that herbicide's standard rates.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

using SQLite;

namespace BelroVan
{
    public static class HerbicideDB_Manager
    {
        public static HerbicideDB getHerbicide(string herbicideID)
        {
            List<HerbicideDB> ma = Global.navigationState.userDatabase.getCon().Query<HerbicideDB>("select * from HerbicideDB where herbicideID=?", herbicideID);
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
        /// Rates are filtered by this herbicide's ID and sorted by ascending herbicideRate.
        /// </summary>
        public static List<HerbicideRateDB> StandardRates(this HerbicideDB herbicideDB)
        {
            string query = "select * from HerbicideRateDB where herbicideID=? order by herbicideRate";
            return Global.navigationState.userDatabase.getCon().Query<HerbicideRateDB>(query, herbicideDB.herbicideID);
        }

    }

}
