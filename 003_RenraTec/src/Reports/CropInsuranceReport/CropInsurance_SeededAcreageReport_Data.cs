/*
 * Holds the values for a seeded acreage report: the contract and crop year, contact and farm
 * address lines, a home land location, and one row per field giving its land location, cultivated
 * acres and seeding date. The constructor fills most strings with empty text, sets the year and
 * dates from the clock and starts an empty row list, so callers only overwrite what they know.
 */
using System;
using System.Collections.Generic;

namespace RenraTec.Reports.CropInsuranceReport
{
	public class CropInsurance_SeededAcreageReport_Data
	{
		public string ContractNumber { get; set; }
		public int CropYear { get; set; }
		public int HomeRM { get; set; }
		public DateTime ReportDate { get; set; }
		public string CropInsuranceContactLine1 { get; set; }
		public string CropInsuranceContactLine2 { get; set; }
		public string CropInsuranceContactPhone1 { get; set; }
		/// <summary>
		/// CropInsuranceContactTollFree and CropInsuranceContactTollFax are not set by the
		/// constructor, so unlike the other strings they start as null.
		/// </summary>
		public string CropInsuranceContactTollFree { get; set; }
		public string CropInsuranceContactTollFax { get; set; }
		public string FarmAddressLine1 { get; set; }
		public string FarmAddressLine2 { get; set; }
		public string FarmAddressLine3 { get; set; }
		public string FarmPhoneNumber { get; set; }
		public string HomeQuarterLandLocation { get; set; }
		public string PowerOfAttorney { get; set; }
		public bool ProvideYieldsForUninsuredForageAcres { get; set; }
		public List<CropInsurance_SeedAcreageReport_FieldData> FieldData { get; set; }

		public CropInsurance_SeededAcreageReport_Data():base()
		{
			this.ContractNumber = "";
			// CropYear comes from local time while ReportDate is UTC, so late on the last local
			// day of a year, in a zone behind UTC, CropYear is still that year while ReportDate
			// already falls in the next one.
			this.CropYear = DateTime.Now.Year;
			this.HomeRM = 0;
			this.ReportDate = DateTime.UtcNow;
			this.CropInsuranceContactLine1 = "";
			this.CropInsuranceContactLine2 = "";
			this.CropInsuranceContactPhone1 = "";
			this.FarmAddressLine1 = "";
			this.FarmAddressLine2 = "";
			this.FarmAddressLine3 = "";
			this.FarmPhoneNumber = "";
			this.HomeQuarterLandLocation = "";
			this.PowerOfAttorney = "";
			this.ProvideYieldsForUninsuredForageAcres = false;
			// Starts empty so field rows can be appended directly.
			this.FieldData = new List<CropInsurance_SeedAcreageReport_FieldData>();
		}
	}

	/// <summary>
	/// One report row per field; location and acreage values are all strings, so any number
	/// formatting happens before they are stored.
	/// </summary>
	public class CropInsurance_SeedAcreageReport_FieldData
	{
		public string LandCode { get; set; }
		public string RM { get; set; }
		public string Qtr { get; set; }
		public string Sec { get; set; }
		public string Twp { get; set; }
		public string Rge { get; set; }
		public string Mer { get; set; }
		public string TotalCultivatedAcres { get; set; }
		public DateTime DateSeeded { get; set; }

		public CropInsurance_SeedAcreageReport_FieldData()
		{
			this.LandCode = "";
			this.RM = "";
			this.Qtr = "";
			this.Sec = "";
			this.Twp = "";
			this.Rge = "";
			this.Mer = "";
			this.TotalCultivatedAcres = "";
			// Defaults to the UTC time the row was built, not to an unseeded marker, so a row
			// whose date is never set shows its creation time.
			this.DateSeeded = DateTime.UtcNow;
		}
	}
}
