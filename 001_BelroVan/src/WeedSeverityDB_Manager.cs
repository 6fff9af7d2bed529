using System;
using System.Collections.Generic;
using System.Linq;

namespace BelroVan
{
	/// <summary>
	/// This static class presents the controller interface for a WeedSeverityDB instance.
	/// </summary>
	public static class WeedSeverityDB_Manager
	{
		/// <summary>
		/// Returns an instance of the WeedSeverityDB class matching the weedSeverityID
		/// </summary>
		/// <param name="weedSeverityID">The weed severity ID</param>
		/// <returns>the instance of the WeedSeverityDB class matching the weedSeverityID</returns>
		public static WeedSeverityDB getWeedSeverity(String weedSeverityID)
		{
			List<WeedSeverityDB> objects = Global.navigationState.userDatabase.getCon().Query<WeedSeverityDB>("select * from WeedSeverityDB where weedSeverityID=?", weedSeverityID);
			// Returns null both when nothing matches and when more than one row matches.
			if (objects.Count == 1)
			{
				return objects[0];
			}
			return null;
		}
	
		/// <summary>
		/// Returns a list of all the non-obsolete WeedSeverityDB instances in the sqlite database
		/// </summary>
		/// <returns>list of all the non-obsolete WeedSeverityDB instances in the sqlite database</returns>
		public static List<WeedSeverityDB> getWeedSeverities()
		{
			// Sorted with the highest SortOrder first, and obsolete rows are left out.
			return Global.navigationState.userDatabase.getCon().Query<WeedSeverityDB>("select * from WeedSeverityDB WHERE obsolete=0 order by SortOrder desc");
		}
	}
}
