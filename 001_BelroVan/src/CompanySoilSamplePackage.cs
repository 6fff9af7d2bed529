/*
 * Stores a company's soil sample packages, each a name and sort order tied to a company ID, in the
 * local database and queues each change for upload. Save looks a package up by ID and, through
 * DataIsTheSameAs, inserts it, updates it with a new dateChanged, or leaves it alone. Delete
 * queues a deletion upload before removing the row. GetCompanySoilSamplePackages lists the
 * packages of one company, and the test fixture checks that this list grows from one to two as
 * packages are saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelroVan;
using SQLite;


namespace BelroVan
{
    public static class CompanySoilSamplePackageDB_Manager
    {
        /// <summary>
        /// Returns the package only when exactly one row has the ID; zero or several matches give
        /// null.
        /// </summary>
        public static CompanySoilSamplePackageDB getCompanySoilSamplePackage(string companySoilSamplePackageID, UserDatabase userDatabase)
        {
            // check in local database for companySoilSamplePackage
            List<CompanySoilSamplePackageDB> companySoilSamplePackages = userDatabase.getCon().Query<CompanySoilSamplePackageDB>("select * from  CompanySoilSamplePackageDB where companySoilSamplePackageID=?", companySoilSamplePackageID);
            if (companySoilSamplePackages.Count == 1) // should be 1 or 0 in the list...
            {
                return companySoilSamplePackages[0];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns true only when a row was inserted or updated; a stored package with the same ID,
        /// company, name and sort order is left alone and nothing is queued.
        /// </summary>
        public static bool Save(this CompanySoilSamplePackageDB companySoilSamplePackageDB, UserDatabase userDatabase)
        {
            bool dataChanged = false;
            DatabaseWrapper dbconn = userDatabase.getCon();

            CompanySoilSamplePackageDB companySoilSamplePackageDBInLocal = null;
            List<CompanySoilSamplePackageDB> companySoilSamplePackages = dbconn.Query<CompanySoilSamplePackageDB>("select * from CompanySoilSamplePackageDB where companySoilSamplePackageID=?", companySoilSamplePackageDB.companySoilSamplePackageID);
            if (companySoilSamplePackages != null && companySoilSamplePackages.Count > 0)
                companySoilSamplePackageDBInLocal = companySoilSamplePackages[0];


            // Both branches queue JSON with the flag false under the package's ID and type name;
            // Delete passes true.
            if (companySoilSamplePackageDBInLocal != null)     // RECORD exists locally
            {
                // The new timestamp is applied only after comparing, so dateChanged never affects
                // the decision.
                if (!(companySoilSamplePackageDB.DataIsTheSameAs(companySoilSamplePackageDBInLocal)))  // if NOT the same, then update
                {
                    // Update local DB
                    companySoilSamplePackageDB.dateChanged = DateTime.UtcNow.Ticks.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    dbconn.Update(companySoilSamplePackageDB);

                    // Add to upload list so other app's will get a new value from server
                    userDatabase.addUploadString(CompanySoilSamplePackage_Sync.toJsonObject(companySoilSamplePackageDB, false), companySoilSamplePackageDB.companySoilSamplePackageID, typeof(CompanySoilSamplePackageDB).ToString());
                    dataChanged = true;
                }
            }
            else    // RECORD does not exist locally
            {
                // Add it to the local database
                companySoilSamplePackageDB.dateChanged = DateTime.UtcNow.Ticks.ToString(System.Globalization.CultureInfo.InvariantCulture);
                dbconn.Insert(companySoilSamplePackageDB);

                // Add to upload list so other app's will get a new value from server
                userDatabase.addUploadString(CompanySoilSamplePackage_Sync.toJsonObject(companySoilSamplePackageDB, false), companySoilSamplePackageDB.companySoilSamplePackageID, typeof(CompanySoilSamplePackageDB).ToString());
                dataChanged = true;
            }

            return dataChanged;

        }

        /// <summary>
        /// Copies ID, company, name and sort order; dateChanged is not copied.
        /// </summary>
        public static CompanySoilSamplePackageDB Clone(this CompanySoilSamplePackageDB source)
        {
            CompanySoilSamplePackageDB newCompanySoilSamplePackageDB = new CompanySoilSamplePackageDB
            { companySoilSamplePackageID = source.companySoilSamplePackageID, companyID = source.companyID, soilSamplePackageName = source.soilSamplePackageName, sortOrder = source.sortOrder
            };
            return newCompanySoilSamplePackageDB;
        }

        /// <summary>
        /// Queues the upload, flagged true with the new timestamp, before deleting the row by ID
        /// through Query.
        /// </summary>
        public static void Delete(this CompanySoilSamplePackageDB companySoilSamplePackageDB, UserDatabase userDatabase)
        {
            DatabaseWrapper dbconn = userDatabase.getCon();

            // Update local DB
            companySoilSamplePackageDB.dateChanged = DateTime.UtcNow.Ticks.ToString(System.Globalization.CultureInfo.InvariantCulture);

            // Add to upload list so other app's will get a new value from server
            userDatabase.addUploadString(CompanySoilSamplePackage_Sync.toJsonObject(companySoilSamplePackageDB, true), companySoilSamplePackageDB.companySoilSamplePackageID, typeof(CompanySoilSamplePackageDB).ToString());

            // Delete it
            dbconn.Query<CompanySoilSamplePackageDB>("delete from CompanySoilSamplePackageDB where companySoilSamplePackageID=?", companySoilSamplePackageDB.companySoilSamplePackageID);

        }


        /// <summary>
        /// Compares the four content fields only, not timestamps.
        /// </summary>
        public static bool DataIsTheSameAs(this CompanySoilSamplePackageDB companySoilSamplePackage1, CompanySoilSamplePackageDB companySoilSamplePackage2)
        {
            if (companySoilSamplePackage1.companySoilSamplePackageID != companySoilSamplePackage2.companySoilSamplePackageID)
                return false;
            if (companySoilSamplePackage1.companyID != companySoilSamplePackage2.companyID)
                return false;
            if (companySoilSamplePackage1.soilSamplePackageName != companySoilSamplePackage2.soilSamplePackageName)
                return false;
            if (companySoilSamplePackage1.sortOrder != companySoilSamplePackage2.sortOrder)
                return false;

            return true;
        }

        /// <summary>
        /// No ORDER BY is applied, so the list is not sorted by sortOrder; a null company gives an
        /// empty list without querying.
        /// </summary>
        public static List<CompanySoilSamplePackageDB> GetCompanySoilSamplePackages(this CompanyDB companyDB, UserDatabase userDatabase)
        {
            List<CompanySoilSamplePackageDB> companySoilSamplePackageDBs = new List<CompanySoilSamplePackageDB>();
            DatabaseWrapper dbconn = userDatabase.getCon();

            if (companyDB != null)
            {
                string sql = "SELECT * FROM CompanySoilSamplePackageDB WHERE companyID=? ";
                companySoilSamplePackageDBs = dbconn.Query<CompanySoilSamplePackageDB>(sql, companyDB.companyID);
            }

            return companySoilSamplePackageDBs;
        }
    }

    [CRTestFixture]
    public class CompanySoilSamplePackage_Manager_UnitTest
    {
        public CompanySoilSamplePackage_Manager_UnitTest()
        {
        }

        /// <summary>
        /// Saves one package and expects one in the list, then saves a second with another name and
        /// sort order and expects both, so the company filter returns every package saved for that
        /// company.
        /// </summary>
        [CRTest]
        public void CompanySoilSamplePackage_Manager_GetCompanySoilSamplePackages_UnitTest()
        {
            var utdb = Models_UnitTest_Setup.UserDatabase;

            CompanyDB companyDB = new CompanyDB();
            companyDB.companyName = "testcompany1";
            companyDB.companyType = "Consultant Group";
            CompanyDB_Manager.Save(companyDB, utdb);

            var soilSamplePackageDB1 = new CompanySoilSamplePackageDB() { companyID = companyDB.companyID.ToString(), soilSamplePackageName = "sspn1a", sortOrder = 111 };
            CompanySoilSamplePackageDB_Manager.Save(soilSamplePackageDB1, utdb);

            var SSPs = CompanySoilSamplePackageDB_Manager.GetCompanySoilSamplePackages(companyDB, utdb);
            CRAssert.AreEqual(1, SSPs.Count, "CSSP 10");
            CRAssert.AreEqual(true, SSPs.Any(t => t.soilSamplePackageName == "sspn1a"), "CSSP 11");

            var soilSamplePackageDB2 = new CompanySoilSamplePackageDB() { companyID = companyDB.companyID.ToString(), soilSamplePackageName = "sspn1b", sortOrder = 222 };
            CompanySoilSamplePackageDB_Manager.Save(soilSamplePackageDB2, utdb);
            var SSPs2 = CompanySoilSamplePackageDB_Manager.GetCompanySoilSamplePackages(companyDB, utdb);
            CRAssert.AreEqual(2, SSPs2.Count, "CSSP 20");
            CRAssert.AreEqual(true, SSPs2.Any(t => t.soilSamplePackageName == "sspn1a"), "CSSP 21");
            CRAssert.AreEqual(true, SSPs2.Any(t => t.soilSamplePackageName == "sspn1b"), "CSSP 22");
        }

    }

}
