/*
 * Defines the stored soil test record and a comparer for ordering soil tests. Most lab values are
 * kept as strings. The constructor gives the record its own new GUID, sets its link IDs to the
 * empty GUID, clears the text values, stamps report and import dates with the current UTC time,
 * serializes a default SoilTestResult into resultJson, and sets the sync timestamps.
 * SoilTestComparer puts the newest import day first. Tests imported on the same calendar day are
 * ordered by their field area's sortOrder when both areas are found in the supplied list, and
 * otherwise by full import time ascending.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using SQLite;
using System.Linq;
using Xamarin.Forms;
using RenraTec;
using BelroVan;

namespace BelroVan
{
	/// <summary>
	/// nO3_0_12ppm is the only measurement stored as an integer; the other lab values are strings.
	/// </summary>
	public class SoilTestDB
	{
			
		[SQLite.PrimaryKey, SQLite.Indexed]
		public String soilTestID { get; set; }
		public String soilTestFieldAreaID { get; set; }
		public String soilTestSampleNameID { get; set; }
		public String fieldID { get; set; }
		public String gpsLocationID { get; set; }
		public String soilTestSampleNameRaw { get; set; }
		public String reportNumber { get; set; }
		public DateTime reportDate { get; set; }
		public String percentOfField { get; set; }	// 0-100%
		public String importPath { get; set; }
		public String importType { get; set; } // "ACS","Helena"
		public String importFileName { get; set; }
		public DateTime importDate { get; set; }
		public String importDescription { get; set; }
		public String useForNYear { get; set; } //Year the results will be used to calculate nitrogen requirement
		public String oMPercent { get; set; }
		public String p { get; set; }
		public String pH { get; set; }
		public String nO3 { get; set; }
		public String k { get; set; }
		public String cu { get; set; }
		public String b { get; set; }
		public String mn { get; set; }
		public String zn { get; set; }
		public String s { get; set; }
		public String cl { get; set; } //chloride
		public String salinity { get; set; }
		public String texture { get; set; }
		public Int32 nO3_0_12ppm { get; set; }
		public String no3_0_6 { get; set; } = "";   // -1 not sent in report, otherwise nitrate in ppm  
		public String no3_6_24 { get; set; } = ""; // -1 not sent in report, otherwise nitrate in ppm
		public String brayP1_ppm { get; set; }
		public String magnesium_ppm { get; set; }
		public String calcium_ppm { get; set; }
		public String iron_ppm { get; set; }
		public String aluminum_ppm { get; set; }
		public String na_ppm { get; set; }
		public String p_SaturationPercent { get; set; }
		public String mg_Percent { get; set; }
		public String ca_Percent { get; set; }
		public String h_Percent { get; set; }
		public String na_Percent { get; set; }
		public String k_Percent { get; set; }
		public String sampleDepth { get; set; }
		public String labNumber { get; set; }
		public String pH_Buffer { get; set; }
		public String kperMg { get; set; }
		public String cEC { get; set; }
		public String nO3SubSoil { get; set; }
		public String salinitySubSoil { get; set; }
		public String bicarb { get; set; }
		public String p_Olsen { get; set; }
		public String p_MK { get; set; }
		public String s_SubSoil_ppm { get; set; }

		// new with original soil salinity spreadsheet mappings
		public String total_n { get; set; } = "";
		public String vast { get; set; } = "";
		public String slan { get; set; } = "";
		public String excesslime { get; set; } = "";
		public String ph_subsoil { get; set; } = "";
		public String solvita { get; set; } = "";
		public String h2o_nitrate { get; set; } = "";
		public String h2o_ammoniacal { get; set; } = "";
		public String cn_ratio { get; set; } = "";
		public String organic_n_weon { get; set; } = "";
		public String inorganic_n { get; set; } = "";
		public String macweon { get; set; } = "";
		public String weoc { get; set; } = "";
		public String total_est_n_release { get; set; } = "";
		public String total_p_h3a { get; set; } = "";
		public String inorganic_p_h3a { get; set; } = "";
		public String organic_p_h3a { get; set; } = "";
		public String available_p2o5 { get; set; } = "";
		public String k_h3a { get; set; } = "";
		public String ca_h3a { get; set; } = "";
		public String ca_sat { get; set; } = "";
		public String fe_h3a { get; set; } = "";
		public String al_h3a { get; set; } = "";
		public String fe_and_al_factor { get; set; } = "";

		public string cropStage { get; set; } = "";

		public String zoneID { get; set; } = ""; 
		public String layerID { get; set; } = "";
		public String sampleID { get; set; } = "";
		public String testPackage { get; set; } = "";

		/// <summary>
		/// Defaults to Guid.Empty rather than a new GUID, unlike soilTestID.
		/// </summary>
		public Guid soilTestImportID { get; set; } = Guid.Empty;
		public String resultJson { get; set; } = "";

		public String importedByFarmContactID { get; set; }
		public String variableRatePrescriptionID { get; set; }

		public string previousDateChanged { get; set; }
		public string dateChanged { get; set; }

		public SoilTestDB()
		{
			soilTestID = System.Guid.NewGuid().ToString();
			// The link fields start as the empty GUID string, so a new test is not tied to any
			// field area, sample name, field or GPS location until they are set.
			soilTestFieldAreaID = System.Guid.Empty.ToString();
			soilTestSampleNameID = System.Guid.Empty.ToString();
			fieldID = System.Guid.Empty.ToString();
			gpsLocationID = System.Guid.Empty.ToString();
			soilTestSampleNameRaw = "";
			reportNumber = "";
			reportDate = DateTime.UtcNow;
			// Starts at "0.0" as a string, within the 0-100 range noted on the property.
			percentOfField = "0.0";
			importPath = "";
			importType = "";
			importFileName = "";
			importDate = DateTime.UtcNow;
			importDescription = "";
			useForNYear = "";
			oMPercent = "";
			p = "";
			pH = "";
			nO3 = "";
			k = "";
			cu = "";
			b = "";
			mn = "";
			zn = "";
			s = "";
			cl = "";
			salinity = "";
			texture = "";
			nO3_0_12ppm = 0;
			brayP1_ppm = "";
			magnesium_ppm = "";
			calcium_ppm = "";
			iron_ppm = "";
			aluminum_ppm = "";
			na_ppm = "";
			p_SaturationPercent = "";
			mg_Percent = "";
			ca_Percent = "";
			h_Percent = "";
			na_Percent = "";
			k_Percent = "";
			sampleDepth = "";
			labNumber = "";
			pH_Buffer = "";
			kperMg = "";
			cEC = "";
			nO3SubSoil = "";
			salinitySubSoil = "";
			bicarb = "";
			p_Olsen = "";
			p_MK = "";
			s_SubSoil_ppm = "";
			importedByFarmContactID = System.Guid.Empty.ToString();
			variableRatePrescriptionID = System.Guid.Empty.ToString();

			no3_0_6 = "";   // -1 not sent in report, otherwise nitrate in ppm  
			no3_6_24 = "";  // -1 not sent in report, otherwise nitrate in ppm
			total_n = "";
			vast = "";
			slan = "";
			excesslime = "";
			ph_subsoil = "";
			solvita = "";
			h2o_nitrate = "";
			h2o_ammoniacal = "";
			cn_ratio = "";
			organic_n_weon = "";
			inorganic_n = "";
			macweon = "";
			weoc = "";
			total_est_n_release = "";
			total_p_h3a = "";
			inorganic_p_h3a = "";
			organic_p_h3a = "";
			available_p2o5 = "";
			k_h3a = "";
			ca_h3a = "";
			ca_sat = "";
			fe_h3a = "";
			al_h3a = "";
			fe_and_al_factor = "";
			cropStage = "";


			zoneID = "";  
			layerID = "";
			sampleID = "";
			testPackage = "";
			soilTestImportID = Guid.Empty;

			// resultJson starts as the serialized form of a default SoilTestResult, so it holds a
			// JSON object from the start.
			resultJson = Newtonsoft.Json.JsonConvert.SerializeObject( new SoilTestResult( ) );

			previousDateChanged = "0";
			// dateChanged is the creation tick count and previousDateChanged is "0", the same pair
			// the other synced records start with.
			dateChanged = DateTime.UtcNow.Ticks.ToString( CultureInfo.InvariantCulture );
		}

	}

	public class SoilTestComparer : IComparer<SoilTestDB>
	{
		/// <summary>
		/// May be null or empty; same-day ties then fall back to import time.
		/// </summary>
		private List<SoilTestFieldAreaDB> _SoilTestFieldAreas;
		public SoilTestComparer(List<SoilTestFieldAreaDB> soiltestfieldareas)
		{
			_SoilTestFieldAreas = soiltestfieldareas;
		}

		public int Compare(SoilTestDB item1, SoilTestDB item2)
		{
			try
			{
				// Dropping the time of day makes imports from the same day compare equal here. For
				// example, imports at 09:00 and 17:30 on one day both reduce to midnight, so d1
				// equals d2 and the field area ordering decides.
				DateTime d1 = new DateTime(item1.importDate.Year, item1.importDate.Month, item1.importDate.Day);
				DateTime d2 = new DateTime(item2.importDate.Year, item2.importDate.Month, item2.importDate.Day);
				if (d1 != d2)
					return -1 * d1.CompareTo(d2);
				else
				{
					if (_SoilTestFieldAreas != null && _SoilTestFieldAreas.Count > 0)
					{
						// Each comparison scans the list, and the first area with a matching ID is
						// used; an ID with no match gives null.
						SoilTestFieldAreaDB soilTestFieldArea1 = _SoilTestFieldAreas.Where(t => t.soilTestFieldAreaID == item1.soilTestFieldAreaID).FirstOrDefault();
						SoilTestFieldAreaDB soilTestFieldArea2 = _SoilTestFieldAreas.Where(t => t.soilTestFieldAreaID == item2.soilTestFieldAreaID).FirstOrDefault();
						if (soilTestFieldArea1 != null && soilTestFieldArea2 != null)
						{
							// Ascending field area order: an area with sortOrder 1 comes before
							// one with sortOrder 3.
							return soilTestFieldArea1.sortOrder.CompareTo(soilTestFieldArea2.sortOrder);
						}
					}
					// This fallback compares full timestamps in ascending order, so within one day
					// the earlier import comes first, the opposite direction from the day ordering
					// above.
					return item1.importDate.CompareTo(item2.importDate);
				}
			}
			catch (Exception e)
			{
				// Any exception, such as one from a null item, is written to the console and the
				// pair is treated as equal.
				Console.WriteLine(e.ToString());
				return 0;
			}
		}
	}
}
