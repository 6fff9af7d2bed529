/*
 * Lists every herbicide rate unit from the global user database, ordered by sortOrder.
 */
using System.Collections.Generic;

using Xamarin.Forms;

namespace BelroVan
{
    public class SelectRateUnitLogic
    {
        public SelectRateUnitLogic()
        {
        }

        public static List<HerbicideRateUnitDB> getRateUnits()
        {
            return Global.navigationState.userDatabase.getCon().Query<HerbicideRateUnitDB>("select * from HerbicideRateUnitDB order by sortOrder");
        }
    }
}
