/*
 * Reads disease severity rows: either one by ID, which is null unless exactly one row matches, or
 * all with obsolete=0 through getDieaseSeverities.
 */
using System.Collections.Generic;
using SQLite;

namespace BelroVan
{
	public  class DiseaseSeverityDB_Manager
	{
		public static DiseaseSeverityDB getDiseaseSeverity(string diseaseSeverityID)
		{

			List<DiseaseSeverityDB> rtnVals = Global.navigationState.userDatabase.getCon().Query<DiseaseSeverityDB>("select * from DiseaseSeverityDB where diseaseSeverityID=?", diseaseSeverityID);

			if (rtnVals.Count == 1)
			{
				return rtnVals[0];
			}
			return null;
		}


		public static List<DiseaseSeverityDB> getDieaseSeverities()

		{
			// Ordered by SortOrder descending, so the highest SortOrder comes first.
			return 	Global.navigationState.userDatabase.getCon().Query<DiseaseSeverityDB>("select * from DiseaseSeverityDB WHERE obsolete=0 order by SortOrder desc");
		}

	}
}
