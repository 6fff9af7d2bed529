/*
 * Names a chart that has no coded entries, so GetTableEntry echoes any code back as its own class.
 */
namespace RenraTec.SoilSurvey
{
	public class SoilSurvey_Chart_ComponentNumber : SoilSurvey_Chart
	{
		protected override void Load()
		{
			ChartName = "Component Number";
			ChartDescription = "A number that uniquely identifies a constituent part of a polygon";
		}
	}
}
