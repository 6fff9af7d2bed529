using System.Collections.Generic;

namespace BelroVan
{
    /// <summary>
    /// Read-only access to seed-rate units in the current user's database.
    /// </summary>
    public static class SeedRateUnitDB_Manager
    {
        /// <summary>
        /// Gets list of seed rate units from the database.
        /// </summary>
        /// <returns></returns>
        public static List<SeedRateUnitDB> getSeedRateUnits()
        {
            return Global.navigationState.userDatabase.getCon().Query<SeedRateUnitDB>("select * from SeedRateUnitDB");
        }
    }
}
