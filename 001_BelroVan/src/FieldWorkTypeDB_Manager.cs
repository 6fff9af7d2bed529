/*
 * Read-only lookups of field work type rows in the user database reached through
 * Global.navigationState.
 */
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using SQLite;

namespace BelroVan
	{
	public static  class FieldWorkTypeDB_Manager
		{


		/// <summary>
		/// Returns the first row with this ID, or null when none matches. The inner braces only
		/// form a scope.
		/// </summary>
		public static FieldWorkTypeDB getFieldWorkType(string fieldWorkTypeID)
			{
			DatabaseWrapper dbw = Global.navigationState.userDatabase.getCon();
			{
			System.Collections.Generic.List<FieldWorkTypeDB> fieldWorkTypeDBs = dbw.Query<FieldWorkTypeDB>("select * from FieldWorkTypeDB where fieldWorkTypeID=?", fieldWorkTypeID);
			if (fieldWorkTypeDBs.Count > 0)
				{
				return fieldWorkTypeDBs[0];
				}
			return null;
			}
		}

        /// <summary>
        /// Lists the types not marked obsolete, ordered by description. An empty table gives an
        /// empty list.
        /// </summary>
        public static List<FieldWorkTypeDB> getFieldWorkTypes()
		{
            DatabaseWrapper dbw = Global.navigationState.userDatabase.getCon();
            List<FieldWorkTypeDB> ret = dbw.Query<FieldWorkTypeDB>("select * from FieldWorkTypeDB WHERE obsolete=0 order by description");
			return ret;
		}


	}
}
