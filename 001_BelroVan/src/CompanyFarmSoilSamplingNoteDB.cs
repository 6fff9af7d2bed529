/*
 * Keeps company-and-farm soil sampling notes in the local database passed in as a UserDatabase and
 * queues each save and delete for upload to the server. Save looks the note up by its ID and uses
 * DataIsTheSameAs to choose between inserting, updating or doing nothing, stamping dateChanged on
 * each write. GetCompanyFarmSoilSamplingNotes selects the notes for one company, farm and season.
 * The test fixture saves a company, a farm and two notes in different seasons to check that
 * selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelroVan;
using SQLite;


namespace BelroVan
{
    public static class CompanyFarmSoilSamplingNoteDB_Manager
    {
        /// <summary>
        /// Returns the note only when exactly one row has the ID; no row and duplicate rows both
        /// give null.
        /// </summary>
        public static CompanyFarmSoilSamplingNoteDB getCompanyFarmSoilSamplingNote(string companyFarmSoilSamplingNoteID, UserDatabase userDatabase)
        {
            // check in local database for companyFarmSoilSamplingNote
            List<CompanyFarmSoilSamplingNoteDB> companyFarmSoilSamplingNotes = userDatabase.getCon().Query<CompanyFarmSoilSamplingNoteDB>("select * from  CompanyFarmSoilSamplingNoteDB where companyFarmSoilSamplingNoteID=?", companyFarmSoilSamplingNoteID);
            if (companyFarmSoilSamplingNotes.Count == 1) // should be 1 or 0 in the list...
            {
                return companyFarmSoilSamplingNotes[0];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns true when the note was inserted or changed; an identical stored note causes no
        /// write, no new timestamp and no upload. A null or empty query result counts as not found
        /// and leads to an insert.
        /// </summary>
        public static bool Save(this CompanyFarmSoilSamplingNoteDB companyFarmSoilSamplingNoteDB, UserDatabase userDatabase)
        {
            bool dataChanged = false;
            DatabaseWrapper dbconn = userDatabase.getCon();

            CompanyFarmSoilSamplingNoteDB companyFarmSoilSamplingNoteDBInLocal = null;
            List<CompanyFarmSoilSamplingNoteDB> companyFarmSoilSamplingNotes = dbconn.Query<CompanyFarmSoilSamplingNoteDB>("select * from CompanyFarmSoilSamplingNoteDB where companyFarmSoilSamplingNoteID=?", companyFarmSoilSamplingNoteDB.companyFarmSoilSamplingNoteID);
            if (companyFarmSoilSamplingNotes != null && companyFarmSoilSamplingNotes.Count > 0)
                companyFarmSoilSamplingNoteDBInLocal = companyFarmSoilSamplingNotes[0];

            // Both write paths queue the note's JSON with the flag false under its ID and type
            // name; Delete passes true instead.
            if (companyFarmSoilSamplingNoteDBInLocal != null)     // RECORD exists locally
            {
                // dateChanged is set after this comparison and DataIsTheSameAs does not look at
                // it, so only content differences trigger an update.
                if (!(companyFarmSoilSamplingNoteDB.DataIsTheSameAs(companyFarmSoilSamplingNoteDBInLocal)))  // if NOT the same, then update
                {
                    // Update local DB
                    companyFarmSoilSamplingNoteDB.dateChanged = DateTime.UtcNow.Ticks.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    dbconn.Update(companyFarmSoilSamplingNoteDB);

                    // Add to upload list so other app's will get a new value from server
                    userDatabase.addUploadString(CompanyFarmSoilSamplingNoteDB_Sync.toJsonObject(companyFarmSoilSamplingNoteDB, false), companyFarmSoilSamplingNoteDB.companyFarmSoilSamplingNoteID, typeof(CompanyFarmSoilSamplingNoteDB).ToString());
                    dataChanged = true;
                }
            }
            else    // RECORD does not exist locally
            {
                // Add it to the local database
                companyFarmSoilSamplingNoteDB.dateChanged = DateTime.UtcNow.Ticks.ToString(System.Globalization.CultureInfo.InvariantCulture);
                dbconn.Insert(companyFarmSoilSamplingNoteDB);

                // Add to upload list so other app's will get a new value from server
                userDatabase.addUploadString(CompanyFarmSoilSamplingNoteDB_Sync.toJsonObject(companyFarmSoilSamplingNoteDB, false), companyFarmSoilSamplingNoteDB.companyFarmSoilSamplingNoteID, typeof(CompanyFarmSoilSamplingNoteDB).ToString());
                dataChanged = true;
            }

            return dataChanged;

        }

        /// <summary>
        /// Copies the ID, company, farm, sample type, season and note; dateChanged is not copied.
        /// </summary>
        public static CompanyFarmSoilSamplingNoteDB Clone(this CompanyFarmSoilSamplingNoteDB source)
        {
            CompanyFarmSoilSamplingNoteDB newCompanyFarmSoilSamplingNoteDB = new CompanyFarmSoilSamplingNoteDB
            { companyFarmSoilSamplingNoteID = source.companyFarmSoilSamplingNoteID, companyID = source.companyID, farmID = source.farmID, defaultSampleType = source.defaultSampleType, season = source.season, note = source.note
            };
            return newCompanyFarmSoilSamplingNoteDB;
        }

        /// <summary>
        /// The upload, flagged true and carrying a fresh dateChanged, is queued before the row is
        /// removed by a SQL delete run through Query.
        /// </summary>
        public static void Delete(this CompanyFarmSoilSamplingNoteDB companyFarmSoilSamplingNoteDB, UserDatabase userDatabase)
        {
            DatabaseWrapper dbconn = userDatabase.getCon();

            // Update local DB
            companyFarmSoilSamplingNoteDB.dateChanged = DateTime.UtcNow.Ticks.ToString(System.Globalization.CultureInfo.InvariantCulture);

            // Add to upload list so other app's will get a new value from server
            userDatabase.addUploadString(CompanyFarmSoilSamplingNoteDB_Sync.toJsonObject(companyFarmSoilSamplingNoteDB, true), companyFarmSoilSamplingNoteDB.companyFarmSoilSamplingNoteID, typeof(CompanyFarmSoilSamplingNoteDB).ToString());

            // Delete it
            dbconn.Query<CompanyFarmSoilSamplingNoteDB>("delete from CompanyFarmSoilSamplingNoteDB where companyFarmSoilSamplingNoteID=?", companyFarmSoilSamplingNoteDB.companyFarmSoilSamplingNoteID);

        }


        /// <summary>
        /// Field-by-field comparison of ID, company, farm, sample type, season and note text;
        /// timestamps are ignored.
        /// </summary>
        public static bool DataIsTheSameAs(this CompanyFarmSoilSamplingNoteDB companyFarmSoilSamplingNote1, CompanyFarmSoilSamplingNoteDB companyFarmSoilSamplingNote2)
        {
            if (companyFarmSoilSamplingNote1.companyFarmSoilSamplingNoteID != companyFarmSoilSamplingNote2.companyFarmSoilSamplingNoteID)
                return false;
            if (companyFarmSoilSamplingNote1.companyID != companyFarmSoilSamplingNote2.companyID)
                return false;
            if (companyFarmSoilSamplingNote1.farmID != companyFarmSoilSamplingNote2.farmID)
                return false;
            if (companyFarmSoilSamplingNote1.defaultSampleType != companyFarmSoilSamplingNote2.defaultSampleType)
                return false;
            if (companyFarmSoilSamplingNote1.season != companyFarmSoilSamplingNote2.season)
                return false;
            if (companyFarmSoilSamplingNote1.note != companyFarmSoilSamplingNote2.note)
                return false;

            return true;
        }

        /// <summary>
        /// Matches farm, company and season exactly, all three at once; with no farm it returns an
        /// empty list without querying.
        /// </summary>
        public static List<CompanyFarmSoilSamplingNoteDB> GetCompanyFarmSoilSamplingNotes(this CompanyDB companyDB, UserDatabase userDatabase, FarmDB farmDB, string season)
        {
            List<CompanyFarmSoilSamplingNoteDB> companyFarmSoilSamplingNoteDBs = new List<CompanyFarmSoilSamplingNoteDB>();
            DatabaseWrapper dbconn = userDatabase.getCon();

            if (farmDB != null)
            {
                string sql = "SELECT * FROM CompanyFarmSoilSamplingNoteDB WHERE farmid=? and companyID=? and season=?";
                companyFarmSoilSamplingNoteDBs = dbconn.Query<CompanyFarmSoilSamplingNoteDB>(sql, farmDB.farmID, companyDB.companyID, season);
            }

            return companyFarmSoilSamplingNoteDBs;
        }
    }

    [CRTestFixture]
    public class CompanyFarmSoilSamplingNote_Manager_UnitTest
    {
        public CompanyFarmSoilSamplingNote_Manager_UnitTest()
        {
        }

        /// <summary>
        /// Each season query is expected to return exactly the note saved for that season, so the
        /// season filter must separate two notes of the same company and farm.
        /// </summary>
        [CRTest]
        public void CompanyFarmSoilSamplingNote_Manager_GetCompanyFarmSoilSamplingNotes_UnitTest()
        {
            var utdb = Models_UnitTest_Setup.UserDatabase;

            CompanyDB companyDB = new CompanyDB();
            companyDB.companyName = "testcompany1";
            companyDB.companyType = "Consultant Group";
            CompanyDB_Manager.Save(companyDB, utdb);

            FarmDB farmDB = new FarmDB();
            farmDB.farmName = "testfarm1";
            FarmDB_Manager.Save(farmDB, utdb);

            // The saved company's and farm's IDs are copied into both notes as strings.
            var companyFarmSoilSamplingNoteDB1 = new CompanyFarmSoilSamplingNoteDB() { companyID = companyDB.companyID.ToString(), farmID = farmDB.farmID.ToString(), defaultSampleType = "dst1", season = "season1", note = "note1" };
            var companyFarmSoilSamplingNoteDB2 = new CompanyFarmSoilSamplingNoteDB() { companyID = companyDB.companyID.ToString(), farmID = farmDB.farmID.ToString(), defaultSampleType = "dst2", season = "season2", note = "note2" };
            CompanyFarmSoilSamplingNoteDB_Manager.Save(companyFarmSoilSamplingNoteDB1, utdb);
            CompanyFarmSoilSamplingNoteDB_Manager.Save(companyFarmSoilSamplingNoteDB2, utdb);

            var CFSNs = CompanyFarmSoilSamplingNoteDB_Manager.GetCompanyFarmSoilSamplingNotes(companyDB, utdb, farmDB, "season1");
            CRAssert.AreEqual(1, CFSNs.Count, "CFSN 10");
            CRAssert.AreEqual(true, CFSNs.Any(t => t.note == "note1"), "CFSN 11");
            var CFSNs2 = CompanyFarmSoilSamplingNoteDB_Manager.GetCompanyFarmSoilSamplingNotes(companyDB, utdb, farmDB, "season2");
            CRAssert.AreEqual(1, CFSNs2.Count, "CFSN 20");
            CRAssert.AreEqual(true, CFSNs2.Any(t => t.note == "note2"), "CFSN 21");

        }

    }
}
