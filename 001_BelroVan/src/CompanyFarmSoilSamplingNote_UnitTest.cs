/*
 * Runs a create, read, update and delete cycle for soil sampling notes through
 * CompanyFarmSoilSamplingNoteDB_Manager against the shared test database. It checks every field
 * after each save and confirms the note is gone after deletion.
 */
using System;
using Xamarin.Forms;

namespace BelroVan
{
    [CRTestFixture]
    public class CompanyFarmSoilSamplingNote_UnitTest
    {
        public CompanyFarmSoilSamplingNote_UnitTest()
        {
        }

        [CRTest]
        public void CompanyFarmSoilSamplingNote_CRUD_UnitTest()
        {
            // Every call in the test uses this one database from the shared setup, so the setup
            // has to have created it first.
            var userDatabase = Models_UnitTest_Setup.UserDatabase;

            // Fresh GUIDs on each run keep the company and farm values distinct between the create
            // and modify phases.
            Guid companyID_0 = Guid.NewGuid();
            Guid companyID_1 = Guid.NewGuid();
            Guid farmID_0 = Guid.NewGuid();
            Guid farmID_1 = Guid.NewGuid();

            // Create
            var csssn = new CompanyFarmSoilSamplingNoteDB()
            {
                companyID = companyID_0.ToString(),
                farmID = farmID_0.ToString(),
                defaultSampleType = "dst1",
                season = "season1",
                note = "note1",
            };

            CompanyFarmSoilSamplingNoteDB_Manager.Save(csssn, userDatabase);

            // The lookup uses the key the constructor generated, since the initializer above does
            // not set one.
            var csssnCheck = CompanyFarmSoilSamplingNoteDB_Manager.getCompanyFarmSoilSamplingNote(csssn.companyFarmSoilSamplingNoteID, userDatabase);

            CRAssert.AreEqual(companyID_0.ToString(), csssnCheck.companyID, "CompanyFarmSoilSamplingNote_CRUD_UnitTest 1");
            CRAssert.AreEqual(farmID_0.ToString(), csssnCheck.farmID, "CompanyFarmSoilSamplingNote_CRUD_UnitTest 2");
            CRAssert.AreEqual("dst1", csssnCheck.defaultSampleType, "CompanyFarmSoilSamplingNote_CRUD_UnitTest 3");
            CRAssert.AreEqual("season1", csssnCheck.season, "CompanyFarmSoilSamplingNote_CRUD_UnitTest 4");
            CRAssert.AreEqual("note1", csssnCheck.note, "CompanyFarmSoilSamplingNote_CRUD_UnitTest 5");


            // Modify
            csssnCheck.companyID = companyID_1.ToString();
            csssnCheck.farmID = farmID_1.ToString();
            csssnCheck.defaultSampleType = "dst2";
            csssnCheck.season = "season2";
            csssnCheck.note = "note2";
            // Saving the fetched object again keeps the same key, so this checks that Save
            // overwrites the existing note rather than adding another.
            CompanyFarmSoilSamplingNoteDB_Manager.Save(csssnCheck, userDatabase);

            var csssnCheck2 = CompanyFarmSoilSamplingNoteDB_Manager.getCompanyFarmSoilSamplingNote(csssn.companyFarmSoilSamplingNoteID, userDatabase);

            // Each assertion carries its own numbered message, so a failure points to the exact
            // field and phase.
            CRAssert.AreEqual(companyID_1.ToString(), csssnCheck2.companyID, "CompanyFarmSoilSamplingNote_CRUD_UnitTest 11");
            CRAssert.AreEqual(farmID_1.ToString(), csssnCheck2.farmID, "CompanyFarmSoilSamplingNote_CRUD_UnitTest 12");
            CRAssert.AreEqual("dst2", csssnCheck2.defaultSampleType, "CompanyFarmSoilSamplingNote_CRUD_UnitTest 13");
            CRAssert.AreEqual("season2", csssnCheck2.season, "CompanyFarmSoilSamplingNote_CRUD_UnitTest 14");
            CRAssert.AreEqual("note2", csssnCheck2.note, "CompanyFarmSoilSamplingNote_CRUD_UnitTest 15");


            // Delete
            CompanyFarmSoilSamplingNoteDB_Manager.Delete(csssnCheck2, userDatabase);

            var csssnCheck3 = CompanyFarmSoilSamplingNoteDB_Manager.getCompanyFarmSoilSamplingNote(csssn.companyFarmSoilSamplingNoteID, userDatabase);

            // After Delete, the lookup is expected to return null rather than throw.
            CRAssert.AreEqual(true, csssnCheck3 == null, "CompanyFarmSoilSamplingNote_CRUD_UnitTest delete");
        }

    }
}
