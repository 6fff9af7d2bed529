/*
 * Holds one query that returns every seed rate unit row, unfiltered and in database order.
 */
using System.Collections.Generic;

namespace BelroVan
{
    public class SeedRateUnitLogic
    {
        public SeedRateUnitLogic()
        {
        }

        public static List<SeedRateUnitDB> getList()
        {
            return Global.navigationState.userDatabase.getCon().Query<SeedRateUnitDB>("select * from SeedRateUnitDB");
        }
    }
}
