/*
 * Exercises a full create, read, update and delete round trip for one plant stand observation
 * record against the shared test user database. One object is filled with a first set of values,
 * saved through PlantStandObservationDB_Manager, read back by its ID and compared field by field.
 * The read copy is then changed to a second set of values, saved again, read back by the same ID
 * and compared again. Finally the record is deleted, and the lookup must then return null. The
 * steps must run in this order, because every read uses the ID of the object created first.
 */
using System;
using System.Json;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;

namespace BelroVan
{
    /// <summary>
    /// The class is a fixture with a single test method and keeps no state between tests.
    /// </summary>
    [CRTestFixture]
    public class PlantStandObservationDB_UnitTest
    {
        /// <summary>
        /// The parameterless constructor does nothing, because every value the test needs is
        /// created inside the test method.
        /// </summary>
        public PlantStandObservationDB_UnitTest() {}

        [CRTest]
        public void PlantStandObservationDB_CRUD_UnitTest()
        {
            // The test reuses the database opened by Models_UnitTest_Setup. The later calls apply
            // the null-forgiving operator to it, so the test assumes that setup has already run
            // and left this value non-null.
            UserDatabase? database = Models_UnitTest_Setup.UserDatabase;

            // Fresh GUID strings for every foreign key keep each run's values unique, so a match
            // on read-back can only come from this save and not from rows left by earlier runs.
            // Each key gets two IDs: one for the first pass and one for the update pass.
            string cropPlantingID = Guid.NewGuid().ToString();
            string cropPlantingID2 = Guid.NewGuid().ToString();
            string fieldID = Guid.NewGuid().ToString();
            string fieldID2 = Guid.NewGuid().ToString();

            // The file reference IDs come in pairs for each zone and for the whole field. The _1
            // set goes into the initial record and the _2 set into the update, so the second read
            // can show that each column was overwritten.
            string fileReferenceIDZone1_1 = Guid.NewGuid().ToString();
            string fileReferenceIDZone2_1 = Guid.NewGuid().ToString();
            string fileReferenceIDZone3_1 = Guid.NewGuid().ToString();
            string fileReferenceIDZone4_1 = Guid.NewGuid().ToString();
            string fileReferenceIDZone5_1 = Guid.NewGuid().ToString(); 
            string fileReferenceIDZone1_2 = Guid.NewGuid().ToString();
            string fileReferenceIDZone2_2 = Guid.NewGuid().ToString();
            string fileReferenceIDZone3_2 = Guid.NewGuid().ToString();
            string fileReferenceIDZone4_2 = Guid.NewGuid().ToString();
            string fileReferenceIDZone5_2 = Guid.NewGuid().ToString(); 
            string fileReferenceIDField_1 = Guid.NewGuid().ToString(); 
            string fileReferenceIDField_2 = Guid.NewGuid().ToString(); 
            
            string farmContactID_1 = Guid.NewGuid().ToString();
            string farmContactID_2 = Guid.NewGuid().ToString();

            string fieldWorkOrderID_1 = Guid.NewGuid().ToString();
            string fieldWorkOrderID_2 = Guid.NewGuid().ToString();
            
            string fieldOperationID_1 = Guid.NewGuid().ToString();
            string fieldOperationID_2 = Guid.NewGuid().ToString();
            
            string gpsLocationID_1 = Guid.NewGuid().ToString();
            string gpsLocationID_2 = Guid.NewGuid().ToString();

            // Every property gets a distinct, non-default value tagged with 1. A column that is
            // dropped, swapped with another or left at its default therefore shows up as a failed
            // assertion. plantStandObservationID is not assigned in this initializer, yet every
            // read below takes it from this object.
            PlantStandObservationDB plantStandObservationDB = new()
            {
                cropPlantingID = cropPlantingID,
                fieldID = fieldID,
                plantStandUnit = "psu1", 
                plantStandZone1 = 101.1, plantStandZone2 = 102.1, plantStandZone3 = 103.1, plantStandZone4 = 104.1, plantStandZone5 = 105.1,
                plantStandAvg = 130.1,
                fileReferenceIDZone1 = fileReferenceIDZone1_1, fileReferenceIDZone2 = fileReferenceIDZone2_1, fileReferenceIDZone3 = fileReferenceIDZone3_1, fileReferenceIDZone4 = fileReferenceIDZone4_1, fileReferenceIDZone5 = fileReferenceIDZone5_1,
                notes = "note1",
                fileReferenceIDField = fileReferenceIDField_1,
                farmContactID = farmContactID_1,
                observationDateTicks = 1001,
                fieldWorkOrderID = fieldWorkOrderID_1,
                fieldOperationID = fieldOperationID_1,
                GPSLocationID = gpsLocationID_1,
                complete = false,
                fileRefRotZone1 = 11,
                fileRefRotZone2 = 21,
                fileRefRotZone3 = 31,
                fileRefRotZone4 = 41,
                fileRefRotZone5 = 51,
                fileRefRotField = 61,
                plantStandCountsZone1 = "111",
                plantStandCountsZone2 = "121",
                plantStandCountsZone3 = "131",
                plantStandCountsZone4 = "141",
                plantStandCountsZone5 = "151",
                rowSpacing = "rs1",
                plantStandCountLength = "pscl1"
            };
    
            // This is the first save, of a new record. The test expects the same Save call to
            // handle the update further down as well.
            PlantStandObservationDB_Manager.Save(plantStandObservationDB, database!);

            // The record is read back using the original object's ID, and test2 is then checked
            // field by field against the values set above.
            PlantStandObservationDB test2 = PlantStandObservationDB_Manager.getPlantStandObservation(plantStandObservationDB.plantStandObservationID, database!);
            CRAssert.AreEqual(cropPlantingID, test2.cropPlantingID, "PlantStandObservationDB_CRUD_UnitTest test2.cropPlantingID != cropPlantingID");
            CRAssert.AreEqual(fieldID, test2.fieldID, "PlantStandObservationDB_CRUD_UnitTest test2.fieldID != fieldID");
            CRAssert.AreEqual("psu1", test2.plantStandUnit, "PlantStandObservationDB_CRUD_UnitTest test2.plantStandUnit != 'psu1'");
            // Doubles are compared for exact equality, so storage must return the same double that
            // was written: 101.1 must come back as 101.1, not as a rounded neighbour.
            CRAssert.AreEqual(101.1, test2.plantStandZone1, "PlantStandObservationDB_CRUD_UnitTest test2.plantStandZone1 != 101.1");
            CRAssert.AreEqual(102.1, test2.plantStandZone2, "PlantStandObservationDB_CRUD_UnitTest test2.plantStandZone2 != 102.1");
            CRAssert.AreEqual(103.1, test2.plantStandZone3, "PlantStandObservationDB_CRUD_UnitTest test2.plantStandZone3 != 103.1");
            CRAssert.AreEqual(104.1, test2.plantStandZone4, "PlantStandObservationDB_CRUD_UnitTest test2.plantStandZone4 != 104.1");
            CRAssert.AreEqual(105.1, test2.plantStandZone5, "PlantStandObservationDB_CRUD_UnitTest test2.plantStandZone5 != 105.1");
            CRAssert.AreEqual(130.1, test2.plantStandAvg, "PlantStandObservationDB_CRUD_UnitTest test2.plantStandZone5 != 130.1");
            CRAssert.AreEqual(fileReferenceIDZone1_1, test2.fileReferenceIDZone1, "PlantStandObservationDB_CRUD_UnitTest test2.fileReferenceIDZone1 != fileReferenceIDZone1_1");
            CRAssert.AreEqual(fileReferenceIDZone2_1, test2.fileReferenceIDZone2, "PlantStandObservationDB_CRUD_UnitTest test2.fileReferenceIDZone2 != fileReferenceIDZone2_1");
            CRAssert.AreEqual(fileReferenceIDZone3_1, test2.fileReferenceIDZone3, "PlantStandObservationDB_CRUD_UnitTest test2.fileReferenceIDZone3 != fileReferenceIDZone3_1");
            CRAssert.AreEqual(fileReferenceIDZone4_1, test2.fileReferenceIDZone4, "PlantStandObservationDB_CRUD_UnitTest test2.fileReferenceIDZone4 != fileReferenceIDZone4_1");
            CRAssert.AreEqual(fileReferenceIDZone5_1, test2.fileReferenceIDZone5, "PlantStandObservationDB_CRUD_UnitTest test2.fileReferenceIDZone5 != fileReferenceIDZone5_1");
            CRAssert.AreEqual("note1", test2.notes, "PlantStandObservationDB_CRUD_UnitTest test2.notes != 'note1'");
            CRAssert.AreEqual(fileReferenceIDField_1, test2.fileReferenceIDField, "PlantStandObservationDB_CRUD_UnitTest test2.fileReferenceIDField != fileReferenceIDField_1");
            CRAssert.AreEqual(farmContactID_1, test2.farmContactID, "PlantStandObservationDB_CRUD_UnitTest test2.farmContactID != farmContactID_1");
            // observationDateTicks is compared as a plain number with no date conversion, so 1001
            // must come back unchanged.
            CRAssert.AreEqual(1001, test2.observationDateTicks, "PlantStandObservationDB_CRUD_UnitTest test2.observationDateTicks != 1001");
            CRAssert.AreEqual(fieldWorkOrderID_1, test2.fieldWorkOrderID, "PlantStandObservationDB_CRUD_UnitTest test2.fieldWorkOrderID != fieldWorkOrderID_1");
            CRAssert.AreEqual(fieldOperationID_1, test2.fieldOperationID, "PlantStandObservationDB_CRUD_UnitTest test2.fieldOperationID != fieldOperationID_1");
            CRAssert.AreEqual(gpsLocationID_1, test2.GPSLocationID, "PlantStandObservationDB_CRUD_UnitTest test2.gpsLocationID != gpsLocationID_1");
            // complete starts as false here and is set to true in the update, so both boolean
            // states are read back once.
            CRAssert.AreEqual(false, test2.complete, "PlantStandObservationDB_CRUD_UnitTest test2.complete != false");
            // The fileRefRot values are the integers 11 to 61 on the first pass and 12 to 62 on
            // the second. The tens digit marks the zone (6 for the field) and the units digit
            // marks the pass, so a swapped column fails with a number that shows which fields were
            // mixed up.
            CRAssert.AreEqual(11, test2.fileRefRotZone1, "PlantStandObservationDB_CRUD_UnitTest test2.fileRefRotZone1 != 11");
            CRAssert.AreEqual(21, test2.fileRefRotZone2, "PlantStandObservationDB_CRUD_UnitTest test2.fileRefRotZone2 != 21");
            CRAssert.AreEqual(31, test2.fileRefRotZone3, "PlantStandObservationDB_CRUD_UnitTest test2.fileRefRotZone3 != 31");
            CRAssert.AreEqual(41, test2.fileRefRotZone4, "PlantStandObservationDB_CRUD_UnitTest test2.fileRefRotZone4 != 41");
            CRAssert.AreEqual(51, test2.fileRefRotZone5, "PlantStandObservationDB_CRUD_UnitTest test2.fileRefRotZone5 != 51");
            CRAssert.AreEqual(61, test2.fileRefRotField, "PlantStandObservationDB_CRUD_UnitTest test2.fileRefRotField != 61");
            // The zone count fields are strings that hold digits, and they are compared as text,
            // so "111" must come back as exactly that string.
            CRAssert.AreEqual("111", test2.plantStandCountsZone1, "PlantStandObservationDB_CRUD_UnitTest test2.plantStandCountsZone1 != 111");
            CRAssert.AreEqual("121", test2.plantStandCountsZone2, "PlantStandObservationDB_CRUD_UnitTest test2.plantStandCountsZone2 != 121");
            CRAssert.AreEqual("131", test2.plantStandCountsZone3, "PlantStandObservationDB_CRUD_UnitTest test2.plantStandCountsZone2 != 131");
            CRAssert.AreEqual("141", test2.plantStandCountsZone4, "PlantStandObservationDB_CRUD_UnitTest test2.plantStandCountsZone2 != 141");
            CRAssert.AreEqual("151", test2.plantStandCountsZone5, "PlantStandObservationDB_CRUD_UnitTest test2.plantStandCountsZone2 != 151");
            CRAssert.AreEqual("rs1", test2.rowSpacing, "PlantStandObservationDB_CRUD_UnitTest test2.rowSpacing != rs1");
            CRAssert.AreEqual("pscl1", test2.plantStandCountLength, "PlantStandObservationDB_CRUD_UnitTest test2.plantStandCountLength != pscl1");

            // For the update pass, test2, the object returned by the read, is modified in place
            // and then saved; the original object is not reused.
            test2.cropPlantingID = cropPlantingID2;
            test2.fieldID = fieldID2;
            test2.plantStandUnit = "psu2"; 
            // Each second-pass value differs from its first-pass value only in the last digit
            // (101.1 becomes 101.2, and so on). That is enough for every assertion below to tell
            // an updated column from a stale one.
            test2.plantStandZone1 = 101.2; test2.plantStandZone2 = 102.2; test2.plantStandZone3 = 103.2; test2.plantStandZone4 = 104.2; test2.plantStandZone5 = 105.2;
            test2.plantStandAvg = 130.2;
            test2.fileReferenceIDZone1 = fileReferenceIDZone1_2; test2.fileReferenceIDZone2 = fileReferenceIDZone2_2; test2.fileReferenceIDZone3 = fileReferenceIDZone3_2; test2.fileReferenceIDZone4 = fileReferenceIDZone4_2; test2.fileReferenceIDZone5 = fileReferenceIDZone5_2;
            test2.notes = "note2";
            test2.fileReferenceIDField = fileReferenceIDField_2;
            test2.farmContactID = farmContactID_2;
            test2.observationDateTicks = 1002;
            test2.fieldWorkOrderID = fieldWorkOrderID_2;
            test2.fieldOperationID = fieldOperationID_2;
            test2.GPSLocationID = gpsLocationID_2;
            // complete changes from false to true, which covers the other boolean value.
            test2.complete = true;
            test2.fileRefRotZone1 = 12;
            test2.fileRefRotZone2 = 22;
            test2.fileRefRotZone3 = 32;
            test2.fileRefRotZone4 = 42;
            test2.fileRefRotZone5 = 52;
            test2.fileRefRotField = 62;
            test2.plantStandCountsZone1 = "112";
            test2.plantStandCountsZone2 = "122";
            test2.plantStandCountsZone3 = "132";
            test2.plantStandCountsZone4 = "142";
            test2.plantStandCountsZone5 = "152";
            test2.rowSpacing = "rs2";
            test2.plantStandCountLength = "pscl2";

            // This is the second Save for the same ID. The re-read below still uses
            // plantStandObservationDB.plantStandObservationID, so the test passes only if this
            // save updates the existing record under that ID.
            PlantStandObservationDB_Manager.Save(test2, database!);

            // test3 is fetched with the original object's ID, and every field must now hold its
            // second-pass value.
            PlantStandObservationDB test3 = PlantStandObservationDB_Manager.getPlantStandObservation(plantStandObservationDB.plantStandObservationID, database!);
            CRAssert.AreEqual(cropPlantingID2, test3.cropPlantingID, "PlantStandObservationDB_CRUD_UnitTest test3.cropPlantingID != cropPlantingID2");
            CRAssert.AreEqual(fieldID2, test3.fieldID, "PlantStandObservationDB_CRUD_UnitTest test3.fieldID != fieldID2");
            CRAssert.AreEqual("psu2", test3.plantStandUnit, "PlantStandObservationDB_CRUD_UnitTest test3.plantStandUnit != 'psu2'");
            CRAssert.AreEqual(101.2, test3.plantStandZone1, "PlantStandObservationDB_CRUD_UnitTest test3.plantStandZone1 != 101.2");
            CRAssert.AreEqual(102.2, test3.plantStandZone2, "PlantStandObservationDB_CRUD_UnitTest test3.plantStandZone2 != 102.2");
            CRAssert.AreEqual(103.2, test3.plantStandZone3, "PlantStandObservationDB_CRUD_UnitTest test3.plantStandZone3 != 103.2");
            CRAssert.AreEqual(104.2, test3.plantStandZone4, "PlantStandObservationDB_CRUD_UnitTest test3.plantStandZone4 != 104.2");
            CRAssert.AreEqual(105.2, test3.plantStandZone5, "PlantStandObservationDB_CRUD_UnitTest test3.plantStandZone5 != 105.2");
            CRAssert.AreEqual(130.2, test3.plantStandAvg, "PlantStandObservationDB_CRUD_UnitTest test3.plantStandZone5 != 130.2");
            CRAssert.AreEqual(fileReferenceIDZone1_2, test3.fileReferenceIDZone1, "PlantStandObservationDB_CRUD_UnitTest test3.fileReferenceIDZone1 != fileReferenceIDZone1_2");
            CRAssert.AreEqual(fileReferenceIDZone2_2, test3.fileReferenceIDZone2, "PlantStandObservationDB_CRUD_UnitTest test3.fileReferenceIDZone2 != fileReferenceIDZone2_2");
            CRAssert.AreEqual(fileReferenceIDZone3_2, test3.fileReferenceIDZone3, "PlantStandObservationDB_CRUD_UnitTest test3.fileReferenceIDZone3 != fileReferenceIDZone3_2");
            CRAssert.AreEqual(fileReferenceIDZone4_2, test3.fileReferenceIDZone4, "PlantStandObservationDB_CRUD_UnitTest test3.fileReferenceIDZone4 != fileReferenceIDZone4_2");
            CRAssert.AreEqual(fileReferenceIDZone5_2, test3.fileReferenceIDZone5, "PlantStandObservationDB_CRUD_UnitTest test3.fileReferenceIDZone5 != fileReferenceIDZone5_2");
            CRAssert.AreEqual("note2", test3.notes, "PlantStandObservationDB_CRUD_UnitTest test3.notes != 'note2'");
            CRAssert.AreEqual(fileReferenceIDField_2, test3.fileReferenceIDField, "PlantStandObservationDB_CRUD_UnitTest test3.fileReferenceIDField != fileReferenceIDField_2");
            CRAssert.AreEqual(farmContactID_2, test3.farmContactID, "PlantStandObservationDB_CRUD_UnitTest test3.farmContactID != farmContactID_2");
            CRAssert.AreEqual(1002, test3.observationDateTicks, "PlantStandObservationDB_CRUD_UnitTest test3.observationDateTicks != 1002");
            CRAssert.AreEqual(fieldWorkOrderID_2, test3.fieldWorkOrderID, "PlantStandObservationDB_CRUD_UnitTest test3.fieldWorkOrderID != fieldWorkOrderID_2");
            CRAssert.AreEqual(fieldOperationID_2, test3.fieldOperationID, "PlantStandObservationDB_CRUD_UnitTest test3.fieldOperationID != fieldOperationID_2");
            CRAssert.AreEqual(gpsLocationID_2, test3.GPSLocationID, "PlantStandObservationDB_CRUD_UnitTest test3.gpsLocationID != gpsLocationID_2");
            // Confirms that the boolean column was overwritten from false to true.
            CRAssert.AreEqual(true, test3.complete, "PlantStandObservationDB_CRUD_UnitTest test3.complete != true");
            CRAssert.AreEqual(12, test3.fileRefRotZone1, "PlantStandObservationDB_CRUD_UnitTest test3.fileRefRotZone1 != 12");
            CRAssert.AreEqual(22, test3.fileRefRotZone2, "PlantStandObservationDB_CRUD_UnitTest test3.fileRefRotZone2 != 22");
            CRAssert.AreEqual(32, test3.fileRefRotZone3, "PlantStandObservationDB_CRUD_UnitTest test3.fileRefRotZone3 != 32");
            CRAssert.AreEqual(42, test3.fileRefRotZone4, "PlantStandObservationDB_CRUD_UnitTest test3.fileRefRotZone4 != 42");
            CRAssert.AreEqual(52, test3.fileRefRotZone5, "PlantStandObservationDB_CRUD_UnitTest test3.fileRefRotZone5 != 52");
            CRAssert.AreEqual(62, test3.fileRefRotField, "PlantStandObservationDB_CRUD_UnitTest test3.fileRefRotField != 62");
            CRAssert.AreEqual("112", test3.plantStandCountsZone1, "PlantStandObservationDB_CRUD_UnitTest test3.plantStandCountsZone1 != 112");
            CRAssert.AreEqual("122", test3.plantStandCountsZone2, "PlantStandObservationDB_CRUD_UnitTest test3.plantStandCountsZone2 != 122");
            CRAssert.AreEqual("132", test3.plantStandCountsZone3, "PlantStandObservationDB_CRUD_UnitTest test3.plantStandCountsZone2 != 132");
            CRAssert.AreEqual("142", test3.plantStandCountsZone4, "PlantStandObservationDB_CRUD_UnitTest test3.plantStandCountsZone2 != 142");
            CRAssert.AreEqual("152", test3.plantStandCountsZone5, "PlantStandObservationDB_CRUD_UnitTest test3.plantStandCountsZone2 != 152");
            CRAssert.AreEqual("rs2", test3.rowSpacing, "PlantStandObservationDB_CRUD_UnitTest test3.rowSpacing != rs2");
            CRAssert.AreEqual("pscl2", test3.plantStandCountLength, "PlantStandObservationDB_CRUD_UnitTest test3.plantStandCountLength != pscl2");

            // The record is removed using the most recent read copy, test3, which carries the same
            // ID.
            PlantStandObservationDB_Manager.Delete(test3, database!);
            
            // test4 is declared without ?, yet the test expects the lookup to return null once the
            // ID has been deleted.
            PlantStandObservationDB test4 = PlantStandObservationDB_Manager.getPlantStandObservation(plantStandObservationDB.plantStandObservationID, database!);
            // Comparing true with test4 == null turns the null check into a boolean assertion, so
            // a surviving record fails with the delete message.
            CRAssert.AreEqual(true, test4 == null, "PlantStandObservationDB_CRUD_UnitTest delete failed");
        }
    }
}
