/*
 * Saves and deletes work order product rows in the local SQLite user database, queues each change
 * for upload, and supplies value equality and copying for those rows. Save and Delete get the
 * connection from Global.navigationState.userDatabase and stamp dateChanged with the current UTC
 * tick count. After writing, they pass FieldWorkOrderProductDB_Sync.toJsonObject output to
 * addUploadString, keyed by fieldWorkOrderProductID and the type name. DataIsTheSameAs is the one
 * definition of a content change. Save uses it to skip unchanged rows, and
 * FieldWorkOrderProductDB_Comparer uses it for Equals, so LINQ operations such as Distinct or
 * Except treat rows with equal content as one item.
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
    /// <summary>
    /// Equality comparer built on DataIsTheSameAs. Both items must be non-null, since Equals reads
    /// their fields directly.
    /// </summary>
    public class FieldWorkOrderProductDB_Comparer : IEqualityComparer<FieldWorkOrderProductDB>
    {
        public bool Equals(FieldWorkOrderProductDB item1, FieldWorkOrderProductDB item2)
        {
            return item1.DataIsTheSameAs(item2);
        }

        /// <summary>
        /// The hash covers a subset of the fields DataIsTheSameAs compares. Rows that differ only
        /// in, say, notes or herbicideGroup share a hash and are then told apart by Equals. Null
        /// strings concatenate as empty, and the numeric ToString calls use the current culture.
        /// </summary>
        public int GetHashCode(FieldWorkOrderProductDB od)
        {
            // return the hash of the properties that should change when another item should be considered.
            return (od.herbicideID + od.rate.ToString() + od.rateType + od.sortOrder.ToString() + od.hoursRainfast + od.totalQuantityOfProduct.ToString() + od.totalQuantityUnit).GetHashCode();
        }
    }

    public static class FieldWorkOrderProductDB_Manager
    {
        /// <summary>
        /// Removes the row with this fieldWorkOrderProductID. Matching rows are restamped and
        /// updated first, so the JSON queued with the true flag holds the fresh dateChanged. The
        /// delete runs after that, and the method returns true even when nothing matched.
        /// </summary>
        public static bool Delete(this FieldWorkOrderProductDB fieldWorkOrderProductDB)
        {
            UserDatabase userDatabase = Global.navigationState.userDatabase;
            DatabaseWrapper conn = userDatabase.getCon();
            List<FieldWorkOrderProductDB> fieldWorkOrderProductDBs = conn.Query<FieldWorkOrderProductDB>("select * from FieldWorkOrderProductDB where fieldWorkOrderProductID=?", fieldWorkOrderProductDB.fieldWorkOrderProductID);
            foreach (FieldWorkOrderProductDB fp in fieldWorkOrderProductDBs)
            {
                fp.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
                conn.Update(fp);
                userDatabase.addUploadString(FieldWorkOrderProductDB_Sync.toJsonObject(fp, true), fp.fieldWorkOrderProductID, typeof(FieldWorkOrderProductDB).ToString());
            };

            conn.Query<FieldWorkOrderProductDB>("delete from FieldWorkOrderProductDB where fieldWorkOrderProductID=?", fieldWorkOrderProductDB.fieldWorkOrderProductID);
            return true;
        }

        public static bool Save(this FieldWorkOrderProductDB fieldWorkOrderProductDB)
        {
            bool changed = false;
            UserDatabase userDatabase = Global.navigationState.userDatabase;
            DatabaseWrapper conn = userDatabase.getCon();
            FieldWorkOrderProductDB existingfieldWorkOrderProductDB = null;
            // The row is looked up by its own ID, and the first match, if any, decides between
            // update and insert.
            List<FieldWorkOrderProductDB> fieldWorkOrderProductDBs = conn.Query<FieldWorkOrderProductDB>("select * from FieldWorkOrderProductDB where fieldWorkOrderProductID=?", fieldWorkOrderProductDB.fieldWorkOrderProductID);
            if (fieldWorkOrderProductDBs != null && fieldWorkOrderProductDBs.Count > 0)
            {
                existingfieldWorkOrderProductDB = fieldWorkOrderProductDBs[0];
            }
            if (existingfieldWorkOrderProductDB != null)
            { // update
                // Neither dateChanged nor previousDateChanged is compared, so saving an unchanged
                // row writes nothing, queues nothing and returns false.
                if (!(fieldWorkOrderProductDB.DataIsTheSameAs(existingfieldWorkOrderProductDB)))
                {
                    fieldWorkOrderProductDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
                    conn.Update(fieldWorkOrderProductDB);
                    userDatabase.addUploadString(FieldWorkOrderProductDB_Sync.toJsonObject(fieldWorkOrderProductDB, false), fieldWorkOrderProductDB.fieldWorkOrderProductID, typeof(FieldWorkOrderProductDB).ToString());
                    changed = true;
                }
            }
            else
            { // insert
                // The timestamp is set before Insert, so the new row and its queued JSON carry the
                // same value.
                fieldWorkOrderProductDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
                conn.Insert(fieldWorkOrderProductDB);
                userDatabase.addUploadString(FieldWorkOrderProductDB_Sync.toJsonObject(fieldWorkOrderProductDB, false), fieldWorkOrderProductDB.fieldWorkOrderProductID,typeof(FieldWorkOrderProductDB).ToString());
                changed = true;
            }
            return changed;
        }
        /// <summary>
        /// Compares twelve content fields with each field's != operator and stops at the first
        /// difference. The two timestamp fields are left out, which is what lets Save ignore a bare
        /// restamp.
        /// </summary>
        public static bool DataIsTheSameAs(this FieldWorkOrderProductDB product1, FieldWorkOrderProductDB product2)
        {
            if (product1.fieldWorkOrderProductID != product2.fieldWorkOrderProductID) return false;
            if (product1.herbicideID != product2.herbicideID) return false;
            if (product1.fieldWorkOrderID != product2.fieldWorkOrderID) return false;
            if (product1.herbicide != product2.herbicide) return false;
            if (product1.rate != product2.rate) return false;
            if (product1.rateType != product2.rateType) return false;
            if (product1.notes != product2.notes) return false;
            if (product1.sortOrder != product2.sortOrder) return false;
            if (product1.totalQuantityOfProduct != product2.totalQuantityOfProduct) return false;
            if (product1.totalQuantityUnit != product2.totalQuantityUnit) return false;
            if (product1.hoursRainfast != product2.hoursRainfast) return false;
            if (product1.herbicideGroup != product2.herbicideGroup) return false;

            return true;
        }

        /// <summary>
        /// Returns a new object holding the twelve compared fields plus both timestamps. The copy
        /// therefore passes DataIsTheSameAs against its source and can be edited, then compared, to
        /// detect a change.
        /// </summary>
        public static FieldWorkOrderProductDB Clone(this FieldWorkOrderProductDB source)
            {
            FieldWorkOrderProductDB destination = new FieldWorkOrderProductDB();

            destination.fieldWorkOrderID = source.fieldWorkOrderID;
            destination.fieldWorkOrderProductID = source.fieldWorkOrderProductID;
            destination.herbicide = source.herbicide;
            destination.herbicideGroup = source.herbicideGroup;
            destination.herbicideID = source.herbicideID;
            destination.hoursRainfast = source.hoursRainfast;
            destination.notes = source.notes;
            destination.rate = source.rate;
            destination.rateType = source.rateType;
            destination.sortOrder = source.sortOrder;
            destination.totalQuantityOfProduct = source.totalQuantityOfProduct;
            destination.totalQuantityUnit = source.totalQuantityUnit;

            destination.dateChanged = source.dateChanged;
            destination.previousDateChanged = source.previousDateChanged;

            return destination;
            }
        /// <summary>
        /// Copies the same fields as Clone onto an existing object, overwriting its IDs and
        /// timestamps as well as its content.
        /// </summary>
        public static void CopyInto(this FieldWorkOrderProductDB source,FieldWorkOrderProductDB destination)
            {
            destination.fieldWorkOrderID = source.fieldWorkOrderID;
            destination.fieldWorkOrderProductID = source.fieldWorkOrderProductID;
            destination.herbicide = source.herbicide;
            destination.herbicideGroup = source.herbicideGroup;
            destination.herbicideID = source.herbicideID;
            destination.hoursRainfast = source.hoursRainfast;
            destination.notes = source.notes;
            destination.rate = source.rate;
            destination.rateType = source.rateType;
            destination.sortOrder = source.sortOrder;
            destination.totalQuantityOfProduct = source.totalQuantityOfProduct;
            destination.totalQuantityUnit = source.totalQuantityUnit;

            destination.dateChanged = source.dateChanged;
            destination.previousDateChanged = source.previousDateChanged;
            }
    }
}
