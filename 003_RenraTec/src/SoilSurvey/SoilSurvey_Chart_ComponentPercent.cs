/*
 * Names the component-percentage chart. It has no entries, so a lookup echoes the code: "40" comes
 * back with class "40".
 */
namespace RenraTec.SoilSurvey
{
	public class SoilSurvey_Chart_ComponentPercent : SoilSurvey_Chart
	{
		protected override void Load()
		{
			ChartName = "Percent of polygon occupied by the component";
			ChartDescription = "Percentage of the land area of the polygon which is occupied by the component";
		}
	}
}
