/*
 * Round-trip create, read, update and delete test for variable-rate prescriptions against the test
 * database from Models_UnitTest_Setup. It fills a new record with fresh GUIDs and distinct
 * strings, saves it through VariableRatePrescriptionDB_Manager, reloads it by ID and asserts that
 * a set of fields survived. It then changes the field, date and format, saves again, deletes the
 * reloaded row, and asserts that a further lookup by the same ID gives null.
 */
using System;
using BelroVan;
using SQLite;
using Xamarin.Forms.Xaml;


namespace BelroVan
{

    [CRTestFixture]
    public class VariableRatePrescriptionDB_UnitTest
    {
        /*************************************************/
        [CRTest]
        public void VariableRatePrescriptionDB_CRUD_UnitTest()
        {
            // The test writes to this shared database, so each run adds and then removes its own
            // row.
            UserDatabase db = Models_UnitTest_Setup.UserDatabase;

            // Fresh GUIDs make every ID unique to this run, so an assertion cannot pass on a row
            // left by another run.
            string cropPlantingID = Guid.NewGuid().ToString();
            string cropPlantingID2 = Guid.NewGuid().ToString();

            string fieldID = Guid.NewGuid().ToString();

            string fieldID2 = Guid.NewGuid().ToString();
            string mapFileReferenceID = Guid.NewGuid().ToString();
            string mapFileReferenceID2 = Guid.NewGuid().ToString();
            string legendFileReferenceID1 = Guid.NewGuid().ToString();
            string legendFileReferenceID2 = Guid.NewGuid().ToString();
            string prescriptionFileReferenceID = Guid.NewGuid().ToString();

            // Culture-dependent date text, stored only as dateChanged and never asserted.
            string now = DateTime.Now.ToString();
            DateTime presDate = DateTime.Now;
            DateTime presDate2 = DateTime.Now.AddDays(-1);
            // Three days earlier than now; after reload it must match exactly as a string, which
            // tests that previousDateChanged is stored verbatim.
            string prevDateChanged = DateTime.Now.AddDays(-3).ToString();

            string farmContactID = Guid.NewGuid().ToString();

            string fieldWorkOrderID = Guid.NewGuid().ToString();
            // The constructor has already assigned a new GUID key, and every later lookup uses it.
            VariableRatePrescriptionDB vrp = new VariableRatePrescriptionDB();
            vrp.cropPlantingID = cropPlantingID;
            vrp.fieldID = fieldID;
            vrp.description = "desc 1";
            vrp.farmContactID = farmContactID;
            vrp.fieldID = fieldID;
            vrp.fieldWorkOrderID = fieldWorkOrderID;
            vrp.legendFileReferenceID1 = legendFileReferenceID1;
            vrp.legendFileReferenceID2 = legendFileReferenceID2;
            vrp.machineControllerType = "mct1";
            vrp.map2Name = "map1";
            vrp.mapFileReferenceID = mapFileReferenceID;
            vrp.mapFileReferenceID2 = mapFileReferenceID2;
            vrp.notes = "note 1";
            // Any nonzero year works here; it only has to differ from the constructor's 0.
            vrp.nPKSTotalsCropYear = 2021;
            vrp.prescriptionDate = presDate;
            vrp.prescriptionFileName = "presc 1";
            vrp.prescriptionFileReferenceID = prescriptionFileReferenceID;
            vrp.prescriptionFormat = "1.0.0.0";
            vrp.prescriptionType = "ptype 1";
            vrp.previousDateChanged = prevDateChanged;
            vrp.dateChanged = now;

            //init VariableRatePrescriptionDB saving
            VariableRatePrescriptionDB_Manager.Save(vrp, db);


            // Reloads by key so the assertions compare stored values, not the in-memory object.
            VariableRatePrescriptionDB vrp2 = VariableRatePrescriptionDB_Manager.GetPrescriptionDB(vrp.variableRatePrescriptionID, db);

            CRAssert.AreEqual(cropPlantingID, vrp2.cropPlantingID, "VariableRatePrescriptionDB_CRUD_UnitTest test2.cropPlantingID != cropPlantingID");
            CRAssert.AreEqual(fieldID, vrp2.fieldID, "VariableRatePrescriptionDB_CRUD_UnitTest test2.fieldID != fieldID");
            CRAssert.AreEqual("desc 1", vrp2.description, "VariableRatePrescriptionDB_CRUD_UnitTest test2.description != 'desc 1'");
            // Compares the three-days-earlier string set above with what the database returned.
            CRAssert.AreEqual(prevDateChanged, vrp2.previousDateChanged, "VariableRatePrescriptionDB_CRUD_UnitTest test2.previousDateChanged != ");
            CRAssert.AreEqual("presc 1", vrp2.prescriptionFileName, "VariableRatePrescriptionDB_CRUD_UnitTest test2.prescriptionFileName != 'presc 1'");
            CRAssert.AreEqual("note 1", vrp2.notes, "VariableRatePrescriptionDB_CRUD_UnitTest test2.notes != 'note 1'");
            CRAssert.AreEqual("1.0.0.0", vrp2.prescriptionFormat, "VariableRatePrescriptionDB_CRUD_UnitTest test2.prescriptionFormat != 'note 1'");
            CRAssert.AreEqual("map1", vrp2.map2Name, "VariableRatePrescriptionDB_CRUD_UnitTest " + "map2Name");
            CRAssert.AreEqual("ptype 1", vrp2.prescriptionType, "VariableRatePrescriptionDB_CRUD_UnitTest " + "prescriptionType");

            //do an update
            vrp2.fieldID = fieldID2;

            // One day before presDate, so the stored date differs from the first save.
            vrp2.prescriptionDate = presDate2;
            vrp2.prescriptionFormat = "1.2.0.0";

            //init VariableRatePrescriptionDB saving
            VariableRatePrescriptionDB_Manager.Save(vrp2, db);

            //delete the VariableRatePrescriptionDB
            VariableRatePrescriptionDB_Manager.Delete(VariableRatePrescriptionDB_Manager.GetPrescriptionDB(vrp.variableRatePrescriptionID, db), db);

            // After the delete, a lookup by the same key is expected to return null rather than
            // throw.
            VariableRatePrescriptionDB vrp3 = VariableRatePrescriptionDB_Manager.GetPrescriptionDB(vrp.variableRatePrescriptionID, db);

            // The null check is wrapped as a bool so that AreEqual can compare it with true.
            CRAssert.AreEqual(true, vrp3 == null, "VariableRatePrescriptionDB_CRUD_UnitTest delete failed");

        }





    }
}
