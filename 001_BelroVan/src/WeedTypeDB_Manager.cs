using System;
using System.Collections.Generic;
using System.Linq;

namespace BelroVan
{
	/// <summary>
	/// This static class presents the controller interface for a WeedTypeDB instance.
	/// </summary>
	public static class WeedTypeDB_Manager
	{
		/// <summary>
		/// Returns an instance of the WeedTypeDB class matching the weedTypeID
		/// </summary>
		/// <param name="weedTypeID">The weed type ID</param>
		/// <returns>the instance of the WeedTypeDB class matching the weedTypeID</returns>
		public static WeedTypeDB getWeedType(String weedTypeID)
		{
			List<WeedTypeDB> objects = Global.navigationState.userDatabase.getCon().Query<WeedTypeDB>("select * from WeedTypeDB where weedTypeID=?", weedTypeID);
			// Returns null both when nothing matches and when more than one row matches.
			if (objects.Count == 1)
			{
				return objects[0];
			}
			return null;
		}

		/// <summary>
		/// Returns a list of all the non-obsolete WeedTypeDB instances in the sqlite database
		/// </summary>
		/// <returns>list of all the non-obsolete WeedTypeDB instances in the sqlite database</returns>
		public static List<WeedTypeDB> getWeedTypes()
		{
			// Sorted with the highest SortOrder first, and obsolete rows are left out.
			return Global.navigationState.userDatabase.getCon().Query<WeedTypeDB>("select * from WeedTypeDB WHERE obsolete=0 order by SortOrder desc");
		}

		/// <summary>
		/// Returns an instance of the WeedTypeDB class matching the weedTypeName
		/// </summary>
		/// <param name="weedTypeName">The weed type name</param>
		/// <returns>an instance of the WeedTypeDB class matching the weedTypeName</returns>
		public static WeedTypeDB getWeedTypeByName(String weedTypeName)
		{
			// The name is matched exactly, and a duplicate name returns null just as a missing one
			// does.
			List<WeedTypeDB> objects = Global.navigationState.userDatabase.getCon().Query<WeedTypeDB>("select * from WeedTypeDB where weedTypeName=?", weedTypeName);
			if (objects.Count == 1)
			{
				return objects[0];
			}
			return null;
		}
	}
}
