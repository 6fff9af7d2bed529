/*
 * Reads, saves and deletes soil test rows, and gathers the top-soil tests of a field that share
 * one import day. Save and Delete stamp dateChanged with UTC ticks, write to the connection and
 * queue a JSON copy through addUploadString. Save skips both steps when the private
 * DataIsTheSameAs finds the stored row equal. SoilTestsByNutrientAndDate combines a day-window
 * query, the field-area comparer and SoilTestHelper's depth check. Small extension methods resolve
 * a test's field area and field, returning null for IDs equal to Guid.Empty's string form.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using SkiaSharp;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;
using Xamarin.Essentials;

using RenraTec.Models;

namespace BelroVan
{
	public static class SoilTestDB_Manager
	{
		/// <summary>
		/// Null unless exactly one row matches; this lookup uses the database passed in, while
		/// Delete and the nutrient query use the global one.
		/// </summary>
		public static SoilTestDB getSoilTest (string soilTestID, UserDatabase db)
		{
			var soilTestQuery = db.getCon().Query<SoilTestDB>("select * from SoilTestDB where soilTestID=?", soilTestID);
			if (soilTestQuery.Count == 1) {
				return soilTestQuery[0];
			} else {
				return null;
			}
		}
		
		/// <summary>
		/// Returns wrapped SoilTest objects, not rows. Each is for the same field as the given
		/// test, imported on the same calendar day, holds a value in the named nutrient column, and
		/// has a top-soil sample depth.
		/// </summary>
		public static List<ISoilTest> SoilTestsByNutrientAndDate(this ISoilTest soilTest, CRDataContext dataContext, string nutrient)
		{
			List<SoilTestDB> soilTestAllFieldsForThisDate = new List<SoilTestDB>();
			var dt = soilTest.ImportDate;
			// The window runs from 00:00:00 to 23:59:59 of the import day, so a test imported at
			// 14:30 matches rows stamped anywhere in that day up to the final whole second.
			DateTime dt1 = new DateTime(dt.Year, dt.Month, dt.Day, 0, 0, 0, DateTimeKind.Unspecified);
			DateTime dt2 = new DateTime(dt.Year, dt.Month, dt.Day, 23, 59, 59, DateTimeKind.Unspecified);
			var conn = Global.navigationState.userDatabase.getCon();
			// The nutrient name is pasted into the SQL as a column name, since parameters bind
			// only values. It must therefore look like an identifier: letters, digits and
			// underscores, not starting with a digit. "oMPercent" passes; "K 2" fails and leaves
			// the list empty.
			if(soilTest != null && System.Text.RegularExpressions.Regex.IsMatch(nutrient ?? "", "^[A-Za-z_][A-Za-z0-9_]*$"))
			{
				var q = @"SELECT * FROM SoilTestDB
						WHERE SoilTestDB.fieldID=?
						AND SoilTestDB." + nutrient + @"!=?
						AND SoilTestDB.importDate>=?
						AND SoilTestDB.importDate<=?";
				// Parameters bind in order: field ID, the empty string the nutrient column must
				// differ from, then the window start and end.
				soilTestAllFieldsForThisDate = conn.Query<SoilTestDB>(q, soilTest.FieldID, "", dt1, dt2);
			}

			// Sorts with a comparer built from the current non-obsolete field areas; this also
			// runs on the empty list when the query was skipped.
			var sgp = new SoilTestComparer(SoilTestFieldAreaDB_Manager.SoilTestFieldAreas());
			IComparer<SoilTestDB> comparer = sgp;
			soilTestAllFieldsForThisDate.Sort((SoilTestDB tt1, SoilTestDB tt2) => { return comparer.Compare(tt1, tt2); });

			var results = new List<ISoilTest>();
			if(soilTestAllFieldsForThisDate != null)
			{
				foreach(var soilTestDB in soilTestAllFieldsForThisDate)
				{
					var s = new SoilTest(dataContext, soilTestDB);
					// The depth filter runs after sorting, so the kept tests stay in comparer
					// order.
					if(SoilTestHelper.IsTopSoilSampleDepth(s.SampleDepth))
					{
						results.Add(s);
					}
				}
			}
			return results;
		}
		
		/// <summary>
		/// Null when soilTestFieldAreaID equals Guid.Empty's string; otherwise the lookup's result,
		/// itself null unless exactly one area matches.
		/// </summary>
		public static SoilTestFieldAreaDB SoilTestFieldArea(this SoilTestDB soilTestDB)
		{
			//SoilTestFieldArea
			SoilTestFieldAreaDB result = null;
			if(soilTestDB.soilTestFieldAreaID != Guid.Empty.ToString())
			{
				result = SoilTestFieldAreaDB_Manager.getSoilTestFieldArea(soilTestDB.soilTestFieldAreaID);
			}
			return result;
		}
		
		/// <summary>
		/// Uses the same pattern for the field: the empty GUID string yields null without a query,
		/// and any other ID goes to FieldDB_Manager.getField.
		/// </summary>
		public static FieldDB FieldDB(this SoilTestDB soilTestDB)
		{
			FieldDB result = null;
			if(soilTestDB.fieldID != Guid.Empty.ToString())
			{
				result = FieldDB_Manager.getField(soilTestDB.fieldID);
			}
			return result;
		}
		
		/// <summary>
		/// Returns true after an insert or an update, and false when the stored row already holds
		/// equal data; only a new or changed row is written and queued for upload.
		/// </summary>
		public static bool Save(this SoilTestDB soilTestDB, UserDatabase userDatabase)
		{
			bool DataChanged = false;
			var con = userDatabase.getCon();
			
			SoilTestDB existingSoilTestDB = null;
			//Get existing soil test or null.
			var q = con.Query<SoilTestDB>("select * from SoilTestDB where soilTestID=?", soilTestDB.soilTestID);
			// Takes the first matching row even if several share the ID, unlike getSoilTest, which
			// returns null then.
			if (q != null && q.Count > 0)
			{
				existingSoilTestDB = q[0];
			}
			
			
			if (existingSoilTestDB != null)
			{
				//Only update if the data has changed
				if (false == soilTestDB.DataIsTheSameAs(existingSoilTestDB))
				{
					// Stamped before Update so the stored row and the queued JSON carry the same
					// tick value, formatted with invariant culture.
					soilTestDB.dateChanged = DateTime.UtcNow.Ticks.ToString(System.Globalization.CultureInfo.InvariantCulture);

					con.Update(soilTestDB);
					userDatabase.addUploadString(SoilTestDB_Sync.toJsonObject(soilTestDB, false), soilTestDB.soilTestID, typeof(SoilTestDB).ToString());
					DataChanged = true;
				}
			}
			else
			{
				soilTestDB.dateChanged = DateTime.UtcNow.Ticks.ToString(System.Globalization.CultureInfo.InvariantCulture);

				con.Insert(soilTestDB);
				userDatabase.addUploadString(SoilTestDB_Sync.toJsonObject(soilTestDB, false), soilTestDB.soilTestID, typeof(SoilTestDB).ToString());
				DataChanged = true;
			}

			return DataChanged;
		}
				
		/// <summary>
		/// Private to this class; it returns at the first differing field. reportDate is compared
		/// through its Ticks. dateChanged is not compared, so a fresh stamp alone never makes Save
		/// write.
		/// </summary>
		static bool DataIsTheSameAs(this SoilTestDB soilTest1, SoilTestDB soilTest2)
		{
			if (soilTest1.soilTestID != soilTest2.soilTestID) return false;
			if (soilTest1.soilTestFieldAreaID != soilTest2.soilTestFieldAreaID) return false;
			if (soilTest1.soilTestSampleNameID != soilTest2.soilTestSampleNameID) return false;
			if (soilTest1.fieldID != soilTest2.fieldID) return false;
			if (soilTest1.gpsLocationID != soilTest2.gpsLocationID) return false;
			if (soilTest1.soilTestSampleNameRaw != soilTest2.soilTestSampleNameRaw) return false;
			if (soilTest1.reportNumber != soilTest2.reportNumber) return false;
			if (soilTest1.reportDate.Ticks != soilTest2.reportDate.Ticks) return false;
			if (soilTest1.percentOfField != soilTest2.percentOfField) return false;
			if (soilTest1.importPath != soilTest2.importPath) return false;
			if (soilTest1.importType != soilTest2.importType) return false;
			if (soilTest1.importFileName != soilTest2.importFileName) return false;
			if (soilTest1.importDate != soilTest2.importDate) return false;
			if (soilTest1.importDescription != soilTest2.importDescription) return false;
			if (soilTest1.useForNYear != soilTest2.useForNYear) return false;
			if (soilTest1.oMPercent != soilTest2.oMPercent) return false;
			if (soilTest1.p != soilTest2.p) return false;
			if (soilTest1.pH != soilTest2.pH) return false;
			if (soilTest1.nO3 != soilTest2.nO3) return false;
			if (soilTest1.k != soilTest2.k) return false;
			if (soilTest1.cu != soilTest2.cu) return false;
			if (soilTest1.b != soilTest2.b) return false;
			if (soilTest1.mn != soilTest2.mn) return false;
			if (soilTest1.zn != soilTest2.zn) return false;
			if (soilTest1.s != soilTest2.s) return false;
			if (soilTest1.cl != soilTest2.cl) return false;
			if (soilTest1.salinity != soilTest2.salinity) return false;
			if (soilTest1.texture != soilTest2.texture) return false;
			if (soilTest1.nO3_0_12ppm != soilTest2.nO3_0_12ppm) return false;
			if (soilTest1.brayP1_ppm != soilTest2.brayP1_ppm) return false;
			if (soilTest1.magnesium_ppm != soilTest2.magnesium_ppm) return false;
			if (soilTest1.calcium_ppm != soilTest2.calcium_ppm) return false;
			if (soilTest1.iron_ppm != soilTest2.iron_ppm) return false;
			if (soilTest1.aluminum_ppm != soilTest2.aluminum_ppm) return false;
			if (soilTest1.na_ppm != soilTest2.na_ppm) return false;
			if (soilTest1.p_SaturationPercent != soilTest2.p_SaturationPercent) return false;
			if (soilTest1.mg_Percent != soilTest2.mg_Percent) return false;
			if (soilTest1.ca_Percent != soilTest2.ca_Percent) return false;
			if (soilTest1.h_Percent != soilTest2.h_Percent) return false;
			if (soilTest1.na_Percent != soilTest2.na_Percent) return false;
			if (soilTest1.k_Percent != soilTest2.k_Percent) return false;
			if (soilTest1.sampleDepth != soilTest2.sampleDepth) return false;
			if (soilTest1.labNumber != soilTest2.labNumber) return false;
			if (soilTest1.pH_Buffer != soilTest2.pH_Buffer) return false;
			if (soilTest1.kperMg != soilTest2.kperMg) return false;
			if (soilTest1.cEC != soilTest2.cEC) return false;
			if (soilTest1.nO3SubSoil != soilTest2.nO3SubSoil) return false;
			if (soilTest1.salinitySubSoil != soilTest2.salinitySubSoil) return false;
			if (soilTest1.bicarb != soilTest2.bicarb) return false;
			if (soilTest1.p_Olsen != soilTest2.p_Olsen) return false;
			if (soilTest1.p_MK != soilTest2.p_MK) return false;
			if (soilTest1.s_SubSoil_ppm != soilTest2.s_SubSoil_ppm) return false;
			if (soilTest1.importedByFarmContactID != soilTest2.importedByFarmContactID) return false;
			if (soilTest1.variableRatePrescriptionID != soilTest2.variableRatePrescriptionID) return false;
			if (soilTest1.no3_0_6 != soilTest2.no3_0_6) return false;
			if (soilTest1.no3_6_24 != soilTest2.no3_6_24) return false;
			if (soilTest1.total_n != soilTest2.total_n) return false;
			if (soilTest1.vast != soilTest2.vast) return false;
			if (soilTest1.slan != soilTest2.slan) return false;
			if (soilTest1.excesslime != soilTest2.excesslime) return false;
			if (soilTest1.ph_subsoil != soilTest2.ph_subsoil) return false;
			if (soilTest1.solvita != soilTest2.solvita) return false;
			if (soilTest1.h2o_nitrate != soilTest2.h2o_nitrate) return false;
			if (soilTest1.h2o_ammoniacal != soilTest2.h2o_ammoniacal) return false;
			if (soilTest1.cn_ratio != soilTest2.cn_ratio) return false;
			if (soilTest1.organic_n_weon != soilTest2.organic_n_weon) return false;
			if (soilTest1.inorganic_n != soilTest2.inorganic_n) return false;
			if (soilTest1.macweon != soilTest2.macweon) return false;
			if (soilTest1.weoc != soilTest2.weoc) return false;
			if (soilTest1.total_est_n_release != soilTest2.total_est_n_release) return false;
			if (soilTest1.total_p_h3a != soilTest2.total_p_h3a) return false;
			if (soilTest1.inorganic_p_h3a != soilTest2.inorganic_p_h3a) return false;
			if (soilTest1.organic_p_h3a != soilTest2.organic_p_h3a) return false;
			if (soilTest1.available_p2o5 != soilTest2.available_p2o5) return false;
			if (soilTest1.k_h3a != soilTest2.k_h3a) return false;
			if (soilTest1.ca_h3a != soilTest2.ca_h3a) return false;
			if (soilTest1.ca_sat != soilTest2.ca_sat) return false;
			if (soilTest1.fe_h3a != soilTest2.fe_h3a) return false;
			if (soilTest1.al_h3a != soilTest2.al_h3a) return false;
			if (soilTest1.fe_and_al_factor != soilTest2.fe_and_al_factor) return false;
			if (soilTest1.cropStage != soilTest2.cropStage) return false;
			if (soilTest1.zoneID != soilTest2.zoneID) return false;
			if (soilTest1.layerID != soilTest2.layerID) return false;
			if (soilTest1.sampleID != soilTest2.sampleID) return false;
			if (soilTest1.testPackage != soilTest2.testPackage) return false;
			if (soilTest1.soilTestImportID != soilTest2.soilTestImportID) return false;
			if (soilTest1.resultJson != soilTest2.resultJson) return false;
			
			return true;
		}
		
		/// <summary>
		/// Uses the global user database, not a passed one. It does nothing when no row with this
		/// soilTestID is stored, so no upload entry is queued for an unknown test.
		/// </summary>
		public static void Delete(this SoilTestDB soilTestDB)
		{
			UserDatabase userDatabase = Global.navigationState.userDatabase;
			var con = userDatabase.getCon();
			
			SoilTestDB existingSoilTestDB = null;
			//Get existing soil test or null.
			var q = con.Query<SoilTestDB>("SELECT * from SoilTestDB where soilTestID=?", soilTestDB.soilTestID);
			if (q != null && q.Count > 0)
			{
				existingSoilTestDB = q[0];
			}
			
			if (existingSoilTestDB != null)
			{
			     // Stamped first so the queued JSON, built with true as its second argument,
			     // carries the deletion time; the row is removed only after the entry is queued.
			     soilTestDB.dateChanged = DateTime.UtcNow.Ticks.ToString(System.Globalization.CultureInfo.InvariantCulture);
				userDatabase.addUploadString(SoilTestDB_Sync.toJsonObject(soilTestDB, true), soilTestDB.soilTestID, typeof(SoilTestDB).ToString());
				// The delete goes through Query, whose mapped result is discarded.
				con.Query<SoilTestDB>("delete from SoilTestDB where soilTestID=?", soilTestDB.soilTestID);
			}
		}
	}
}
