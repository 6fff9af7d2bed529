/*
 * Saves and deletes a work order's seed rate rows in the local SQLite user database, queues each
 * change for upload, and provides equality, display text and copying for them. Save and Delete get
 * the connection from Global.navigationState.userDatabase and set dateChanged to the current UTC
 * tick count. After writing, they pass FieldWorkOrderSeedRateDB_Sync.toJsonObject output to
 * addUploadString, keyed by fieldWorkOrderSeedRateID and the type name. DataIsTheSameAs defines a
 * content change for both Save and FieldWorkOrderSeedRateDB_Comparer. CropAndVarietyString prefers
 * the variety record from CropVarietyDB_Manager over the name stored on the row.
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
    /// Comparer for LINQ set operations and dictionaries that treats seed rates with equal content
    /// as equal. Both arguments must be non-null.
    /// </summary>
    public class FieldWorkOrderSeedRateDB_Comparer : IEqualityComparer<FieldWorkOrderSeedRateDB>
    {
        public bool Equals(FieldWorkOrderSeedRateDB item1, FieldWorkOrderSeedRateDB item2)
        {
            return item1.DataIsTheSameAs(item2);
        }

        /// <summary>
        /// Hashes cropPlantingVarietyID, cropVarietyID, rate and rateUnit, a subset of what
        /// DataIsTheSameAs compares. Rows differing only in totals or the variety name share a hash
        /// and are separated by Equals. Null strings concatenate as empty.
        /// </summary>
        public int GetHashCode(FieldWorkOrderSeedRateDB od)
        {
            // return the hash of the properties that should change when another item should be considered.
            return (od.cropPlantingVarietyID + od.cropVarietyID + od.rate.ToString() + od.rateUnit).GetHashCode();
        }
    }


    public static class FieldWorkOrderSeedRateDB_Manager
    {
        /// <summary>
        /// Restamps and updates each row with this fieldWorkOrderSeedRateID, so the JSON queued
        /// with the true flag holds the new dateChanged. It then deletes by that ID and returns
        /// true even when nothing matched.
        /// </summary>
        public static bool Delete(this FieldWorkOrderSeedRateDB fieldWorkOrderSeedRateDB)
        {
            UserDatabase userDatabase = Global.navigationState.userDatabase;
            DatabaseWrapper conn = userDatabase.getCon();
            List<FieldWorkOrderSeedRateDB> fieldWorkOrderSeedRateDBs = conn.Query<FieldWorkOrderSeedRateDB>("select * from FieldWorkOrderSeedRateDB where fieldWorkOrderSeedRateID=?", fieldWorkOrderSeedRateDB.fieldWorkOrderSeedRateID);
            foreach (FieldWorkOrderSeedRateDB fp in fieldWorkOrderSeedRateDBs)
            {
                fp.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
                conn.Update(fp);
                userDatabase.addUploadString(FieldWorkOrderSeedRateDB_Sync.toJsonObject(fp, true), fp.fieldWorkOrderSeedRateID, typeof(FieldWorkOrderSeedRateDB).ToString());
            };

            conn.Query<FieldWorkOrderSeedRateDB>("delete from FieldWorkOrderSeedRateDB where fieldWorkOrderSeedRateID=?", fieldWorkOrderSeedRateDB.fieldWorkOrderSeedRateID);
            return true;
        }

        public static bool Save(this FieldWorkOrderSeedRateDB fieldWorkOrderSeedRateDB)
        {
            bool changed = false;
            UserDatabase userDatabase = Global.navigationState.userDatabase;
            DatabaseWrapper conn = userDatabase.getCon();
            FieldWorkOrderSeedRateDB existingseedRateDB = null;
            // The first row with this ID decides which branch runs.
            List<FieldWorkOrderSeedRateDB> fieldWorkOrderSeedRateDBs = conn.Query<FieldWorkOrderSeedRateDB>("select * from FieldWorkOrderSeedRateDB where fieldWorkOrderSeedRateID=?", fieldWorkOrderSeedRateDB.fieldWorkOrderSeedRateID);
            if (fieldWorkOrderSeedRateDBs != null && fieldWorkOrderSeedRateDBs.Count > 0)
            {
                existingseedRateDB = fieldWorkOrderSeedRateDBs[0];
            }
            if (existingseedRateDB != null)
            { // update
                // Timestamps are not compared, so an unchanged record leads to no write, no upload
                // entry and a false result.
                if (!(fieldWorkOrderSeedRateDB.DataIsTheSameAs(existingseedRateDB)))
                {
                    fieldWorkOrderSeedRateDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
                    conn.Update(fieldWorkOrderSeedRateDB);
                    userDatabase.addUploadString(FieldWorkOrderSeedRateDB_Sync.toJsonObject(fieldWorkOrderSeedRateDB, false), fieldWorkOrderSeedRateDB.fieldWorkOrderSeedRateID, typeof(FieldWorkOrderSeedRateDB).ToString());
                    changed = true;
                }
            }
            else
            { // update, then insert
                // The timestamp is set before both writes, so Update, Insert and the queued JSON
                // all carry the same value.
                fieldWorkOrderSeedRateDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
                conn.Update(fieldWorkOrderSeedRateDB);
                conn.Insert(fieldWorkOrderSeedRateDB);
                userDatabase.addUploadString(FieldWorkOrderSeedRateDB_Sync.toJsonObject(fieldWorkOrderSeedRateDB, false), fieldWorkOrderSeedRateDB.fieldWorkOrderSeedRateID, typeof(FieldWorkOrderSeedRateDB).ToString());
                changed = true;
            }
            return changed;
        }
        /// <summary>
        /// Compares nine fields and stops at the first difference. dateChanged and
        /// previousDateChanged are excluded, so a restamped but otherwise equal record counts as
        /// unchanged.
        /// </summary>
        public static bool DataIsTheSameAs(this FieldWorkOrderSeedRateDB seedRate1, FieldWorkOrderSeedRateDB seedRate2)
        {
            if (seedRate1.fieldWorkOrderSeedRateID != seedRate2.fieldWorkOrderSeedRateID) return false;
            if (seedRate1.cropPlantingVarietyID != seedRate2.cropPlantingVarietyID) return false;
            if (seedRate1.fieldWorkOrderID != seedRate2.fieldWorkOrderID) return false;
            if (seedRate1.rate != seedRate2.rate) return false;
            if (seedRate1.rateUnit != seedRate2.rateUnit) return false;
            if (seedRate1.totalRequired != seedRate2.totalRequired) return false;
            if (seedRate1.totalRequiredUnit != seedRate2.totalRequiredUnit) return false;

            if (seedRate1.cropVarietyID != seedRate2.cropVarietyID) return false;
            if (seedRate1.cropVarietyName != seedRate2.cropVarietyName) return false;
            return true;
        }

        /// <summary>
        /// When cropVarietyID is non-null and differs from the string form of Guid.Empty, the
        /// variety is looked up and its own CropAndVarietyString is returned. A null lookup, a null
        /// ID or an empty-Guid ID all fall back to the stored cropVarietyName, which may itself be
        /// null.
        /// </summary>
        public static string CropAndVarietyString(this FieldWorkOrderSeedRateDB fieldWorkOrderSeedRateDB)
        {
            string ret = "";
            if (fieldWorkOrderSeedRateDB.cropVarietyID != null && fieldWorkOrderSeedRateDB.cropVarietyID != Guid.Empty.ToString())
            {
                CropVarietyDB cropVarietyDB = CropVarietyDB_Manager.getCropVariety(fieldWorkOrderSeedRateDB.cropVarietyID);
                if (cropVarietyDB != null) 
                { 
                    ret = cropVarietyDB.CropAndVarietyString();
                }
                else
                {
                    ret = fieldWorkOrderSeedRateDB.cropVarietyName;
                }
            }
            else
            {
                ret = fieldWorkOrderSeedRateDB.cropVarietyName;
            }


            return ret;
        }

        /// <summary>
        /// Builds a new object with the nine compared fields plus previousDateChanged. dateChanged
        /// is not assigned, so it keeps whatever a new instance starts with. The copy still passes
        /// DataIsTheSameAs against its source, because timestamps are not compared.
        /// </summary>
        public static FieldWorkOrderSeedRateDB Clone(this FieldWorkOrderSeedRateDB source)
            {
            return new FieldWorkOrderSeedRateDB
                {
                cropPlantingVarietyID = source.cropPlantingVarietyID,
                cropVarietyID = source.cropVarietyID,
                cropVarietyName = source.cropVarietyName,
                fieldWorkOrderID = source.fieldWorkOrderID,
                fieldWorkOrderSeedRateID = source.fieldWorkOrderSeedRateID,
                previousDateChanged = source.previousDateChanged,
                rate = source.rate,
                rateUnit = source.rateUnit,
                totalRequired = source.totalRequired,
                totalRequiredUnit = source.totalRequiredUnit
                };
            }

        /// <summary>
        /// Overwrites the same ten fields as Clone on an existing object, its ID included, and
        /// leaves the destination's dateChanged as it was.
        /// </summary>
        public static void CopyInto(this FieldWorkOrderSeedRateDB source,FieldWorkOrderSeedRateDB destination)
            {
            destination.cropPlantingVarietyID = source.cropPlantingVarietyID;
            destination.cropVarietyID = source.cropVarietyID;
            destination.cropVarietyName = source.cropVarietyName;
            destination.fieldWorkOrderID = source.fieldWorkOrderID;
            destination.fieldWorkOrderSeedRateID = source.fieldWorkOrderSeedRateID;
            destination.previousDateChanged = source.previousDateChanged;
            destination.rate = source.rate;
            destination.rateUnit = source.rateUnit;
            destination.totalRequired = source.totalRequired;
            destination.totalRequiredUnit = source.totalRequiredUnit;
            }
    }
}
