/*
 * Runs a full create, read, update and delete round trip for CompanySoilSamplePackageDB against
 * the shared test database from Models_UnitTest_Setup. One record is saved, read back by its
 * companySoilSamplePackageID, changed and saved again, then deleted, and CRAssert checks each
 * stage. Every lookup uses the first object's ID, so the test depends on the second Save updating
 * that same row rather than adding one under a new key.
 */
using System;

namespace BelroVan
{
	[CRTestFixture]
	public class CompanySoilSamplePackage_UnitTest
	{

		[CRTest]
		public void CompanySoilSamplePackage_CRUD_UnitTest()
		{
			UserDatabase db = Models_UnitTest_Setup.UserDatabase;

			// Fresh random GUIDs keep this run's company values apart from any other rows in the
			// shared database.
			Guid company1 = Guid.NewGuid();
			Guid company2 = Guid.NewGuid();
			Guid soilSamplePackage1 = Guid.NewGuid();
			Guid soilSamplePackage2 = Guid.NewGuid();

            //create the first item
            CompanySoilSamplePackageDB companySoilSampleDB = new CompanySoilSamplePackageDB
            {
                companyID = company1.ToString(),
                soilSamplePackageName = "sspn1",
                sortOrder = 1001
            };

            CompanySoilSamplePackageDB_Manager.Save(companySoilSampleDB, db);

            //pull it back and test it
            CompanySoilSamplePackageDB newData = CompanySoilSamplePackageDB_Manager.getCompanySoilSamplePackage(companySoilSampleDB.companySoilSamplePackageID, db);
            CRAssert.AreEqual(company1.ToString(), newData.companyID, "CompanySoilSamplePackage_CRUD_UnitTest 1");
            CRAssert.AreEqual("sspn1", newData.soilSamplePackageName, "CompanySoilSamplePackage_CRUD_UnitTest 2");
            CRAssert.AreEqual(1001, newData.sortOrder, "CompanySoilSamplePackage_CRUD_UnitTest 3");

            //update it to something new and test it
            newData.companyID = company2.ToString();
            newData.soilSamplePackageName = "sspn2";
            newData.sortOrder = 1002;
            // The object being saved here was read back from the database, so it carries the
            // original key, and the later lookup expects the old values to be overwritten.
            CompanySoilSamplePackageDB_Manager.Save(newData, db);

            //pull it back and test it
            CompanySoilSamplePackageDB newData2 = CompanySoilSamplePackageDB_Manager.getCompanySoilSamplePackage(companySoilSampleDB.companySoilSamplePackageID, db);
            CRAssert.AreEqual(company2.ToString(), newData2.companyID, "CompanySoilSamplePackage_CRUD_UnitTest 11");
            CRAssert.AreEqual("sspn2", newData2.soilSamplePackageName, "CompanySoilSamplePackage_CRUD_UnitTest 12");
            CRAssert.AreEqual(1002, newData2.sortOrder, "CompanySoilSamplePackage_CRUD_UnitTest 13");

            //delete the record and check to make sure it's gone
            CompanySoilSamplePackageDB_Manager.Delete(newData2, db);

            //pull it back and test it
            CompanySoilSamplePackageDB newData3 = CompanySoilSamplePackageDB_Manager.getCompanySoilSamplePackage(companySoilSampleDB.companySoilSamplePackageID, db);
			// After Delete, the lookup is expected to return null rather than an empty object.
			CRAssert.AreEqual(true, newData3 == null, $"{nameof(CompanySoilSamplePackage_CRUD_UnitTest)} delete");
		}
	}
}
