/*
 * Reads crop stages from the user database: either one by ID, which is null unless exactly one row
 * matches, or all non-obsolete stages.
 */
using System.Collections.Generic;

namespace BelroVan
{
	public static class CropStageDB_Manager

	{

		public static CropStageDB getCropStage(string cropStageID)
		{

			List<CropStageDB> rtnVals = Global.navigationState.userDatabase.getCon().Query<CropStageDB>("select * from CropStageDB where cropStageID=?", cropStageID );

			if (rtnVals.Count == 1)
			{
				return rtnVals[0];
			}
			return null;
		}


		public static List<CropStageDB> getCropStages()

		{
			// Sorted by SortOrder descending, so the highest SortOrder comes first.
			return 	Global.navigationState.userDatabase.getCon().Query<CropStageDB>("select * from CropStageDB WHERE obsolete=0 order by SortOrder desc");
		}

	}
}
