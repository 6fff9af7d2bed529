
/*
 * Checks a full create, read, update and delete cycle of FieldDB through FieldDB_Manager against
 * the shared test database. It saves a new field, reads it back and compares every set column,
 * then changes each one, saves again and compares again. Finally it deletes the row and expects
 * the lookup to return null.
 */
namespace BelroVan
{
    [CRTestFixture]
    public class FieldDB_UnitTest
    {
        public FieldDB_UnitTest()
        {
        }


        [CRTest]
        public void FieldDB_CRUD_UnitTest()
        {
            // All test steps use the same UserDatabase, so each read sees the writes made before
            // it.
            UserDatabase ud = Models_UnitTest_Setup.UserDatabase;

            // acresUnit, farmFieldSettingID and the date stamps keep their constructor values and
            // are not asserted.
            FieldDB test1 = new FieldDB()
            {
                acresGPS = 11.1,
                acresNominal = 100,
                active = true,
                fieldName = "field1",
                fileSyncDirectoryName = "fsdir1",
                landForms = "1T,1S",
                landLocation = "Land Location 1",
                soilSurveyPolygonID = 10000,
                testField = false
            };

            // The first Save stores a row whose fieldID came from the constructor's new GUID.
            FieldDB_Manager.Save(test1, ud);

            // Reading back by test1's ID shows that each set value survives a store and reload.
            FieldDB test2 = FieldDB_Manager.getField(test1.fieldID, ud);

            CRAssert.AreEqual(11.1, test2.acresGPS, "FieldDB_CRUD_UnitTest test2.acresGPS != 11.1");
            CRAssert.AreEqual(100, test2.acresNominal, "FieldDB_CRUD_UnitTest test2.acresNominal != 100");
            CRAssert.AreEqual(true, test2.active, "FieldDB_CRUD_UnitTest test2.active != true");
            CRAssert.AreEqual("field1", test2.fieldName, "FieldDB_CRUD_UnitTest test2.fieldName != 'field1'");
            CRAssert.AreEqual("fsdir1", test2.fileSyncDirectoryName, "FieldDB_CRUD_UnitTest test2.fileSyncDirectoryName != 'fsdir1'");
            CRAssert.AreEqual("1T,1S", test2.landForms, "FieldDB_CRUD_UnitTest test2.landForms != '1T,1S'");
            CRAssert.AreEqual("Land Location 1", test2.landLocation, "FieldDB_CRUD_UnitTest test2.landLocation != 'Land Location 1'");
            CRAssert.AreEqual(10000, test2.soilSurveyPolygonID, "FieldDB_CRUD_UnitTest test2.soilSurveyPolygonID != 10000");
            CRAssert.AreEqual(false, test2.testField, "FieldDB_CRUD_UnitTest test2.testField != false");

            // Every asserted column is given a different value, so the second round of checks
            // would catch a Save that leaves any of them unchanged.
            test2.acresGPS = 22.2;
            test2.acresNominal = 200;
            test2.active = false;
            test2.fieldName = "field2";
            test2.fileSyncDirectoryName = "fsdir2";
            test2.landForms = "2T,2S";
            test2.landLocation = "Land Location 2";
            test2.soilSurveyPolygonID = 20000;
            test2.testField = true;

            // Saving a row with an existing fieldID is expected to update it in place. test3 is
            // looked up by the same ID.
            FieldDB_Manager.Save(test2, ud);

            FieldDB test3 = FieldDB_Manager.getField(test1.fieldID, ud);

            CRAssert.AreEqual(22.2, test3.acresGPS, "FieldDB_CRUD_UnitTest test3.acresGPS != 22.2");
            CRAssert.AreEqual(200, test3.acresNominal, "FieldDB_CRUD_UnitTest test3.acresNominal != 200");
            CRAssert.AreEqual(false, test3.active, "FieldDB_CRUD_UnitTest test3.active != false");
            CRAssert.AreEqual("field2", test3.fieldName, "FieldDB_CRUD_UnitTest test3.fieldName != 'field2'");
            CRAssert.AreEqual("fsdir2", test3.fileSyncDirectoryName, "FieldDB_CRUD_UnitTest test3.fileSyncDirectoryName != 'fsdir2'");
            CRAssert.AreEqual("2T,2S", test3.landForms, "FieldDB_CRUD_UnitTest test3.landForms != '2T,2S'");
            CRAssert.AreEqual("Land Location 2", test3.landLocation, "FieldDB_CRUD_UnitTest test3.landLocation != 'Land Location 2'");
            CRAssert.AreEqual(20000, test3.soilSurveyPolygonID, "FieldDB_CRUD_UnitTest test3.soilSurveyPolygonID != 20000");
            CRAssert.AreEqual(true, test3.testField, "FieldDB_CRUD_UnitTest test3.testField != true");

            // After Delete, the lookup by the same ID must return null rather than a stale row.
            FieldDB_Manager.Delete(test3, ud);

            FieldDB test4 = FieldDB_Manager.getField(test1.fieldID, ud);

            CRAssert.AreEqual(true, test4 == null, "FieldDB_CRUD_UnitTest 60");

        }
    }
}
