
/*
 * Fills the slope chart with its name, its description and seven coded classes: A to F for rising,
 * non-overlapping percent gradient ranges, and "-" for water, where slope does not apply.
 */
namespace RenraTec.SoilSurvey
{
	public class SoilSurvey_Chart_Slope : SoilSurvey_Chart
	{
		protected override void Load()
		{
			ChartName = "Slope Gradient";
			ChartDescription = "SLOPE contains categorized slope gradient (in percent) of polygon components for the low end of range";

			// Each entry is a code, a short label and a longer description, added in ascending
			// gradient order.
			entries.Add(new SoilSurvey_Chart_Entry("A", "Little or none", "Little or no slope: 0 - 3 % gradient."));
			entries.Add(new SoilSurvey_Chart_Entry("B", "Gentle", "Gentle slopes: 4 - 9 % gradient."));
			entries.Add(new SoilSurvey_Chart_Entry("C", "Moderate", "Moderate slopes: 10 - 15 % gradient."));
			entries.Add(new SoilSurvey_Chart_Entry("D", "Steep", "Steep slopes: 16 - 30 % gradient."));
			entries.Add(new SoilSurvey_Chart_Entry("E", "Extremely steep", "Extremely steep slopes: 31 - 60% gradient."));
			entries.Add(new SoilSurvey_Chart_Entry("F", "Excessively steep", "Excessively steep slopes: > 60% gradient."));
			entries.Add(new SoilSurvey_Chart_Entry("-", "N/A", "Not applicable (water)"));
		}
	}
}
