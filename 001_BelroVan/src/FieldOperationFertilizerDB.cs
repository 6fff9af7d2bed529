/*
 * Sync-aware persistence for the fertilizer rows of a field operation, plus an equality comparer
 * for them. Save and Delete read rows by fieldOperationFertilizerID from the shared user database,
 * stamp dateChanged with UTC ticks, and queue a JSON upload entry built by
 * FieldOperationFertilizerDB_Sync. Save writes only when DataIsTheSameAs finds a difference. Clone
 * and CopyInto copy the same nine fields, including IDs and both timestamps.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace BelroVan
{
    /// <summary>
    /// Lets fertilizer rows be used in hashed collections and LINQ set operations, with
    /// DataIsTheSameAs as equality. Every field in the hash key is also compared by
    /// DataIsTheSameAs, so rows that compare equal always hash alike. Rows that differ only in
    /// their IDs simply share a hash bucket.
    /// </summary>
    public class FieldOperationFertilizerDB_Comparer : IEqualityComparer<FieldOperationFertilizerDB>
    {
        public bool Equals(FieldOperationFertilizerDB item1, FieldOperationFertilizerDB item2)
        {
            return item1.DataIsTheSameAs(item2);
        }

        public int GetHashCode(FieldOperationFertilizerDB od)
        {
            return (od.fertilizerID + od.rate.ToString() + od.rateUnit + od.sortOrder.ToString()).GetHashCode();
        }
    }

    public static class FieldOperationFertilizerDB_Manager
    {
        /// <summary>
        /// Each stored row with this ID is stamped, written back with Update, and queued with the
        /// flag true before the delete statement removes it. The JSON is built from the stored row,
        /// not from the caller's object. The method returns true even when no row matched, in which
        /// case nothing is queued.
        /// </summary>
        public static bool Delete(this FieldOperationFertilizerDB fieldOperationFertilizerDB)
        {
            UserDatabase userDatabase = Global.navigationState.userDatabase;
            DatabaseWrapper databaseWrapper = userDatabase.getCon();

            List<FieldOperationFertilizerDB> result = databaseWrapper.Query<FieldOperationFertilizerDB>("select * from FieldOperationFertilizerDB where fieldOperationFertilizerID=?", fieldOperationFertilizerDB.fieldOperationFertilizerID);
            foreach (FieldOperationFertilizerDB currentFieldOperationFertilizerDB in result)
            {
                currentFieldOperationFertilizerDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
                databaseWrapper.Update(currentFieldOperationFertilizerDB);
                userDatabase.addUploadString(FieldOperationFertilizerDB_Sync.toJsonObject(currentFieldOperationFertilizerDB, true), currentFieldOperationFertilizerDB.fieldOperationFertilizerID, typeof(FieldOperationFertilizerDB).ToString());
            }
            databaseWrapper.Query<FieldOperationFertilizerDB>("delete from FieldOperationFertilizerDB where fieldOperationFertilizerID=?", fieldOperationFertilizerDB.fieldOperationFertilizerID);

            return true;
        }

        /// <summary>
        /// Looks up the fertilizer by fertilizerID. CompletionText treats a null result as an empty
        /// name.
        /// </summary>
        public static FertilizerDB Fertilizer(this FieldOperationFertilizerDB fieldOperationFertilizerDB)
        {
            return FertilizerDB_Manager.getFertilizer(fieldOperationFertilizerDB.fertilizerID);
        }

        /// <summary>
        /// Inserts when no row has this ID. Otherwise it updates and queues only when the data
        /// differs, and returns true only when it wrote something.
        /// </summary>
        public static bool Save(this FieldOperationFertilizerDB fieldOperationFertilizerDB)
        {
            bool result = false;

            UserDatabase userDatabase = Global.navigationState.userDatabase;
            DatabaseWrapper databaseWrapper = userDatabase.getCon();

            FieldOperationFertilizerDB currentFieldOperationFertilizerDB = null;

            List<FieldOperationFertilizerDB> currentFieldOperationFertilizers = databaseWrapper.Query<FieldOperationFertilizerDB>("select * from FieldOperationFertilizerDB where fieldOperationFertilizerID=?", fieldOperationFertilizerDB.fieldOperationFertilizerID);
            if (currentFieldOperationFertilizers != null && currentFieldOperationFertilizers.Count > 0)
            {
                currentFieldOperationFertilizerDB = currentFieldOperationFertilizers[0];
            }

            if (currentFieldOperationFertilizerDB != null)    //previous record exists
            {
                if (!fieldOperationFertilizerDB.DataIsTheSameAs(currentFieldOperationFertilizerDB))     //data has changed
                {
                    fieldOperationFertilizerDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
                    databaseWrapper.Update(fieldOperationFertilizerDB);
                    userDatabase.addUploadString(FieldOperationFertilizerDB_Sync.toJsonObject(fieldOperationFertilizerDB, false), fieldOperationFertilizerDB.fieldOperationFertilizerID, typeof(FieldOperationFertilizerDB).ToString());
                    result = true;
                }
            }
            else
            {
                fieldOperationFertilizerDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
                databaseWrapper.Insert(fieldOperationFertilizerDB);
                userDatabase.addUploadString(FieldOperationFertilizerDB_Sync.toJsonObject(fieldOperationFertilizerDB, false), fieldOperationFertilizerDB.fieldOperationFertilizerID, typeof(FieldOperationFertilizerDB).ToString());
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Compares seven fields, including the links to the operation and to the work-order
        /// fertilizer. dateChanged and previousDateChanged are left out, so timestamps alone never
        /// count as a change.
        /// </summary>
        public static bool DataIsTheSameAs(this FieldOperationFertilizerDB workorder1, FieldOperationFertilizerDB workorder2)
        {
            if (workorder1.fieldOperationFertilizerID != workorder2.fieldOperationFertilizerID)
            {
                return false;
            }
            if (workorder1.fieldOperationID != workorder2.fieldOperationID)
            {
                return false;
            }
            if (workorder1.fertilizerID != workorder2.fertilizerID)
            {
                return false;
            }
            if (workorder1.rate != workorder2.rate)
            {
                return false;
            }
            if (workorder1.rateUnit != workorder2.rateUnit)
            {
                return false;
            }
            if (workorder1.sortOrder != workorder2.sortOrder)
            {
                return false;
            }
            if (workorder1.fieldWorkOrderFertilizerID != workorder2.fieldWorkOrderFertilizerID)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns a new object with the same nine fields, IDs included, so saving the clone
        /// targets the same row as the source.
        /// </summary>
        public static FieldOperationFertilizerDB Clone(this FieldOperationFertilizerDB source)
        {
            return new FieldOperationFertilizerDB
            {
                fertilizerID = source.fertilizerID,
                fieldOperationFertilizerID = source.fieldOperationFertilizerID,
                fieldWorkOrderFertilizerID = source.fieldWorkOrderFertilizerID,
                fieldOperationID = source.fieldOperationID,
                rate = source.rate,
                rateUnit = source.rateUnit,
                sortOrder = source.sortOrder,
                dateChanged = source.dateChanged,
                previousDateChanged = source.previousDateChanged
            };
        }

        /// <summary>
        /// Overwrites every listed field of destination, including fieldOperationFertilizerID, so
        /// destination takes on the source's identity and timestamps.
        /// </summary>
        public static void CopyInto(this FieldOperationFertilizerDB source, FieldOperationFertilizerDB destination)
        {
            destination.fertilizerID = source.fertilizerID;
            destination.fieldOperationFertilizerID = source.fieldOperationFertilizerID;
            destination.fieldWorkOrderFertilizerID = source.fieldWorkOrderFertilizerID;
            destination.fieldOperationID = source.fieldOperationID;
            destination.rate = source.rate;
            destination.rateUnit = source.rateUnit;
            destination.sortOrder = source.sortOrder;
            destination.dateChanged = source.dateChanged;
            destination.previousDateChanged = source.previousDateChanged;
        }
    }
}
