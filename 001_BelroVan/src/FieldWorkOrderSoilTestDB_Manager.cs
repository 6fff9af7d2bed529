/*
 * Reads, saves and deletes work order soil test rows in the local SQLite user database and queues
 * each change for upload. Unlike the other managers, the methods that touch the database take the
 * UserDatabase from the caller instead of reading Global.navigationState. Save and Delete stamp
 * dateChanged with the current UTC tick count and pass FieldWorkOrderSoilTestDB_Sync.toJsonObject
 * output to addUploadString, keyed by fieldWorkOrderSoilTestID. DataIsTheSameAs decides whether
 * Save writes at all.
 */
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using System.Globalization;
using SQLite;
using Xamarin.Forms;

namespace BelroVan
{
    public static class FieldWorkOrderSoilTestDB_Manager
    {

        /// <summary>
        /// Returns the row only when exactly one has this ID. Both none and several give null, so a
        /// caller cannot tell a duplicate from a missing row.
        /// </summary>
        public static FieldWorkOrderSoilTestDB getFieldWorkOrderSoilTest(string fieldWorkOrderSoilTestID, UserDatabase userDatabase)
        {
            List<FieldWorkOrderSoilTestDB> fieldWorkOrderSoilTestsDB = userDatabase.getCon().Query<FieldWorkOrderSoilTestDB>("select * from  FieldWorkOrderSoilTestDB where fieldWorkOrderSoilTestID=?", fieldWorkOrderSoilTestID);
            if (fieldWorkOrderSoilTestsDB.Count == 1)
            {
                return fieldWorkOrderSoilTestsDB[0];
            }
            return null;
        }
        /// <summary>
        /// Restamps and updates each matching row, so the JSON queued with the true flag holds the
        /// new dateChanged. It then deletes by ID and returns true even when nothing matched.
        /// </summary>
        public static bool Delete(this FieldWorkOrderSoilTestDB fieldWorkOrderSoilTestDB,UserDatabase userDatabase)
        {
            DatabaseWrapper conn = userDatabase.getCon();
            List<FieldWorkOrderSoilTestDB> fieldWorkOrderSoilTestDBs = conn.Query<FieldWorkOrderSoilTestDB>("select * from FieldWorkOrderSoilTestDB where fieldWorkOrderSoilTestID=?", fieldWorkOrderSoilTestDB.fieldWorkOrderSoilTestID);
            foreach (FieldWorkOrderSoilTestDB fp in fieldWorkOrderSoilTestDBs)
            {
                fp.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
                conn.Update(fp);
                userDatabase.addUploadString(FieldWorkOrderSoilTestDB_Sync.toJsonObject(fp, true), fp.fieldWorkOrderSoilTestID, typeof(FieldWorkOrderSoilTestDB).ToString());
            };

            conn.Query<FieldWorkOrderSoilTestDB>("delete from FieldWorkOrderSoilTestDB where fieldWorkOrderSoilTestID=?", fieldWorkOrderSoilTestDB.fieldWorkOrderSoilTestID);
            return true;
        }

        public static bool Save(this FieldWorkOrderSoilTestDB fieldWorkOrderSoilTestDB,UserDatabase userDatabase)
        {
            bool changed = false;

            DatabaseWrapper conn = userDatabase.getCon();
            FieldWorkOrderSoilTestDB existingFieldWorkOrderSoilTestDB = null;
            // The first row with this ID picks update or insert.
            List<FieldWorkOrderSoilTestDB> fieldWorkOrderSoilTestDBs = conn.Query<FieldWorkOrderSoilTestDB>("select * from FieldWorkOrderSoilTestDB where fieldWorkOrderSoilTestID=?", fieldWorkOrderSoilTestDB.fieldWorkOrderSoilTestID);
            if (fieldWorkOrderSoilTestDBs != null && fieldWorkOrderSoilTestDBs.Count > 0)
            {
                existingFieldWorkOrderSoilTestDB = fieldWorkOrderSoilTestDBs[0];
            }
            if (existingFieldWorkOrderSoilTestDB != null)
            { // update
                // Timestamps are not compared, so saving an unchanged record writes nothing and
                // returns false.
                if (!(fieldWorkOrderSoilTestDB.DataIsTheSameAs(existingFieldWorkOrderSoilTestDB)))
                {
                    fieldWorkOrderSoilTestDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
                    conn.Update(fieldWorkOrderSoilTestDB);
                    userDatabase.addUploadString(FieldWorkOrderSoilTestDB_Sync.toJsonObject(fieldWorkOrderSoilTestDB, false), fieldWorkOrderSoilTestDB.fieldWorkOrderSoilTestID, typeof(FieldWorkOrderSoilTestDB).ToString());
                    changed = true;
                }
            }
            else
            { // update, then insert
                // The timestamp is set before both writes, so Update, Insert and the queued JSON
                // carry the same value.
                fieldWorkOrderSoilTestDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
                conn.Update(fieldWorkOrderSoilTestDB);
                conn.Insert(fieldWorkOrderSoilTestDB);
                userDatabase.addUploadString(FieldWorkOrderSoilTestDB_Sync.toJsonObject(fieldWorkOrderSoilTestDB, false), fieldWorkOrderSoilTestDB.fieldWorkOrderSoilTestID, typeof(FieldWorkOrderSoilTestDB).ToString());
                changed = true;
            }
            return changed;
        }

        /// <summary>
        /// Compares only the ID, fieldWorkOrderID, package and sampleType, stopping at the first
        /// difference; timestamps are ignored.
        /// </summary>
        public static bool DataIsTheSameAs(this FieldWorkOrderSoilTestDB seedRate1, FieldWorkOrderSoilTestDB seedRate2)
        {
            if (seedRate1.fieldWorkOrderSoilTestID != seedRate2.fieldWorkOrderSoilTestID) return false;
            if (seedRate1.fieldWorkOrderID != seedRate2.fieldWorkOrderID) return false;
            if (seedRate1.package != seedRate2.package) return false;
            if (seedRate1.sampleType != seedRate2.sampleType) return false;
            return true;
        }

        /// <summary>
        /// Returns a new object with the four compared fields and previousDateChanged. dateChanged
        /// keeps whatever a new instance starts with, and the copy still passes DataIsTheSameAs
        /// against its source.
        /// </summary>
        public static FieldWorkOrderSoilTestDB Clone(this FieldWorkOrderSoilTestDB source)
            {
            return new FieldWorkOrderSoilTestDB
                {
                fieldWorkOrderSoilTestID = source.fieldWorkOrderSoilTestID,
                fieldWorkOrderID = source.fieldWorkOrderID,
                package = source.package,
                sampleType = source.sampleType,
                previousDateChanged = source.previousDateChanged
                };
            }

        /// <summary>
        /// Overwrites the same five fields on an existing object, its ID included, and leaves its
        /// dateChanged untouched.
        /// </summary>
        public static void CopyInto(this FieldWorkOrderSoilTestDB source,FieldWorkOrderSoilTestDB destination)
            {
            destination.fieldWorkOrderSoilTestID = source.fieldWorkOrderSoilTestID;
            destination.fieldWorkOrderID = source.fieldWorkOrderID;
            destination.package = source.package;
            destination.sampleType = source.sampleType;
            destination.previousDateChanged = source.previousDateChanged;
            }
    }
}
