/*
 * Plain containers with settable properties for soil test data; SoilTestDisplayData files lists of
 * per-zone SoilTestZoneData entries under string keys in one dictionary.
 */
namespace BelroVan.ViewModels.SoilTests
{
	public class SoilTestData
	{
		public string NutrientName { get; set; }
	}

	public class SoilTestSummarySortingData
	{
		public string NutrientName { get; set; }

		public string NutrientUnits { get; set; }

		public string FormatString { get; set; }
	}

	public class SoilTestZoneData
	{
		public string ZoneName { get; set; }
		public string Value { get; set; }
		public string Depth { get; set; }
		public string SampleDate { get; set; }
	}

	public class SoilTestDisplayData
	{
		public string NutrientKey { get; set; }

		public string NutrientUnit { get; set; }

		/// <summary>
		/// No initializer creates this dictionary, so it stays null until a caller assigns one.
		/// </summary>
		public System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<SoilTestZoneData>> NutrientDisplayData { get; set; }
	}
}
