/*
 * Handles local storage and change tracking for EquipmentDB records: lookup by ID, save, delete,
 * field comparison, ordering by name and copying. Save and Delete work through the connection from
 * UserDatabase.getCon(). Each of them also queues a JSON form of the record through
 * addUploadString, keyed by equipmentID and the type name, so every write made here has a matching
 * upload entry. Save relies on DataIsTheSameAs to decide whether an existing row needs rewriting.
 * Reload returns a fresh copy of the stored row.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using RenraTec.Helper;

namespace BelroVan
{
    public static class EquipmentDB_Manager
    {
        /// <summary>
        /// Returns a new object read from the database and leaves this one untouched, so callers
        /// must use the return value. The result is null when the row no longer exists.
        /// </summary>
        public static EquipmentDB Reload(this EquipmentDB equipmentDB, UserDatabase userDatabase)
        {
            return getEquipment(equipmentDB.equipmentID, userDatabase);
        }
        /// <summary>
        /// Returns the row only when the query yields exactly one match. No match gives null, and
        /// so do two or more matches.
        /// </summary>
        public static EquipmentDB getEquipment(string equipmentID, UserDatabase userDatabase)
        {
            List<EquipmentDB> resultList = userDatabase.getCon().Query<EquipmentDB>("select * from EquipmentDB where equipmentID=?", equipmentID);
            if (resultList.Count == 1)
            {
                return resultList[0];
            }
            return null;
        }

        /// <summary>
        /// Inserts when no row with this equipmentID exists. Updates when a row exists and any
        /// compared field differs. Otherwise it writes nothing, queues nothing and returns false,
        /// so the result tells the caller whether an upload entry was added.
        /// </summary>
        public static Boolean Save(this EquipmentDB equipmentDB, UserDatabase userDatabase)
        {
            Boolean changed = false;
            DatabaseWrapper con = userDatabase.getCon();

            EquipmentDB originalEquipmentDB = null;
            EquipmentDB tempEquipmentDB = getEquipment(equipmentDB.equipmentID,userDatabase);
            if (tempEquipmentDB != null)
            {
                originalEquipmentDB = tempEquipmentDB;
            }

            if (originalEquipmentDB != null)
            {
                // Only the fields listed in DataIsTheSameAs count. A record whose only differences
                // are in dateChanged or previousDateChanged is left as it is.
                if (!DataIsTheSameAs(equipmentDB, originalEquipmentDB))
                {
                    // do an update
                    equipmentDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
                    // The stamp set just above is DateTime.UtcNow.Ticks, a count of 100-nanosecond
                    // intervals, written with the invariant culture so the string holds plain
                    // digits with no separators. It is set before Update, so both the stored row
                    // and the queued JSON carry it.
                    con.Update(equipmentDB);
                    // add data to the upload table
                    userDatabase.addUploadString(EquipmentDB_Sync.toJsonObject(equipmentDB, false), equipmentDB.equipmentID, typeof(EquipmentDB).ToString());

                    changed = true;
                }
            }
            else
            {
                // do an insert
                equipmentDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
                // An insert gets the same fresh stamp and the same upload entry as an update. The
                // JSON is built after Insert, from the same in-memory object.
                con.Insert(equipmentDB);

                // add data to the upload table
                userDatabase.addUploadString(EquipmentDB_Sync.toJsonObject(equipmentDB, false), equipmentDB.equipmentID, typeof(EquipmentDB).ToString());

                changed = true;
            }
            return changed;
        }

        /// <summary>
        /// Stamps the record and queues the upload before removing the row. The only difference
        /// from Save's upload call is that the second argument to toJsonObject is true. The JSON is
        /// built from the in-memory object, so its field values are whatever the caller holds, not
        /// what is stored.
        /// </summary>
        public static void Delete(this EquipmentDB equipmentDB, UserDatabase userDatabase)
        {
            DatabaseWrapper con = userDatabase.getCon();

            // Delete the EquipmentDB
            equipmentDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
            userDatabase.addUploadString(EquipmentDB_Sync.toJsonObject(equipmentDB, true), equipmentDB.equipmentID, typeof(EquipmentDB).ToString());
            // The DELETE statement is sent through Query and its result list is discarded. A
            // DELETE that matches no row changes nothing.
            con.Query<EquipmentDB>("delete from EquipmentDB where equipmentID=?", equipmentDB.equipmentID);
        }

        /// <summary>
        /// Compares the same fields, in the same order, as EquipmentDB_Comparer.Equals, and returns
        /// false at the first difference. Neither argument may be null. As an extension method it
        /// can be called as a.DataIsTheSameAs(b).
        /// </summary>
        public static Boolean DataIsTheSameAs(this EquipmentDB equip1, EquipmentDB equip2)
        {
            if (equip1.equipmentID != equip2.equipmentID)
            {
                return false;
            }
            if (equip1.equipmentName != equip2.equipmentName)
            {
                return false;
            }
            if (equip1.description != equip2.description)
            {
                return false;
            }
            if (equip1.equipmentType != equip2.equipmentType)
            {
                return false;
            }
            if (equip1.mfgYear != equip2.mfgYear)
            {
                return false;
            }
            if (equip1.manufacturer != equip2.manufacturer)
            {
                return false;
            }
            if (equip1.model != equip2.model)
            {
                return false;
            }
            if (equip1.serialNumber != equip2.serialNumber)
            {
                return false;
            }
            if (equip1.engine != equip2.engine)
            {
                return false;
            }
            if (equip1.transmission != equip2.transmission)
            {
                return false;
            }
            if (equip1.tires != equip2.tires)
            {
                return false;
            }
            if (equip1.engineOil != equip2.engineOil)
            {
                return false;
            }
            if (equip1.transmissionFluid != equip2.transmissionFluid)
            {
                return false;
            }
            if (equip1.notes != equip2.notes)
            {
                return false;
            }
            if (equip1.plateNumber != equip2.plateNumber)
            {
                return false;
            }
            if (equip1.condition != equip2.condition)
            {
                return false;
            }
            if (equip1.engineSize != equip2.engineSize)
            {
                return false;
            }
            if (equip1.ownership != equip2.ownership)
            {
                return false;
            }
            if (equip1.fuel != equip2.fuel)
            {
                return false;
            }
            if (equip1.coolant != equip2.coolant)
            {
                return false;
            }
            if (equip1.active != equip2.active)
            {
                return false;
            }
            if (equip1.meter1 != equip2.meter1)
            {
                return false;
            }
            if (equip1.meter2 != equip2.meter2)
            {
                return false;
            }
            if (equip1.VIN != equip2.VIN)
            {
                return false;
            }
            if (equip1.category != equip2.category)
            {
                return false;
            }
            if (equip1.oilFilter != equip2.oilFilter)
            {
                return false;
            }
            if (equip1.airFilter != equip2.airFilter)
            {
                return false;
            }
            if (equip1.fuelFilter != equip2.fuelFilter)
            {
                return false;
            }
            if (equip1.weight != equip2.weight)
            {
                return false;
            }
            if (equip1.length != equip2.length)
            {
                return false;
            }
            if (equip1.width != equip2.width)
            {
                return false;
            }
            if (equip1.height != equip2.height)
            {
                return false;
            }
            if (equip1.wheelBase != equip2.wheelBase)
            {
                return false;
            }
            if (equip1.axles != equip2.axles)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Comparison delegate suited to List.Sort. Two nulls compare equal. A null against a
        /// record gives 1 and a record against a null gives -1, so null entries sort after all
        /// records. Otherwise the order comes from StringLogicalComparer.Compare on equipmentName.
        /// </summary>
        public static int CompareEquipNameAlphabetically(EquipmentDB equip1, EquipmentDB equip2)
        {
            int result = 0;
            if (equip1 == null && equip2 == null)
            {
                result = 0;
            }
            else if (equip1 == null)
            {
                result = 1;
            }
            else if (equip2 == null)
            {
                result = -1;
            }
            else
            {
                result = StringLogicalComparer.Compare(equip1.equipmentName, equip2.equipmentName);
            }
            return result;
        }

        /// <summary>
        /// Copies each compared field plus previousDateChanged into a new EquipmentDB; dateChanged
        /// is not copied. The copy keeps equipmentID, so saving it targets the source's row. Any
        /// reference-typed field value is shared with the source rather than deep-copied.
        /// </summary>
        public static EquipmentDB Clone(this EquipmentDB source)
        {
            return new EquipmentDB
            {
                equipmentID = source.equipmentID,
                equipmentName = source.equipmentName,
                description = source.description,
                equipmentType = source.equipmentType,
                mfgYear = source.mfgYear,
                manufacturer = source.manufacturer,
                model = source.model,
                serialNumber = source.serialNumber,
                engine = source.engine,
                transmission = source.transmission,
                tires = source.tires,
                engineOil = source.engineOil,
                transmissionFluid = source.transmissionFluid,
                notes = source.notes,
                plateNumber = source.plateNumber,
                condition = source.condition,
                engineSize = source.engineSize,
                ownership = source.ownership,
                fuel = source.fuel,
                coolant = source.coolant,
                active = source.active,
                meter1 = source.meter1,
                meter2 = source.meter2,
                VIN = source.VIN,
                category = source.category,
                oilFilter = source.oilFilter,
                airFilter = source.airFilter,
                fuelFilter = source.fuelFilter,
                weight = source.weight,
                length = source.length,
                width = source.width,
                height = source.height,
                wheelBase = source.wheelBase,
                axles = source.axles,
                previousDateChanged = source.previousDateChanged
            };
        }
    }
}
