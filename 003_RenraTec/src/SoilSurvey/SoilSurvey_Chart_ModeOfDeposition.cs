/*
 * Loads the two-letter codes for how the upper parent material was laid down into the base chart's
 * entries. Each code comes with a class name and a description, and a "-" entry stands for no
 * value.
 */
namespace RenraTec.SoilSurvey
{
	/// <summary>
	/// How the upper parent material was laid down. A code not listed here shows as itself.
	/// </summary>
	public class SoilSurvey_Chart_ModeOfDeposition : SoilSurvey_Chart
	{
		protected override void Load()
		{
			// The chart's name is the short code "MDEP1"; the readable wording is kept in
			// ChartDescription.
			ChartName = "MDEP1";
			ChartDescription = "The mode of deposition of the upper layer parent material.";
			entries.Add(new SoilSurvey_Chart_Entry("UD", "Undifferentiated", "Undifferentiated mode of deposition"));
			entries.Add(new SoilSurvey_Chart_Entry("AN", "Anthropogenic", "Material deposited or altered by human activity"));
			entries.Add(new SoilSurvey_Chart_Entry("CO", "Colluvial", "Material moved downslope by gravity"));
			entries.Add(new SoilSurvey_Chart_Entry("EO", "Eolian", "Material deposited by wind"));
			entries.Add(new SoilSurvey_Chart_Entry("FL", "Fluvial", "Material deposited by streams"));
			entries.Add(new SoilSurvey_Chart_Entry("GF", "Glaciofluvial", "Material deposited by glacial meltwater streams"));
			entries.Add(new SoilSurvey_Chart_Entry("LA", "Lacustrine", "Material deposited in lakes"));
			entries.Add(new SoilSurvey_Chart_Entry("GL", "Glaciolacustrine", "Material deposited in glacial lakes"));
			entries.Add(new SoilSurvey_Chart_Entry("MA", "Marine", "Material deposited in the sea"));
			entries.Add(new SoilSurvey_Chart_Entry("GM", "Glaciomarine", "Material deposited in the sea near glacial ice"));
			// "MO" is the only entry here whose description names till.
			entries.Add(new SoilSurvey_Chart_Entry("MO", "Morainal", "Material deposited directly by glacial ice (till)"));
			entries.Add(new SoilSurvey_Chart_Entry("OR", "Organic", "Material of peat or other organic deposits"));
			entries.Add(new SoilSurvey_Chart_Entry("RE", "Residual", "Material weathered in place from bedrock"));
			entries.Add(new SoilSurvey_Chart_Entry("VO", "Volcanic", "Material deposited by volcanic activity"));
			// The "-" entry has an empty description, so only its class "N/A" has text to show.
			entries.Add(new SoilSurvey_Chart_Entry("-", "N/A", ""));
		}
	}
}
