/*
 * Reads tissue test field area rows: a single row by ID, which is null unless exactly one matches,
 * or all rows not flagged obsolete.
 */
using System.Collections.Generic;
using System.Linq;

namespace BelroVan
{
    public static class TissueTestFieldAreaDB_Manager
    {
        public static TissueTestFieldAreaDB getTissueTestFieldArea(string tissueTestFieldAreaID)
        {
            List<TissueTestFieldAreaDB> tissueTestFieldAreaDBs = Global.navigationState.userDatabase.getCon().Query<TissueTestFieldAreaDB>("select * from TissueTestFieldAreaDB where tissueTestFieldAreaID=?", tissueTestFieldAreaID);

            if (tissueTestFieldAreaDBs.Count == 1)
                return tissueTestFieldAreaDBs[0];

            return null;
        }

        /// <summary>
        /// Gets the tissue test field areas that are not obsolete.
        /// </summary>
        /// <returns>The tissue test field areas.</returns>
        public static List<TissueTestFieldAreaDB> TissueTestFieldAreas()
        {
            // There is no ORDER BY, so the list comes back in whatever order SQLite returns the
            // rows.
            return Global.navigationState.userDatabase.getCon().Query<TissueTestFieldAreaDB>("SELECT * FROM TissueTestFieldAreaDB WHERE obsolete = 0");
        }
    }

}
