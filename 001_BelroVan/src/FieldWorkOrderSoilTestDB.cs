/*
 * Defines one row of the field work order soil test table, the code that syncs it with the server,
 * and a CRUD test for it. A new row gets a fresh GUID key and the current UTC ticks as
 * dateChanged. Incoming server versions pass through fieldWorkOrderSoilTestSyncFromServer, which
 * deletes the local row with that ID and reinserts it from the payload unless the version is
 * deleted. toJsonObject wraps a row in a Version and VersionedObject envelope for sending. The
 * test drives FieldWorkOrderSoilTestDB_Manager through save, read, edit, read and delete against a
 * test database.
 */
using System;
using SQLite;
using Newtonsoft.Json; 
using Newtonsoft.Json.Linq;
using System.Globalization;
using Microsoft.Extensions.Logging;

namespace BelroVan
{
	/// <summary>
	/// SQLite-net maps each public property to a column of the table named after this class, which
	/// is the name the sync SQL uses.
	/// </summary>
	public class FieldWorkOrderSoilTestDB
    {
        /*this class for preparing one row of FieldWorkOrderSoilTestDB sql lite table*/ 

        [PrimaryKey]
        public string fieldWorkOrderSoilTestID { get; set; }
        public string fieldWorkOrderID { get; set; }
        public string package { get; set; }
        public string sampleType { get; set; }
        public string previousDateChanged { get; set; }
        public string dateChanged { get; set; }

        /*public constructor*/ 
		//for creating default values
        public FieldWorkOrderSoilTestDB()
        {
            // Each new instance gets its own GUID key, so saving two default-built rows yields two
            // rows. The order link starts as the Guid.Empty string until the caller sets it.
            fieldWorkOrderSoilTestID = System.Guid.NewGuid().ToString();
            fieldWorkOrderID = System.Guid.Empty.ToString();
            package = ""; 
            sampleType = ""; 
            // A fresh row has no prior change, marked "0", and is stamped with the current UTC
            // tick count.
            previousDateChanged = "0";
            dateChanged = System.DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
        }

    }
 
	public static class FieldWorkOrderSoilTestDB_Sync
	{
        /*static method for save data FieldWorkOrderSoilTestDB table*/ 
        public static void fieldWorkOrderSoilTestSyncFromServer(
            System.Json.JsonObject version,
            System.Json.JsonObject versionedObject)
        {
            // Any failure, including a missing key in the payload, is caught and logged, so the
            // caller gets no signal that this item did not sync.
            try
            {
                var mycon = Global.navigationState.userDatabase.getCon();

                // Removing the old row first turns the insert below into a replace. It also runs
                // for deleted versions, and that delete is the only change a deleted version makes
                // locally.
                mycon.Query<FieldWorkOrderSoilTestDB>("delete from FieldWorkOrderSoilTestDB  where fieldWorkOrderSoilTestID=?",
                (string)versionedObject["FieldWorkOrderSoilTestID"]);

                // Allow no sync if deleted
                if ((bool)version["Deleted"]) return;

                FieldWorkOrderSoilTestDB fieldWorkOrderSoilTestDB = new FieldWorkOrderSoilTestDB();

                fieldWorkOrderSoilTestDB.fieldWorkOrderSoilTestID = (string)versionedObject["FieldWorkOrderSoilTestID"];
                fieldWorkOrderSoilTestDB.fieldWorkOrderID = (string)versionedObject["FieldWorkOrderID"];
                fieldWorkOrderSoilTestDB.package = (string)versionedObject["Package"];
                fieldWorkOrderSoilTestDB.sampleType = (string)versionedObject["SampleType"];
                              
                // Copying the server's timestamps keeps the local row on the server's version
                // chain, so the next outgoing message sends this DateChanged as its
                // PreviousDateChanged.
                fieldWorkOrderSoilTestDB.previousDateChanged = (string)version["PreviousDateChanged"];
                fieldWorkOrderSoilTestDB.dateChanged = (string)version["DateChanged"];

                mycon.Insert(fieldWorkOrderSoilTestDB, fieldWorkOrderSoilTestDB.GetType());

            }
            catch (Exception exception)
            {
                Global.Logger?.LogError(exception.ToString());
            }
        }

        /*static method building the json object sent to server*/ 
        public static JObject toJsonObject(this FieldWorkOrderSoilTestDB fieldWorkOrderSoilTestDB, bool delete)
        {
            JObject version = new JObject();

            version.Add("ObjectType", "fieldworkordersoiltest");
            version.Add("ObjectVersion", 1);
            version.Add("UserID", Global.navigationState.ClientDeviceUserDB.userid.ToString() ?? "");
            version.Add("ClientDeviceID", Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString() ?? "");
            version.Add("DateChanged",DateTime.UtcNow.Ticks.ToString() );
            // The row's stored dateChanged becomes PreviousDateChanged, and DateChanged is the
            // current tick count, so each outgoing message links the new version to the one the
            // device last held.
            version.Add("PreviousDateChanged", fieldWorkOrderSoilTestDB.dateChanged ?? "");
            version.Add("Deleted", delete);

            JObject versionedObject = new JObject();

            versionedObject.Add("FieldWorkOrderSoilTestID", fieldWorkOrderSoilTestDB.fieldWorkOrderSoilTestID  ?? "");
            versionedObject.Add("FieldWorkOrderID", fieldWorkOrderSoilTestDB.fieldWorkOrderID ?? "");           
            versionedObject.Add("Package", fieldWorkOrderSoilTestDB.package ?? "");            
            versionedObject.Add("SampleType",fieldWorkOrderSoilTestDB.sampleType);
            
            JObject jsonObject = new JObject();

            jsonObject.Add("Version", version);
            jsonObject.Add("VersionedObject", versionedObject);

            return jsonObject;
        }
	}

    [CRTestFixture]
    public class FieldWorkOrderSoilTestDB_UnitTest
    {
        public FieldWorkOrderSoilTestDB_UnitTest()
        {
        }

        //unit test for CRtest for FieldWorkOrderSoilTestDB table
        [CRTest]
        public void FieldWorkOrderSoilTest_CRUD_UnitTest()
        {
            // Uses the shared test database. The constructor's fresh GUID key keeps this test's
            // row apart from any other data there.
            UserDatabase userDatabaseTest = Models_UnitTest_Setup.UserDatabase; //get database object

            // Two different order IDs let the edit step show that the stored value actually
            // changed.
            Guid guid1 = Guid.NewGuid();
            Guid guid2 = Guid.NewGuid();

            FieldWorkOrderSoilTestDB fieldWorkOrderSoilTestDB1 = new FieldWorkOrderSoilTestDB()
            {
                fieldWorkOrderID = guid1.ToString(),
                package = "package1",
                sampleType = "sampletype1"
            };

            //****testing create***
            FieldWorkOrderSoilTestDB_Manager.Save(fieldWorkOrderSoilTestDB1, userDatabaseTest); //save data

            // Reads the row back by the constructor-generated key, so the assertions pass only if
            // Save stored the row under that key.
            FieldWorkOrderSoilTestDB fieldWorkOrderSoilTestDBTest1 = FieldWorkOrderSoilTestDB_Manager.getFieldWorkOrderSoilTest(
                fieldWorkOrderSoilTestDB1.fieldWorkOrderSoilTestID, userDatabaseTest); //get data

            CRAssert.AreEqual(guid1.ToString(), fieldWorkOrderSoilTestDBTest1.fieldWorkOrderID, "FieldWorkOrderSoilTest_CRUD_UnitTest 1");
            CRAssert.AreEqual("package1", fieldWorkOrderSoilTestDBTest1.package, "FieldWorkOrderSoilTest_CRUD_UnitTest 2");
            CRAssert.AreEqual("sampletype1", fieldWorkOrderSoilTestDBTest1.sampleType, "FieldWorkOrderSoilTest_CRUD_UnitTest 3");

            //****testing edit***
            fieldWorkOrderSoilTestDBTest1.fieldWorkOrderID = guid2.ToString(); 
            fieldWorkOrderSoilTestDBTest1.package = "package2";
            fieldWorkOrderSoilTestDBTest1.sampleType = "sampletype2";

            // The second Save is called on the object read back, with the same key, so the test
            // expects it to update the existing row rather than add one.
            FieldWorkOrderSoilTestDB_Manager.Save(fieldWorkOrderSoilTestDBTest1, userDatabaseTest); // save change

            FieldWorkOrderSoilTestDB fieldWorkOrderSoilTestDBTest2 = FieldWorkOrderSoilTestDB_Manager.getFieldWorkOrderSoilTest(
                fieldWorkOrderSoilTestDB1.fieldWorkOrderSoilTestID, userDatabaseTest); //get data

            CRAssert.AreEqual(guid2.ToString(), fieldWorkOrderSoilTestDBTest2.fieldWorkOrderID, "FieldWorkOrderSoilTest_CRUD_UnitTest 11");
            CRAssert.AreEqual("package2", fieldWorkOrderSoilTestDBTest2.package, "FieldWorkOrderSoilTest_CRUD_UnitTest 12");
            CRAssert.AreEqual("sampletype2", fieldWorkOrderSoilTestDBTest2.sampleType, "FieldWorkOrderSoilTest_CRUD_UnitTest 13");

            //****testing delete***
            FieldWorkOrderSoilTestDB_Manager.Delete(fieldWorkOrderSoilTestDBTest2, userDatabaseTest); //delete change           

            FieldWorkOrderSoilTestDB fieldWorkOrderSoilTestDBTest3 = FieldWorkOrderSoilTestDB_Manager.getFieldWorkOrderSoilTest(
                fieldWorkOrderSoilTestDB1.fieldWorkOrderSoilTestID, userDatabaseTest);

            // The test treats a null result from the lookup as proof that the row is gone.
            CRAssert.AreEqual(true, fieldWorkOrderSoilTestDBTest3 == null, "FieldWorkOrderSoilTest_CRUD_UnitTest delete");

        }

    }
}
