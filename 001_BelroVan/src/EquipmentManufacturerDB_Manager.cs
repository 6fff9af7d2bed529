/*
 * Read-only lookups in the EquipmentManufacturerDB table: one row by equipmentManufacturerID, or
 * every row.
 */
using System.Collections.Generic;
using System.Linq;

namespace BelroVan
{
    public static class EquipmentManufacturerDB_Manager
    {
        /// <summary>
        /// Returns null unless exactly one row matches, so a missing ID and a duplicated one both
        /// give null.
        /// </summary>
        public static EquipmentManufacturerDB getEquipmentManufacturer(string equipmentManufacturerID, UserDatabase userDatabase)
        {
            List<EquipmentManufacturerDB> resultList = userDatabase.getCon().Query<EquipmentManufacturerDB>("select * from EquipmentManufacturerDB where equipmentManufacturerID=?", equipmentManufacturerID);
            if (resultList.Count == 1)
            {
                return resultList[0];
            }
            return null;
        }

        /// <summary>
        /// Returns all rows, with no filter and no ORDER BY.
        /// </summary>
        public static IEnumerable<EquipmentManufacturerDB> getEquipmentManufacturers(UserDatabase userDatabase)
        {
            return userDatabase.getCon().Query<EquipmentManufacturerDB>("select * from EquipmentManufacturerDB ");
        }
    }
}
