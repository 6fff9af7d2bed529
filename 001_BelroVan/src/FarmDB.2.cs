/*
 * Converts farm records between the local FarmDB table and the server's versioned JSON sync
 * format, and tests the farm save, load, update and delete path. farmSyncFromServer applies one
 * incoming change by deleting the local row for its FarmID and then, unless the change is marked
 * deleted, inserting a fresh row built from the payload. It reads only the fields that the
 * payload's ObjectVersion includes. toJsonObject goes the other way: it packs a FarmDB into a
 * Version envelope and a VersionedObject at object version 8. Both sync methods take the database
 * connection and the current device user from Global.navigationState, while the unit test works
 * through FarmDB_Manager against a test user database.
 */
using System;
using SQLite;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Globalization;
using Newtonsoft.Json.Bson;
using System.Linq;
using Microsoft.Extensions.Logging;
using System.Json;

namespace BelroVan
{
    /// <summary>
    /// Holds no state of its own; each call reads the connection and the current device user from
    /// Global.navigationState.
    /// </summary>
    public static class FarmDB_Sync
    {
        /// <summary>
        /// Applies one server change as delete-then-insert keyed on farmID. This works as an
        /// upsert, so applying the same change twice just replaces the row again.
        /// </summary>
        public static void farmSyncFromServer(JsonObject version, JsonObject versionedObject)
        {
            try
            {
                DatabaseWrapper con = Global.navigationState.userDatabase.getCon();
                string farmID = (string)versionedObject["FarmID"];
                // The old row is removed before the Deleted flag or any field is read. A deletion
                // therefore needs nothing more, and an exception later in parsing leaves the farm
                // removed locally, because the catch below only logs.
                con.Query<FarmDB>("delete from FarmDB where farmID=?", farmID);

                bool deleted = (bool)version["Deleted"];

                // A deleted farm stops here with no row, and UpdateFarmName is not called for it.
                if (deleted)
                {
                    return;
                }

                // ObjectVersion decides which fields the payload carries; fields added in later
                // versions keep whatever new FarmDB() gave them. For example, a version 5 payload
                // fills everything through PrimaryServiceProviderID and leaves the soil test
                // fields and AcresUnit at their defaults.
                int objectVersion = (int)version["ObjectVersion"];

                FarmDB farmDB = new FarmDB();
                farmDB.farmID = (string)versionedObject["FarmID"];
                farmDB.farmName = (string)versionedObject["FarmName"];
                farmDB.location = (string)versionedObject["Location"];
                // Acres arrives as text, which toJsonObject writes with the invariant culture. A
                // null value becomes an empty string before Util.StringToDouble parses it.
                farmDB.acres = Util.StringToDouble((string)versionedObject["Acres"] ?? "");
                farmDB.ownedByCompanyID = (string)versionedObject["OwnedByCompanyID"];
                farmDB.timeZone = (string)versionedObject["TimeZone"];
                // Both timestamps come from the version envelope, not from the object. The next
                // local edit then sends this DateChanged back as its PreviousDateChanged, as
                // toJsonObject shows.
                farmDB.previousDateChanged = (string)version["PreviousDateChanged"];
                farmDB.dateChanged = (string)version["DateChanged"];
                if (objectVersion >= 2)
                {
                    farmDB.fileSyncDirectoryName = (string)versionedObject["FileSyncDirectoryName"];
                    farmDB.testFarm = (bool)versionedObject["TestFarm"];
                    farmDB.country = (string)versionedObject["Country"];
                    farmDB.province = (string)versionedObject["Province"];
                    farmDB.city = (string)versionedObject["City"];
                    farmDB.listInDirectory = (bool)versionedObject["ListInDirectory"];
                }
                if (objectVersion >= 3)
                {
                    farmDB.utmZone = (string)versionedObject["UTMZone"];
                }
                if (objectVersion >= 4)
                {
                    farmDB.yardLandLocation = (string)versionedObject["YardLandLocation"];
                    farmDB.rmName = (string)versionedObject["RMName"];
                    farmDB.rmNumber = (string)versionedObject["RMNumber"];
                    farmDB.generalNotes = (string)versionedObject["GeneralNotes"];
                }
                if (objectVersion >= 5)
                {
                    farmDB.primaryServiceProviderID = (string)versionedObject["PrimaryServiceProviderID"];
                }
                if (objectVersion >= 6)
                {
                    farmDB.soilTestPrefix = (string)versionedObject["SoilTestPrefix"];
                }
                if (objectVersion >= 7)
                {
                    // The sample depths are cast to long to match the 64-bit fields they fill.
                    farmDB.soilTestSampleDepth0 = (long)versionedObject["SoilTestSampleDepth0"];
                    farmDB.soilTestSampleDepth1 = (long)versionedObject["SoilTestSampleDepth1"];
                    farmDB.soilTestSampleUnit = (string)versionedObject["SoilTestSampleUnit"];
                }
                if (objectVersion >= 8)
                {
                    farmDB.acresUnit = (string)versionedObject["AcresUnit"];
                }

                // Insert with the runtime type writes to the FarmDB table. UpdateFarmName then
                // passes the new name on with the current client-device-user id, and it only runs
                // if the insert did not throw.
                con.Insert(farmDB, farmDB.GetType());
                GlobalFarmDB_Manager.UpdateFarmName(Global.navigationState.ClientDeviceUserDB.clientdeviceuserid.ToString(), farmDB.farmName, farmDB.farmID);
            }
            catch (Exception e)
            {
                // Any exception from the casts or the database is logged and swallowed, so the
                // caller cannot tell that this change was not applied.
                Global.Logger?.LogError(e.ToString());
            }
        }

        /// <summary>
        /// Builds the outgoing sync message for a farm: a Version envelope describing the change
        /// and a VersionedObject holding every field. Passing delete as true marks the change as a
        /// deletion but still sends the full field set.
        /// </summary>
        public static JObject toJsonObject(this FarmDB farmDB, bool delete)
        {
            JObject version = new JObject();
            version.Add("ObjectType", "farm");
            // This is always 8, so every field through AcresUnit is sent; farmSyncFromServer reads
            // all of them when it sees 8 or higher.
            version.Add("ObjectVersion", 8);
            version.Add("UserID", Global.navigationState.ClientDeviceUserDB.userid.ToString() ?? "");
            version.Add("ClientDeviceID", Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString() ?? "");
            // DateChanged is a fresh UTC tick count in invariant text, and PreviousDateChanged is
            // the row's stored dateChanged, which links this change to the version it was edited
            // from. The new stamp is not written back to farmDB.
            version.Add("DateChanged", DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture));
            version.Add("PreviousDateChanged", farmDB.dateChanged ?? "");
            version.Add("Deleted", delete);
            JObject versionedObject = new JObject();
            versionedObject.Add("FarmID", farmDB.farmID ?? "");
            versionedObject.Add("FarmName", farmDB.farmName ?? "");
            versionedObject.Add("Location", farmDB.location.ToString());
            // Acres is sent as invariant-culture text, so 10.2 goes out as 10.2 even on a device
            // whose culture uses a decimal comma. Text is the form farmSyncFromServer parses with
            // Util.StringToDouble.
            versionedObject.Add("Acres", farmDB.acres.ToString(CultureInfo.InvariantCulture));
            versionedObject.Add("OwnedByCompanyID", farmDB.ownedByCompanyID);
            versionedObject.Add("TimeZone", farmDB.timeZone);
            versionedObject.Add("FileSyncDirectoryName", farmDB.fileSyncDirectoryName);
            // TestFarm and ListInDirectory go out as JSON booleans, which matches the bool casts
            // on the receiving side.
            versionedObject.Add("TestFarm", farmDB.testFarm);
            versionedObject.Add("Country", farmDB.country);
            versionedObject.Add("Province", farmDB.province);
            versionedObject.Add("City", farmDB.city);
            versionedObject.Add("ListInDirectory", farmDB.listInDirectory);
            versionedObject.Add("UTMZone", farmDB.utmZone);
            versionedObject.Add("YardLandLocation", farmDB.yardLandLocation); //NEW version 4
            versionedObject.Add("RMName", farmDB.rmName);
            versionedObject.Add("RMNumber", farmDB.rmNumber);
            versionedObject.Add("GeneralNotes", farmDB.generalNotes);
            versionedObject.Add("PrimaryServiceProviderID", farmDB.primaryServiceProviderID); //NEW version 5
            versionedObject.Add("SoilTestPrefix", farmDB.soilTestPrefix); //NEW version 6
            // The sample depths are added as JSON numbers, which matches the long casts in
            // farmSyncFromServer.
            versionedObject.Add("SoilTestSampleDepth0", farmDB.soilTestSampleDepth0); //NEW version 7
            versionedObject.Add("SoilTestSampleDepth1", farmDB.soilTestSampleDepth1); //NEW version 7
            versionedObject.Add("SoilTestSampleUnit", farmDB.soilTestSampleUnit); //NEW version 7
            versionedObject.Add("AcresUnit", farmDB.acresUnit); //NEW version 8
            // The result nests the two objects under the keys Version and VersionedObject, the
            // same pair that farmSyncFromServer takes as its two arguments.
            JObject versionAndVersionedObject = new JObject();
            versionAndVersionedObject.Add("Version", version);
            versionAndVersionedObject.Add("VersionedObject", versionedObject);
            return versionAndVersionedObject;
        }
    }

    /// <summary>
    /// Round-trip test of FarmDB_Manager: save, read back, change every field, save again, read
    /// back, delete, and confirm the farm is gone.
    /// </summary>
    [CRTestFixture]
    public class FarmDB_UnitTest
    {
        [CRTest]
        public void FarmDB_CRUD_UnitTest()
        {
            // Uses the shared test user database rather than the navigation-state database that
            // the sync methods use.
            UserDatabase ud = Models_UnitTest_Setup.UserDatabase;
            Guid farmID1 = Guid.NewGuid();
            Guid farmID2 = Guid.NewGuid();
            Guid serviceProviderID1 = Guid.NewGuid();
            Guid serviceProviderID2 = Guid.NewGuid();


            // acresUnit and ownedByCompanyID are never set, so this test does not cover them.
            FarmDB farm1 = new FarmDB();
            farm1.acres = 10.2;
            farm1.farmName = "fname1";
            farm1.location = "loc1";
            farm1.timeZone = "timezone1";
            farm1.fileSyncDirectoryName = "fsd1";
            farm1.testFarm = true;
            farm1.country = "country1";
            farm1.province = "province1";
            farm1.city = "city1";
            farm1.listInDirectory = false;
            farm1.utmZone = "utm13";
            farm1.yardLandLocation = "yll1";
            farm1.rmName = "rmname1";
            farm1.rmNumber = "rmnumber1";
            farm1.generalNotes = "generalnotes1";
            farm1.primaryServiceProviderID = serviceProviderID1.ToString();
            farm1.soilTestPrefix = "prefix1";
            farm1.soilTestSampleDepth0 = 10;
            farm1.soilTestSampleDepth1 = 11;
            farm1.soilTestSampleUnit = "sampleunit1";

            FarmDB_Manager.Save(farm1, ud);
            Guid emptyGuid = Guid.Empty;
            // The test never assigns farmID; the assert only requires that after Save it is no
            // longer the empty Guid string.
            CRAssert.AreNotEqual(emptyGuid.ToString(), farm1.farmID, "f1.farmID == Guid.Empty");
            FarmDB f2 = FarmDB_Manager.getFarm(farm1.farmID, ud);
            // Doubles are compared exactly, so 10.2 must come back from storage unchanged.
            CRAssert.AreEqual(10.2, f2.acres, "f2.Acres");
            CRAssert.AreEqual("fname1", f2.farmName, "f2.farmName");
            CRAssert.AreEqual("loc1", f2.location, "f2.location");
            CRAssert.AreEqual("timezone1", f2.timeZone, "f2.timeZone");
            CRAssert.AreEqual("fsd1", f2.fileSyncDirectoryName, "f2.fileSyncDirectoryName");
            CRAssert.AreEqual(true, f2.testFarm, "f2.testFarm");
            CRAssert.AreEqual("country1", f2.country, "f2.country");
            CRAssert.AreEqual("province1", f2.province, "f2.province");
            CRAssert.AreEqual("city1", f2.city, "f2.city");
            CRAssert.AreEqual(false, f2.listInDirectory, "f2.listInDirectory");
            CRAssert.AreEqual("utm13", f2.utmZone, "f2.utmZone");
            CRAssert.AreEqual("yll1", f2.yardLandLocation, " f2.yardLandLocation");
            CRAssert.AreEqual("rmname1", f2.rmName, "f2.rmName");
            CRAssert.AreEqual("rmnumber1", f2.rmNumber, "f2.rmNumber");
            CRAssert.AreEqual("generalnotes1", f2.generalNotes, "f2.generalNotes");
            CRAssert.AreEqual(serviceProviderID1.ToString(), f2.primaryServiceProviderID, "f2.primaryServiceProviderID");
            CRAssert.AreEqual("prefix1", f2.soilTestPrefix, "f2.soilTestPrefix");
            CRAssert.AreEqual(10, f2.soilTestSampleDepth0, "f2.soilTestSampleDepth0");
            CRAssert.AreEqual(11, f2.soilTestSampleDepth1, "f2.soilTestSampleDepth1");
            CRAssert.AreEqual("sampleunit1", f2.soilTestSampleUnit, "f2.soilTestSampleUnit");

            // Every asserted field gets a new value, so any field that the second Save fails to
            // write shows up as a stale value in the f3 checks.
            f2.acres = 13.3;
            f2.farmName = "fname2";
            f2.location = "loc2";
            f2.timeZone = "timezone2";
            f2.fileSyncDirectoryName = "fsd2";
            f2.testFarm = false;
            f2.country = "country2";
            f2.province = "province2";
            f2.city = "city2";
            f2.listInDirectory = true;
            f2.utmZone = "utm14";
            f2.yardLandLocation = "yll2";
            f2.rmName = "rmname2";
            f2.rmNumber = "rmnumber2";
            f2.generalNotes = "generalnotes2";
            f2.primaryServiceProviderID = serviceProviderID2.ToString();
            f2.soilTestPrefix = "prefix2";
            f2.soilTestSampleDepth0 = 20;
            f2.soilTestSampleDepth1 = 21;
            f2.soilTestSampleUnit = "sampleunit2";
            // Saving a farm that is already stored must update that same row, because f3 is loaded
            // by the original farmID.
            FarmDB_Manager.Save(f2, ud);

            FarmDB f3 = FarmDB_Manager.getFarm(farm1.farmID, ud);
            CRAssert.AreEqual(13.3, f3.acres, "f3.acres");
            CRAssert.AreEqual("fname2", f3.farmName, "f3.farmName");
            CRAssert.AreEqual("loc2", f3.location, "f3.location");
            CRAssert.AreEqual("timezone2", f3.timeZone, "f3.timeZone");
            CRAssert.AreEqual("fsd2", f3.fileSyncDirectoryName, "f3.fileSyncDirectoryName");
            CRAssert.AreEqual(false, f3.testFarm, "f3.testFarm");
            CRAssert.AreEqual("country2", f3.country, "f3.country");
            CRAssert.AreEqual("province2", f3.province, "f3.province");
            CRAssert.AreEqual("city2", f3.city, "f3.city");
            CRAssert.AreEqual(true, f3.listInDirectory, "f3.listInDirectory");
            CRAssert.AreEqual("utm14", f3.utmZone, "f3.utmZone");
            CRAssert.AreEqual("yll2", f3.yardLandLocation, "f3.yardLandLocation");
            CRAssert.AreEqual("rmname2", f3.rmName, "f3.rmName");
            CRAssert.AreEqual("rmnumber2", f3.rmNumber, "f3.rmNumber");
            CRAssert.AreEqual("generalnotes2", f3.generalNotes, "f3.generalNotes");
            CRAssert.AreEqual(serviceProviderID2.ToString(), f3.primaryServiceProviderID, "f3.primaryServiceProviderID");
            CRAssert.AreEqual("prefix2", f3.soilTestPrefix, "f3.soilTestPrefix");
            CRAssert.AreEqual(20, f3.soilTestSampleDepth0, "f3.soilTestSampleDepth0");
            CRAssert.AreEqual(21, f3.soilTestSampleDepth1, "f3.soilTestSampleDepth1");
            CRAssert.AreEqual("sampleunit2", f3.soilTestSampleUnit, "f3.soilTestSampleUnit");

            FarmDB_Manager.Delete(f3, ud);

            // After Delete, getFarm must return null for the same id.
            CRAssert.True(FarmDB_Manager.getFarm(farm1.farmID, ud) == null, "f4 != null");
        }
    }

}
