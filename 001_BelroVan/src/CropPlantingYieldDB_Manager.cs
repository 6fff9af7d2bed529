/*
 * Loads, saves, deletes, compares and copies CropPlantingYieldDB rows in the user database. Save
 * first reads the stored row by cropPlantingYieldID and uses DataIsTheSameAs to choose between an
 * update, an insert or no write. Every write stamps dateChanged with the current UTC tick count
 * and queues an upload entry built by CropPlantingYieldDB_Sync. Delete queues an upload entry with
 * the deletion flag set before it removes the row. Clone and CopyInto copy the same fifteen
 * fields, one into a new object and one into an existing object.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace BelroVan
{
    public static class CropPlantingYieldDB_Manager
    {
        /// <summary>
        /// Returns null unless exactly one row has the ID.
        /// </summary>
        public static CropPlantingYieldDB getCropPlantingYield(string cropPlantingYieldID)
        {

            List<CropPlantingYieldDB> CropPlantingYieldlist = Global.navigationState.userDatabase.getCon().Query<CropPlantingYieldDB>("select * from CropPlantingYieldDB where cropPlantingYieldID=?", cropPlantingYieldID);
            if (CropPlantingYieldlist.Count == 1)
            {

                return CropPlantingYieldlist[0];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Resolves the linked planting variety through CropPlantingVarietyDB_Manager by
        /// cropPlantingVarietyID.
        /// </summary>
        public static CropPlantingVarietyDB CropPlantingVariety(this CropPlantingYieldDB cropPlantingYieldDB)
        {
            return CropPlantingVarietyDB_Manager.getCropPlantingVariety(cropPlantingYieldDB.cropPlantingVarietyID);
        }

        /// <summary>
        /// Returns true only when a row was inserted or updated; an unchanged existing row returns
        /// false and queues nothing.
        /// </summary>
        public static Boolean Save(this CropPlantingYieldDB cropPlantingYieldDB)
        {
            Boolean saved = false;
            UserDatabase userDatabase = Global.navigationState.userDatabase;
            DatabaseWrapper db = userDatabase.getCon();

            CropPlantingYieldDB existing = null;
            List<CropPlantingYieldDB> CropPlantingYieldList = db.Query<CropPlantingYieldDB>("select * from CropPlantingYieldDB where cropPlantingYieldID=?", cropPlantingYieldDB.cropPlantingYieldID);
            if (CropPlantingYieldList != null && CropPlantingYieldList.Count > 0)
            {
                existing = CropPlantingYieldList[0];
            }

            if (existing != null)
            {
                if (!DataIsTheSameAs(cropPlantingYieldDB, existing))
                {
                    // Ticks are formatted with the invariant culture, so the stored string is
                    // plain digits whatever the device locale.
                    cropPlantingYieldDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
                    db.Update(cropPlantingYieldDB, cropPlantingYieldDB.GetType());
                    // The upload entry is keyed by the yield ID and the type name, and is built
                    // after dateChanged is set, so it carries the new stamp.
                    userDatabase.addUploadString(CropPlantingYieldDB_Sync.toJsonObject(cropPlantingYieldDB, false), cropPlantingYieldDB.cropPlantingYieldID, typeof(CropPlantingYieldDB).ToString());
                    saved = true;
                }
            }
            else
            {
                cropPlantingYieldDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
                db.Insert(cropPlantingYieldDB, cropPlantingYieldDB.GetType());
                userDatabase.addUploadString(CropPlantingYieldDB_Sync.toJsonObject(cropPlantingYieldDB, false), cropPlantingYieldDB.cropPlantingYieldID, typeof(CropPlantingYieldDB).ToString());
                saved = true;
            }

            return saved;
        }

        public static void Delete(this CropPlantingYieldDB cropPlantingYieldDB)
        {
            UserDatabase userDatabase = Global.navigationState.userDatabase;
            DatabaseWrapper db = userDatabase.getCon();

            // Nothing happens when no single stored row has this ID, since getCropPlantingYield
            // then returns null.
            if (getCropPlantingYield(cropPlantingYieldDB.cropPlantingYieldID) != null)
            {
                cropPlantingYieldDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
                // The upload entry is built from the caller's object with the deletion flag set,
                // so its field values, not the stored row's, are what gets queued.
                userDatabase.addUploadString(CropPlantingYieldDB_Sync.toJsonObject(cropPlantingYieldDB, true), cropPlantingYieldDB.cropPlantingYieldID, typeof(CropPlantingYieldDB).ToString());
                db.Query<CropPlantingYieldDB>("delete from CropPlantingYieldDB where cropPlantingYieldID=?", cropPlantingYieldDB.cropPlantingYieldID);
            }
        }

        /// <summary>
        /// Compares only the two IDs, the variety ID, yield, yieldUnit and protein. dateChanged is
        /// not compared, so a restamp alone is not a change, and a difference limited to fields
        /// such as bushelWeight, dockage or totalQuantity makes Save skip the write.
        /// </summary>
        public static Boolean DataIsTheSameAs(this CropPlantingYieldDB cropPlantingYield1, CropPlantingYieldDB cropPlantingYield2)
        {
            if (cropPlantingYield1.cropPlantingYieldID != cropPlantingYield2.cropPlantingYieldID)
            { return false; }
            if (cropPlantingYield1.cropPlantingID != cropPlantingYield2.cropPlantingID)
            { return false; }
            if (cropPlantingYield1.cropPlantingVarietyID != cropPlantingYield2.cropPlantingVarietyID)
            { return false; }
            if (cropPlantingYield1.yield != cropPlantingYield2.yield)
            { return false; }
            if (cropPlantingYield1.yieldUnit != cropPlantingYield2.yieldUnit)
            { return false; }
            if (cropPlantingYield1.protein != cropPlantingYield2.protein)
            { return false; }


            return true;
        }

        /// <summary>
        /// Builds a new object with all fifteen fields copied, including the ID, so the clone
        /// refers to the same stored row.
        /// </summary>
        public static CropPlantingYieldDB Clone(this CropPlantingYieldDB source)
        {
            CropPlantingYieldDB destination = new CropPlantingYieldDB
            {
                bushelWeight = source.bushelWeight,
                bushelWeightUnit = source.bushelWeightUnit,
                cropPlantingID = source.cropPlantingID,
                cropPlantingVarietyID = source.cropPlantingVarietyID,
                cropPlantingYieldID = source.cropPlantingYieldID,
                dateChanged = source.dateChanged,
                dockage = source.dockage,
                percentFusarium = source.percentFusarium,
                percentGreen = source.percentGreen,
                previousDateChanged = source.previousDateChanged,
                protein = source.protein,
                totalQuantity = source.totalQuantity,
                totalQuantityUnit = source.totalQuantityUnit,
                yield = source.yield,
                yieldUnit = source.yieldUnit
            };
            return destination;
        }

        /// <summary>
        /// Overwrites every field of the existing destination, including its ID and dateChanged, so
        /// a later Save on destination targets the source's row.
        /// </summary>
        public static void CopyInto(this CropPlantingYieldDB source, CropPlantingYieldDB destination)
        {
            destination.bushelWeight = source.bushelWeight;
            destination.bushelWeightUnit = source.bushelWeightUnit;
            destination.cropPlantingID = source.cropPlantingID;
            destination.cropPlantingVarietyID = source.cropPlantingVarietyID;
            destination.cropPlantingYieldID = source.cropPlantingYieldID;
            destination.dateChanged = source.dateChanged;
            destination.dockage = source.dockage;
            destination.percentFusarium = source.percentFusarium;
            destination.percentGreen = source.percentGreen;
            destination.previousDateChanged = source.previousDateChanged;
            destination.protein = source.protein;
            destination.totalQuantity = source.totalQuantity;
            destination.totalQuantityUnit = source.totalQuantityUnit;
            destination.yield = source.yield;
            destination.yieldUnit = source.yieldUnit;
        }


    }
}
