/*
 * Persistence and equality for the field-work rows of a field operation. Rows are looked up by
 * fieldOperationFieldWorkID, stamped with UTC ticks, written to the shared user database, and
 * queued as JSON through FieldOperationFieldWorkDB_Sync. Save writes only when DataIsTheSameAs
 * reports a difference, and the comparer builds on the same check.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace BelroVan
{
    /// <summary>
    /// Equality is DataIsTheSameAs. The hash joins the row ID and fieldWorkType, both of which
    /// Equals also checks, so equal rows hash alike. A change in notes affects equality but not the
    /// hash.
    /// </summary>
    public class FieldOperationFieldWorkDB_Comparer : IEqualityComparer<FieldOperationFieldWorkDB>
    {
        public bool Equals(FieldOperationFieldWorkDB item1, FieldOperationFieldWorkDB item2)
        {
            return item1.DataIsTheSameAs(item2);
        }

        public int GetHashCode(FieldOperationFieldWorkDB od)
        {
            return (od.fieldOperationFieldWorkID + od.fieldWorkType).GetHashCode();
        }
    }

    public static class FieldOperationFieldWorkDB_Manager
    {
        /// <summary>
        /// Stamps, updates and queues (flag true) each stored row with this ID, then deletes the
        /// row. It returns true whether or not a row existed, so the result cannot signal a missing
        /// row.
        /// </summary>
        public static bool Delete(this FieldOperationFieldWorkDB fieldOperationFieldWorkDB)
        {
            UserDatabase userDatabase = Global.navigationState.userDatabase;
            DatabaseWrapper databaseWrapper = userDatabase.getCon();

            List<FieldOperationFieldWorkDB> result = databaseWrapper.Query<FieldOperationFieldWorkDB>("select * from FieldOperationFieldWorkDB where fieldOperationFieldWorkID=?", fieldOperationFieldWorkDB.fieldOperationFieldWorkID);
            foreach (FieldOperationFieldWorkDB currentFieldOperationFieldWorkDB in result)
            {
                currentFieldOperationFieldWorkDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
                databaseWrapper.Update(currentFieldOperationFieldWorkDB);
                userDatabase.addUploadString(FieldOperationFieldWorkDB_Sync.toJsonObject(currentFieldOperationFieldWorkDB, true), currentFieldOperationFieldWorkDB.fieldOperationFieldWorkID, typeof(FieldOperationFieldWorkDB).ToString());
            }
            databaseWrapper.Query<FieldOperationFieldWorkDB>("delete from FieldOperationFieldWorkDB where fieldOperationFieldWorkID=?", fieldOperationFieldWorkDB.fieldOperationFieldWorkID);

            return true;
        }

        /// <summary>
        /// Returns false, with no write and no upload, when the stored row compares equal. A new ID
        /// is inserted and always returns true.
        /// </summary>
        public static bool Save(this FieldOperationFieldWorkDB fieldOperationFieldWorkDB)
        {
            bool result = false;

            UserDatabase userDatabase = Global.navigationState.userDatabase;
            DatabaseWrapper databaseWrapper = userDatabase.getCon();

            FieldOperationFieldWorkDB currentFieldOperationFieldWorkDB = null;

            // Only the first row returned for the ID is compared.
            List<FieldOperationFieldWorkDB> currentFieldOperationFieldWorks = databaseWrapper.Query<FieldOperationFieldWorkDB>("select * from FieldOperationFieldWorkDB where fieldOperationFieldWorkID=?", fieldOperationFieldWorkDB.fieldOperationFieldWorkID);
            if (currentFieldOperationFieldWorks != null && currentFieldOperationFieldWorks.Count > 0)
            {
                currentFieldOperationFieldWorkDB = currentFieldOperationFieldWorks[0];
            }

            if (currentFieldOperationFieldWorkDB != null)    //previous record exists
            {
                if (!fieldOperationFieldWorkDB.DataIsTheSameAs(currentFieldOperationFieldWorkDB))     //data has changed
                {
                    fieldOperationFieldWorkDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
                    databaseWrapper.Update(fieldOperationFieldWorkDB);
                    userDatabase.addUploadString(FieldOperationFieldWorkDB_Sync.toJsonObject(fieldOperationFieldWorkDB, false), fieldOperationFieldWorkDB.fieldOperationFieldWorkID, typeof(FieldOperationFieldWorkDB).ToString());
                    result = true;
                }
            }
            else
            {
                // The stamp is set on the caller's object before Insert, so the stored row and the
                // queued JSON hold the same value.
                fieldOperationFieldWorkDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
                databaseWrapper.Insert(fieldOperationFieldWorkDB);
                userDatabase.addUploadString(FieldOperationFieldWorkDB_Sync.toJsonObject(fieldOperationFieldWorkDB, false), fieldOperationFieldWorkDB.fieldOperationFieldWorkID, typeof(FieldOperationFieldWorkDB).ToString());
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Checks five fields, including notes, and returns false at the first difference.
        /// dateChanged is ignored, so re-saving unchanged data writes nothing.
        /// </summary>
        public static bool DataIsTheSameAs(this FieldOperationFieldWorkDB workorder1, FieldOperationFieldWorkDB workorder2)
        {
            if (workorder1.fieldOperationFieldWorkID != workorder2.fieldOperationFieldWorkID)
            {
                return false;
            }
            if (workorder1.fieldOperationID != workorder2.fieldOperationID)
            {
                return false;
            }
            if (workorder1.fieldWorkType != workorder2.fieldWorkType)
            {
                return false;
            }
            if (workorder1.notes != workorder2.notes)
            {
                return false;
            }
            if (workorder1.fieldWorkOrderFieldWorkID != workorder2.fieldWorkOrderFieldWorkID)
            {
                return false;
            }
            return true;
        }
    }
}
