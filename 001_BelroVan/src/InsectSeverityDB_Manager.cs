/*
 * Reads insect severity rows: either one by ID, which is null unless exactly one row matches, or
 * all rows with obsolete=0.
 */
using System.Collections.Generic;
using SQLite;

namespace BelroVan
{
	public static class InsectSeverityDB_Manager
	{
		public static InsectSeverityDB getInsectSeverity(string insectSeverityID)
		{

			List<InsectSeverityDB> rtnVals = Global.navigationState.userDatabase.getCon().Query<InsectSeverityDB>("select * from InsectSeverityDB where insectSeverityID=?", insectSeverityID);

			if (rtnVals.Count == 1)
			{
				return rtnVals[0];
			}
			return null;
		}


		public static List<InsectSeverityDB> getInsectSeverities()

		{
			// Ordered by SortOrder descending, so the highest SortOrder comes first.
			return 	Global.navigationState.userDatabase.getCon().Query<InsectSeverityDB>("select * from InsectSeverityDB WHERE obsolete=0 order by SortOrder desc");
		}

	}
}
