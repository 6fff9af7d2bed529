/*
 * Lists the rate rows of one herbicide from the global user database, sorted by herbicideRate
 * ascending.
 */
using System.Collections.Generic;

using Xamarin.Forms;

namespace BelroVan
{
    public class SelectHerbicideRateLogic
    {
        public SelectHerbicideRateLogic()
        {
        }

        public static List<HerbicideRateDB> getRate(string herbicideID)
        {
            return Global.navigationState.userDatabase.getCon().Query<HerbicideRateDB>("select * from HerbicideRateDB where herbicideID=? order by herbicideRate", herbicideID);
        }
    }
}
