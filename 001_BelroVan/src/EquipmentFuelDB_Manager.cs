/*
 * Handles stored fuel entries (EquipmentFuelDB) for equipment: single lookups by fuel ID or by
 * equipment ID, listings, save and delete with queued uploads, field comparison, newest-first
 * ordering by fuelTimeStamp, and copying. Save and Delete both stamp dateChanged first and queue
 * JSON from EquipmentFuelDB_Sync.toJsonObject through addUploadString, keyed by equipmentFuelID.
 * Save writes the row and then queues the upload, while Delete queues the upload before removing
 * the row. Save calls DataIsTheSameAs to skip the write when nothing compared has changed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace BelroVan
{
    public static class EquipmentFuelDB_Manager
    {
        /// <summary>
        /// Returns a freshly read copy looked up by equipmentFuelID, or null if the row is gone.
        /// The object it is called on is not changed.
        /// </summary>
        public static EquipmentFuelDB Reload(this EquipmentFuelDB equipmentFuelDB, UserDatabase userDatabase)
        {
            return getEquipmentFuel(equipmentFuelDB.equipmentFuelID, userDatabase);
        }

        /// <summary>
        /// Gives null unless exactly one row matches, so both a missing ID and a duplicated one
        /// return null.
        /// </summary>
        public static EquipmentFuelDB getEquipmentFuel(string equipmentFuelID, UserDatabase userDatabase)
        {
            List<EquipmentFuelDB> resultList = userDatabase.getCon().Query<EquipmentFuelDB>("select * from EquipmentFuelDB where equipmentFuelID=?", equipmentFuelID);
            if (resultList.Count == 1)
            {
                return resultList[0];
            }
            return null;
        }

        /// <summary>
        /// Filters by the owning equipmentID but still requires exactly one row. Equipment with no
        /// fuel entries yields null, and so does equipment with two or more, so
        /// getAllEquipmentFuelForEquipmentItem is the call to use when several entries may exist.
        /// </summary>
        public static EquipmentFuelDB getEquipmentFuelForEquipment(string equipmentID, UserDatabase userDatabase)
        {
            List<EquipmentFuelDB> resultList = userDatabase.getCon().Query<EquipmentFuelDB>("select * from EquipmentFuelDB where equipmentID=?", equipmentID);
            if (resultList.Count == 1)
            {
                return resultList[0];
            }
            return null;
        }

        /// <summary>
        /// Returns every fuel row for the equipment, or an empty sequence when there are none. The
        /// result is the query's list exposed as IEnumerable.
        /// </summary>
        public static IEnumerable<EquipmentFuelDB> getAllEquipmentFuelForEquipmentItem(string equipmentID, UserDatabase userDatabase)
        {
            return userDatabase.getCon().Query<EquipmentFuelDB>("select * from EquipmentFuelDB where equipmentID=?", equipmentID);
        }

        /// <summary>
        /// Follows the same insert-or-update rule as the other managers. A row found by
        /// equipmentFuelID is rewritten only if DataIsTheSameAs reports a difference. The return
        /// value says whether anything was written and queued.
        /// </summary>
        public static Boolean Save(this EquipmentFuelDB EquipmentFuelDB, UserDatabase userDatabase)
        {
            Boolean changed = false;
            DatabaseWrapper con = userDatabase.getCon();

            EquipmentFuelDB originalEquipmentFuelDB = null;
            EquipmentFuelDB tempEquipmentFuelDB = getEquipmentFuel(EquipmentFuelDB.equipmentFuelID, userDatabase);
            if (tempEquipmentFuelDB != null)
            {
                originalEquipmentFuelDB = tempEquipmentFuelDB;
            }

            if (originalEquipmentFuelDB != null)
            {
                // dateChanged and previousDateChanged are outside the comparison. Re-saving an
                // unchanged record therefore returns false and queues nothing.
                if (!DataIsTheSameAs(EquipmentFuelDB, originalEquipmentFuelDB))
                {
                    // do an update
                    EquipmentFuelDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
                    // The stamp set above is UtcNow ticks written as an invariant-culture digit
                    // string. It is in place before Update, so the stored row and the upload JSON
                    // carry the same value.
                    con.Update(EquipmentFuelDB);
                    // add data to the upload table
                    userDatabase.addUploadString(EquipmentFuelDB_Sync.toJsonObject(EquipmentFuelDB, false), EquipmentFuelDB.equipmentFuelID, typeof(EquipmentFuelDB).ToString());

                    changed = true;
                }
            }
            else
            {
                // do an insert
                EquipmentFuelDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
                // The insert path gets the same stamp and upload entry as an update.
                con.Insert(EquipmentFuelDB);

                // add data to the upload table
                userDatabase.addUploadString(EquipmentFuelDB_Sync.toJsonObject(EquipmentFuelDB, false), EquipmentFuelDB.equipmentFuelID, typeof(EquipmentFuelDB).ToString());

                changed = true;
            }
            return changed;
        }

        /// <summary>
        /// Builds the upload JSON, with the flag set to true, from the in-memory object before the
        /// row is removed, so the entry holds the caller's field values. The DELETE is then sent
        /// through Query and its result is discarded.
        /// </summary>
        public static void Delete(this EquipmentFuelDB EquipmentFuelDB, UserDatabase userDatabase)
        {
            DatabaseWrapper con = userDatabase.getCon();

            // Delete the EquipmentFuelDB
            EquipmentFuelDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
            userDatabase.addUploadString(EquipmentFuelDB_Sync.toJsonObject(EquipmentFuelDB, true), EquipmentFuelDB.equipmentFuelID, typeof(EquipmentFuelDB).ToString());
            con.Query<EquipmentFuelDB>("delete from EquipmentFuelDB where equipmentFuelID=?", EquipmentFuelDB.equipmentFuelID);
        }

        /// <summary>
        /// Checks the record's own fields one by one and returns false at the first difference.
        /// These are the same fields that Clone copies, apart from previousDateChanged; neither
        /// dateChanged nor previousDateChanged is compared. Both arguments must be non-null.
        /// </summary>
        public static Boolean DataIsTheSameAs(this EquipmentFuelDB equipFuel1, EquipmentFuelDB equipFuel2)
        {
            if (equipFuel1.equipmentFuelID != equipFuel2.equipmentFuelID)
            {
                return false;
            }
            if (equipFuel1.equipmentID != equipFuel2.equipmentID)
            {
                return false;
            }
            if (equipFuel1.fuelTimeStamp != equipFuel2.fuelTimeStamp)
            {
                return false;
            }
            if (equipFuel1.quantity != equipFuel2.quantity)
            {
                return false;
            }
            if (equipFuel1.quantityUnit != equipFuel2.quantityUnit)
            {
                return false;
            }
            if (equipFuel1.price != equipFuel2.price)
            {
                return false;
            }
            if (equipFuel1.priceUnit != equipFuel2.priceUnit)
            {
                return false;
            }
            if (equipFuel1.machineHours != equipFuel2.machineHours)
            {
                return false;
            }
            if (equipFuel1.vendor != equipFuel2.vendor)
            {
                return false;
            }
            if (equipFuel1.filledBy != equipFuel2.filledBy)
            {
                return false;
            }
            if (equipFuel1.farmContactID != equipFuel2.farmContactID)
            {
                return false;
            }
            if (equipFuel1.fuelType != equipFuel2.fuelType)
            {
                return false;
            }
            if (equipFuel1.notes != equipFuel2.notes)
            {
                return false;
            }
            if (equipFuel1.notes != equipFuel2.notes)
            {
                return false;
            }
            if (equipFuel1.description != equipFuel2.description)
            {
                return false;
            }
            if (equipFuel1.transactionNumber != equipFuel2.transactionNumber)
            {
                return false;
            }
            if (equipFuel1.totalCost != equipFuel2.totalCost)
            {
                return false;
            }
            if (equipFuel1.tax1 != equipFuel2.tax1)
            {
                return false;
            }
            if (equipFuel1.tax2 != equipFuel2.tax2)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Unfiltered: returns the fuel rows for all equipment.
        /// </summary>
        public static IEnumerable<EquipmentFuelDB> getAllEquipmentFuel(UserDatabase userDatabase)
        {
            return userDatabase.getCon().Query<EquipmentFuelDB>("select * from EquipmentFuelDB ");
        }

        /// <summary>
        /// Sorts newest first, because the arguments go to DateTime.Compare in reverse order. Take
        /// fuel1 at 10:00 and fuel2 at 12:00 on the same day: Compare(12:00, 10:00) is positive, so
        /// fuel1 is placed after fuel2. Null entries go last, and two nulls compare equal.
        /// </summary>
        public static int CompareFuelChrono(EquipmentFuelDB fuel1, EquipmentFuelDB fuel2)
        {
            int result = 0;
            if (fuel1 == null && fuel2 == null)
            {
                result = 0;
            }
            else if (fuel1 == null)
            {
                result = 1;
            }
            else if (fuel2 == null)
            {
                result = -1;
            }
            else
            {
                result = DateTime.Compare(fuel2.fuelTimeStamp, fuel1.fuelTimeStamp);
            }
            return result;
        }
        /// <summary>
        /// Copies the compared fields plus previousDateChanged into a new object; dateChanged is
        /// not copied. The copy keeps equipmentFuelID, so saving it updates the source's row.
        /// </summary>
        public static EquipmentFuelDB Clone(this EquipmentFuelDB source)
        {
            EquipmentFuelDB fuel = new EquipmentFuelDB();
            fuel.equipmentFuelID = source.equipmentFuelID;
            fuel.equipmentID = source.equipmentID;
            fuel.fuelTimeStamp = source.fuelTimeStamp;
            fuel.quantity = source.quantity;
            fuel.quantityUnit = source.quantityUnit;
            fuel.price = source.price;
            fuel.priceUnit = source.priceUnit;
            fuel.machineHours = source.machineHours;
            fuel.vendor = source.vendor;
            fuel.filledBy = source.filledBy;
            fuel.farmContactID = source.farmContactID;
            fuel.fuelType = source.fuelType;
            fuel.notes = source.notes;
            fuel.notes = source.notes;
            fuel.description = source.description;
            fuel.transactionNumber = source.transactionNumber;
            fuel.totalCost = source.totalCost;
            fuel.tax1 = source.tax1;
            fuel.tax2 = source.tax2;
            fuel.previousDateChanged = source.previousDateChanged;

            return fuel;
        }
    }
}
