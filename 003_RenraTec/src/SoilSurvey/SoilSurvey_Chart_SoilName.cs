
/*
 * Gives the soil name chart a name and a long description but adds no coded entries, unlike the
 * other chart classes.
 */
namespace RenraTec.SoilSurvey
{
	public class SoilSurvey_Chart_SoilName : SoilSurvey_Chart
	{
		protected override void Load()
		{
			ChartName = "Soil Name";
			ChartDescription = "The Soil Name is the broadest form of soil taxonomy classification used to identify a soil type based on its pedogenesis, physical properties, and chemical properties. Each property described in the component (parent material, texture, pH, etc.) is a factor in classifying this soil under its Soil Name. This can be used to relate soils in different regions that share the same soil forming processes and physical and chemical properties";
		}
	}
}
