/*
 * Manages stored maintenance entries (EquipmentMaintenanceDB) for equipment: lookup by
 * equipmentMaintenanceID, listing by equipmentID, and insert-or-update and delete, each of which
 * stamps dateChanged and queues a JSON upload. It also provides field comparison, newest-first
 * ordering by dateFrom, and copying. Save reads the stored row first and lets DataIsTheSameAs
 * decide whether an update is needed, so saving an unchanged record again writes and queues
 * nothing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace BelroVan
{
    public static class EquipmentMaintenanceDB_Manager
    {
        /// <summary>
        /// Returns a new object read by equipmentMaintenanceID, or null if the row no longer
        /// exists. The caller must use the return value.
        /// </summary>
        public static EquipmentMaintenanceDB Reload(this EquipmentMaintenanceDB EquipmentMaintenanceDB, UserDatabase userDatabase)
        {
            return getEquipmentMaintenance(EquipmentMaintenanceDB.equipmentMaintenanceID, userDatabase);
        }

        /// <summary>
        /// Gives null unless the query returns exactly one row. Both zero matches and duplicate
        /// matches give null.
        /// </summary>
        public static EquipmentMaintenanceDB getEquipmentMaintenance(string equipmentMaintenanceID, UserDatabase userDatabase)
        {
            List<EquipmentMaintenanceDB> resultList = userDatabase.getCon().Query<EquipmentMaintenanceDB>("select * from EquipmentMaintenanceDB where equipmentMaintenanceID=?", equipmentMaintenanceID);
            if (resultList.Count == 1)
            {
                return resultList[0];
            }
            return null;
        }

        /// <summary>
        /// Returns all maintenance rows for one piece of equipment, or an empty sequence when there
        /// are none.
        /// </summary>
        public static IEnumerable<EquipmentMaintenanceDB> getAllEquipmentMaintenanceForEquipmentItem(string equipmentID, UserDatabase userDatabase)
        {
            return userDatabase.getCon().Query<EquipmentMaintenanceDB>("select * from EquipmentMaintenanceDB where equipmentID=?", equipmentID);
        }

        /// <summary>
        /// Inserts when no row with this equipmentMaintenanceID exists. Updates only when the
        /// stored row differs in a compared field. Returns true exactly when a write and an upload
        /// entry were made.
        /// </summary>
        public static Boolean Save(this EquipmentMaintenanceDB equipmentMaintenanceDB, UserDatabase userDatabase)
        {
            Boolean changed = false;
            DatabaseWrapper con = userDatabase.getCon();

            EquipmentMaintenanceDB originalEquipmentMaintenanceDB = null;
            EquipmentMaintenanceDB tempEquipmentMaintenanceDB = getEquipmentMaintenance(equipmentMaintenanceDB.equipmentMaintenanceID, userDatabase);
            if (tempEquipmentMaintenanceDB != null)
            {
                originalEquipmentMaintenanceDB = tempEquipmentMaintenanceDB;
            }

            if (originalEquipmentMaintenanceDB != null)
            {
                // Change stamps are not compared, so a record that differs only in dateChanged or
                // previousDateChanged is not rewritten.
                if (!DataIsTheSameAs(equipmentMaintenanceDB, originalEquipmentMaintenanceDB))
                {
                    // do an update
                    equipmentMaintenanceDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
                    // The ticks stamp is assigned before Update, so the stored row and the JSON
                    // queued next hold the same dateChanged.
                    con.Update(equipmentMaintenanceDB);
                    // add data to the upload table
                    userDatabase.addUploadString(EquipmentMaintenanceDB_Sync.toJsonObject(equipmentMaintenanceDB, false), equipmentMaintenanceDB.equipmentMaintenanceID, typeof(EquipmentMaintenanceDB).ToString());

                    changed = true;
                }
            }
            else
            {
                // do an insert
                equipmentMaintenanceDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
                // The insert path stamps and queues exactly as the update path does.
                con.Insert(equipmentMaintenanceDB);

                // add data to the upload table
                userDatabase.addUploadString(EquipmentMaintenanceDB_Sync.toJsonObject(equipmentMaintenanceDB, false), equipmentMaintenanceDB.equipmentMaintenanceID, typeof(EquipmentMaintenanceDB).ToString());

                changed = true;
            }
            return changed;
        }

        /// <summary>
        /// Stamps the record, queues the upload with the flag true, and then deletes by
        /// equipmentMaintenanceID. The JSON is built from the in-memory object before the row
        /// disappears.
        /// </summary>
        public static void Delete(this EquipmentMaintenanceDB EquipmentMaintenanceDB, UserDatabase userDatabase)
        {
            DatabaseWrapper con = userDatabase.getCon();

            // Delete the EquipmentMaintenanceDB
            EquipmentMaintenanceDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
            userDatabase.addUploadString(EquipmentMaintenanceDB_Sync.toJsonObject(EquipmentMaintenanceDB, true), EquipmentMaintenanceDB.equipmentID, typeof(EquipmentMaintenanceDB).ToString());
            con.Query<EquipmentMaintenanceDB>("delete from EquipmentMaintenanceDB where equipmentMaintenanceID=?", EquipmentMaintenanceDB.equipmentMaintenanceID);
        }

        /// <summary>
        /// Returns false at the first differing field. It covers the same set of fields that Clone
        /// copies, apart from previousDateChanged, though in a different order. Neither argument
        /// may be null.
        /// </summary>
        public static Boolean DataIsTheSameAs(this EquipmentMaintenanceDB equip1, EquipmentMaintenanceDB equip2)
        {
            if (equip1.equipmentMaintenanceID != equip2.equipmentMaintenanceID)
            {
                return false;
            }
            if (equip1.equipmentID != equip2.equipmentID)
            {
                return false;
            }
            if (equip1.maintenanceType != equip2.maintenanceType)
            {
                return false;
            }
            if (equip1.dateFrom != equip2.dateFrom)
            {
                return false;
            }
            if (equip1.dateTo != equip2.dateTo)
            {
                return false;
            }
            if (equip1.description != equip2.description)
            {
                return false;
            }
            if (equip1.notes != equip2.notes)
            {
                return false;
            }
            if (equip1.cost != equip2.cost)
            {
                return false;
            }
            if (equip1.performedBy != equip2.performedBy)
            {
                return false;
            }
            if (equip1.farmContactID != equip2.farmContactID)
            {
                return false;
            }
            if (equip1.cost2 != equip2.cost2)
            {
                return false;
            }
            if (equip1.cost3 != equip2.cost3)
            {
                return false;
            }
            if (equip1.vendor != equip2.vendor)
            {
                return false;
            }
            if (equip1.equipmentWorkOrderID != equip2.equipmentWorkOrderID)
            {
                return false;
            }
            if (equip1.tax1 != equip2.tax1)
            {
                return false;
            }
            if (equip1.tax2 != equip2.tax2)
            {
                return false;
            }
            if (equip1.partsCost != equip2.partsCost)
            {
                return false;
            }
            if (equip1.labourCost != equip2.labourCost)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Orders newest first by dateFrom, because the arguments go to DateTime.Compare reversed.
        /// With maintenance1 starting at 08:00 and maintenance2 at 09:00 on the same day, the
        /// result is positive and maintenance1 sorts after maintenance2. Null entries go last.
        /// </summary>
        public static int CompareMaintenanceChrono(EquipmentMaintenanceDB maintenance1, EquipmentMaintenanceDB maintenance2)
        {
            int result = 0;
            if (maintenance1 == null && maintenance2 == null)
            {
                result = 0;
            }
            else if (maintenance1 == null)
            {
                result = 1;
            }
            else if (maintenance2 == null)
            {
                result = -1;
            }
            else
            {
                result = DateTime.Compare(maintenance2.dateFrom, maintenance1.dateFrom);
            }
            return result;
        }
        /// <summary>
        /// Copies the compared fields and previousDateChanged but not dateChanged. The ID is kept,
        /// so saving the copy targets the source's row.
        /// </summary>
        public static EquipmentMaintenanceDB Clone(this EquipmentMaintenanceDB source)
        {
            return new EquipmentMaintenanceDB
            {
                equipmentMaintenanceID = source.equipmentMaintenanceID,
                equipmentID = source.equipmentID,
                maintenanceType = source.maintenanceType,
                dateFrom = source.dateFrom,
                dateTo = source.dateTo,
                description = source.description,
                notes = source.notes,
                cost = source.cost,
                performedBy = source.performedBy,
                farmContactID = source.farmContactID,
                cost2 = source.cost2,
                cost3 = source.cost3,
                vendor = source.vendor,
                equipmentWorkOrderID = source.equipmentWorkOrderID,
                partsCost = source.partsCost,
                labourCost = source.labourCost,
                tax1 = source.tax1,
                tax2 = source.tax2,
                previousDateChanged = source.previousDateChanged
            };
        }
    }
}
