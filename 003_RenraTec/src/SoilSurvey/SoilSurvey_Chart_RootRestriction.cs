namespace RenraTec.SoilSurvey
{
	/// <summary>
	/// Depth class of the layer that restricts root growth. A code not listed here shows as
	/// itself.
	/// </summary>
	public class SoilSurvey_Chart_RootRestriction : SoilSurvey_Chart
	{
		protected override void Load()
		{
			ChartName = "ROOTRESTRI";
			ChartDescription = "The depth to a layer that restricts the growth of roots.";
			entries.Add(new SoilSurvey_Chart_Entry("NO", "None", "No root restricting layer within 100 cm"));
			entries.Add(new SoilSurvey_Chart_Entry("VS", "Very shallow", "Root restricting layer within 20 cm"));
			entries.Add(new SoilSurvey_Chart_Entry("SH", "Shallow", "Root restricting layer at 20 - 50 cm"));
			entries.Add(new SoilSurvey_Chart_Entry("MD", "Moderately deep", "Root restricting layer at 50 - 100 cm"));
			entries.Add(new SoilSurvey_Chart_Entry("-", "N/A", ""));
		}
	}

	/// <summary>
	/// Kind of the layer that restricts root growth. A code not listed here shows as itself.
	/// </summary>
	public class SoilSurvey_Chart_RootRestrictionType : SoilSurvey_Chart
	{
		protected override void Load()
		{
			ChartName = "RESTR_TYPE";
			ChartDescription = "The kind of layer that restricts the growth of roots.";
			entries.Add(new SoilSurvey_Chart_Entry("NO", "None", "No root restricting layer"));
			entries.Add(new SoilSurvey_Chart_Entry("LI", "Lithic", "Consolidated bedrock"));
			entries.Add(new SoilSurvey_Chart_Entry("CE", "Cemented", "A cemented horizon"));
			entries.Add(new SoilSurvey_Chart_Entry("FR", "Fragipan", "A dense, brittle fragipan"));
			entries.Add(new SoilSurvey_Chart_Entry("SO", "Solonetzic", "A dense, sodium-affected B horizon"));
			entries.Add(new SoilSurvey_Chart_Entry("CO", "Compacted", "Dense, compacted till or other material"));
			entries.Add(new SoilSurvey_Chart_Entry("PF", "Permafrost", "Permanently frozen material"));
			entries.Add(new SoilSurvey_Chart_Entry("WT", "Water table", "A water table that persists through the growing season"));
			entries.Add(new SoilSurvey_Chart_Entry("-", "N/A", ""));
		}
	}
}
