using System;
using System.Collections.Generic;
using System.Linq;

namespace BelroVan
{
	/// <summary>
	/// This static class presents the controller interface for a WeedStageDB instance.
	/// </summary>
	public static class WeedStageDB_Manager
	{
		/// <summary>
		/// Returns an instance of the WeedStageDB class matching the weedStageID
		/// </summary>
		/// <param name="weedStageID">The weed stage ID</param>
		/// <returns>the instance of the WeedStageDB class matching the weedStageID</returns>
		public static WeedStageDB getWeedStage(String weedStageID)
		{
			List<WeedStageDB> objects = Global.navigationState.userDatabase.getCon().Query<WeedStageDB>("select * from WeedStageDB where weedStageID=?", weedStageID);
			// Returns null both when nothing matches and when more than one row matches.
			if (objects.Count == 1)
			{
				return objects[0];
			}
			return null;
		}

		/// <summary>
		/// Returns a list of WeedStageDB matching the weed ID
		/// </summary>
		/// <param name="weedID">the weed ID</param>
		/// <returns>a list of WeedStageDB matching the weed ID</returns>
		public static List<WeedStageDB> getWeedStagesByWeedID(String weedID)
		{
			// Sorted with the lowest sortorder first, the opposite of the type and severity lists;
			// obsolete stages are included.
			return Global.navigationState.userDatabase.getCon().Query<WeedStageDB>("select * from WeedStageDB WHERE weedID=? ORDER BY sortorder", weedID);
		}

		/// <summary>
		/// Returns the weed associated with the weed stage
		/// </summary>
		/// <param name="weedstage">the weed stage</param>
		/// <returns>Weed associated with the weed stage</returns>
		public static WeedDB getWeed(this WeedStageDB weedstage)
		{
			return WeedDB_Manager.getWeed(weedstage.weedID);
		}
	}
}
