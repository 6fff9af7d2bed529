/*
 * Read-only lookups in the EquipmentTypeDB table: one row by equipmentTypeID, or all rows.
 */
using System.Collections.Generic;
using System.Linq;

namespace BelroVan
{
    public static class EquipmentTypeDB_Manager
    {
        /// <summary>
        /// Returns null unless exactly one row matches; zero or several matches both give null.
        /// </summary>
        public static EquipmentTypeDB getEquipmentType(string equipmentTypeID, UserDatabase userDatabase)
        {
            List<EquipmentTypeDB> resultList = userDatabase.getCon().Query<EquipmentTypeDB>("select * from EquipmentTypeDB where equipmentTypeID=?", equipmentTypeID);
            if (resultList.Count == 1)
            {
                return resultList[0];
            }
            return null;
        }

        /// <summary>
        /// Returns every row, unfiltered and unordered.
        /// </summary>
        public static IEnumerable<EquipmentTypeDB> getEquipmentTypes(UserDatabase userDatabase)
        {
            return userDatabase.getCon().Query<EquipmentTypeDB>("select * from EquipmentTypeDB ");
        }
    }
}
