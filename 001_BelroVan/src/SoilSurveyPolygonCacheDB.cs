/*
 * Defines a cached soil survey polygon, keyed by a numeric polygon id and holding its JSON text.
 * It is paired with a test that runs save, fetch, update, fetch, delete and fetch through
 * SoilSurveyPolygonCache_Manager against the shared test UserDatabase. The steps depend on order.
 * Every fetch uses polyid 2000, so the second save must overwrite the row the first created, and
 * the last fetch expects nothing after the delete.
 */
using SQLite;

namespace BelroVan
{
	public class SoilSurveyPolygonCacheDB
	{
		[PrimaryKey, Indexed]
		public long polyid { get; set; }
		public string polygonjson { get; set; }

		public SoilSurveyPolygonCacheDB()
		{
			polyid = 0;
			polygonjson = "";
		}
	}

	[CRTestFixture]
	public class SoilSurveyPolygonCacheDB_UnitTest
	{
		public SoilSurveyPolygonCacheDB_UnitTest()
		{
		}

		[CRTest]
		public void SoilSurveyPolygonCacheDB_CRUD_UnitTest()
		{
			// Instance instance of 'UserDatabase'
			UserDatabase userdatabase = Models_UnitTest_Setup.UserDatabase;

			// Instance instance of 'SoilSurveyPolygonCacheDB'
			SoilSurveyPolygonCacheDB soilSurveyPolygonCacheDB = new SoilSurveyPolygonCacheDB()
			{
				polyid = 2000,
				polygonjson = "polygonjson1"
			};

			// Save instance
			SoilSurveyPolygonCache_Manager.Save( soilSurveyPolygonCacheDB , userdatabase );

			// Fetch Save instance
			SoilSurveyPolygonCacheDB soilSurveyPolygonCacheDB2 = SoilSurveyPolygonCache_Manager.GetSoilSurveyPolygonCacheDB( soilSurveyPolygonCacheDB.polyid , userdatabase );
			// Confirms the first save round-trips both the key and the JSON text.
			CRAssert.AreEqual( 2000 , soilSurveyPolygonCacheDB2.polyid , "SoilSurveyPolygonCacheDB_CRUD_UnitTest test2.polyid != 2000" );
			CRAssert.AreEqual( "polygonjson1" , soilSurveyPolygonCacheDB2.polygonjson , "SoilSurveyPolygonCacheDB_CRUD_UnitTest test2.polygonjson != 'polygonjson1'" );

			// Save test2
			soilSurveyPolygonCacheDB2.polygonjson = "polygonjson2";
			// The object saved here has the same polyid as the first one. The next fetch expecting
			// "polygonjson2" shows that the save replaced the row.
			SoilSurveyPolygonCache_Manager.Save( soilSurveyPolygonCacheDB2 , userdatabase );

			// Fetch save 2
			SoilSurveyPolygonCacheDB soilSurveyPolygonCacheDB3 = SoilSurveyPolygonCache_Manager.GetSoilSurveyPolygonCacheDB( soilSurveyPolygonCacheDB.polyid , userdatabase );
			CRAssert.AreEqual( 2000 , soilSurveyPolygonCacheDB3.polyid , "FieldDB_CRUD_UnitTest test3.polyid != 2000" );
			CRAssert.AreEqual( "polygonjson2" , soilSurveyPolygonCacheDB3.polygonjson , "FieldDB_CRUD_UnitTest test3.polygonjson != 'polygonjson2'" );

			// Delete test3
			SoilSurveyPolygonCache_Manager.Delete( soilSurveyPolygonCacheDB3 , userdatabase );

			// Is Deleted 
			SoilSurveyPolygonCacheDB soilSurveyPolygonCacheDB4 = SoilSurveyPolygonCache_Manager.GetSoilSurveyPolygonCacheDB( soilSurveyPolygonCacheDB.polyid , userdatabase );
			// The test relies on the manager's fetch returning null for an id with no row.
			CRAssert.AreEqual( true , soilSurveyPolygonCacheDB4 == null , "SoilSurveyPolygonCacheDB_CRUD_UnitTest delete failed" );
		}
	}
}
