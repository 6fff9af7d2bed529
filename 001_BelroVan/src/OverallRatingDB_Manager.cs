/*
 * Reads overall rating rows: either one by ID, which is null unless exactly one row matches, or
 * all rows with obsolete=0.
 */
using System.Collections.Generic;
using SQLite;

namespace BelroVan
{
	public static class OverallRatingDB_Manager
	{
		public static OverallRatingDB getOverallRating(string overallRatingID)
		{

			List<OverallRatingDB> rtnVals = Global.navigationState.userDatabase.getCon().Query<OverallRatingDB>("select * from OverallRatingDB where overallRatingID=?", overallRatingID);

			if (rtnVals.Count == 1)
			{
				return rtnVals[0];
			}
			return null;
		}


		public static List<OverallRatingDB> getOverallRatings()

		{
			// Ordered by SortOrder descending, so the highest SortOrder comes first.
			return 	Global.navigationState.userDatabase.getCon().Query<OverallRatingDB>("select * from OverallRatingDB WHERE obsolete=0 order by SortOrder desc");
		}

	}
}
