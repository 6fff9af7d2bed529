/*
 * Fetches one HerbicideRateDB by ID from the current user's database and returns null when no row
 * matches or when more than one does.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

using SQLite;

namespace BelroVan
{
    public static class HerbicideRateDB_Manager
    {
        public static HerbicideRateDB getHerbicideRate(string herbicideRateID)
        {
            List<HerbicideRateDB> ma = Global.navigationState.userDatabase.getCon().Query<HerbicideRateDB>("select * from HerbicideRateDB where herbicideRateID=?", herbicideRateID);
            if (ma.Count == 1)
            {
                return ma[0];
            }
            else
            {
                return null;
            }
        }
    }

}
