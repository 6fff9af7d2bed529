/*
 * Equality and persistence helpers for FieldOperationSeedRateDB rows.
 * FieldOperationSeedRateDB_Comparer lets hash-based collections and LINQ methods such as Distinct
 * treat two seed rates with equal stored contents as one item, using DataIsTheSameAs for equality.
 * The manager's Save and Delete follow a read, compare, stamp, write and queue sequence against
 * the user database in Global.navigationState, queuing JSON from FieldOperationSeedRateDB_Sync
 * with the deletion flag set only by Delete. CropAndVarietyString picks display text from either
 * the linked crop variety or the stored name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;

namespace BelroVan
{
    // Compares seed rates by their database contents
    public class FieldOperationSeedRateDB_Comparer : IEqualityComparer<FieldOperationSeedRateDB>
    {
        public bool Equals(FieldOperationSeedRateDB item1, FieldOperationSeedRateDB item2)
        {
            // Equality is exactly DataIsTheSameAs, so the ids must match as well as the rate and
            // variety fields.
            return item1.DataIsTheSameAs(item2);
        }
        public int GetHashCode(FieldOperationSeedRateDB od)
        {
            // Hashes only fields that Equals also compares, so equal items hash alike; null id
            // strings join as empty. Example: ids "a" and "b", rate 2 and unit "kg" hash the
            // string "ab2kg".
            return (od.cropPlantingVarietyID + od.cropVarietyID+od.rate.ToString()+od.rateUnit).GetHashCode();
        }
    }

    public static class FieldOperationSeedRateDB_Manager
    {
        // Delete this FieldOperationSeedRateDB from the DB and queue the deletion for upload.

        public static bool Delete(this FieldOperationSeedRateDB fieldOperationSeedRateDB)
        {
            // Works on the database of the shared navigation state, not on a database passed in by
            // the caller.
            UserDatabase userDatabase = Global.navigationState.userDatabase;
            DatabaseWrapper wrapper = userDatabase.getCon();

            // Every row with this id is stamped, updated and queued with the deletion flag; with
            // no match nothing is queued, yet true is still returned.
            foreach (FieldOperationSeedRateDB FieldOperationSeedRateDB in wrapper.Query<FieldOperationSeedRateDB> ("select * from FieldOperationSeedRateDB where fieldOperationSeedRateID=?",
                fieldOperationSeedRateDB.fieldOperationSeedRateID))
            {
                FieldOperationSeedRateDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
                wrapper.Update(FieldOperationSeedRateDB);
                // The true argument marks a deletion; Save passes false for the same JSON builder.
                userDatabase.addUploadString(FieldOperationSeedRateDB_Sync.toJsonObject(FieldOperationSeedRateDB, true),
                    FieldOperationSeedRateDB.fieldOperationSeedRateID,
                    typeof(FieldOperationSeedRateDB).ToString());
            }

            // Delete old copy of FieldOperationSeedRateDB from the DB, if it exists.
            wrapper.Query<FieldOperationSeedRateDB> ("delete from FieldOperationSeedRateDB where fieldOperationSeedRateID=?",
                fieldOperationSeedRateDB.fieldOperationSeedRateID);

            return true;
        }
        // Save this FieldOperationSeedRateDB to the DB
        // If it's different, update the dateChanged and queue it for upload
        public static bool Save(this FieldOperationSeedRateDB fieldOperationSeedRateDB)
        {
            // Ends false only when a stored row exists and matches on every compared field.
            bool changed = false;
            UserDatabase userDatabase = Global.navigationState.userDatabase;
            DatabaseWrapper wrapper = userDatabase.getCon();

            FieldOperationSeedRateDB oldFieldOperationSeedRateDB = null;
            // If several rows share the id, only the first one returned is compared.
            List<FieldOperationSeedRateDB> oldFieldOperationSeedRateDBs = wrapper.Query<FieldOperationSeedRateDB> ("select * from FieldOperationSeedRateDB where fieldOperationSeedRateID=?",
                fieldOperationSeedRateDB.fieldOperationSeedRateID);
            if (oldFieldOperationSeedRateDBs != null && oldFieldOperationSeedRateDBs.Count > 0)
            {
                oldFieldOperationSeedRateDB = oldFieldOperationSeedRateDBs[0];
            }

            if (oldFieldOperationSeedRateDB != null)
            {
                // Timestamps are excluded from the comparison, so saving unchanged data writes and
                // queues nothing.
                if (!fieldOperationSeedRateDB.DataIsTheSameAs (oldFieldOperationSeedRateDB))
                {
                    // Stamp before Update and before building the JSON, so the stored row and the
                    // upload carry the same ticks.
                    fieldOperationSeedRateDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
                    wrapper.Update(fieldOperationSeedRateDB);
                    userDatabase.addUploadString(FieldOperationSeedRateDB_Sync.toJsonObject(fieldOperationSeedRateDB, false),
                        fieldOperationSeedRateDB.fieldOperationSeedRateID,
                        typeof(FieldOperationSeedRateDB).ToString());
                    changed = true;
                }
            } else
            {
                // A new id is inserted and queued without any comparison.
                fieldOperationSeedRateDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
                wrapper.Insert (fieldOperationSeedRateDB);
                userDatabase.addUploadString(FieldOperationSeedRateDB_Sync.toJsonObject(fieldOperationSeedRateDB, false),
                    fieldOperationSeedRateDB.fieldOperationSeedRateID,
                    typeof(FieldOperationSeedRateDB).ToString());
                changed = true;
            }
            return changed;
        }
        // Are the database contents of the other workorder the same as this one?
        public static bool DataIsTheSameAs(this FieldOperationSeedRateDB workorder1, FieldOperationSeedRateDB workorder2)
        {
            // Checks fields in order and stops at the first difference; timestamps are skipped,
            // while cropVarietyName is compared, so changing only the free-text name still counts
            // as a change.
            if (workorder1.fieldOperationSeedRateID != workorder2.fieldOperationSeedRateID) return false;
            if (workorder1.fieldOperationID != workorder2.fieldOperationID) return false;
            if (workorder1.fieldWorkOrderSeedRateID != workorder2.fieldWorkOrderSeedRateID) return false;
            if (workorder1.rate != workorder2.rate) return false;
            if (workorder1.rateUnit != workorder2.rateUnit) return false;
            if (workorder1.cropPlantingVarietyID != workorder2.cropPlantingVarietyID) return false;
            if (workorder1.cropVarietyID != workorder2.cropVarietyID) return false;
            if (workorder1.cropVarietyName != workorder2.cropVarietyName) return false;
            return true;
        }
        public static String CropAndVarietyString (this FieldOperationSeedRateDB fieldOperationSeedRateDB)
        {
            String result = "";
            // A null id or one equal to Guid.Empty's string form means no linked variety, so the
            // stored cropVarietyName is returned instead, possibly null.
            if (fieldOperationSeedRateDB.cropVarietyID != null && fieldOperationSeedRateDB.cropVarietyID != Guid.Empty.ToString ())
            {
                CropVarietyDB cv = CropVarietyDB_Manager.getCropVariety (fieldOperationSeedRateDB.cropVarietyID);
                // If the id is set but no variety is found, the result stays empty rather than
                // falling back to cropVarietyName.
                if (cv != null)
                {
                    result = CropVarietyDB_Manager.CropAndVarietyString(cv);
                }
            } else
            {
                result = fieldOperationSeedRateDB.cropVarietyName;
            }

            return result;
        }
        public static FieldOperationSeedRateDB Clone (this FieldOperationSeedRateDB source)
        {
            // Copies previousDateChanged but not dateChanged, so the clone keeps whatever a new
            // FieldOperationSeedRateDB starts with.
            return new FieldOperationSeedRateDB
            {
                cropPlantingVarietyID = source.cropPlantingVarietyID,
                cropVarietyID = source.cropVarietyID,
                cropVarietyName = source.cropVarietyName,
                fieldOperationID = source.fieldOperationID,
                fieldOperationSeedRateID = source.fieldOperationSeedRateID,
                fieldWorkOrderSeedRateID = source.fieldWorkOrderSeedRateID,
                previousDateChanged = source.previousDateChanged,
                rate = source.rate,
                rateUnit = source.rateUnit
            };
        }
        public static void CopyInto (this FieldOperationSeedRateDB source, FieldOperationSeedRateDB destination)
        {
            // Writes onto an existing instance the same fields Clone sets, leaving
            // destination.dateChanged as it was.
            destination.cropPlantingVarietyID = source.cropPlantingVarietyID;
            destination.cropVarietyID = source.cropVarietyID;
            destination.cropVarietyName = source.cropVarietyName;
            destination.fieldOperationID = source.fieldOperationID;
            destination.fieldOperationSeedRateID = source.fieldOperationSeedRateID;
            destination.fieldWorkOrderSeedRateID = source.fieldWorkOrderSeedRateID;
            destination.previousDateChanged = source.previousDateChanged;
            destination.rate = source.rate;
            destination.rateUnit = source.rateUnit;
        }
    }
}
