/*
 * Reads weed distribution rows: either one by ID, which is null unless exactly one row matches, or
 * all rows with obsolete=0.
 */
using System.Collections.Generic;
using SQLite;

namespace BelroVan
{
	public static class WeedDistributionDB_Manager
	{
		public static WeedDistributionDB getWeedDistribution(string weedDistributionID)
		{

			List<WeedDistributionDB> rtnVals = Global.navigationState.userDatabase.getCon().Query<WeedDistributionDB>("select * from WeedDistributionDB where weedDistributionID=?", weedDistributionID);

			if (rtnVals.Count == 1)
			{
				return rtnVals[0];
			}
			return null;
		}


		public static List<WeedDistributionDB> getWeedDistributions()

		{
			// This list sorts ascending, unlike the severity, stage and rating lists, so the
			// lowest SortOrder comes first.
			return 	Global.navigationState.userDatabase.getCon().Query<WeedDistributionDB>("select * from WeedDistributionDB WHERE obsolete=0 order by SortOrder asc");
		}

	}
}
