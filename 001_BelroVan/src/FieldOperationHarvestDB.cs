/*
 * Persistence and equality for the harvest rows of a field operation, keyed by
 * fieldOperationHarvestID in the shared user database. Save inserts or updates with a UTC-tick
 * dateChanged and queues JSON through FieldOperationHarvestDB_Sync, but only when DataIsTheSameAs
 * sees a difference. Delete queues each stored row with the flag true before removing it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace BelroVan
{
    /// <summary>
    /// Equality is DataIsTheSameAs. The hash combines fieldOperationHarvestID and
    /// harvestOperationType, and both are compared in Equals, so equal rows always hash alike.
    /// </summary>
    public class FieldOperationHarvestDB_Comparer : IEqualityComparer<FieldOperationHarvestDB>
    {
        public bool Equals(FieldOperationHarvestDB item1, FieldOperationHarvestDB item2)
        {
            return item1.DataIsTheSameAs(item2);
        }

        public int GetHashCode(FieldOperationHarvestDB od)
        {
            return (od.fieldOperationHarvestID + od.harvestOperationType).GetHashCode();
        }
    }

    public static class FieldOperationHarvestDB_Manager
    {
        /// <summary>
        /// The upload entry comes from the stored row after its stamp is updated, then the row is
        /// deleted. The method returns true even when no row existed and nothing was queued.
        /// </summary>
        public static bool Delete(this FieldOperationHarvestDB fieldOperationHarvestDB)
        {
            UserDatabase userDatabase = Global.navigationState.userDatabase;
            DatabaseWrapper databaseWrapper = userDatabase.getCon();

            List<FieldOperationHarvestDB> result = databaseWrapper.Query<FieldOperationHarvestDB>("select * from FieldOperationHarvestDB where fieldOperationHarvestID=?", fieldOperationHarvestDB.fieldOperationHarvestID);
            foreach (FieldOperationHarvestDB currentFieldOperationHarvestDB in result)
            {
                currentFieldOperationHarvestDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
                databaseWrapper.Update(currentFieldOperationHarvestDB);
                userDatabase.addUploadString(FieldOperationHarvestDB_Sync.toJsonObject(currentFieldOperationHarvestDB, true), currentFieldOperationHarvestDB.fieldOperationHarvestID, typeof(FieldOperationHarvestDB).ToString());
            }
            databaseWrapper.Query<FieldOperationHarvestDB>("delete from FieldOperationHarvestDB where fieldOperationHarvestID=?", fieldOperationHarvestDB.fieldOperationHarvestID);

            return true;
        }

        /// <summary>
        /// A stored row that compares equal leaves the database and upload queue untouched and
        /// yields false. Any difference, or a missing row, writes, queues and yields true.
        /// </summary>
        public static bool Save(this FieldOperationHarvestDB fieldOperationHarvestDB)
        {
            bool result = false;

            UserDatabase userDatabase = Global.navigationState.userDatabase;
            DatabaseWrapper databaseWrapper = userDatabase.getCon();

            FieldOperationHarvestDB currentFieldOperationHarvestDB = null;

            // Both null and empty results are treated as "no previous record", which leads to an
            // Insert.
            List<FieldOperationHarvestDB> currentFieldOperationHarvests = databaseWrapper.Query<FieldOperationHarvestDB>("select * from FieldOperationHarvestDB where fieldOperationHarvestID=?", fieldOperationHarvestDB.fieldOperationHarvestID);
            if (currentFieldOperationHarvests != null && currentFieldOperationHarvests.Count > 0)
            {
                currentFieldOperationHarvestDB = currentFieldOperationHarvests[0];
            }

            if (currentFieldOperationHarvestDB != null)    //previous record exists
            {
                if (!fieldOperationHarvestDB.DataIsTheSameAs(currentFieldOperationHarvestDB))     //data has changed
                {
                    fieldOperationHarvestDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
                    databaseWrapper.Update(fieldOperationHarvestDB);
                    userDatabase.addUploadString(FieldOperationHarvestDB_Sync.toJsonObject(fieldOperationHarvestDB, false), fieldOperationHarvestDB.fieldOperationHarvestID, typeof(FieldOperationHarvestDB).ToString());
                    result = true;
                }
            }
            else
            {
                // Stamping before Insert keeps the stored row and the queued JSON in agreement.
                fieldOperationHarvestDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
                databaseWrapper.Insert(fieldOperationHarvestDB);
                userDatabase.addUploadString(FieldOperationHarvestDB_Sync.toJsonObject(fieldOperationHarvestDB, false), fieldOperationHarvestDB.fieldOperationHarvestID, typeof(FieldOperationHarvestDB).ToString());
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Compares ID, operation link, harvestOperationType, notes and work-order harvest link.
        /// The timestamp fields are left out, so saving unchanged data is skipped.
        /// </summary>
        public static bool DataIsTheSameAs(this FieldOperationHarvestDB workorder1, FieldOperationHarvestDB workorder2)
        {
            if (workorder1.fieldOperationHarvestID != workorder2.fieldOperationHarvestID)
            {
                return false;
            }
            if (workorder1.fieldOperationID != workorder2.fieldOperationID)
            {
                return false;
            }
            if (workorder1.harvestOperationType != workorder2.harvestOperationType)
            {
                return false;
            }
            if (workorder1.notes != workorder2.notes)
            {
                return false;
            }
            if (workorder1.fieldWorkOrderHarvestID != workorder2.fieldWorkOrderHarvestID)
            {
                return false;
            }
            return true;
        }
    }
}
