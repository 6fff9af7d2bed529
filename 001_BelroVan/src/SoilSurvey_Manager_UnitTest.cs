/*
 * Checks that GetPolygonsNotDownloaded reports exactly the field polygons that are missing from
 * the cache, using the shared unit-test database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelroVan;
using RenraTec.Models;
using RenraTec.Sync;

namespace BelroVan
{
    [CRTestFixture]
    public class SoilSurvey_Manager_UnitTest
    {
        public SoilSurvey_Manager_UnitTest()
        {
        }

        [CRTest]
        public void SoilSurvey_Manager_GetPolygonsNotDownloaded_UnitTest()
        {
            UserDatabase userDatabase = Models_UnitTest_Setup.UserDatabase;

            // Both tables are emptied first so rows left by other tests can't change the counts.
            FieldDB_Manager.DeleteAllFields(userDatabase);
            SoilSurveyPolygonCache_Manager.DeleteAllSoilSurveyPolygonCacheDBs(userDatabase);

            // Three fields use polygons 100, 200 and 300, and only 200 is cached, so exactly 100
            // and 300 must be reported.
            FieldDB_Manager.Save(new FieldDB() { soilSurveyPolygonID = 100}, userDatabase); 
            FieldDB_Manager.Save(new FieldDB() { soilSurveyPolygonID = 200}, userDatabase); 
            FieldDB_Manager.Save(new FieldDB() { soilSurveyPolygonID = 300}, userDatabase);

            (new SoilSurveyPolygonCacheDB() { polyid = 200, polygonjson = "polygonjson200" }).Save(userDatabase);

            List<long> polygonsNotDownloaded = SoilSurvey_Manager.GetPolygonsNotDownloaded(userDatabase);

            // Order is not asserted; each expected ID is checked with Contains.
            CRAssert.AreEqual(2, polygonsNotDownloaded.Count, "SoilSurvey_Manager_GetPolygonsNotDownloaded_UnitTest polygonsNotDownloaded.Count != 2");
            CRAssert.AreEqual(true, polygonsNotDownloaded.Contains(100), "SoilSurvey_Manager_GetPolygonsNotDownloaded_UnitTest polygonsNotDownloaded.Contains(100) != true");
            CRAssert.AreEqual(true, polygonsNotDownloaded.Contains(300), "SoilSurvey_Manager_GetPolygonsNotDownloaded_UnitTest polygonsNotDownloaded.Contains(300) != true");
        }
    }
}
