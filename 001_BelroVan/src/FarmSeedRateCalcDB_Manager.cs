/*
 * Reads, writes and compares farm seed-rate calculation rows through the user database connection,
 * and queues each change for upload. Save and Delete stamp dateChanged with the current UTC tick
 * count. They write or remove the row, then pass a JSON form of the record to addUploadString,
 * keyed by its ID and type name. Save relies on DataIsTheSameAs to skip both steps when nothing
 * compared has changed.
 */
using System;
using System.Collections.Generic;

namespace BelroVan
{
    public static class FarmSeedRateCalcDB_Manager
    {
        /// <summary>
        /// Returns a fresh copy read back by farmSeedRateCalcID rather than changing the instance
        /// it is called on, and null if the row no longer exists.
        /// </summary>
        public static FarmSeedRateCalcDB Reload(this FarmSeedRateCalcDB seedRateCalcDB, UserDatabase userDatabase)
        {
            var results = getSeedRateCalc(seedRateCalcDB.farmSeedRateCalcID, userDatabase);
            return results;
        }
        /// <summary>
        /// Yields null both when no row matches and when more than one does, so callers get a
        /// record only when the ID is unique in the table.
        /// </summary>
        public static FarmSeedRateCalcDB getSeedRateCalc(string seedRateCalcID, UserDatabase userDatabase)
        {
            var q = userDatabase.getCon().Query<FarmSeedRateCalcDB>("select * from FarmSeedRateCalcDB where farmSeedRateCalcID=?", seedRateCalcID);
            if (q.Count == 1)
            {
                return q[0];
            }
            else
            {
                return null;
            }
        }
        public static List<FarmSeedRateCalcDB> getSeedRatesByFarmAndCropVariety(string farmID, string cropVarietyID, UserDatabase userDatabase)
        {
            return userDatabase.getCon().Query<FarmSeedRateCalcDB>("select * from FarmSeedRateCalcDB where farmID=? and cropVarietyID=?", farmID, cropVarietyID);
        }
        /// <summary>
        /// Returns true when a row was inserted or updated. Returns false when a stored row with
        /// the same ID already holds equal data; in that case nothing is written or queued.
        /// </summary>
        public static bool Save(this FarmSeedRateCalcDB farmSeedRateCalcDB, UserDatabase userDatabase)
        {
            bool DataChanged = false;

            var con = userDatabase.getCon();
            FarmSeedRateCalcDB existingFarmSeedRateCalcDB = null;

            //Get existing seed rate calculation or null.
            FarmSeedRateCalcDB existingSeedRateCalcDB = FarmSeedRateCalcDB_Manager.getSeedRateCalc(farmSeedRateCalcDB.farmSeedRateCalcID, userDatabase);
            if (existingSeedRateCalcDB != null)
            {
                existingFarmSeedRateCalcDB = existingSeedRateCalcDB;
            }


            //save to database
            if (existingFarmSeedRateCalcDB != null)
            {
                //Only update if the data has changed
                if (false == farmSeedRateCalcDB.DataIsTheSameAs(existingFarmSeedRateCalcDB))
                {
                    // The stamp is set before Update so the stored row and the queued JSON carry
                    // the same value, written as invariant-culture digits so it does not depend on
                    // the device locale.
                    farmSeedRateCalcDB.dateChanged = DateTime.UtcNow.Ticks.ToString(System.Globalization.CultureInfo.InvariantCulture);

                    con.Update(farmSeedRateCalcDB);
                    // Queued after the local write, keyed by the record ID and the full type name,
                    // the same keys Insert and Delete use.
                    userDatabase.addUploadString(FarmSeedRateCalcDB_Sync.toJsonObject(farmSeedRateCalcDB, false), farmSeedRateCalcDB.farmSeedRateCalcID, typeof(FarmSeedRateCalcDB).ToString());
                    DataChanged = true;
                }
            }
            else
            {
                // A lookup that found no row, or found duplicates, sends the record down the
                // insert path.
                farmSeedRateCalcDB.dateChanged = DateTime.UtcNow.Ticks.ToString(System.Globalization.CultureInfo.InvariantCulture);

                con.Insert(farmSeedRateCalcDB);
                userDatabase.addUploadString(FarmSeedRateCalcDB_Sync.toJsonObject(farmSeedRateCalcDB, false), farmSeedRateCalcDB.farmSeedRateCalcID, typeof(FarmSeedRateCalcDB).ToString());
                DataChanged = true;
            }

            return DataChanged;
        }
        public static void Delete(this FarmSeedRateCalcDB farmSeedRateCalcDB, UserDatabase userDatabase)
        {
            var con = userDatabase.getCon();
            // Stamped before the JSON is built so the queued entry carries the deletion time.
            farmSeedRateCalcDB.dateChanged = DateTime.UtcNow.Ticks.ToString(System.Globalization.CultureInfo.InvariantCulture);

            // Queued with true as the second argument where Save passes false, and before the row
            // is removed; this runs whether or not a stored row exists.
            userDatabase.addUploadString(FarmSeedRateCalcDB_Sync.toJsonObject(farmSeedRateCalcDB, true), farmSeedRateCalcDB.farmSeedRateCalcID, typeof(FarmSeedRateCalcDB).ToString());
            // The delete statement goes through Query, whose mapped result is discarded.
            con.Query<FarmSeedRateCalcDB>("delete from FarmSeedRateCalcDB where farmSeedRateCalcID=?", farmSeedRateCalcDB.farmSeedRateCalcID);
        }
        /// <summary>
        /// Stops at the first differing field. dateChanged and previousDateChanged are not
        /// compared, so records that differ only in timestamps count as equal and Save does not
        /// rewrite them.
        /// </summary>
        public static bool DataIsTheSameAs(this FarmSeedRateCalcDB rate1, FarmSeedRateCalcDB rate2)
        {
            if (rate1.farmSeedRateCalcID != rate2.farmSeedRateCalcID) return false;
            if (rate1.farmID != rate2.farmID) return false;
            if (rate1.cropYear != rate2.cropYear) return false;
            if (rate1.cropVarietyID != rate2.cropVarietyID) return false;
            if (rate1.cropVarietyName != rate2.cropVarietyName) return false;
            if (rate1.seedLot != rate2.seedLot) return false;
            if (rate1.TKW != rate2.TKW) return false;
            if (rate1.TKW_Unit != rate2.TKW_Unit) return false;
            if (rate1.desiredPlantStand != rate2.desiredPlantStand) return false;
            if (rate1.desiredPlantStandUnit != rate2.desiredPlantStandUnit) return false;
            if (rate1.germinationPct != rate2.germinationPct) return false;
            if (rate1.mortalityPct != rate2.mortalityPct) return false;
            if (rate1.seedingRate != rate2.seedingRate) return false;
            if (rate1.seedingRateUnit != rate2.seedingRateUnit) return false;
            if (rate1.altSeedingRate != rate2.altSeedingRate) return false;
            if (rate1.altSeedingRateUnit != rate2.altSeedingRateUnit) return false;

            return true;
        }
        public static FarmSeedRateCalcDB Clone(this FarmSeedRateCalcDB source)
        {
            // Copies each compared field plus previousDateChanged; dateChanged is not assigned, so
            // it keeps whatever value a new FarmSeedRateCalcDB starts with.
            var target = new FarmSeedRateCalcDB
            {
                farmSeedRateCalcID = source.farmSeedRateCalcID,
                farmID = source.farmID,
                cropYear = source.cropYear,
                cropVarietyID = source.cropVarietyID,
                cropVarietyName = source.cropVarietyName,
                seedLot = source.seedLot,
                TKW = source.TKW,
                TKW_Unit = source.TKW_Unit,
                desiredPlantStand = source.desiredPlantStand,
                desiredPlantStandUnit = source.desiredPlantStandUnit,
                germinationPct = source.germinationPct,
                mortalityPct = source.mortalityPct,
                seedingRate = source.seedingRate,
                seedingRateUnit = source.seedingRateUnit,
                altSeedingRate = source.altSeedingRate,
                altSeedingRateUnit = source.altSeedingRateUnit,
                previousDateChanged = source.previousDateChanged
            };

            return target;
        }

        /// <summary>
        /// Starts from the stored cropVarietyName. It replaces that with the combined crop and
        /// variety string only when cropVarietyID is not Guid.Empty's string form and the variety
        /// lookup finds a row; otherwise the stored name is returned unchanged.
        /// </summary>
        public static string CropNameFull(this FarmSeedRateCalcDB seedRateCalcDB)
        {
            var CropAndVariety = seedRateCalcDB.cropVarietyName;
            if (seedRateCalcDB.cropVarietyID != Guid.Empty.ToString())
            {
                var cropVariety = CropVarietyDB_Manager.getCropVariety(seedRateCalcDB.cropVarietyID);
                if (cropVariety != null)
                {
                    CropAndVariety = CropVarietyDB_Manager.CropAndVarietyString(cropVariety);
                }

            }
            return CropAndVariety;
        }

    }
}
