/*
 * Equality and persistence helpers for FieldWorkOrderBlendDB rows, which link a blend to a work
 * order with rate, quantity and sort order. The comparer gives collections and LINQ a
 * content-based equality through DataIsTheSameAs with a matching hash. Save and Delete work on the
 * user database in Global.navigationState, stamp dateChanged with UTC ticks and queue JSON from
 * FieldWorkOrderBlendDB_Sync, flagged as a deletion only by Delete. Blend resolves the linked
 * BlendDB, and Clone and CopyInto copy the stored fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;

namespace BelroVan
{
    // Compares work order blends by their database contents
    public class FieldWorkOrderBlendDB_Comparer : IEqualityComparer<FieldWorkOrderBlendDB>
    {
        public bool Equals(FieldWorkOrderBlendDB item1, FieldWorkOrderBlendDB item2)
        {
            // Equality also requires matching fieldWorkOrderBlendID and fieldWorkOrderID, which
            // the hash leaves out.
            return item1.DataIsTheSameAs(item2);
        }
        public int GetHashCode(FieldWorkOrderBlendDB od)
        {
            // Hashes only fields Equals compares, so equal items hash alike. Example: the same
            // blendID, rate, unit, sortOrder and quantities in two different work orders give
            // equal hashes while Equals returns false, which a comparer may do.
            return (od.blendID+od.rate.ToString()+od.rateUnit+od.sortOrder.ToString()+od.totalQuantityOfProduct.ToString()+od.totalQuantityUnit).GetHashCode();
        }

    }


    public static class FieldWorkOrderBlendDB_Manager
    {

        // Delete this FieldWorkOrderBlendDB from the DB and queue the deletion for upload.

        public static bool Delete(this FieldWorkOrderBlendDB fieldWorkOrderBlendDB)
        {
            UserDatabase userDatabase = Global.navigationState.userDatabase;
            DatabaseWrapper wrapper = userDatabase.getCon();

            // Each matching row is stamped, updated and queued with the deletion flag before the
            // delete statement; with no match nothing is queued, yet true is returned.
            foreach (FieldWorkOrderBlendDB FieldWorkOrderBlendDB in wrapper.Query<FieldWorkOrderBlendDB> ("select * from FieldWorkOrderBlendDB where fieldWorkOrderBlendID=?",
                fieldWorkOrderBlendDB.fieldWorkOrderBlendID))
            {
                FieldWorkOrderBlendDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
                wrapper.Update(FieldWorkOrderBlendDB);
                // The true argument marks a deletion; Save passes false for the same JSON builder.
                userDatabase.addUploadString(FieldWorkOrderBlendDB_Sync.toJsonObject(FieldWorkOrderBlendDB, true),
                    FieldWorkOrderBlendDB.fieldWorkOrderBlendID,
                    typeof(FieldWorkOrderBlendDB).ToString());
            }

            // Delete old copy of FieldWorkOrderBlendDB from the DB, if it exists.
            wrapper.Query<FieldWorkOrderBlendDB> ("delete from FieldWorkOrderBlendDB where fieldWorkOrderBlendID=?",
                fieldWorkOrderBlendDB.fieldWorkOrderBlendID);

            return true;
        }
        // Save this FieldWorkOrderBlendDB to the DB
        // If it's different, update the dateChanged and queue it for upload
        public static bool Save(this FieldWorkOrderBlendDB fieldWorkOrderBlendDB)
        {
            // Ends false only when a stored row exists and matches on every compared field.
            bool changed = false;
            UserDatabase userDatabase = Global.navigationState.userDatabase;
            DatabaseWrapper wrapper = userDatabase.getCon();

            FieldWorkOrderBlendDB oldFieldWorkOrderBlendDB = null;
            // If several rows share the id, only the first one returned is compared.
            List<FieldWorkOrderBlendDB> oldFieldWorkOrderBlendDBs = wrapper.Query<FieldWorkOrderBlendDB> ("select * from FieldWorkOrderBlendDB where fieldWorkOrderBlendID=?",
                fieldWorkOrderBlendDB.fieldWorkOrderBlendID);
            if (oldFieldWorkOrderBlendDBs != null && oldFieldWorkOrderBlendDBs.Count > 0)
            {
                oldFieldWorkOrderBlendDB = oldFieldWorkOrderBlendDBs [0];
            }

            if (oldFieldWorkOrderBlendDB != null)
            {
                // Timestamps are excluded from the comparison; changing sortOrder from 1 to 2, for
                // example, makes it differ and triggers the update and upload.
                if (!fieldWorkOrderBlendDB.DataIsTheSameAs (oldFieldWorkOrderBlendDB))
                {
                    // Stamp before Update and before building the JSON, so the stored row and the
                    // upload carry the same ticks.
                    fieldWorkOrderBlendDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
                    wrapper.Update(fieldWorkOrderBlendDB);
                    userDatabase.addUploadString(FieldWorkOrderBlendDB_Sync.toJsonObject(fieldWorkOrderBlendDB, false),
                        fieldWorkOrderBlendDB.fieldWorkOrderBlendID,
                        typeof(FieldWorkOrderBlendDB).ToString());
                    changed = true;
                }
            } else
            {
                // A new id is inserted and queued without any comparison.
                fieldWorkOrderBlendDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
                wrapper.Insert (fieldWorkOrderBlendDB);
                userDatabase.addUploadString(FieldWorkOrderBlendDB_Sync.toJsonObject(fieldWorkOrderBlendDB, false),
                    fieldWorkOrderBlendDB.fieldWorkOrderBlendID,
                    typeof(FieldWorkOrderBlendDB).ToString());
                changed = true;
            }
            return changed;
        }
        // Are the database contents of the other workorder the same as this one?
        public static bool DataIsTheSameAs(this FieldWorkOrderBlendDB blend1, FieldWorkOrderBlendDB blend2)
        {
            // Stops at the first difference; dateChanged and previousDateChanged are not compared.
            if (blend1.fieldWorkOrderBlendID != blend2.fieldWorkOrderBlendID) return false;
            if (blend1.blendID != blend2.blendID) return false;
            if (blend1.fieldWorkOrderID != blend2.fieldWorkOrderID) return false;
            if (blend1.rate!= blend2.rate) return false;
            if (blend1.rateUnit != blend2.rateUnit) return false;
            // sortOrder is compared, so reordering blends within a work order saves and queues
            // each moved row.
            if (blend1.sortOrder != blend2.sortOrder) return false;
            if (blend1.totalQuantityOfProduct != blend2.totalQuantityOfProduct) return false;
            if (blend1.totalQuantityUnit != blend2.totalQuantityUnit) return false;

            return true;
        }
        public static BlendDB Blend(this FieldWorkOrderBlendDB fieldWorkOrderBlendDB)
        {
            return BlendDB_Manager.getBlend(fieldWorkOrderBlendDB.blendID);
        }
        public static FieldWorkOrderBlendDB Clone (this FieldWorkOrderBlendDB source)
        {
            // Copies previousDateChanged but not dateChanged, so the clone keeps whatever a new
            // FieldWorkOrderBlendDB starts with.
            return new FieldWorkOrderBlendDB
            {
                blendID = source.blendID,
                fieldWorkOrderBlendID = source.fieldWorkOrderBlendID,
                fieldWorkOrderID = source.fieldWorkOrderID,
                rate = source.rate,
                rateUnit = source.rateUnit,
                sortOrder = source.sortOrder,
                totalQuantityOfProduct = source.totalQuantityOfProduct,
                totalQuantityUnit = source.totalQuantityUnit,
                previousDateChanged = source.previousDateChanged
            };
        }
        public static void CopyInto (this FieldWorkOrderBlendDB source, FieldWorkOrderBlendDB destination)
        {
            // Writes onto an existing instance the same fields Clone sets, leaving
            // destination.dateChanged as it was.
            destination.blendID = source.blendID;
            destination.fieldWorkOrderBlendID = source.fieldWorkOrderBlendID;
            destination.fieldWorkOrderID = source.fieldWorkOrderID;
            destination.rate = source.rate;
            destination.rateUnit = source.rateUnit;
            destination.sortOrder = source.sortOrder;
            destination.totalQuantityOfProduct = source.totalQuantityOfProduct;
            destination.totalQuantityUnit = source.totalQuantityUnit;
            destination.previousDateChanged = source.previousDateChanged;
        }
    }

}
