/*
 * Stores the links between farms and equipment. Each FarmEquipmentDB row carries farmID,
 * equipmentID and the isOwner and isRenter flags. The file offers lookup by farmEquipmentID, a
 * listing of all links, insert-or-update and delete with queued uploads, comparison and copying.
 * Save and Delete stamp dateChanged, change the row through UserDatabase.getCon(), and queue
 * FarmEquipmentDB_Sync.toJsonObject output through addUploadString, keyed by farmEquipmentID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;

namespace BelroVan
{
    public static class FarmEquipmentDB_Manager
    {
        /// <summary>
        /// Returns a fresh copy read by farmEquipmentID, or null if the row is gone. The object it
        /// is called on is left unchanged.
        /// </summary>
        public static FarmEquipmentDB Reload(this FarmEquipmentDB FarmEquipmentDB, UserDatabase userDatabase)
        {
            return getFarmEquipment(FarmEquipmentDB.farmEquipmentID, userDatabase);
        }
        /// <summary>
        /// Gives null unless exactly one row matches, so both a missing ID and a duplicate give
        /// null.
        /// </summary>
        public static FarmEquipmentDB getFarmEquipment(string farmEquipmentID, UserDatabase userDatabase)
        {
            List<FarmEquipmentDB> resultList = userDatabase.getCon().Query<FarmEquipmentDB>("select * from FarmEquipmentDB where farmEquipmentID=?", farmEquipmentID);
            if (resultList.Count == 1)
            {
                return resultList[0];
            }
            return null;
        }

        /// <summary>
        /// Inserts when no row with this farmEquipmentID exists. Updates only when DataIsTheSameAs
        /// finds a difference. Returns whether a write and an upload entry were made.
        /// </summary>
        public static Boolean Save(this FarmEquipmentDB farmEquipmentDB, UserDatabase userDatabase)
        {
            Boolean changed = false;
            DatabaseWrapper con = userDatabase.getCon();

            FarmEquipmentDB originalFarmEquipmentDB = null;
            FarmEquipmentDB tempFarmEquipmentDB = getFarmEquipment(farmEquipmentDB.farmEquipmentID, userDatabase);
            if (tempFarmEquipmentDB != null)
            {
                originalFarmEquipmentDB = tempFarmEquipmentDB;
            }

            if (originalFarmEquipmentDB != null)
            {
                // The comparison covers only the ID, the two linked IDs and the two flags. A
                // change to dateChanged alone is not written.
                if (!DataIsTheSameAs(farmEquipmentDB, originalFarmEquipmentDB))
                {
                    // do an update
                    farmEquipmentDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
                    // dateChanged is stamped with UtcNow ticks before Update, so the row and the
                    // queued JSON agree.
                    con.Update(farmEquipmentDB);
                    // add data to the upload table
                    userDatabase.addUploadString(FarmEquipmentDB_Sync.toJsonObject(farmEquipmentDB, false), farmEquipmentDB.farmEquipmentID, typeof(FarmEquipmentDB).ToString());

                    changed = true;
                }
            }
            else
            {
                // do an insert
                farmEquipmentDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
                // The insert path stamps and queues exactly like the update path.
                con.Insert(farmEquipmentDB);

                // add data to the upload table
                userDatabase.addUploadString(FarmEquipmentDB_Sync.toJsonObject(farmEquipmentDB, false), farmEquipmentDB.farmEquipmentID, typeof(FarmEquipmentDB).ToString());

                changed = true;
            }
            return changed;
        }

        /// <summary>
        /// Queues the upload with the flag true, built from the in-memory object, and only then
        /// issues the DELETE through Query, whose result is discarded.
        /// </summary>
        public static void Delete(this FarmEquipmentDB FarmEquipmentDB, UserDatabase userDatabase)
        {
            DatabaseWrapper con = userDatabase.getCon();

            // Delete the FarmEquipmentDB
            FarmEquipmentDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
            userDatabase.addUploadString(FarmEquipmentDB_Sync.toJsonObject(FarmEquipmentDB, true), FarmEquipmentDB.farmEquipmentID, typeof(FarmEquipmentDB).ToString());
            con.Query<FarmEquipmentDB>("delete from FarmEquipmentDB where farmEquipmentID=?", FarmEquipmentDB.farmEquipmentID);
        }

        /// <summary>
        /// Compares farmEquipmentID, equipmentID, farmID, isOwner and isRenter, and returns false
        /// at the first difference. Both arguments must be non-null.
        /// </summary>
        public static Boolean DataIsTheSameAs(this FarmEquipmentDB farmEquip1, FarmEquipmentDB farmEquip2)
        {
            if (farmEquip1.farmEquipmentID != farmEquip2.farmEquipmentID)
            {
                return false;
            }
            if (farmEquip1.equipmentID != farmEquip2.equipmentID)
            {
                return false;
            }
            if (farmEquip1.farmID != farmEquip2.farmID)
            {
                return false;
            }
            if (farmEquip1.isOwner != farmEquip2.isOwner)
            {
                return false;
            }
            if (farmEquip1.isRenter != farmEquip2.isRenter)
            {
                return false;
            }
            return true;
        }


        /// <summary>
        /// Returns the links for all farms, unfiltered.
        /// </summary>
        public static IEnumerable<FarmEquipmentDB> getAllFarmEquipment(UserDatabase userDatabase)
        {
            return userDatabase.getCon().Query<FarmEquipmentDB>("select * from FarmEquipmentDB ");
        }
        /// <summary>
        /// Copies the five compared fields and previousDateChanged; dateChanged is not copied. The
        /// copy keeps farmEquipmentID, so saving it updates the source's row.
        /// </summary>
        public static FarmEquipmentDB Clone(this FarmEquipmentDB source)
        {
            return new FarmEquipmentDB
            {
                equipmentID = source.equipmentID,
                farmEquipmentID = source.farmEquipmentID,
                farmID = source.farmID,
                isOwner = source.isOwner,
                isRenter = source.isRenter,
                previousDateChanged = source.previousDateChanged
            };
        }
    }
}
