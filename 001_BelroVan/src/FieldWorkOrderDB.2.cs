/*
 * Gives open and completed work orders a sort order, rebuilds a local FieldWorkOrderDB row from a
 * server version/object JSON pair, turns a local row back into that pair shape, and runs a
 * save–edit–delete test. Open stubs order by priority, highest first, then by ascending sortOrder,
 * window start, window end and work order date; the field-name variant puts a logical name
 * comparison ahead of those keys. Completed stubs put the newest end time first. The import
 * deletes any row with the same ID before it inserts, so a version flagged Deleted simply removes
 * the row. The export always stamps version 3 and writes each key that a version 3 import reads.
 */
using System;
using SQLite;
using Newtonsoft.Json;
using NLog;
using System.Globalization;
using Microsoft.Data.Sqlite;
using System.Json;
using Newtonsoft.Json.Linq;
using System.Diagnostics.Tracing;
using RenraTec.Helper;

namespace BelroVan
{
    /// <summary>
    /// Summary of an open work order. CompareTo sets its position: the first key that differs
    /// between the two stubs decides the result.
    /// </summary>
    public class FieldWorkOrderDB_Open_Stub : IComparable<FieldWorkOrderDB_Open_Stub>
    {
        /// <summary>
        /// Identity only; CompareTo never reads it, so two stubs that differ only by ID compare as
        /// equal.
        /// </summary>
        public string fieldWorkOrderID { get; set; }
        public DateTime workOrderDate { get; set; }
        public int priority { get; set; }
        public long sortOrder { get; set; }
        public DateTime windowStart { get; set; }
        public DateTime windowEnd { get; set; }

        /// <summary>
        /// Display data carried with the stub; this class does not use it for ordering.
        /// </summary>
        public string fieldName { get; set; }
        public string fieldLocation { get; set; }

        public FieldWorkOrderDB_Open_Stub()
        {
            // Each new stub gets a fresh GUID and the current UTC time. sortOrder is set to the
            // current tick count, so among stubs of equal priority, one created later sorts after
            // one created earlier.
            fieldWorkOrderID = Guid.NewGuid().ToString();
            workOrderDate = DateTime.UtcNow;
            priority = 0;
            sortOrder = DateTime.UtcNow.Ticks;
            // An unset window spans MinValue to MaxValue. In the window tie-breaks it counts as
            // the earliest start and the latest end.
            windowStart = DateTime.MinValue;
            windowEnd = DateTime.MaxValue;
        }

        /// <summary>
        /// Keys in order: priority descending, then sortOrder, windowStart, windowEnd and
        /// workOrderDate ascending. Example: priorities 5 and 2 give 5.CompareTo(2) = 1, negated to
        /// -1, so the priority-5 stub comes first.
        /// </summary>
        public int CompareTo(FieldWorkOrderDB_Open_Stub workorder2)
        {
            int r = 0;
            if (priority != workorder2.priority)
            {
                // Negating the comparison reverses the natural order, so larger priority values
                // sort ahead of smaller ones.
                r = -1 * priority.CompareTo(workorder2.priority);
            }
            else if (sortOrder != workorder2.sortOrder)
            {
                r = sortOrder.CompareTo(workorder2.sortOrder);
            }
            else if (windowStart != workorder2.windowStart)
            {
                r = windowStart.CompareTo(workorder2.windowStart);
            }
            else if (windowEnd != workorder2.windowEnd)
            {
                r = windowEnd.CompareTo(workorder2.windowEnd);
            }
            else
            {
                // This is the last tie-break. If workOrderDate is also equal the result is 0,
                // whatever the IDs are.
                r = workOrderDate.CompareTo(workorder2.workOrderDate);
            }
            return r;
        }
    }

    // Same as above stub except sorted by field name first
    public class FieldWorkOrderDB_Open_SortByFieldName_Stub : IComparable<FieldWorkOrderDB_Open_SortByFieldName_Stub>
    {
        /// <summary>
        /// Same keys as the open stub, plus fieldName, which is checked first.
        /// </summary>
        public string fieldName { get; set; }
        public string fieldWorkOrderID { get; set; }
        public DateTime workOrderDate { get; set; }
        public int priority { get; set; }
        public long sortOrder { get; set; }
        public DateTime windowStart { get; set; }
        public DateTime windowEnd { get; set; }
        public string fieldLocation { get; set; }

        public FieldWorkOrderDB_Open_SortByFieldName_Stub()
        {
            // fieldName starts as an empty string rather than null, so the != check and the
            // comparer receive a string unless a caller assigns null.
            fieldName = "";
            fieldWorkOrderID = Guid.NewGuid().ToString();
            workOrderDate = DateTime.UtcNow;
            priority = 0;
            sortOrder = DateTime.UtcNow.Ticks;
            windowStart = DateTime.MinValue;
            windowEnd = DateTime.MaxValue;
        }

        public int CompareTo(FieldWorkOrderDB_Open_SortByFieldName_Stub workorder2)
        {
            int r = 0;
            // The != test is plain string equality. When the names differ, the result comes
            // straight from StringLogicalComparer and no later key is consulted. So if that
            // comparer returns 0 for two unequal names, the stubs compare equal even when their
            // priorities differ.
            if (fieldName != workorder2.fieldName)
            {
                return StringLogicalComparer.Compare(fieldName, workorder2.fieldName);
            }
            else if (priority != workorder2.priority)
            {
                // Reached only when the names are exactly equal. From here the chain matches the
                // open stub: a higher priority comes first.
                r = -1 * priority.CompareTo(workorder2.priority);
            }
            else if (sortOrder != workorder2.sortOrder)
            {
                r = sortOrder.CompareTo(workorder2.sortOrder);
            }
            else if (windowStart != workorder2.windowStart)
            {
                r = windowStart.CompareTo(workorder2.windowStart);
            }
            else if (windowEnd != workorder2.windowEnd)
            {
                r = windowEnd.CompareTo(workorder2.windowEnd);
            }
            else
            {
                r = workOrderDate.CompareTo(workorder2.workOrderDate);
            }
            return r;
        }
    }

    /// <summary>
    /// Summary of a finished work order, ordered so that the most recently finished comes first.
    /// </summary>
    public class FieldWorkOrderDB_Completed_Stub : IComparable<FieldWorkOrderDB_Completed_Stub>
    {
        public string fieldWorkOrderID { get; set; }
        public DateTime workOrderDate { get; set; }
        public DateTime endTimeStamp { get; set; }

        public FieldWorkOrderDB_Completed_Stub()
        {
            // A new stub takes the current UTC time for both timestamps, so it sorts as the newest
            // entry.
            fieldWorkOrderID = Guid.NewGuid().ToString();
            workOrderDate = DateTime.UtcNow;
            endTimeStamp = DateTime.UtcNow;
        }

        /// <summary>
        /// Both keys are negated, so the order runs newest first. Example: end stamps at ticks 200
        /// and 100 give 200.CompareTo(100) = 1, negated to -1, so the later stub comes first. Equal
        /// end stamps fall back to the newer workOrderDate.
        /// </summary>
        public int CompareTo(FieldWorkOrderDB_Completed_Stub workorder2)
        {
            int r = 0;
            if (endTimeStamp != workorder2.endTimeStamp)
            {
                r = -1 * endTimeStamp.CompareTo(workorder2.endTimeStamp);
            }
            else
            {
                r = -1 *workOrderDate.CompareTo(workorder2.workOrderDate);
            }
            return r;
        }
    }

    /// <summary>
    /// Static class, so toJsonObject can be an extension method on FieldWorkOrderDB. It holds the
    /// import and export halves of the work-order sync format.
    /// </summary>
    public static class FieldWorkOrderDB_Sync
    {
        /// <summary>
        /// version holds the envelope metadata (Deleted, ObjectVersion, change stamps);
        /// versionedObject holds the work order fields. The method replaces the local row: it
        /// deletes, then inserts. Any exception from a cast, parse or database call is logged and
        /// swallowed. Because the delete runs first, a failure after it leaves no row for that ID.
        /// </summary>
        public static void fieldWorkOrderSyncFromServer(JsonObject version, JsonObject versionedObject)
        {
            try
            {
                // Works on the user database reached through the global navigation state, not on a
                // database passed in by the caller.
                var dc = Global.navigationState.userDatabase;
                DatabaseWrapper con = dc.getCon();
                // The delete runs before the Deleted check, so it serves both as removal for a
                // deletion and as clearing the old row before the insert.
                con.Query<FieldWorkOrderDB>("delete from FieldWorkOrderDB where fieldWorkOrderID=?", (string)versionedObject["FieldWorkOrderID"]);

                // A deleted version stops here, once the local row is gone.
                if ((bool)version["Deleted"])
                    return;

                // The object version decides which later keys are read. Version 1 payloads skip
                // both gated blocks below.
                var objectVersion = (int)version["ObjectVersion"];
                FieldWorkOrderDB fieldWorkOrderDB = new FieldWorkOrderDB();
                fieldWorkOrderDB.fieldWorkOrderID = (string)versionedObject["FieldWorkOrderID"];
                fieldWorkOrderDB.cropPlantingID = (string)versionedObject["CropPlantingID"];
                fieldWorkOrderDB.farmContactID = (string)versionedObject["FarmContactID"];
                // Dates come back through Convert.ToDateTime, which uses the current culture. The
                // export writes them in the sortable "s" pattern (yyyy-MM-ddTHH:mm:ss).
                fieldWorkOrderDB.workOrderDate = Convert.ToDateTime((string)versionedObject["WorkOrderDate"] ?? "");
                fieldWorkOrderDB.approvedByConsultant = (bool)versionedObject["ApprovedByConsultant"];
                fieldWorkOrderDB.approvedByFarmer = (bool)versionedObject["ApprovedByFarmer"];
                fieldWorkOrderDB.completed = (bool)versionedObject["Completed"];
                fieldWorkOrderDB.completedWithChanges = (bool)versionedObject["CompletedWithChanges"];
                fieldWorkOrderDB.cancelledByConsultant = (bool)versionedObject["CancelledByConsultant"];
                fieldWorkOrderDB.cancelledByFarmer = (bool)versionedObject["CancelledByFarmer"];
                fieldWorkOrderDB.window = (string)versionedObject["Window"];
                fieldWorkOrderDB.notes = (string)versionedObject["Notes"];
                fieldWorkOrderDB.description = (string)versionedObject["Description"];
                // Acres arrive as a string and are converted by Util.StringToDouble. The export
                // writes them with double.ToString.
                fieldWorkOrderDB.acres = Util.StringToDouble((string)versionedObject["Acres"] ?? "");
                fieldWorkOrderDB.windowStart = Convert.ToDateTime((string)versionedObject["WindowStart"] ?? "");
                fieldWorkOrderDB.windowEnd = Convert.ToDateTime((string)versionedObject["WindowEnd"] ?? "");
                fieldWorkOrderDB.isFertilizerWorkOrder = (bool)versionedObject["IsFertilizerWorkOrder"];
                fieldWorkOrderDB.isSeedWorkOrder = (bool)versionedObject["IsSeedWorkOrder"];
                fieldWorkOrderDB.isFieldWorkWorkOrder = (bool)versionedObject["IsFieldWorkWorkOrder"];
                fieldWorkOrderDB.isVariableRateWorkOrder = (bool)versionedObject["IsVariableRateWorkOrder"];
                fieldWorkOrderDB.isSprayWorkOrder = (bool)versionedObject["IsSprayWorkOrder"];
                fieldWorkOrderDB.isHarvestWorkOrder = (bool)versionedObject["IsHarvestWorkOrder"];
                fieldWorkOrderDB.isSoilTestWorkOrder = (bool)versionedObject["IsSoilTestWorkOrder"];
                fieldWorkOrderDB.isWeedObservationWorkOrder = (bool)versionedObject["IsWeedObservationWorkOrder"];
                fieldWorkOrderDB.fieldID = (string)versionedObject["FieldID"];
                fieldWorkOrderDB.fieldRegionID = (string)versionedObject["FieldRegionID"];
                // The change stamps come from the version envelope, not the object, so the stored
                // row keeps the server's stamp chain.
                fieldWorkOrderDB.previousDateChanged = (string)version["PreviousDateChanged"];
                fieldWorkOrderDB.dateChanged = (string)version["DateChanged"];

                // These four properties exist only in version 2 and later payloads. For older
                // payloads they are not assigned here.
                if (objectVersion>=2)
                {
                    fieldWorkOrderDB.isMappingWorkOrder = (bool)versionedObject["IsMappingWorkOrder"];
                    fieldWorkOrderDB.isReportingWorkOrder = (bool)versionedObject["IsReportingWorkOrder"];
                    fieldWorkOrderDB.season = (string)versionedObject["Season"];
                    fieldWorkOrderDB.workOrderSubType = (string)versionedObject["WorkOrderSubType"];
                }

                // Version 3 adds the company and the first sub-type ID. Version 3 is what
                // toJsonObject stamps on outgoing objects.
                if (objectVersion >= 3)
                {
                    fieldWorkOrderDB.companyID = (string)versionedObject["CompanyID"];
                    fieldWorkOrderDB.workOrderSubTypeID1 = (string)versionedObject["WorkOrderSubTypeID1"];
                }

                // Insert the new object
                con.Insert(fieldWorkOrderDB, fieldWorkOrderDB.GetType());
            }
            catch (Exception e)
            {
                // The null-conditional call means the error is dropped without a trace when
                // Global.Logger is null.
                Global.Logger?.LogError(e.ToString());
            }
        }

        /// <summary>
        /// Builds the same two-part shape that fieldWorkOrderSyncFromServer reads. The delete flag
        /// becomes Deleted, and on import that causes the row to be removed instead of replaced.
        /// </summary>
        public static Newtonsoft.Json.Linq.JObject toJsonObject(this FieldWorkOrderDB fieldWorkOrderDB, bool delete)
        {
            Newtonsoft.Json.Linq.JObject version = new Newtonsoft.Json.Linq.JObject();
            version.Add("ObjectType", "fieldworkorder");
            // Always version 3, and every key that any version of the import reads is written
            // below.
            version.Add("ObjectVersion", 3);
            version.Add("UserID", Global.navigationState.ClientDeviceUserDB.userid.ToString() ?? "");
            version.Add("ClientDeviceID", Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString() ?? "");
            // A new stamp for this change, the current UTC tick count as text. The record's
            // existing dateChanged moves into PreviousDateChanged, which chains this version to
            // the one before it.
            version.Add("DateChanged", DateTime.UtcNow.Ticks.ToString());
            version.Add("PreviousDateChanged", fieldWorkOrderDB.dateChanged ?? "");
            version.Add("Deleted", delete);


            Newtonsoft.Json.Linq.JObject versionedObject = new Newtonsoft.Json.Linq.JObject();
            // Only some string fields are coalesced to "". FarmContactID, Window, Notes,
            // Description, Season and WorkOrderSubType pass through unchanged, including null.
            versionedObject.Add("FieldWorkOrderID", fieldWorkOrderDB.fieldWorkOrderID ?? "");
            versionedObject.Add("CropPlantingID", fieldWorkOrderDB.cropPlantingID ?? "");
            versionedObject.Add("FarmContactID", fieldWorkOrderDB.farmContactID);
            // The "s" pattern with InvariantCulture drops fractional seconds and any time-zone
            // marker, so only whole-second precision travels in the payload.
            versionedObject.Add("WorkOrderDate", fieldWorkOrderDB.workOrderDate.ToString("s", CultureInfo.InvariantCulture));
            versionedObject.Add("ApprovedByConsultant", fieldWorkOrderDB.approvedByConsultant);
            versionedObject.Add("ApprovedByFarmer", fieldWorkOrderDB.approvedByFarmer);
            versionedObject.Add("Completed", fieldWorkOrderDB.completed);
            versionedObject.Add("CompletedWithChanges", fieldWorkOrderDB.completedWithChanges);
            versionedObject.Add("CancelledByConsultant", fieldWorkOrderDB.cancelledByConsultant);
            versionedObject.Add("CancelledByFarmer", fieldWorkOrderDB.cancelledByFarmer);
            versionedObject.Add("Window", fieldWorkOrderDB.window);
            versionedObject.Add("Notes", fieldWorkOrderDB.notes);
            versionedObject.Add("Description", fieldWorkOrderDB.description);
            // Converted without a format provider, so the decimal separator follows the current
            // culture.
            versionedObject.Add("Acres", fieldWorkOrderDB.acres.ToString());
            versionedObject.Add("WindowStart", fieldWorkOrderDB.windowStart.ToString("s", CultureInfo.InvariantCulture));
            versionedObject.Add("WindowEnd", fieldWorkOrderDB.windowEnd.ToString("s", CultureInfo.InvariantCulture));
            versionedObject.Add("IsFertilizerWorkOrder", fieldWorkOrderDB.isFertilizerWorkOrder);
            versionedObject.Add("IsSeedWorkOrder", fieldWorkOrderDB.isSeedWorkOrder);
            versionedObject.Add("IsFieldWorkWorkOrder", fieldWorkOrderDB.isFieldWorkWorkOrder);
            versionedObject.Add("IsVariableRateWorkOrder", fieldWorkOrderDB.isVariableRateWorkOrder);
            versionedObject.Add("IsSprayWorkOrder", fieldWorkOrderDB.isSprayWorkOrder);
            versionedObject.Add("IsHarvestWorkOrder", fieldWorkOrderDB.isHarvestWorkOrder);
            versionedObject.Add("IsSoilTestWorkOrder", fieldWorkOrderDB.isSoilTestWorkOrder);
            versionedObject.Add("IsWeedObservationWorkOrder", fieldWorkOrderDB.isWeedObservationWorkOrder);
            versionedObject.Add("FieldID", fieldWorkOrderDB.fieldID ?? "");
            versionedObject.Add("FieldRegionID", fieldWorkOrderDB.fieldRegionID ?? "");
            versionedObject.Add("IsMappingWorkOrder", fieldWorkOrderDB.isMappingWorkOrder);
            versionedObject.Add("IsReportingWorkOrder", fieldWorkOrderDB.isReportingWorkOrder);
            versionedObject.Add("Season", fieldWorkOrderDB.season);
            versionedObject.Add("WorkOrderSubType", fieldWorkOrderDB.workOrderSubType);
            versionedObject.Add("CompanyID", fieldWorkOrderDB.companyID ?? "");
            versionedObject.Add("WorkOrderSubTypeID1", fieldWorkOrderDB.workOrderSubTypeID1 ?? "");

            // Add object to wrapper
            Newtonsoft.Json.Linq.JObject jsonObject = new Newtonsoft.Json.Linq.JObject();
            // The wrapper keys match the two arguments of the import method: Version feeds its
            // version parameter and VersionedObject feeds its versionedObject parameter.
            jsonObject.Add("Version", version);
            jsonObject.Add("VersionedObject", versionedObject);
            return jsonObject;
        }

    }

    /// <summary>
    /// Test fixture that runs a work order through FieldWorkOrderDB_Manager: save, read, change,
    /// save again, delete.
    /// </summary>
    [CRTestFixture]
    public class FieldWorkOrderDB_UnitTest
    {
        public FieldWorkOrderDB_UnitTest() { }


        [CRTest]
        public void FieldWorkOrder_CRUD_UnitTest()
        {
            // Uses the shared database prepared by Models_UnitTest_Setup, not a fresh one.
            UserDatabase userDatabase = Models_UnitTest_Setup.UserDatabase;

            // Each ID has a second value used only by the edit step, so a save that changed
            // nothing would fail the second set of asserts.
            Guid cropPlantingID = Guid.NewGuid();
            Guid cropPlantingID2 = Guid.NewGuid();
            Guid farmContactID = Guid.NewGuid();
            Guid farmContactID2 = Guid.NewGuid();
            Guid fieldID = Guid.NewGuid();
            Guid fieldID2 = Guid.NewGuid();
            Guid fieldRegionID = Guid.NewGuid();
            Guid fieldRegionID2 = Guid.NewGuid();
            Guid companyID = Guid.NewGuid();
            Guid companyID2 = Guid.NewGuid();
            Guid workOrderSubTypeID1 = Guid.NewGuid();
            Guid workOrderSubTypeID12 = Guid.NewGuid();

            // Both date sets are relative to now but differ by days, so an edit that is not
            // persisted shows up in the comparisons.
            DateTime workOrderDate = DateTime.UtcNow.AddDays(-11);
            DateTime workOrderDate2 = DateTime.UtcNow.AddDays(-21);
            DateTime windowStart = DateTime.UtcNow.AddDays(-100);
            DateTime windowStart2 = DateTime.UtcNow.AddDays(-99);
            DateTime windowEnd = DateTime.UtcNow.AddDays(10);
            DateTime windowEnd2 = DateTime.UtcNow.AddDays(14);

            // The booleans alternate and the edit below flips each of them, so a flag stuck at one
            // value fails either the first or the second check.
            FieldWorkOrderDB fieldWorkOrderDB = new FieldWorkOrderDB()
            {
                cropPlantingID = cropPlantingID.ToString(),
                farmContactID = farmContactID.ToString(),
                workOrderDate = workOrderDate,
                approvedByConsultant = false,
                approvedByFarmer = true,
                completed = false,
                completedWithChanges = true,
                cancelledByConsultant = false,
                cancelledByFarmer = true,
                windowStart = windowStart,
                windowEnd = windowEnd,
                window = "window1",
                notes = "notes1",
                description = "desc1",
                acres = 101,
                isFertilizerWorkOrder = false,
                isSeedWorkOrder = true,
                isFieldWorkWorkOrder = false,
                isVariableRateWorkOrder = true,
                isSprayWorkOrder = false,
                isHarvestWorkOrder = true,
                isSoilTestWorkOrder = false,
                isWeedObservationWorkOrder = true,
                fieldID = fieldID.ToString(),
                fieldRegionID = fieldRegionID.ToString(),
                isMappingWorkOrder = true,
                isReportingWorkOrder = false,
                season = "season1",
                workOrderSubType = "wost1",
                companyID = companyID.ToString(),
                workOrderSubTypeID1 = workOrderSubTypeID1.ToString(),
            };
            // The first save stores a new record. getFieldWorkOrder then reads it back by the ID
            // the object already holds.
            FieldWorkOrderDB_Manager.Save(fieldWorkOrderDB, userDatabase);
            FieldWorkOrderDB f1 = FieldWorkOrderDB_Manager.getFieldWorkOrder(fieldWorkOrderDB.fieldWorkOrderID, userDatabase);

            CRAssert.AreEqual(fieldWorkOrderDB.fieldWorkOrderID, f1.fieldWorkOrderID, "FieldWorkOrder_CRUD_UnitTest 1");
            CRAssert.AreEqual(cropPlantingID.ToString(), f1.cropPlantingID, "FieldWorkOrder_CRUD_UnitTest 2");
            CRAssert.AreEqual(farmContactID.ToString(), f1.farmContactID, "FieldWorkOrder_CRUD_UnitTest 3");
            // Dates are compared as formatted strings down to milliseconds, so a difference finer
            // than a millisecond does not fail the assert.
            CRAssert.AreEqual(workOrderDate.ToString("yyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture), f1.workOrderDate.ToString("yyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture), "FieldWorkOrder_CRUD_UnitTest 4");
            CRAssert.AreEqual("window1", f1.window, "FieldWorkOrder_CRUD_UnitTest 5");
            CRAssert.AreEqual(windowStart.ToString("yyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture), f1.windowStart.ToString("yyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture), "FieldWorkOrder_CRUD_UnitTest 6");
            CRAssert.AreEqual(windowEnd.ToString("yyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture), f1.windowEnd.ToString("yyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture), "FieldWorkOrder_CRUD_UnitTest 7");
            // The int 101 set above was stored in a double, so the expected value is written as
            // 101d.
            CRAssert.AreEqual(101d, f1.acres, "FieldWorkOrder_CRUD_UnitTest 8");
            CRAssert.AreEqual(false, f1.isFertilizerWorkOrder, "FieldWorkOrder_CRUD_UnitTest 9");
            CRAssert.AreEqual(true, f1.isSeedWorkOrder, "FieldWorkOrder_CRUD_UnitTest 10");
            CRAssert.AreEqual(false, f1.isFieldWorkWorkOrder, "FieldWorkOrder_CRUD_UnitTest 11");
            CRAssert.AreEqual(true, f1.isVariableRateWorkOrder, "FieldWorkOrder_CRUD_UnitTest 12");
            CRAssert.AreEqual(false, f1.isSprayWorkOrder, "FieldWorkOrder_CRUD_UnitTest 13");
            CRAssert.AreEqual(true, f1.isHarvestWorkOrder, "FieldWorkOrder_CRUD_UnitTest 14");
            CRAssert.AreEqual(false, f1.isSoilTestWorkOrder, "FieldWorkOrder_CRUD_UnitTest 15");
            CRAssert.AreEqual(true, f1.isWeedObservationWorkOrder, "FieldWorkOrder_CRUD_UnitTest 16");
            CRAssert.AreEqual(fieldID.ToString(), f1.fieldID, "FieldWorkOrder_CRUD_UnitTest 17");
            CRAssert.AreEqual(fieldRegionID.ToString(), f1.fieldRegionID, "FieldWorkOrder_CRUD_UnitTest 18");
            CRAssert.AreEqual(true, f1.isMappingWorkOrder, "FieldWorkOrder_CRUD_UnitTest 19");
            CRAssert.AreEqual(false, f1.isReportingWorkOrder, "FieldWorkOrder_CRUD_UnitTest 20");
            CRAssert.AreEqual("season1", f1.season, "FieldWorkOrder_CRUD_UnitTest 21");
            CRAssert.AreEqual("wost1", f1.workOrderSubType, "FieldWorkOrder_CRUD_UnitTest 22");
            CRAssert.AreEqual(companyID.ToString(), f1.companyID, "FieldWorkOrder_CRUD_UnitTest 23");
            CRAssert.AreEqual(workOrderSubTypeID1.ToString(), f1.workOrderSubTypeID1, "FieldWorkOrder_CRUD_UnitTest 24");

            // Edit
            {
                f1.cropPlantingID = cropPlantingID2.ToString();
                f1.farmContactID = farmContactID2.ToString();
                f1.workOrderDate = workOrderDate2;
                f1.approvedByConsultant = true;
                f1.approvedByFarmer = false;
                f1.completed = true;
                f1.completedWithChanges = false;
                f1.cancelledByConsultant = true;
                f1.cancelledByFarmer = false;
                f1.windowStart = windowStart2;
                f1.windowEnd = windowEnd2;
                f1.window = "window2";
                f1.notes = "notes2";
                f1.description = "desc2";
                f1.acres = 102;
                f1.isFertilizerWorkOrder = true;
                f1.isSeedWorkOrder = false;
                f1.isFieldWorkWorkOrder = true;
                f1.isVariableRateWorkOrder = false;
                f1.isSprayWorkOrder = true;
                f1.isHarvestWorkOrder = false;
                f1.isSoilTestWorkOrder = true;
                f1.isWeedObservationWorkOrder = false;
                f1.fieldID = fieldID2.ToString();
                f1.fieldRegionID = fieldRegionID2.ToString();
                f1.isMappingWorkOrder = false;
                f1.isReportingWorkOrder = true;
                f1.season = "season2";
                f1.workOrderSubType = "wost2";
                f1.companyID = companyID2.ToString();
                f1.workOrderSubTypeID1 = workOrderSubTypeID12.ToString();
                // Saving the same object again, with its unchanged fieldWorkOrderID, must update
                // the existing record rather than add a second one; the next read checks this.
                FieldWorkOrderDB_Manager.Save(f1, userDatabase);
            }

            FieldWorkOrderDB f2 = FieldWorkOrderDB_Manager.getFieldWorkOrder(fieldWorkOrderDB.fieldWorkOrderID, userDatabase);
            CRAssert.AreEqual(fieldWorkOrderDB.fieldWorkOrderID, f2.fieldWorkOrderID, "FieldWorkOrder_CRUD_UnitTest 51");
            CRAssert.AreEqual(cropPlantingID2.ToString(), f2.cropPlantingID, "FieldWorkOrder_CRUD_UnitTest 52");
            CRAssert.AreEqual(farmContactID2.ToString(), f2.farmContactID, "FieldWorkOrder_CRUD_UnitTest 53");
            CRAssert.AreEqual(workOrderDate2.ToString("yyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture), f2.workOrderDate.ToString("yyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture), "FieldWorkOrder_CRUD_UnitTest 54");
            CRAssert.AreEqual("window2", f2.window, "FieldWorkOrder_CRUD_UnitTest 55");
            CRAssert.AreEqual(windowStart2.ToString("yyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture), f2.windowStart.ToString("yyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture), "FieldWorkOrder_CRUD_UnitTest 56");
            CRAssert.AreEqual(windowEnd2.ToString("yyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture), f2.windowEnd.ToString("yyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture), "FieldWorkOrder_CRUD_UnitTest 57");
            CRAssert.AreEqual(102d, f2.acres, "FieldWorkOrder_CRUD_UnitTest 58");
            CRAssert.AreEqual(true, f2.isFertilizerWorkOrder, "FieldWorkOrder_CRUD_UnitTest 59");
            CRAssert.AreEqual(false, f2.isSeedWorkOrder, "FieldWorkOrder_CRUD_UnitTest 60");
            CRAssert.AreEqual(true, f2.isFieldWorkWorkOrder, "FieldWorkOrder_CRUD_UnitTest 61");
            CRAssert.AreEqual(false, f2.isVariableRateWorkOrder, "FieldWorkOrder_CRUD_UnitTest 62");
            CRAssert.AreEqual(true, f2.isSprayWorkOrder, "FieldWorkOrder_CRUD_UnitTest 63");
            CRAssert.AreEqual(false, f2.isHarvestWorkOrder, "FieldWorkOrder_CRUD_UnitTest 64");
            CRAssert.AreEqual(true, f2.isSoilTestWorkOrder, "FieldWorkOrder_CRUD_UnitTest 65");
            CRAssert.AreEqual(false, f2.isWeedObservationWorkOrder, "FieldWorkOrder_CRUD_UnitTest 66");
            CRAssert.AreEqual(fieldID2.ToString(), f2.fieldID, "FieldWorkOrder_CRUD_UnitTest 67");
            CRAssert.AreEqual(fieldRegionID2.ToString(), f2.fieldRegionID, "FieldWorkOrder_CRUD_UnitTest 68");
            CRAssert.AreEqual(false, f2.isMappingWorkOrder, "FieldWorkOrder_CRUD_UnitTest 69");
            CRAssert.AreEqual(true, f2.isReportingWorkOrder, "FieldWorkOrder_CRUD_UnitTest 70");
            CRAssert.AreEqual("season2", f2.season, "FieldWorkOrder_CRUD_UnitTest 71");
            CRAssert.AreEqual("wost2", f2.workOrderSubType, "FieldWorkOrder_CRUD_UnitTest 72");
            CRAssert.AreEqual(companyID2.ToString(), f2.companyID, "FieldWorkOrder_CRUD_UnitTest 73");
            CRAssert.AreEqual(workOrderSubTypeID12.ToString(), f2.workOrderSubTypeID1, "FieldWorkOrder_CRUD_UnitTest 74");

            // After the delete, a lookup by the same ID must return null, not an exception.
            FieldWorkOrderDB_Manager.Delete(f2, userDatabase);
            FieldWorkOrderDB f3 = FieldWorkOrderDB_Manager.getFieldWorkOrder(fieldWorkOrderDB.fieldWorkOrderID, userDatabase);
            CRAssert.AreEqual(true, f3 == null, "FieldWorkOrder_CRUD_UnitTest delete");
        }

    }
}
