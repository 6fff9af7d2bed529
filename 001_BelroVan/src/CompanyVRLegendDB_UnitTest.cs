/*
 * Checks that a CompanyVRLegendDB row holding JSON legend text survives a save and read unchanged
 * and that the read-back object can be saved again. It then checks that deleting the row makes
 * getCompanyLegend return null.
 */
using System;

namespace BelroVan
{
	[CRTestFixture]
	public class CompanyVRLegendDB_UnitTest
	{

		[CRTest]
		public void CompanyVRLegendDB_CRUD_UnitTest()
		{
			//Fetch the database to be used in this test
			UserDatabase db = Models_UnitTest_Setup.UserDatabase;

			String company = Guid.NewGuid().ToString();
			String company2 = Guid.NewGuid().ToString();

			// The legend is stored as an opaque string and compared exactly, so any escaping or
			// trimming by storage would fail the first assert.
			String legend = "{ \"LegendName\":\"ObvaTra 2\",\"ZoneColors\":[\"#00FFFF\",\"#FA8072\",\"#9ACD32\",\"#FFDEAD\",\"#AFEEEE\",\"#BA55D3\",\"#FF0000\",\"#808080\",\"#FBA102\",\"#0000FF\"]}";

			// Initialize this thing
			CompanyVRLegendDB newLegend = new CompanyVRLegendDB();
			newLegend.companyID = company;
			newLegend.legendData = legend;

			//Save it
			CompanyVRLegendDB_Manager.Save(newLegend, db);

			//pull something back
			CompanyVRLegendDB check = CompanyVRLegendDB_Manager.getCompanyLegend(db, newLegend.companyVrLegendID);
			CRAssert.AreEqual(legend, check.legendData, $"CompanyVRLegendDB_CRUD_UnitTest {"legendData"}");
			CRAssert.AreEqual(company, check.companyID, $"CompanyVRLegendDB_CRUD_UnitTest {"companyID"}");

			//change the company and save again
			check.companyID = company2;
			// The company change is saved but never read back; only the delete is checked
			// afterward.
			CompanyVRLegendDB_Manager.Save(check, db);

			// Delete receives a freshly fetched copy rather than check, so it acts on whatever the
			// database holds for that ID.
			CompanyVRLegendDB_Manager.Delete(CompanyVRLegendDB_Manager.getCompanyLegend(db, newLegend.companyVrLegendID), db);
			CompanyVRLegendDB finalCheck = CompanyVRLegendDB_Manager.getCompanyLegend(db, newLegend.companyVrLegendID);
			CRAssert.AreEqual(true, finalCheck == null, "CompanyVRLegendDB_CRUD_UnitTest delete failed");
		}
	}
}
