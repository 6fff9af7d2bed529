/*
 * Defines soil test report format records that Newtonsoft.Json reads and writes in opt-in mode, so
 * only members marked JsonProperty appear in the JSON. SoilTestReportFormat_Data_V holds just
 * FormatVersion. V1 adds a list of column definitions, and V2 adds a report comment to that list.
 * Each manager's FromJSON deserialises its own type and falls back to a default-constructed object
 * for an empty string or any parse exception.
 */
using System;
using System.Collections.Generic;
using RenraTec;
using RenraTec.Models;
using Newtonsoft.Json;

namespace RenraTec.Reports
{
	[JsonObject(memberSerialization: MemberSerialization.OptIn)]
	public class SoilTestReportFormat_Column_V1
	{
		[JsonProperty]
		public String ColumnName { get; set; }
		[JsonProperty]
		public String ColumnDescription { get; set; }
		[JsonProperty]
		public int ColumnWidth { get; set; }
		[JsonProperty]
		public String ColumnDisplayFormat { get; set; }
		[JsonProperty]
		public String ColumnGraphStyle { get; set; }
		[JsonProperty]
		public int Row { get; set; }

		public SoilTestReportFormat_Column_V1()
		{
			ColumnName = "";
			ColumnDescription = "";
			// New columns default to width 40 on row 0, with no display format or graph style.
			ColumnWidth = 40;
			Row = 0;
			ColumnDisplayFormat = null;
			ColumnGraphStyle = null;
		}
	}

	/// <summary>
	/// By default Newtonsoft ignores JSON members that a type does not declare, so deserialising
	/// any version's JSON into this type keeps only its FormatVersion.
	/// </summary>
	[JsonObject(memberSerialization: MemberSerialization.OptIn)]
	public class SoilTestReportFormat_Data_V
	{
		[JsonProperty]
		public String FormatVersion { get; set; }

		public SoilTestReportFormat_Data_V()
		{
			// "0" remains when the JSON has no FormatVersion or could not be read.
			FormatVersion = "0";
		}
	}

	public static class SoilTestReportFormat_Data_V_Manager
	{
		public static SoilTestReportFormat_Data_V FromJSON( String json )
		{
			SoilTestReportFormat_Data_V retVal = new SoilTestReportFormat_Data_V();
			if ( json != "" )
			{
				try
				{
					retVal = JsonConvert.DeserializeObject<SoilTestReportFormat_Data_V>( json );
				}
				catch ( Exception )
				{
					retVal = new SoilTestReportFormat_Data_V();
				}
			}
			return retVal;
		}
	}

	[JsonObject(memberSerialization: MemberSerialization.OptIn)]
	public class SoilTestReportFormat_Data_V1 : SoilTestReportFormat_Data
	{
		/// <summary>
		/// Declared with new, so this property is the FormatVersion written and read for this type;
		/// the constructor sets it to "1".
		/// </summary>
		[JsonProperty]
		public new String FormatVersion { get; set; }
		[JsonProperty]
		public List<SoilTestReportFormat_Column_V1> Columns { get; set; }

		public SoilTestReportFormat_Data_V1() : base()
		{
			FormatVersion = "1";
			Columns = new List<SoilTestReportFormat_Column_V1>();
		}

		public String ToJson()
		{
			return Newtonsoft.Json.JsonConvert.SerializeObject( this );
		}
	}

	public static class SoilTestReportFormat_Data_V1_Manager
	{
		public static SoilTestReportFormat_Data_V1 FromJSON( String json )
		{
			SoilTestReportFormat_Data_V1 retVal = new SoilTestReportFormat_Data_V1();
			if ( json != "" )
			{
				try
				{
					// Members missing from the JSON keep their constructor values, so JSON without
					// Columns still yields an empty list.
					retVal = JsonConvert.DeserializeObject<SoilTestReportFormat_Data_V1>( json );
				}
				catch ( Exception )
				{
					retVal = new SoilTestReportFormat_Data_V1();
				}
			}
			return retVal;
		}
	}

	[JsonObject(memberSerialization: MemberSerialization.OptIn)]
	public class SoilTestReportFormat_Data_V2 : SoilTestReportFormat_Data
	{
		[JsonProperty]
		public new String FormatVersion { get; set; }
		/// <summary>
		/// ReportComment is not set in the constructor and stays null until it is assigned or read
		/// from JSON.
		/// </summary>
		[JsonProperty]
		public String ReportComment { get; set; }
		[JsonProperty]
		public List<SoilTestReportFormat_Column_V1> Columns { get; set; }

		public SoilTestReportFormat_Data_V2() : base()
		{
			FormatVersion = "2";
			Columns = new List<SoilTestReportFormat_Column_V1>();
		}

		public String ToJson()
		{
			return Newtonsoft.Json.JsonConvert.SerializeObject( this );
		}
	}

	public static class SoilTestReportFormat_Data_V2_Manager
	{
		public static SoilTestReportFormat_Data_V2 FromJSON( String json )
		{
			SoilTestReportFormat_Data_V2 retVal = new SoilTestReportFormat_Data_V2();
			if ( json != "" )
			{
				try
				{
					retVal = JsonConvert.DeserializeObject<SoilTestReportFormat_Data_V2>( json );
				}
				catch ( Exception )
				{
					retVal = new SoilTestReportFormat_Data_V2();
				}
			}
			return retVal;
		}
	}

	/// <summary>
	/// A plain holder with no JSON attributes, unlike the format classes above.
	/// </summary>
	public class StandardSoilTestColumn
	{
		public String ColumnName;
		public String ColumnDescription;
		public int DefaultWidth;

		public StandardSoilTestColumn( String ColumnName, String ColumnDescription, int DefaultWidth )
		{
			this.ColumnName = ColumnName;
			this.ColumnDescription = ColumnDescription;
			this.DefaultWidth = DefaultWidth;
		}
	}

}
