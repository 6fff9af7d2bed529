
/*
 * Fills the surface stoniness chart with its name, its description and four one-letter classes
 * that run from none to very stony.
 */
namespace RenraTec.SoilSurvey
{
	public class SoilSurvey_Chart_Stone : SoilSurvey_Chart
	{
		protected override void Load()
		{
			ChartName = "Surface Stoniness";
			ChartDescription = "Rock fragments on the surface of a soil or those protruding above ground have important effects on soil use and management. The limitations they impose are related to their number, size, and spacing at the surface.";

			entries.Add(new SoilSurvey_Chart_Entry("N", "None", "The soil surface is nonstony."));
			entries.Add(new SoilSurvey_Chart_Entry("S", "Slightly stony", "The soil surface is slightly to moderately stony."));
			entries.Add(new SoilSurvey_Chart_Entry("V", "Very Stony", "The soil surface is very to excessively stony."));
			// "U" covers both unknown and not applicable, so this chart has no "-" entry like the
			// other charts.
			entries.Add(new SoilSurvey_Chart_Entry("U", "Unknown", "The soil surface stoniness is either unknown or not applicable.."));
		}
	}
}
