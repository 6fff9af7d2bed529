/*
 * Reads one weed by ID, which is null unless exactly one row matches, resolves its weed type
 * through WeedTypeDB_Manager, and lists non-obsolete weed stages.
 */
using System.Collections.Generic;
using SQLite;

namespace BelroVan
{
	public static class WeedDB_Manager
	{
		public static WeedDB getWeed(string weedID)
		{

			List<WeedDB> rtnVals = Global.navigationState.userDatabase.getCon().Query<WeedDB>("select * from WeedDB where weedID=?", weedID);

			if (rtnVals.Count == 1)
			{
				return rtnVals[0];
			}
			return null;
		}

		public static WeedTypeDB getWeedType(this WeedDB weed)
		{
			return WeedTypeDB_Manager.getWeedType(weed.weedTypeID);
		}


		public static List<WeedStageDB> getWeedStage()

		{
			// Queries the WeedStageDB table, not WeedDB, with the highest SortOrder first.
			return 	Global.navigationState.userDatabase.getCon().Query<WeedStageDB>("select * from WeedStageDB WHERE obsolete=0 order by SortOrder desc");
		}

	}
}
