/*
 * Helpers for a farm record that read and write the local database reached through
 * UserDatabase.getCon(). Save and Delete keep the local table and an upload queue in step: each
 * write stamps dateChanged with UTC ticks and passes a JSON form of the farm to addUploadString,
 * keyed by farmID and the FarmDB type name. Save writes and queues only when the row is new or
 * differs in a compared field. The other methods build parameterized SQL that scopes fields, crop
 * plantings, work orders and observations to a farm, mostly by joining through FarmFieldSettingDB
 * and its active flag. The work-order queries share one switch that maps WorkOrderTypes to flag
 * columns, and those that catch exceptions log the message and return null.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Microsoft.Extensions.Logging;
using Xamarin.Forms;

namespace BelroVan
{
    public static class FarmDB_Manager
    {
        /// <summary>
        /// Re-reads the farm by its farmID and returns a fresh object, or null when getFarm finds
        /// no single match. The object it is called on is not changed, so callers must use the
        /// returned value.
        /// </summary>
        public static FarmDB Reload(this FarmDB farmDB, UserDatabase userDatabase)
        {
            return getFarm(farmDB.farmID, userDatabase);
        }

        /// <summary>
        /// Returns a farm only when exactly one row has this farmID. Zero rows and two or more rows
        /// both give null, so a duplicated ID looks the same as a missing one.
        /// </summary>
        public static FarmDB getFarm(String farmID, UserDatabase userDatabase)
        {
            List<FarmDB> l = userDatabase.getCon().Query<FarmDB>("select * from FarmDB where farmID=?", farmID);
            if (l.Count == 1)
                return l[0];
            else
                return null;
        }

        /// <summary>
        /// Inserts the farm when no row has its farmID, or updates the row when a compared field
        /// differs; otherwise it does nothing. Returns true only when a row was written and an
        /// upload string was queued, so a caller can tell a real change from a no-op.
        /// </summary>
        public static bool Save(this FarmDB farmDB, UserDatabase userDatabase)
        {
            // Stays false on the path where the stored row matches, which is how callers learn
            // that nothing was written.
            bool recordAdded = false;
            DatabaseWrapper db = userDatabase.getCon();
            FarmDB fdb = null;
            // Only the first row with this farmID becomes the baseline for the comparison. Any
            // later duplicates are ignored.
            List<FarmDB> la = db.Query<FarmDB>("select * from FarmDB where farmID=?", farmDB.farmID);
            if (la != null)
                if (la.Count > 0)
                    fdb = la[0];

            if (fdb != null)
            {
                // DataIsTheSameAs does not look at dateChanged. Saving an unedited farm again
                // therefore neither bumps the timestamp nor queues another upload.
                if (!farmDB.DataIsTheSameAs(fdb))
                {
                    // The stamp is set before Update and before the JSON is built, so the stored
                    // row and the queued upload carry the same dateChanged. It holds UTC ticks
                    // formatted with the invariant culture, so the digits do not depend on the
                    // device locale.
                    farmDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
                    db.Update(farmDB);
                    // The false argument to toJsonObject marks an ordinary change. Delete passes
                    // true for the same call.
                    userDatabase.addUploadString(FarmDB_Sync.toJsonObject(farmDB, false), farmDB.farmID, typeof(FarmDB).ToString());
                    recordAdded = true;
                }
            }
            else
            {
                // A new row gets its first dateChanged here, and the insert is queued for upload
                // in the same way as an update.
                farmDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
                db.Insert(farmDB);
                userDatabase.addUploadString(FarmDB_Sync.toJsonObject(farmDB, false), farmDB.farmID, typeof(FarmDB).ToString());
                recordAdded = true;
            }
            return recordAdded;
        }

        /// <summary>
        /// Stamps the farm, queues a deletion upload, then removes the local row. The upload is
        /// built from the in-memory object and is queued even when no matching row exists locally.
        /// </summary>
        public static void Delete(this FarmDB farmDB, UserDatabase userDatabase)
        {
            DatabaseWrapper db = userDatabase.getCon();

            // The new timestamp is set before toJsonObject runs, so the deletion record carries
            // the time of the delete rather than the last edit.
            farmDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
            userDatabase.addUploadString(FarmDB_Sync.toJsonObject(farmDB, true), farmDB.farmID, typeof(FarmDB).ToString());
            // The DELETE statement goes through Query, whose returned list is discarded; all that
            // matters is the side effect on the table.
            db.Query<FarmDB>("delete from FarmDB where farmID=?", farmDB.farmID);
        }


        /// <summary>
        /// Returns false at the first field that differs; the checks cover the farm's descriptive
        /// fields but not dateChanged. Strings are compared by value with !=, and acres is a double
        /// compared exactly, so 10.0 and 10.0000001 count as different and trigger an update. It
        /// has default (private) access and is used only by Save here.
        /// </summary>
        static bool DataIsTheSameAs(this FarmDB farm1, FarmDB farm2)
        {
            if (farm1.farmID != farm2.farmID) return false;
            if (farm1.farmName != farm2.farmName) return false;
            if (farm1.location != farm2.location) return false;
            if (farm1.acres != farm2.acres) return false;
            if (farm1.ownedByCompanyID != farm2.ownedByCompanyID) return false;
            if (farm1.timeZone != farm2.timeZone) return false;
            if (farm1.fileSyncDirectoryName != farm2.fileSyncDirectoryName) return false;
            if (farm1.testFarm != farm2.testFarm) return false;
            if (farm1.country != farm2.country) return false;
            if (farm1.province != farm2.province) return false;
            if (farm1.city != farm2.city) return false;
            if (farm1.listInDirectory != farm2.listInDirectory) return false;
            if (farm1.utmZone != farm2.utmZone) return false;
            if (farm1.yardLandLocation != farm2.yardLandLocation) return false;
            if (farm1.rmName != farm2.rmName) return false;
            if (farm1.rmNumber != farm2.rmNumber) return false;
            if (farm1.generalNotes != farm2.generalNotes) return false;
            if (farm1.primaryServiceProviderID != farm2.primaryServiceProviderID) return false;
            if (farm1.soilTestPrefix != farm2.soilTestPrefix) return false;
            return true;
        }

        /// <summary>
        /// Returns every FarmDB row with no filter and no ordering.
        /// </summary>
        public static IEnumerable<FarmDB> getFarms(UserDatabase userDatabase)
        {
            DatabaseWrapper db = userDatabase.getCon();
            var q = "select * from FarmDB ";
            IEnumerable<FarmDB> farms = db.Query<FarmDB>(q);
            return farms;
        }

        /// <summary>
        /// Creates a farm with only the name, location and acres set, then saves it. The boolean
        /// from Save is discarded. Whether Save inserts depends on the farmID the new object
        /// carries not already being in the table.
        /// </summary>
        public static FarmDB addNewFarm(UserDatabase userDatabase, String farmName, string location, double acres)
        {
            FarmDB fdb = new FarmDB
            {
                farmName = farmName,
                location = location,
                acres = acres
            };
            fdb.Save(userDatabase);
            return fdb;
        }

        /// <summary>
        /// Links a field to this farm as an active setting and saves it through
        /// FarmFieldSettingDB_Manager.Save, which takes no UserDatabase here. It does not look for
        /// an existing setting for the same farm and field first.
        /// </summary>
        public static FarmFieldSettingDB addFarmFieldSetting(this FarmDB farmDB, FieldDB field)
        {
            FarmFieldSettingDB ffsdb = new FarmFieldSettingDB()
            {
                farmID = farmDB.farmID,
                active = true,
                fieldID = field.fieldID
            };
            FarmFieldSettingDB_Manager.Save(ffsdb);
            return ffsdb;
        }

        /// <summary>
        /// Returns the first FarmFieldSettingDB for this farm and field pair, or null when there is
        /// none. Any further rows for the same pair are ignored.
        /// </summary>
        public static FarmFieldSettingDB getFarmFieldSettingForField(this FarmDB farmDB, UserDatabase userDatabase, FieldDB field)
        {
            FarmFieldSettingDB ffsdb = null;
            DatabaseWrapper db = userDatabase.getCon();
            List<FarmFieldSettingDB> ffsdbs = db.Query<FarmFieldSettingDB>("select * from FarmFieldSettingDB WHERE farmid=? and fieldid=? ", farmDB.farmID, field.fieldID);
            if (ffsdbs != null && ffsdbs.Count>0)
            {
                ffsdb = ffsdbs[0];
            }

            return ffsdb;
        }

        /// <summary>
        /// Returns all the fields for a farm. 
        /// </summary>
        /// <param name="farmDB">valid farm to get fields from</param>
        /// <param name="ActiveFields">include (true) active or (false) inactive fields.</param>
        /// <returns></returns>
        public static List<FieldDB> Fields(this FarmDB farmDB,UserDatabase userDatabase, Boolean ActiveFields)
        {
            List<FieldDB> fdbs = null;
            DatabaseWrapper db = userDatabase.getCon();
            if (farmDB != null)
            {
                string q = "SELECT f.*, ffs.Active, ffs.farmFieldSettingID";
                q = q + " FROM FieldDB f";
                q = q + " JOIN FarmFieldSettingDB ffs ON ffs.fieldID=f.FieldID";
                q = q + " WHERE ffs.farmid=? and ffs.Active=?";
                // ActiveFields is bound to ffs.Active, so false returns only inactive fields, not
                // all fields.
                fdbs = db.Query<FieldDB>(q,farmDB.farmID,ActiveFields);
            }
            return fdbs;
        }

        /// <summary>
        /// Builds an unsaved planting owned by this farm. Nothing is written to the database; the
        /// caller must save it.
        /// </summary>
        public static CropPlantingDB NewCropPlanting(this FarmDB farmDB, FieldDB fieldDB, int CropYear, double acres)
        {
            CropPlantingDB new_cropPlantingDB = new CropPlantingDB()
            {
                cropYear = CropYear,
                farmID = farmDB.farmID,
                fieldID = fieldDB.fieldID,
                acres = acres
            };
            return new_cropPlantingDB;
        }
        /// <summary>
        /// Gets the list of cropPlantingDBs for the specified farm - by farmid. Note that with new multi farm support it is possible for planting events located on one farm to be owned by another farm.
        /// It is therfor necessary to include the cropplanting even if it is not owned by this farm, but still related to the field/fieldsettings for this farm. 
        /// </summary>
        /// <param name="farmDB">valid farm to get list of cropPlantingDBs from</param>
        /// <param name="includeOtherFarms">Include planting events owned by other farms.</param>
        /// <returns></returns>
        public static List<CropPlantingDB> CropPlantings(this FarmDB farmDB, UserDatabase userDatabase, Boolean includeOtherFarms)
        {
            List<CropPlantingDB> cpdb_list = new List<CropPlantingDB>();
            DatabaseWrapper db = userDatabase.getCon();
            if (farmDB != null)
            {
                // The default query returns only plantings whose own farmID is this farm.
                var q = "SELECT * FROM CropPlantingDB WHERE farmID=?";
                if (includeOtherFarms)
                {
                    // This query matches plantings on any field that has a setting for this farm,
                    // whoever owns the planting. It has no active filter, so inactive fields are
                    // included, and a field with several settings for this farm yields the
                    // planting once per setting.
                    q = "SELECT * FROM CropPlantingDB inner join FarmFieldSettingDB ON CropPlantingDB.fieldID = FarmFieldSettingDB.fieldID WHERE FarmFieldSettingDB.farmID=?";
                }
                cpdb_list = db.Query<CropPlantingDB>(q, farmDB.farmID);
            }
            return cpdb_list;
        }
        /// <summary>
        /// List of all the years that there is an cropplanting event for in this farm. This list is used at the top of the Plan Page. 
        /// NOTE: This now includes CropPlantingDB Records for fields that are flaged as not active. "Archived" 
        /// </summary>
        /// <param name="farmDB"></param>
        /// <returns></returns>
        public static List<Int32> CropYears(this FarmDB farmDB,UserDatabase userDatabase)
        {
            List<Int32> lstOfYears = new List<Int32>();
            List<CropPlantingDB> lstOfCropPlantings = farmDB.CropPlantings(userDatabase, true);
            foreach (CropPlantingDB cpdb in lstOfCropPlantings)
            {
                // Contains keeps each year once. It scans the list for each planting, which is
                // fine for the few years a farm has.
                if (!lstOfYears.Contains(cpdb.cropYear))
                {
                    lstOfYears.Add(cpdb.cropYear);
                }
            }
            // Sort followed by Reverse gives descending order.
            lstOfYears.Sort();
            lstOfYears.Reverse();
            return lstOfYears;
        }

        /// <summary>
        /// Gets the complete cropPlantingDB objects for this cropyear for this farmDB
        /// </summary>
        /// <param name="farmDB">valid FarmDB object to get plantings from</param>
        /// <param name="CropYear">The season for the Plantings</param>
        /// <returns></returns>
        public static List<CropPlantingDB> CropPlantingsForCropYear(this FarmDB farmDB, UserDatabase userDatabase, Int32 CropYear)
        {
            List<CropPlantingDB> cpdbs = new List<CropPlantingDB>();
            DatabaseWrapper db = userDatabase.getCon();
            if (farmDB != null)
            {
                string q = "SELECT CropPlantingDB.* ";
                q = q + " FROM CropPlantingDB ";
                // The join matches the setting on both farmID and fieldID. A planting is therefore
                // returned only when this farm owns it and has an active setting for its field,
                // which is stricter than CropPlantings(true).
                q = q + " INNER JOIN FarmFieldSettingDB on FarmFieldSettingDB.farmID = CropPlantingDB.farmID AND FarmFieldSettingDB.fieldID = CropPlantingDB.fieldID ";
                q = q + " WHERE FarmFieldSettingDB.farmID=? and cropYear=? and FarmFieldSettingDB.active=1";
                cpdbs = db.Query<CropPlantingDB>(q, farmDB.farmID, CropYear);
            }
            return cpdbs;
        }

        /// <summary>
        /// Gets the cropPlantingStub_DB objects for this cropyear for this farmDB
        /// </summary>
        /// <param name="farmDB">valid FarmDB object to get plantings from</param>
        /// <param name="CropYear">The season for the Plantings</param>
        /// <returns></returns>
        public static List<CropPlantingDB_Stub> CropPlantingStubsForCropYear(this FarmDB farmDB, UserDatabase userDatabase, Int32 CropYear)
        {
            List<CropPlantingDB_Stub> cpdbs = new List<CropPlantingDB_Stub>();
            DatabaseWrapper db = userDatabase.getCon();
            if (farmDB != null)
            {
                string q = "SELECT ";
                q = q + " CropPlantingDB.cropPlantingID, FieldDB.fieldName,CropPlantingDB.Acres,CropPlantingDB.cropYear, FieldDB.acresUnit";
                q = q + " FROM CropPlantingDB";
                q = q + " inner join FieldDB on CropPlantingDB.fieldID = FieldDB.fieldID ";
                // The setting is joined on fieldID only and must be active, so plantings owned by
                // other farms on this farm's active fields are included.
                q = q + " INNER join FarmFieldSettingDB ON FarmFieldSettingDB.fieldID = CropPlantingDB.fieldID AND FarmFieldSettingDB.Active=1";
                q = q + " WHERE FarmFieldSettingDB.farmID=? and CropPlantingDB.cropYear=?";
                cpdbs = db.Query<CropPlantingDB_Stub>(q, farmDB.farmID, CropYear);
            }
            // Sort uses the stub's own comparison; it runs even when farmDB was null, which leaves
            // the list empty.
            cpdbs.Sort();

            return cpdbs;
        }
        /// <summary>
        /// Gets the fieldandcropplantingstub_DB objects for this cropyear for this farmDB
        /// </summary>
        /// <param name="farmDB">valid FarmDB object to get plantings from</param>
        /// <param name="CropYear">The season for the Plantings</param>
        /// <returns></returns>
        public static List<FieldAndCropPlantingDB_Stub> FieldAndCropPlantingStubsForCropYear(this FarmDB farmDB, UserDatabase userDatabase, Int32 CropYear)
        {
            List<FieldAndCropPlantingDB_Stub> cpdbs = new List<FieldAndCropPlantingDB_Stub>();
            DatabaseWrapper db = userDatabase.getCon();
            if (farmDB != null)
            {
                string q = "SELECT ";
                q = q + " CropPlantingDB.cropPlantingID, FieldDB.fieldID, FieldDB.fieldName, CropPlantingDB.Acres, CropPlantingDB.cropYear, FieldDB.acresUnit";
                q = q + " FROM CropPlantingDB";
                q = q + " inner join FieldDB on CropPlantingDB.fieldID = FieldDB.fieldID ";
                q = q + " INNER join FarmFieldSettingDB ON FarmFieldSettingDB.fieldID = CropPlantingDB.fieldID AND FarmFieldSettingDB.Active=1";
                q = q + " WHERE FarmFieldSettingDB.farmID=? and CropPlantingDB.cropYear=?";
                // The arguments bind in placeholder order: farmID, then CropYear.
                cpdbs = db.Query<FieldAndCropPlantingDB_Stub>(q, farmDB.farmID, CropYear);
            }
            cpdbs.Sort();

            return cpdbs;
        }


        /// <summary>
        /// Returns every work order of one type on fields this farm has a setting for. There is no
        /// filter on active, completed, cancelled or approved.
        /// </summary>
        public static List<FieldWorkOrderDB> selectAllWorkOrdersByType(UserDatabase userDatabase, WorkOrderTypes workOrderType, FarmDB farmDB)
        {
            try
            {
                DatabaseWrapper db = userDatabase.getCon();
                var q = "select wo.* ";
                q = q + " from FieldWorkOrderDB wo ";
                q = q + " JOIN CropPlantingDB cp ON cp.CropPlantingID=wo.CropPlantingID ";
                q = q + " JOIN FieldDB f ON cp.FieldID=f.FieldID ";
                // The setting is joined on field only, so a field with more than one setting row
                // for this farm returns each work order once per row.
                q = q + " JOIN FarmFieldSettingDB ffs ON f.FieldID=ffs.FieldID ";
                q = q + " where ffs.farmID=?";
                // Each case appends one flag filter. A WorkOrderTypes value with no case adds
                // nothing, so orders of every type come back. Fertilizer also requires
                // isSeedWorkOrder=0, which keeps orders flagged as both fertilizer and seed under
                // seed only.
                switch (workOrderType)
                {
                    case WorkOrderTypes.spray: q = q + " and wo.isSprayWorkOrder=1"; break;
                    case WorkOrderTypes.fertilizer: q = q + " and wo.isFertilizerWorkOrder=1 and wo.isSeedWorkOrder=0"; break;
                    case WorkOrderTypes.seed: q = q + " and wo.isSeedWorkOrder=1"; break;
                    case WorkOrderTypes.fieldWork: q = q + " and wo.isFieldWorkWorkOrder=1"; break;
                    case WorkOrderTypes.variableRate: q = q + " and wo.isVariableRateWorkOrder=1"; break;
                    case WorkOrderTypes.harvest: q = q + " and wo.isHarvestWorkOrder=1"; break;
                    case WorkOrderTypes.soilTest: q = q + " and wo.isSoilTestWorkOrder=1"; break;
                    case WorkOrderTypes.weedObservation: q = q + " and wo.isWeedObservationWorkOrder=1"; break;
                }
                string farmID = farmDB.farmID;
                IEnumerable<FieldWorkOrderDB> operations = db.Query<FieldWorkOrderDB>(q, farmID);
                return operations.ToList<FieldWorkOrderDB>();
            }
            catch (Exception e)
            {
                // On any exception the error is logged and null is returned instead of a list, so
                // callers must check for null.
                Global.Logger?.LogError("Exception in db.selectWorkOrders: " + e.Message);
                return null;
            }
        }
        /// <summary>
        /// Returns work orders of one type that have a field operation ending in the half-open
        /// range from startOfRange up to, but not including, endOfRange, on active fields of this
        /// farm. Completion flags are not checked; an operation end time in range is the test. A
        /// work order with several operations in range appears once per operation.
        /// </summary>
        public static List<FieldWorkOrderDB> selectAllCompletedWorkOrdersByTypeAndDate(UserDatabase userDatabase, WorkOrderTypes workOrderType, FarmDB farmDB, DateTime startOfRange, DateTime endOfRange)
        {
            try
            {
                DatabaseWrapper db = userDatabase.getCon();

                // fo.EndTimeStamp is selected beside wo.* so that a matching member on
                // FieldWorkOrderDB can receive the operation's end time.
                var q = "select wo.*, fo.EndTimeStamp from FieldWorkOrderDB wo ";
                q = q + " JOIN CropPlantingDB cp ON cp.CropPlantingID=wo.CropPlantingID ";
                q = q + " JOIN FieldDB f ON cp.FieldID=f.FieldID ";
                q = q + " JOIN FarmFieldSettingDB ffs ON f.FieldID=ffs.FieldID ";
                q = q + " JOIN FieldOperationDB fo ON fo.FieldWorkOrderID = wo.FieldWorkOrderID ";
                q = q + " where ffs.Active=1 and ffs.FarmID=?";
                // The upper bound is exclusive. A range from one midnight to the next covers
                // exactly one day with no overlap into the following day.
                q = q + " and ( fo.EndTimeStamp >= ? and fo.EndTimeStamp < ?) ";
                switch (workOrderType)
                {
                    case WorkOrderTypes.spray: q = q + " and wo.isSprayWorkOrder=1"; break;
                    case WorkOrderTypes.fertilizer: q = q + " and wo.isFertilizerWorkOrder=1 and wo.isSeedWorkOrder=0"; break;
                    case WorkOrderTypes.seed: q = q + " and wo.isSeedWorkOrder=1"; break;
                    case WorkOrderTypes.fieldWork: q = q + " and wo.isFieldWorkWorkOrder=1"; break;
                    case WorkOrderTypes.variableRate: q = q + " and wo.isVariableRateWorkOrder=1"; break;
                    case WorkOrderTypes.harvest: q = q + " and wo.isHarvestWorkOrder=1"; break;
                    case WorkOrderTypes.soilTest: q = q + " and wo.isSoilTestWorkOrder=1"; break;
                    case WorkOrderTypes.weedObservation: q = q + " and wo.isWeedObservationWorkOrder=1"; break;
                }
                string farmID = farmDB.farmID;
                // The arguments bind in placeholder order: farmID, then the start, then the end of
                // the range. The type filter is appended after and adds no placeholders.
                IEnumerable<FieldWorkOrderDB> operations = db.Query<FieldWorkOrderDB>(q, farmID, startOfRange, endOfRange);
                return operations.ToList<FieldWorkOrderDB>();
            }
            catch (Exception e)
            {
                Global.Logger?.LogError("Exception in FarmDB_Manager.selectAllCompletedWorkOrdersByTypeAndDate(): " + e.Message);
                return null;
            }
        }

        /// <summary>
        /// An order counts as open here only when it is not completed either way, not cancelled by
        /// either party, and approved by at least one. Only active field settings are considered,
        /// and every work-order type is included.
        /// </summary>
        public static List<FieldWorkOrderDB> OpenWorkOrders(this FarmDB farmDB, UserDatabase userDatabase)
        {
            try
            {
                DatabaseWrapper db = userDatabase.getCon();
                var q = "SELECT wo.* FROM FieldWorkOrderDB wo";
                q = q + " JOIN CropPlantingDB cp ON cp.CropPlantingID=wo.CropPlantingID";
                // This joins the planting straight to the setting on FieldID, without going
                // through FieldDB as the other work-order queries do.
                q = q + " JOIN FarmFieldSettingDB ffs ON cp.FieldID=ffs.FieldID";
                q = q + " WHERE ffs.active=1";
                q = q + " AND (wo.completed=0 AND wo.completedwithchanges=0)";
                q = q + " AND (wo.cancelledByConsultant=0 AND wo.cancelledByFarmer=0)";
                q = q + " AND (wo.approvedByConsultant=1 OR wo.approvedByFarmer=1)";
                q = q + " AND ffs.farmID=?";
                string farmID = farmDB.farmID;
                IEnumerable<FieldWorkOrderDB> operations = db.Query<FieldWorkOrderDB>(q, farmID);
                return operations.ToList<FieldWorkOrderDB>();
            }
            catch (Exception e)
            {
                Global.Logger?.LogError("Exception in FarmDB_Manager.OpenWorkOrders: " + e.Message);
                return null;
            }
        }

        /// <summary>
        /// Each boolean picks between two exclusive filters: any of the flags set, or all of them
        /// clear. For example, showCompleteOrders true, showCancelledOrders false and
        /// showApprovedOrders true returns orders that are completed, not cancelled and approved.
        /// There is no setting that returns both states at once.
        /// </summary>
        public static List<FieldWorkOrderDB> selectWorkOrders(UserDatabase userDatabase, WorkOrderTypes workOrderType, Boolean isActive, Boolean showCompleteOrders, Boolean showCancelledOrders, Boolean showApprovedOrders, FarmDB farmDB)
        {
            try
            {
                DatabaseWrapper db = userDatabase.getCon();
                var q = "SELECT wo.* FROM FieldWorkOrderDB wo";
                q = q + " JOIN CropPlantingDB cp ON cp.CropPlantingID=wo.CropPlantingID";
                q = q + " JOIN FieldDB f ON cp.FieldID=f.FieldID";
                q = q + " JOIN FarmFieldSettingDB ffs ON f.FieldID=ffs.FieldID";
                // The active placeholder is bound from isActive, so false returns work orders on
                // inactive fields only.
                q = q + " WHERE ffs.active=?";
                if (showCompleteOrders)
                {
                    q = q + " AND (wo.completed=1 OR wo.completedwithchanges=1)";
                }
                else
                {
                    q = q + " AND (wo.completed=0 AND wo.completedwithchanges=0)";
                }
                if (showCancelledOrders)
                {
                    q = q + " AND (wo.cancelledByConsultant=1 OR wo.cancelledByFarmer=1)";
                }
                else
                {
                    q = q + " AND (wo.cancelledByConsultant=0 AND wo.cancelledByFarmer=0)";
                }
                if (showApprovedOrders)
                {
                    q = q + " AND (wo.approvedByConsultant=1 OR wo.approvedByFarmer=1)";
                }
                else
                {
                    q = q + " AND (wo.approvedByConsultant=0 AND wo.approvedByFarmer=0)";
                }
                q = q + " AND ffs.farmID=?";
                switch (workOrderType)
                {
                    // The flag columns are not prefixed with wo, so they resolve to the work-order
                    // table only while no joined table has columns with the same names.
                    case WorkOrderTypes.spray: q = q + " AND isSprayWorkOrder=1"; break;
                    case WorkOrderTypes.fertilizer: q = q + " AND isFertilizerWorkOrder=1 AND isSeedWorkOrder=0"; break;
                    case WorkOrderTypes.seed: q = q + " AND isSeedWorkOrder=1"; break;
                    case WorkOrderTypes.fieldWork: q = q + " AND isFieldWorkWorkOrder=1"; break;
                    case WorkOrderTypes.variableRate: q = q + " AND isVariableRateWorkOrder=1"; break;
                    case WorkOrderTypes.harvest: q = q + " AND isHarvestWorkOrder=1"; break;
                    case WorkOrderTypes.soilTest: q = q + " AND isSoilTestWorkOrder=1"; break;
                    case WorkOrderTypes.weedObservation: q = q + " AND isWeedObservationWorkOrder=1"; break;
                }
                string farmID = farmDB.farmID;
                // The argument order must follow the placeholders: isActive for ffs.active, then
                // farmID. The type filter is appended after ffs.farmID=? and adds no placeholders.
                IEnumerable<FieldWorkOrderDB> operations = db.Query<FieldWorkOrderDB>(q, isActive, farmID);
                return operations.ToList<FieldWorkOrderDB>();


            }
            catch (Exception e)
            {
                Global.Logger?.LogError("Exception in db.selectWorkOrders: " + e.Message);
                return null;
            }


        }

        /// <summary>
        /// Will return show all the workorders for the specified FarmDB and of the specified WorkOrderType
        /// </summary>
        /// <param name="workOrderType">Specify the type of derived Work Order to return</param>
        /// <param name="ShowCompleted">Include the Completed WorkOrders in the Return Value</param>
        /// <param name="farmDB">The Farm for the WorkOrders</param>
        /// <returns>A List of Work Orders if there are any, an empty list if there are none.</returns>
        public static List<FieldWorkOrderDB> selectWorkOrders(UserDatabase userDatabase, WorkOrderTypes workOrderType, Boolean ShowCompleted, Boolean ShowUnApproved, FarmDB farmDB)
        {
            try
            {
                DatabaseWrapper db = userDatabase.getCon();
                var q = "select wo.* from FieldWorkOrderDB wo";
                q = q + " INNER JOIN CropPlantingDB cp ON cp.CropPlantingID=wo.CropPlantingID";
                q = q + " INNER JOIN FieldDB f ON cp.FieldID=f.FieldID";
                q = q + " INNER JOIN FarmFieldSettingDB ffs ON f.FieldID=ffs.FieldID";
                // The trailing "or ?" takes ShowCompleted. When it is true, the open-only test no
                // longer applies.
                q = q + " WHERE ffs.active=1 and ((completed=0 and completedwithchanges = 0) or ?) and cancelledByConsultant=0 and cancelledByFarmer=0";
                q = q + " and (((wo.approvedByConsultant=1) or (wo.approvedByFarmer=1)) or ?)";
                q = q + " and ffs.farmID=?";
                switch (workOrderType)
                {
                    case WorkOrderTypes.spray: q = q + " and isSprayWorkOrder=1"; break;
                    case WorkOrderTypes.fertilizer: q = q + " and isFertilizerWorkOrder=1 and isSeedWorkOrder=0"; break;
                    case WorkOrderTypes.seed: q = q + " and isSeedWorkOrder=1"; break;
                    case WorkOrderTypes.fieldWork: q = q + " and isFieldWorkWorkOrder=1"; break;
                    case WorkOrderTypes.variableRate: q = q + " and isVariableRateWorkOrder=1"; break;
                    case WorkOrderTypes.harvest: q = q + " and isHarvestWorkOrder=1"; break;
                    case WorkOrderTypes.soilTest: q = q + " and isSoilTestWorkOrder=1"; break;
                    case WorkOrderTypes.weedObservation: q = q + " and isWeedObservationWorkOrder=1"; break;

                }

                string farmID = farmDB.farmID;
                // The arguments bind in placeholder order: ShowCompleted, then ShowUnApproved,
                // then farmID.
                IEnumerable<FieldWorkOrderDB> workOrders = db.Query<FieldWorkOrderDB>(q, ShowCompleted, ShowUnApproved, farmID);
                return workOrders.ToList<FieldWorkOrderDB>();
            }
            catch
            {
                // This catch takes no exception variable, so only the fixed text is logged before
                // null is returned.
                Global.Logger?.LogError("Exception in db.selectWorkOrders");
                return null;
            }
        }
        /// <summary>
        /// Will return the open workorders for the specified farmdb of type specified
        /// </summary>
        /// <param name="workOrderType">The type of work order to return.</param>
        /// <param name="farmDB">The farm to return work table rows from</param>
        /// <returns></returns>
        public static List<FieldWorkOrderDB> GetOpenWorkOrders(this FarmDB farmDB, UserDatabase userDatabase, WorkOrderTypes workOrderType)
        {
            try
            {
                DatabaseWrapper db = userDatabase.getCon();
                var q = "select wo.* ";
                q = q + " from FieldWorkOrderDB wo ";
                q = q + " JOIN CropPlantingDB cp ON cp.CropPlantingID=wo.CropPlantingID ";
                q = q + " JOIN FieldDB f ON cp.FieldID=f.FieldID ";
                q = q + " JOIN FarmFieldSettingDB ffs ON f.FieldID=ffs.FieldID ";
                // All four conditions are fixed text after the farmID placeholder, so farmID is
                // the only argument.
                q = q + " where ffs.farmID=? and wo.CompletedWithChanges=0 and wo.Completed=0 and ffs.active=1 ";

                switch (workOrderType)
                {
                    case WorkOrderTypes.spray: q = q + " and wo.isSprayWorkOrder=1"; break;
                    case WorkOrderTypes.fertilizer: q = q + " and wo.isFertilizerWorkOrder=1 and wo.isSeedWorkOrder=0"; break;
                    case WorkOrderTypes.seed: q = q + " and wo.isSeedWorkOrder=1"; break;
                    case WorkOrderTypes.fieldWork: q = q + " and wo.isFieldWorkWorkOrder=1"; break;
                    case WorkOrderTypes.variableRate: q = q + " and wo.isVariableRateWorkOrder=1"; break;
                    case WorkOrderTypes.harvest: q = q + " and wo.isHarvestWorkOrder=1"; break;
                    case WorkOrderTypes.soilTest: q = q + " and wo.isSoilTestWorkOrder=1"; break;
                    case WorkOrderTypes.weedObservation: q = q + " and wo.isWeedObservationWorkOrder=1"; break;
                }
                string farmID = farmDB.farmID;
                IEnumerable<FieldWorkOrderDB> operations = db.Query<FieldWorkOrderDB>(q, farmID);
                return operations.ToList<FieldWorkOrderDB>();
            }
            catch (Exception e)
            {
                Global.Logger?.LogError("Exception in FarmDB_Manager.GetOpenWorkOrders: " + e.Message);
                return null;
            }
        }

        /// <summary>
        /// Gets the completed work orders for this farm.
        /// </summary>
        /// <param name="workOrderType">For filtering elements.</param>
        /// <param name="farmDB">The Farm for the WorkOrders</param>
        /// <param name="MaxDate">Max Date is a filter</param>
        /// <param name="MinDate">Min Date is a filter.</param>
        /// <returns></returns>
        public static List<FieldWorkOrderDB> GetCompletedWorkOrders(this FarmDB farmDB, UserDatabase userDatabase, WorkOrderTypes workOrderType, DateTime MaxDate, DateTime MinDate)
        {
            try
            {
                DatabaseWrapper db = userDatabase.getCon();
                var q = "SELECT wo.* ";
                q = q + " FROM FieldWorkOrderDB wo ";
                q = q + " JOIN CropPlantingDB cp ON cp.CropPlantingID=wo.CropPlantingID ";
                q = q + " JOIN FarmFieldSettingDB ffs ON cp.FieldID=ffs.FieldID ";
                q = q + " JOIN FieldOperationDB fos ON fos.FieldWorkOrderID=wo.FieldWorkOrderID ";
                q = q + " WHERE ffs.farmID=? and (wo.CompletedWithChanges=1 or wo.Completed=1)";
                // The placeholders bind as the maximum first and the minimum second, which is why
                // MaxDate comes before MinDate in both the method's parameters and the Query call.
                q = q + "  and fos.endTimeStamp <= ? and fos.startTimeStamp >= ? and ffs.active=1";
                switch (workOrderType)
                {
                    case WorkOrderTypes.spray: q = q + " and wo.isSprayWorkOrder=1"; break;
                    case WorkOrderTypes.fertilizer: q = q + " and wo.isFertilizerWorkOrder=1 and wo.isSeedWorkOrder=0"; break;
                    case WorkOrderTypes.seed: q = q + " and wo.isSeedWorkOrder=1"; break;
                    case WorkOrderTypes.fieldWork: q = q + " and wo.isFieldWorkWorkOrder=1"; break;
                    case WorkOrderTypes.variableRate: q = q + " and wo.isVariableRateWorkOrder=1"; break;
                    case WorkOrderTypes.harvest: q = q + " and wo.isHarvestWorkOrder=1"; break;
                    case WorkOrderTypes.soilTest: q = q + " and wo.isSoilTestWorkOrder=1"; break;
                    case WorkOrderTypes.weedObservation: q = q + " and wo.isWeedObservationWorkOrder=1"; break;
                }
                q = q + " ORDER BY fos.endTimeStamp DESC";
                string farmID = farmDB.farmID;

                IEnumerable<FieldWorkOrderDB> operations = db.Query<FieldWorkOrderDB>(q, farmID, MaxDate, MinDate);
                return operations.ToList<FieldWorkOrderDB>();
            }
            catch (Exception e)
            {
                Global.Logger?.LogError("Exception in FarmDB_Manager.GetCompletedWorkOrders: " + e.Message);
                return null;
            }
        }

        /// <summary>
        /// Returns every completed order of one type on active fields of this farm, one row per
        /// field operation, newest operation end first. The inner join to FieldOperationDB drops
        /// completed orders that have no recorded operation.
        /// </summary>
        public static List<FieldWorkOrderDB> GetAllCompletedWorkOrders(this FarmDB farmDB, UserDatabase userDatabase, WorkOrderTypes workOrderType)
        {
            try
            {
                DatabaseWrapper db = userDatabase.getCon();
                var q = "SELECT wo.* ";
                q = q + " FROM CropPlantingDB cp ";
                q = q + " INNER JOIN FarmFieldSettingDB ffs ON cp.FieldID=ffs.FieldID and ffs.active=1 and ffs.farmID=? ";
                // The type filter is appended to this join's ON clause, so the switch must run
                // before the FieldOperationDB join is added. Moved later, it would attach to the
                // wrong join.
                q = q + " INNER JOIN FieldWorkOrderDB wo ON cp.CropPlantingID=wo.CropPlantingID and (wo.CompletedWithChanges=1 or wo.Completed=1) ";
                switch (workOrderType)
                {
                    case WorkOrderTypes.spray: q = q + " and wo.isSprayWorkOrder=1"; break;
                    case WorkOrderTypes.fertilizer: q = q + " and wo.isFertilizerWorkOrder=1 and wo.isSeedWorkOrder=0"; break;
                    case WorkOrderTypes.seed: q = q + " and wo.isSeedWorkOrder=1"; break;
                    case WorkOrderTypes.fieldWork: q = q + " and wo.isFieldWorkWorkOrder=1"; break;
                    case WorkOrderTypes.variableRate: q = q + " and wo.isVariableRateWorkOrder=1"; break;
                    case WorkOrderTypes.harvest: q = q + " and wo.isHarvestWorkOrder=1"; break;
                    case WorkOrderTypes.soilTest: q = q + " and wo.isSoilTestWorkOrder=1"; break;
                    case WorkOrderTypes.weedObservation: q = q + " and wo.isWeedObservationWorkOrder=1"; break;
                }
                q = q + " JOIN FieldOperationDB fos ON fos.FieldWorkOrderID=wo.FieldWorkOrderID ";
                q = q + " ORDER BY fos.endTimeStamp DESC";
                string farmID = farmDB.farmID;

                IEnumerable<FieldWorkOrderDB> operations = db.Query<FieldWorkOrderDB>(q, farmID);
                return operations.ToList<FieldWorkOrderDB>();
            }
            catch (Exception e)
            {
                Global.Logger?.LogError("Exception in FarmDB_Manager.GetAllCompletedWorkOrders: " + e.Message);
                return null;
            }
        }


        /// <summary>
        /// Returns a stub for every order of one type on active fields of this farm, including
        /// cancelled and unapproved ones. openWorkOrder is computed in SQL as 1 when neither
        /// completion flag is set and 0 otherwise.
        /// </summary>
        public static List<FieldWorkOrderDB_Stub> GetAllWorkOrders(this FarmDB farmDB, UserDatabase userDatabase, WorkOrderTypes workOrderType)
        {
            try
            {
                DatabaseWrapper db = userDatabase.getCon();
                var q = "SELECT wo.fieldWorkOrderID, wo.workOrderDate, fos.endTimeStamp, (wo.CompletedWithChanges=0 and wo.Completed=0) as openWorkOrder, wop.priority, wop.sortOrder ";
                q = q + " FROM CropPlantingDB cp ";
                // The farm and active conditions sit in this join's ON clause. farmID is therefore
                // the only placeholder, and the query needs no WHERE.
                q = q + " INNER JOIN FarmFieldSettingDB ffs ON cp.FieldID=ffs.FieldID and ffs.active=1 and ffs.farmID=? ";
                q = q + " INNER JOIN FieldWorkOrderDB wo ON cp.CropPlantingID=wo.CropPlantingID ";
                // The type filter must extend the FieldWorkOrderDB join before the LEFT joins are
                // added. Appended to a LEFT join's ON clause, it would no longer remove work
                // orders.
                switch (workOrderType)
                {
                    case WorkOrderTypes.spray: q = q + " and wo.isSprayWorkOrder=1"; break;
                    case WorkOrderTypes.fertilizer: q = q + " and wo.isFertilizerWorkOrder=1 and wo.isSeedWorkOrder=0"; break;
                    case WorkOrderTypes.seed: q = q + " and wo.isSeedWorkOrder=1"; break;
                    case WorkOrderTypes.fieldWork: q = q + " and wo.isFieldWorkWorkOrder=1"; break;
                    case WorkOrderTypes.variableRate: q = q + " and wo.isVariableRateWorkOrder=1"; break;
                    case WorkOrderTypes.harvest: q = q + " and wo.isHarvestWorkOrder=1"; break;
                    case WorkOrderTypes.soilTest: q = q + " and wo.isSoilTestWorkOrder=1"; break;
                    case WorkOrderTypes.weedObservation: q = q + " and wo.isWeedObservationWorkOrder=1"; break;
                }
                q = q + " LEFT OUTER JOIN FieldWorkOrderPriorityDB wop ON wo.fieldWorkOrderID = wop.fieldWorkOrderID ";
                // Both LEFT joins keep orders with no priority row or no operation. An order with
                // several operations appears once per operation.
                q = q + " LEFT OUTER JOIN FieldOperationDB fos ON fos.FieldWorkOrderID=wo.FieldWorkOrderID ";
                string farmID = farmDB.farmID;

                IEnumerable<FieldWorkOrderDB_Stub> operations = db.Query<FieldWorkOrderDB_Stub>(q, farmID);
                return operations.ToList<FieldWorkOrderDB_Stub>();
            }
            catch (Exception e)
            {
                Global.Logger?.LogError("Exception in FarmDB_Manager.GetAllWorkOrders: " + e.Message);
                return null;
            }
        }

        /// <summary>
        /// Returns open orders of one type that neither party has cancelled, on active fields of
        /// this farm. Approval by at least one party is required unless includeUnapproved is true.
        /// The order comes from the stub's own comparison after loading, not from SQL.
        /// </summary>
        public static List<FieldWorkOrderDB_Open_Stub> GetOpenWorkOrders_SortByPriority(this FarmDB farmDB, UserDatabase userDatabase, WorkOrderTypes workOrderType, Boolean includeUnapproved)
        {
            try
            {
                DatabaseWrapper db = userDatabase.getCon();
                var q = "SELECT wo.fieldWorkOrderID, wo.workOrderDate, wop.priority, wop.sortOrder, wo.windowStart, wo.windowEnd ";
                q = q + " FROM CropPlantingDB cp ";
                q = q + " INNER JOIN FarmFieldSettingDB ffs ON cp.FieldID=ffs.FieldID and ffs.active=1 and ffs.farmID=? ";
                q = q + " INNER JOIN FieldWorkOrderDB wo ON cp.CropPlantingID=wo.CropPlantingID and wo.CompletedWithChanges=0 and wo.Completed=0 and wo.cancelledByConsultant=0 and wo.cancelledByFarmer=0 ";
                if (!includeUnapproved)
                {
                    // This adds a condition to the FieldWorkOrderDB join, so it must be appended
                    // before the type filter and the priority LEFT join.
                    q = q + " and (wo.approvedByConsultant=1 or wo.approvedByFarmer=1) ";
                }
                switch (workOrderType)
                {
                    case WorkOrderTypes.spray: q = q + " and wo.isSprayWorkOrder=1"; break;
                    case WorkOrderTypes.fertilizer: q = q + " and wo.isFertilizerWorkOrder=1 and wo.isSeedWorkOrder=0"; break;
                    case WorkOrderTypes.seed: q = q + " and wo.isSeedWorkOrder=1"; break;
                    case WorkOrderTypes.fieldWork: q = q + " and wo.isFieldWorkWorkOrder=1"; break;
                    case WorkOrderTypes.variableRate: q = q + " and wo.isVariableRateWorkOrder=1"; break;
                    case WorkOrderTypes.harvest: q = q + " and wo.isHarvestWorkOrder=1"; break;
                    case WorkOrderTypes.soilTest: q = q + " and wo.isSoilTestWorkOrder=1"; break;
                    case WorkOrderTypes.weedObservation: q = q + " and wo.isWeedObservationWorkOrder=1"; break;
                }
                // A LEFT join keeps orders that have no priority row; their priority and sortOrder
                // then take whatever value the stub gets for missing columns.
                q = q + " LEFT OUTER JOIN FieldWorkOrderPriorityDB wop ON wo.fieldWorkOrderID = wop.fieldWorkOrderID ";
                string farmID = farmDB.farmID;

                List<FieldWorkOrderDB_Open_Stub> operations = db.Query<FieldWorkOrderDB_Open_Stub>(q, farmID);
                operations.Sort();
                return operations;
            }
            catch (Exception e)
            {
                Global.Logger?.LogError("Exception in FarmDB_Manager.GetOpenWorkOrders_SortByPriority: " + e.Message);
                return null;
            }
        }

        /// <summary>
        /// Like GetOpenWorkOrders_SortByPriority, but it always requires approval and adds the
        /// field name, and the stub's own comparison decides the order after loading.
        /// </summary>
        public static List<FieldWorkOrderDB_Open_SortByFieldName_Stub> GetOpenWorkOrders_SortByFieldName(this FarmDB farmDB, UserDatabase userDatabase, WorkOrderTypes workOrderType)
        {
            try
            {
                DatabaseWrapper db = userDatabase.getCon();
                var q = "SELECT field.FieldName, wo.fieldWorkOrderID, wo.workOrderDate, wop.priority, wop.sortOrder, wo.windowStart, wo.windowEnd ";
                q = q + " FROM CropPlantingDB cp ";
                q = q + " INNER JOIN FarmFieldSettingDB ffs ON cp.FieldID=ffs.FieldID and ffs.active=1 and ffs.farmID=? ";
                // FieldDB is joined on the setting's FieldID so that the field name is available
                // to the stub.
                q = q + " INNER JOIN FieldDB field ON ffs.FieldID=field.FieldID ";
                q = q + " INNER JOIN FieldWorkOrderDB wo ON cp.CropPlantingID=wo.CropPlantingID and wo.CompletedWithChanges=0 and wo.Completed=0 and wo.cancelledByConsultant=0 and wo.cancelledByFarmer=0 and (wo.approvedByConsultant=1 or wo.approvedByFarmer=1) ";
                switch (workOrderType)
                {
                    case WorkOrderTypes.spray: q = q + " and wo.isSprayWorkOrder=1"; break;
                    case WorkOrderTypes.fertilizer: q = q + " and wo.isFertilizerWorkOrder=1 and wo.isSeedWorkOrder=0"; break;
                    case WorkOrderTypes.seed: q = q + " and wo.isSeedWorkOrder=1"; break;
                    case WorkOrderTypes.fieldWork: q = q + " and wo.isFieldWorkWorkOrder=1"; break;
                    case WorkOrderTypes.variableRate: q = q + " and wo.isVariableRateWorkOrder=1"; break;
                    case WorkOrderTypes.harvest: q = q + " and wo.isHarvestWorkOrder=1"; break;
                    case WorkOrderTypes.soilTest: q = q + " and wo.isSoilTestWorkOrder=1"; break;
                    case WorkOrderTypes.weedObservation: q = q + " and wo.isWeedObservationWorkOrder=1"; break;
                }
                q = q + " LEFT OUTER JOIN FieldWorkOrderPriorityDB wop ON wo.fieldWorkOrderID = wop.fieldWorkOrderID ";
                string farmID = farmDB.farmID;

                List<FieldWorkOrderDB_Open_SortByFieldName_Stub> operations = db.Query<FieldWorkOrderDB_Open_SortByFieldName_Stub>(q, farmID);
                operations.Sort();
                return operations;
            }
            catch (Exception e)
            {
                Global.Logger?.LogError("Exception in FarmDB_Manager.GetOpenWorkOrders_SortByFieldName: " + e.Message);
                return null;
            }
        }
        /// <summary>
        /// Returns one stub per completed order of one type whose planting is in CropYear, on
        /// active fields of this farm. Because FieldOperationDB is a LEFT join, orders without an
        /// operation are kept. Duplicate rows from several operations are merged so that each stub
        /// carries the latest end time.
        /// </summary>
        public static List<FieldWorkOrderDB_Completed_Stub> GetCompletedWorkOrders2(this FarmDB farmDB, UserDatabase userDatabase, WorkOrderTypes workOrderType, Int32 CropYear)
        {
            try
            {
                DatabaseWrapper db = userDatabase.getCon();

                var q = "SELECT wo.fieldWorkOrderID, wo.workOrderDate,fos.endTimeStamp";
                q = q + " FROM CropPlantingDB cp ";
                q = q + " INNER JOIN FarmFieldSettingDB ffs ON cp.FieldID=ffs.fieldID and ffs.active=1 and ffs.farmID=? ";
                q = q + " INNER JOIN FieldWorkOrderDB wo ON cp.cropPlantingID=wo.cropPlantingID and (wo.completedWithChanges=1 or wo.completed=1) ";
                switch (workOrderType)
                {
                    case WorkOrderTypes.spray: q = q + " and wo.isSprayWorkOrder=1"; break;
                    case WorkOrderTypes.fertilizer: q = q + " and wo.isFertilizerWorkOrder=1 and wo.isSeedWorkOrder=0"; break;
                    case WorkOrderTypes.seed: q = q + " and wo.isSeedWorkOrder=1"; break;
                    case WorkOrderTypes.fieldWork: q = q + " and wo.isFieldWorkWorkOrder=1"; break;
                    case WorkOrderTypes.variableRate: q = q + " and wo.isVariableRateWorkOrder=1"; break;
                    case WorkOrderTypes.harvest: q = q + " and wo.isHarvestWorkOrder=1"; break;
                    case WorkOrderTypes.soilTest: q = q + " and wo.isSoilTestWorkOrder=1"; break;
                    case WorkOrderTypes.weedObservation: q = q + " and wo.isWeedObservationWorkOrder=1"; break;
                }
                q = q + " LEFT OUTER JOIN FieldOperationDB fos ON fos.fieldWorkOrderID=wo.fieldWorkOrderID ";  
                // The WHERE comes after all the joins, so cropYear binds as the second argument
                // after farmID.
                q = q + " WHERE cp.cropYear=? ";
                string farmID = farmDB.farmID;

                List<FieldWorkOrderDB_Completed_Stub> workOrderDBStubs = db.Query<FieldWorkOrderDB_Completed_Stub>(q, farmID, CropYear);
                // Sorting before the merge fixes which row survives for each order: the first one
                // in sorted order. The final list keeps that order.
                workOrderDBStubs.Sort();
                List<FieldWorkOrderDB_Completed_Stub> operations = new List<FieldWorkOrderDB_Completed_Stub>();
                foreach (FieldWorkOrderDB_Completed_Stub operation in workOrderDBStubs)
                {
                    // This is a linear search of the results so far, which makes the merge
                    // quadratic in the number of rows returned.
                    FieldWorkOrderDB_Completed_Stub founditem = operations.FirstOrDefault(t => t.fieldWorkOrderID == operation.fieldWorkOrderID);
                    if (founditem == null)
                    {
                        operations.Add(operation);
                    }
                    else
                    {
                        // The surviving stub is changed in place. For an order with operations
                        // ending at t1 and t2, where t2 is later, one stub remains and it holds
                        // t2.
                        if (founditem.endTimeStamp < operation.endTimeStamp)
                        {
                            founditem.endTimeStamp = operation.endTimeStamp;
                        }
                    }
                }
                return operations;
            }
            catch (Exception e)
            {
                Global.Logger?.LogError("Exception in FarmDB_Manager.GetCompletedWorkOrders2: " + e.Message);
                return null;
            }
        }

        #region FarmContacts
        /// <summary>
        /// Returns every contact link between this farm and the given contact, or an empty list
        /// when farmDB is null. contactDB itself is not checked for null.
        /// </summary>
        public static List<FarmContactDB> FarmContactDBs(this FarmDB farmDB, UserDatabase userDatabase, ContactDB contactDB)
        {
            List<FarmContactDB> farmContactDBs = new List<FarmContactDB>();
            DatabaseWrapper db = userDatabase.getCon();
            if (farmDB != null)
            {
                var q = "SELECT * FROM FarmContactDB WHERE farmID=? and contactID = ?";
                farmContactDBs = db.Query<FarmContactDB>(q, farmDB.farmID, contactDB.contactID);
            }
            return farmContactDBs;
        }

        /// <summary>
        /// Returns the first link for this farm and contact, or null when there is none. Other
        /// links for the same pair are ignored.
        /// </summary>
        public static FarmContactDB FarmContactDB(this FarmDB farmDB, UserDatabase userDatabase, ContactDB contactDB)
        {
            List<FarmContactDB> fc = FarmContactDBs(farmDB, userDatabase, contactDB);
            if (fc != null && fc.Count > 0)
            {
                return fc[0];
            }
            else
            {
                return null;
            }
        }



        #endregion


        #region Notes

        /// <summary>
        /// Returns this farm's notes, newest first. With UnreadOnly, a note is kept when the user
        /// has no UserNoteDB row for it or the first such row has viewed set to false. Each note
        /// then costs one extra query.
        /// </summary>
        public static List<NoteDB> FarmNotes(this FarmDB farmDB, UserDatabase userDatabase, Boolean UnreadOnly, String UserID)
        {
            List<NoteDB> returnNotes = new List<NoteDB>();
            DatabaseWrapper db = userDatabase.getCon();
            if (farmDB != null)
            {
                // The note type is written into the SQL as the integer value of the NoteType enum
                // member; only farmID is passed as a parameter.
                var allFarmNotes = (db.Query<NoteDB>("select * from NoteDB where noteType=" + ((int)RenraTec.Models.NoteType.FarmNote).ToString() + " and ParentRowID=?" + " order by dateCreated desc", farmDB.farmID));

                if (UnreadOnly)
                {
                    foreach (NoteDB nn in allFarmNotes)
                    {
                        var userNote = (db.Query<UserNoteDB>("select * from UserNoteDB where noteID=? and userID=?", nn.noteID, UserID));
                        // A missing user-note row counts as unread, so notes the user has never
                        // opened are included.
                        if (userNote != null && userNote.Count > 0)
                        {
                            if (userNote[0].viewed == false)
                            {
                                returnNotes.Add(nn);
                            }
                        }
                        else
                        {
                            returnNotes.Add(nn);
                        }
                    }
                }
                else
                {
                    // Without the unread filter, the list from the query is returned as is.
                    returnNotes = allFarmNotes;
                }
            }
            return returnNotes;
        }


        /// <summary>
        /// Counts by loading the unread notes through FarmNotes and taking the list's size, so it
        /// costs the same queries. It gives 0 when the list is null.
        /// </summary>
        public static int NumberOfUnreadFarmNotes(this FarmDB farmDB, UserDatabase userDatabase, String UserID)
        {
            int numberOfUnreadFarmNotes = 0;

            List<NoteDB> notes = farmDB.FarmNotes(userDatabase, true, UserID);
            if (notes != null)
            {
                numberOfUnreadFarmNotes = notes.Count;
            }

            return numberOfUnreadFarmNotes;
        }



    #endregion

    #region Blends
    /// <summary>
    /// Returns this farm's blends that are not obsolete, ordered by description, or an empty list
    /// when farmDB is null.
    /// </summary>
    public static List<BlendDB> Blends(this FarmDB farmDB, UserDatabase userDatabase)
        {
            List<BlendDB> blendDBs = new List<BlendDB>();
            DatabaseWrapper db = userDatabase.getCon();
            if (farmDB != null)
            {
                var q = "SELECT * FROM BlendDB WHERE farmID=? and obsolete=0 order by description";
                blendDBs = db.Query<BlendDB>(q, farmDB.farmID);
            }
            return blendDBs;
        }
        #endregion

        #region Seed Rate Calculations
        /// <summary>
        /// Returns the seed rate calculation object for the provided Farm. 
        /// </summary>
        /// <param name="farmDB">The farm to return seed rate calcs from.</param>
        /// <param name="cropYear">Filter seed rates by Cropyear</param>
        /// <returns></returns>
        public static List<FarmSeedRateCalcDB> SeedRates(this FarmDB farmDB, Int32 cropYear, UserDatabase userDatabase)
        {
            List<FarmSeedRateCalcDB> SeedRates = new List<FarmSeedRateCalcDB>();
            DatabaseWrapper db = userDatabase.getCon();
            if (farmDB != null)
            {
                string sqlQuery = "";

                if (cropYear != 0)
                {
                    sqlQuery = sqlQuery + "SELECT * FROM FarmSeedRateCalcDB ";
                    sqlQuery = sqlQuery + "WHERE farmID=? and cropYear=? ";
                    sqlQuery = sqlQuery + "ORDER BY CropVarietyName";
                    SeedRates = db.Query<FarmSeedRateCalcDB>(sqlQuery, farmDB.farmID, cropYear);
                }
                else
                {
                    sqlQuery = sqlQuery + "SELECT * FROM FarmSeedRateCalcDB ";
                    sqlQuery = sqlQuery + "WHERE farmID=? ";
                    sqlQuery = sqlQuery + "ORDER BY CropVarietyName";
                    SeedRates = db.Query<FarmSeedRateCalcDB>(sqlQuery, farmDB.farmID);
                }
            }
            return SeedRates;
        }

        #endregion

        #region WeedObservations
        /// <summary>
        /// Returns weed observations dated between MinDate and MaxDate, both bounds inclusive, for
        /// plantings on active fields of this farm, newest first.
        /// </summary>
        public static List<WeedObservationDB> getWeedObservations(this FarmDB farmDB, UserDatabase userDatabase, DateTime MaxDate, DateTime MinDate)
        {
            List<WeedObservationDB> weedObservations = new List<WeedObservationDB>();
            DatabaseWrapper db = userDatabase.getCon();
            var q = "SELECT wo.* FROM CropPlantingDB cp ";
            q = q + "INNER JOIN WeedObservationDB wo ON wo.cropPlantingID = cp.cropPlantingID and wo.observationDate <= ? and wo.observationDate >= ? ";
            q = q + " INNER JOIN FarmFieldSettingDB ffs ON cp.FieldID=ffs.FieldID and ffs.active=1 and ffs.farmID=? ";
            q = q + "ORDER BY wo.observationDate DESC";
            // The date placeholders appear in the SQL before farmID, so the arguments must be
            // passed as MaxDate, MinDate, then farmID.
            weedObservations = db.Query<WeedObservationDB>(q, MaxDate, MinDate, farmDB.farmID);
            return weedObservations;
        }

        // same as above but filtered by Field. 
        public static List<WeedObservationDB> getWeedObservations(this FarmDB farmDB, FieldDB fieldDB, UserDatabase userDatabase, DateTime MaxDate, DateTime MinDate)
        {
            List<WeedObservationDB> weedObservations = new List<WeedObservationDB>();
            DatabaseWrapper db = userDatabase.getCon();
            var q = "SELECT wo.* FROM CropPlantingDB cp ";
            q = q + "INNER JOIN WeedObservationDB wo ON wo.cropPlantingID = cp.cropPlantingID and wo.observationDate <= ? and wo.observationDate >= ? ";
            q = q + " INNER JOIN FarmFieldSettingDB ffs ON cp.FieldID=ffs.FieldID and ffs.active=1 and ffs.farmID=? and wo.fieldID=?";
            q = q + "ORDER BY wo.observationDate DESC";
            weedObservations = db.Query<WeedObservationDB>(q, MaxDate, MinDate, farmDB.farmID, fieldDB.fieldID);
            return weedObservations;
        }


    #endregion

    #region Weeds... printable with WeedType

        /// <summary>
        /// A farm whose country is empty or "Canada" sees weeds whose country is either of those
        /// two values. Any other country sees only exact matches, so weeds with a blank country are
        /// left out for it. A null country falls into the second branch, where country=? with NULL
        /// matches no row.
        /// </summary>
        public static List<WeedDB> getWeedsByTypeID(this FarmDB farmDB, UserDatabase userDatabase, String weedTypeID)
        {
            DatabaseWrapper db = userDatabase.getCon();
            if (farmDB.country == "" || farmDB.country == "Canada")
            {
                return db.Query<WeedDB>("select * from WeedDB WHERE weedTypeID=? and ((country='') OR (country='Canada')) and obsolete=0 ORDER BY weedname", weedTypeID);
            }
            else
            {
                return db.Query<WeedDB>("select * from WeedDB WHERE weedTypeID=? and country=? and obsolete=0 ORDER BY weedname", weedTypeID, farmDB.country);
            }
        }
        #endregion

        #region Crop
        /// <summary>
        /// Returns non-obsolete crops ordered by cropName, using the same country rule as
        /// getWeedsByTypeID: an empty or "Canada" farm country shares one catalog, and any other
        /// country matches exactly.
        /// </summary>
        public static List<CropDB> getCrops(this FarmDB farmDB, UserDatabase userDatabase)
        {
            DatabaseWrapper db = userDatabase.getCon();
            if (farmDB.country == "" || farmDB.country == "Canada")
            {
                String sqlQuery = "";
                return db.Query<CropDB>("select * from CropDB WHERE obsolete=0 and ((country='') OR (country='Canada')) ORDER BY cropName", sqlQuery);
            }
            else
            {
                return db.Query<CropDB>("select * from CropDB WHERE obsolete=0 and country=? ORDER BY cropName", farmDB.country);
            }
        }


        #endregion
        #region Herbicide
        /// <summary>
        /// Applies the same country rule as getWeedsByTypeID, then sorts the list again in memory.
        /// The final order comes from string.CompareTo on name, which compares by culture and can
        /// differ from the database's "order by name".
        /// </summary>
        public static List<HerbicideDB> getHerbicideList(this FarmDB farmDB, UserDatabase userDatabase)
        {
            DatabaseWrapper db = userDatabase.getCon();
            List<HerbicideDB> hl = new List<HerbicideDB>();

            if (farmDB.country == "" || farmDB.country == "Canada")
            {
                hl = db.Query<HerbicideDB>("select * from HerbicideDB WHERE obsolete=0 and ((country='') OR (country='Canada')) order by name");
            }
            else
            {
                hl = db.Query<HerbicideDB>("select * from HerbicideDB WHERE obsolete=0 and country=? order by name", farmDB.country);
            }

            hl.Sort(delegate (HerbicideDB h1, HerbicideDB h2) { return h1.name.CompareTo(h2.name); });

            return hl;
        }
        #endregion


        #region equipment
        /// <summary>
        /// Equipment is linked to farms through FarmEquipmentDB. By default only active items are
        /// returned, and IncludeInactive adds inactive ones. No ORDER BY is applied.
        /// </summary>
        public static IEnumerable<EquipmentDB> getAllEquipment(this FarmDB farmDB, UserDatabase userDatabase, Boolean IncludeInactive)
        {
            DatabaseWrapper db = userDatabase.getCon();
            String sqlQuery = "";
            sqlQuery = sqlQuery + "SELECT EquipmentDB.* ";
            sqlQuery = sqlQuery + "FROM EquipmentDB ";
            sqlQuery = sqlQuery + "INNER JOIN FarmEquipmentDB on EquipmentDB.EquipmentID = FarmEquipmentDB.EquipmentID ";
            sqlQuery = sqlQuery + "WHERE FarmEquipmentDB.farmID=? ";
            if (IncludeInactive == false)
            {
                sqlQuery = sqlQuery + "and EquipmentDB.active=1";
            }
            return db.Query<EquipmentDB>(sqlQuery, farmDB.farmID);
        }
        #endregion

        #region PlantStandObservation
        /// <summary>
        /// Returns plant stand observations for plantings owned by this farm, newest
        /// observationDateTicks first. Unlike the weed observation queries, scoping uses the
        /// planting's own farmID, not FarmFieldSettingDB, so the active flag plays no part.
        /// </summary>
        public static List<PlantStandObservationDB> getPlantStands(this FarmDB farmDB, UserDatabase userDatabase)
        {
            List<PlantStandObservationDB> ps = new List<PlantStandObservationDB>();
            DatabaseWrapper db = userDatabase.getCon();
            var q = "SELECT ps.* FROM CropPlantingDB cp ";
            q = q + "INNER JOIN PlantStandObservationDB ps ON ps.cropPlantingID = cp.cropPlantingID ";
            q = q + "WHERE  cp.farmID=? ";
            q = q + "ORDER BY ps.observationDateTicks DESC";
            ps = db.Query<PlantStandObservationDB>(q, farmDB.farmID);
            return ps;
        }

        #endregion

        #region Map3D

        /// <summary>
        /// Same pattern as getPlantStands for Map3DDB rows: they are scoped by the owning
        /// planting's farmID and ordered by dateCreatedTicks, newest first.
        /// </summary>
        public static List<Map3DDB> getMap3Ds(this FarmDB farmDB, UserDatabase userDatabase)
        {
            List<Map3DDB> ps = new List<Map3DDB>();
            DatabaseWrapper db = userDatabase.getCon();
            var q = "SELECT ps.* FROM CropPlantingDB cp ";
            q = q + "INNER JOIN Map3DDB ps ON ps.cropPlantingID = cp.cropPlantingID ";
            q = q + "WHERE  cp.farmID=? ";
            q = q + "ORDER BY ps.dateCreatedTicks DESC";
            ps = db.Query<Map3DDB>(q, farmDB.farmID);
            return ps;
        }

        #endregion


        #region VRZoneObservation

        /// <summary>
        /// Same pattern as getPlantStands for VR zone observations: they are scoped by the owning
        /// planting's farmID and ordered newest first.
        /// </summary>
        public static List<VRZoneObservationDB> getVRZones(this FarmDB farmDB, UserDatabase userDatabase)
        {
            List<VRZoneObservationDB> ps = new List<VRZoneObservationDB>();
            DatabaseWrapper db = userDatabase.getCon();
            var q = "SELECT vr.* FROM CropPlantingDB cp ";
            q = q + "INNER JOIN VRZoneObservationDB vr ON vr.cropPlantingID = cp.cropPlantingID ";
            q = q + "WHERE  cp.farmID=? ";
            q = q + "ORDER BY vr.observationDateTicks DESC";
            ps = db.Query<VRZoneObservationDB>(q, farmDB.farmID);
            return ps;
        }

        #endregion

        #region Tagged Points

        /// <summary>
        /// Tagged points are attached to a parent by ID and by a type string. Only rows whose
        /// parentObjectType is the literal 'farm' match, ordered by description, and a null farmDB
        /// gives an empty list.
        /// </summary>
        public static List<TaggedPointDB> TaggedPoints(this FarmDB farmDB, UserDatabase userDatabase)
        {
            List<TaggedPointDB> TaggedPointDBs = new List<TaggedPointDB>();
            DatabaseWrapper db = userDatabase.getCon();
            if (farmDB != null)
            {
                var q = "SELECT * FROM TaggedPointDB WHERE parentObjectID=? and parentObjectType='farm' order by description";
                TaggedPointDBs = db.Query<TaggedPointDB>(q, farmDB.farmID);
            }
            return TaggedPointDBs;
        }
        #endregion

    }
}
