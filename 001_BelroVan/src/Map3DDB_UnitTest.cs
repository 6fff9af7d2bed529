/*
 * Exercises the Map3DDB_Manager create, read, update and delete round trip against the shared test
 * database from Models_UnitTest_Setup. It saves a new map, reads it back by map3DID and checks
 * each field. It then changes every field, saves again and checks the re-read values. Finally it
 * deletes the map and expects the lookup to return null. Each step depends on the one before, so
 * the order of calls cannot change without changing what is tested.
 */
using System;
using SQLite;
using Xamarin.Forms;
using Newtonsoft.Json.Linq;


namespace BelroVan
{
    [CRTestFixture]
    public class Map3DDB_UnitTest
    {
        public Map3DDB_UnitTest()
        {
        }

        [CRTest()]
        public void Map3DDB_CRUD_UnitTest()
        {
            // All saves, reads and the delete go through this one database instance, so each step
            // sees the writes of the steps before it.
            UserDatabase userDatabase = Models_UnitTest_Setup.UserDatabase;

            // IDs come in pairs: the _1 value is used for the first save and the _2 value for the
            // update. A check that still finds a _1 value after the update shows that the second
            // save did not overwrite that column.
            Guid fieldid1 = Guid.NewGuid();
            Guid fieldid2 = Guid.NewGuid();

            Guid farmcontactid1 = Guid.NewGuid();
            Guid farmcontactid2 = Guid.NewGuid();

            // filereferenceidN_M names slot N in save M; for example, filereferenceid2_1 goes into
            // fileReferenceID2 for the first save.
            Guid filereferenceid1_1 = Guid.NewGuid();
            Guid filereferenceid1_2 = Guid.NewGuid();

            Guid filereferenceid2_1 = Guid.NewGuid();
            Guid filereferenceid2_2 = Guid.NewGuid();

            Guid filereferenceid3_1 = Guid.NewGuid();
            Guid filereferenceid3_2 = Guid.NewGuid();

            Guid cropplantingid1 = Guid.NewGuid();
            Guid cropplantingid2 = Guid.NewGuid();


            // map3DID is left to the constructor's new GUID and is the only key used for every
            // later lookup. dateCreatedTicks is set to 1000 so the check does not depend on the
            // clock reading taken in the constructor.
            Map3DDB map3DDB_test1 = new Map3DDB()
            {
                fieldID = fieldid1.ToString(),
                farmContactID = farmcontactid1.ToString(),
                fileReferenceID1 = filereferenceid1_1.ToString(),
                fileReferenceID2 = filereferenceid2_1.ToString(),
                fileReferenceID3 = filereferenceid3_1.ToString(),
                cropPlantingID = cropplantingid1.ToString(),
                notes = "notes1",
                mapCaption1 = "caption1_1",
                mapCaption2 = "caption2_1",
                mapCaption3 = "caption3_1",
                mapType1 = "maptype1_1",
                mapType2 = "maptype2_1",
                mapType3 = "maptype3_1",
                dateCreatedTicks = 1000,
                complete = true
            };

            Map3DDB_Manager.Save(map3DDB_test1, userDatabase); // save - first time

            // Reads back by the same ID; the assertions below compare each stored column with the
            // value set above, for the first three map slots.
            Map3DDB map3DDB_test2 = Map3DDB_Manager.getMap3D(map3DDB_test1.map3DID, userDatabase); // validate all the fields

            CRAssert.AreEqual(fieldid1.ToString(), map3DDB_test2.fieldID, "Map3DDB_CRUD_UnitTest test2.fieldID != fieldid1.ToString()");
            CRAssert.AreEqual(farmcontactid1.ToString(), map3DDB_test2.farmContactID, "Map3DDB_CRUD_UnitTest test2.farmContactID != FarmContactID1.ToString()");
            CRAssert.AreEqual(filereferenceid1_1.ToString(), map3DDB_test2.fileReferenceID1, "Map3DDB_CRUD_UnitTest test2.fileReferenceID1 != FileReferenceID1_1.ToString()");
            CRAssert.AreEqual(filereferenceid2_1.ToString(), map3DDB_test2.fileReferenceID2, "Map3DDB_CRUD_UnitTest test2.fileReferenceID2 != FileReferenceID2_1.ToString()");
            CRAssert.AreEqual(filereferenceid3_1.ToString(), map3DDB_test2.fileReferenceID3, "Map3DDB_CRUD_UnitTest test2.fileReferenceID3 != FileReferenceID3_1.ToString()");
            CRAssert.AreEqual(cropplantingid1.ToString(), map3DDB_test2.cropPlantingID, "Map3DDB_CRUD_UnitTest test2.cropPlantingID != CropPlantingID1.ToString()");
            CRAssert.AreEqual("notes1", map3DDB_test2.notes, "Map3DDB_CRUD_UnitTest test2.notes != 'notes1'");
            CRAssert.AreEqual("caption1_1", map3DDB_test2.mapCaption1, "Map3DDB_CRUD_UnitTest test2.mapCaption1 != 'caption1_1'");
            CRAssert.AreEqual("caption2_1", map3DDB_test2.mapCaption2, "Map3DDB_CRUD_UnitTest test2.mapCaption2 != 'caption2_1'");
            CRAssert.AreEqual("caption3_1", map3DDB_test2.mapCaption3, "Map3DDB_CRUD_UnitTest test2.mapCaption3 != 'caption3_1'");
            CRAssert.AreEqual("maptype1_1", map3DDB_test2.mapType1, "Map3DDB_CRUD_UnitTest test2.mapType1 != 'maptype1_1'");
            CRAssert.AreEqual("maptype2_1", map3DDB_test2.mapType2, "Map3DDB_CRUD_UnitTest test2.mapType2 != 'maptype2_1'");
            CRAssert.AreEqual("maptype3_1", map3DDB_test2.mapType3, "Map3DDB_CRUD_UnitTest test2.mapType3 != 'maptype3_1'");
            CRAssert.AreEqual(1000, map3DDB_test2.dateCreatedTicks, "Map3DDB_CRUD_UnitTest test2.dateCreatedTicks != 1000");

            // Changes the object that was read back, not map3DDB_test1, so the update saves a row
            // that already carries the stored key.
            map3DDB_test2.fieldID = fieldid2.ToString();
            map3DDB_test2.farmContactID = farmcontactid2.ToString();
            map3DDB_test2.fileReferenceID1 = filereferenceid1_2.ToString();
            map3DDB_test2.fileReferenceID2 = filereferenceid2_2.ToString();
            map3DDB_test2.fileReferenceID3 = filereferenceid3_2.ToString();
            map3DDB_test2.cropPlantingID = cropplantingid2.ToString();
            map3DDB_test2.notes = "notes2";
            map3DDB_test2.mapCaption1 = "caption1_2";
            map3DDB_test2.mapCaption2 = "caption2_2";
            map3DDB_test2.mapCaption3 = "caption3_2";
            map3DDB_test2.mapType1 = "maptype1_2";
            map3DDB_test2.mapType2 = "maptype2_2";
            map3DDB_test2.mapType3 = "maptype3_2";
            map3DDB_test2.dateCreatedTicks = 2000;
            map3DDB_test2.complete = false;

            // map3DID is unchanged, so the following read by map3DDB_test1.map3DID passes only if
            // this second save replaced the existing row's values.
            Map3DDB_Manager.Save(map3DDB_test2, userDatabase);  // save - second time

            Map3DDB map3DDB_test3 = Map3DDB_Manager.getMap3D(map3DDB_test1.map3DID, userDatabase);

            // Every expected value here is the _2 counterpart, so any column that kept its
            // first-save value fails its own assertion with a message naming that field.
            CRAssert.AreEqual(fieldid2.ToString(), map3DDB_test3.fieldID, "Map3DDB_CRUD_UnitTest test3.fieldID != fieldid2.ToString()");
            CRAssert.AreEqual(farmcontactid2.ToString(), map3DDB_test3.farmContactID, "Map3DDB_CRUD_UnitTest test3.farmContactID != FarmContactID2.ToString()");
            CRAssert.AreEqual(filereferenceid1_2.ToString(), map3DDB_test3.fileReferenceID1, "Map3DDB_CRUD_UnitTest test3.fileReferenceID1 != FileReferenceID1_2.ToString()");
            CRAssert.AreEqual(filereferenceid2_2.ToString(), map3DDB_test3.fileReferenceID2, "Map3DDB_CRUD_UnitTest test3.fileReferenceID2 != FileReferenceID2_2.ToString()");
            CRAssert.AreEqual(filereferenceid3_2.ToString(), map3DDB_test3.fileReferenceID3, "Map3DDB_CRUD_UnitTest test3.fileReferenceID3 != FileReferenceID3_2.ToString()");
            CRAssert.AreEqual(cropplantingid2.ToString(), map3DDB_test3.cropPlantingID, "Map3DDB_CRUD_UnitTest test3.cropPlantingID != CropPlantingID2.ToString()");
            CRAssert.AreEqual("notes2", map3DDB_test3.notes, "Map3DDB_CRUD_UnitTest test3.notes != 'notes2'");
            CRAssert.AreEqual("caption1_2", map3DDB_test3.mapCaption1, "Map3DDB_CRUD_UnitTest test3.mapCaption1 != 'caption1_2'");
            CRAssert.AreEqual("caption2_2", map3DDB_test3.mapCaption2, "Map3DDB_CRUD_UnitTest test3.mapCaption2 != 'caption2_2'");
            CRAssert.AreEqual("caption3_2", map3DDB_test3.mapCaption3, "Map3DDB_CRUD_UnitTest test3.mapCaption3 != 'caption3_2'");
            CRAssert.AreEqual("maptype1_2", map3DDB_test3.mapType1, "Map3DDB_CRUD_UnitTest test3.mapType1 != 'maptype1_2'");
            CRAssert.AreEqual("maptype2_2", map3DDB_test3.mapType2, "Map3DDB_CRUD_UnitTest test3.mapType2 != 'maptype2_2'");
            CRAssert.AreEqual("maptype3_2", map3DDB_test3.mapType3, "Map3DDB_CRUD_UnitTest test3.mapType3 != 'maptype3_2'");
            CRAssert.AreEqual(2000, map3DDB_test3.dateCreatedTicks, "Map3DDB_CRUD_UnitTest test3.dateCreatedTicks != 2000");

            // Deletes through the object from the latest read, whose map3DID equals the original
            // one.
            Map3DDB_Manager.Delete(map3DDB_test3, userDatabase); // delete

            Map3DDB map3DDB_test4 = Map3DDB_Manager.getMap3D(map3DDB_test1.map3DID, userDatabase);

            // Passing means getMap3D returned null for the deleted ID, so no row with that key can
            // still be found.
            CRAssert.AreEqual(true, map3DDB_test4 == null, "Map3DDB_CRUD_UnitTest 60"); // delete
        }
    }
}
