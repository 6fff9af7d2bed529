
/*
 * Fills the great-group chart with a code, label and description for each soil great group. The
 * groups are listed order by order: Brunisols, Chernozems, Cryosols, Gleysols, Luvisols, organic
 * groups, Podzols, Regosols, Solonetzic groups and Vertisols. A final "-" entry stands for not
 * applicable. For every group, the label and the description are the same text.
 */
namespace RenraTec.SoilSurvey
{
	public class SoilSurvey_Chart_SoilGreatGroup : SoilSurvey_Chart
	{
		protected override void Load()
		{
			ChartName = "Soil Great Group (3rd Edition)";
			ChartDescription = "Identifies the soil great group according to the Canadian System of Soil Classification 3rd edition";

			// Several codes in this chart, such as MB, DYB, TC, HFP, VSZ and HV, have no match in
			// SoilSurvey_SoilName_Manager.LookupLGGroup, so soil names ending in those codes are
			// not expanded there.
			entries.Add(new SoilSurvey_Chart_Entry("MB", "Melanic Brunisol", "Melanic Brunisol"));
			entries.Add(new SoilSurvey_Chart_Entry("EB", "Eutric Brunisol", "Eutric Brunisol"));
			entries.Add(new SoilSurvey_Chart_Entry("SB", "Sombric Brunisol", "Sombric Brunisol"));
			entries.Add(new SoilSurvey_Chart_Entry("DYB", "Dystric Brunisol", "Dystric Brunisol"));
			entries.Add(new SoilSurvey_Chart_Entry("BC", "Brown Chernozem", "Brown Chernozem"));
			entries.Add(new SoilSurvey_Chart_Entry("DBC", "Dark Brown Chernozem", "Dark Brown Chernozem"));
			entries.Add(new SoilSurvey_Chart_Entry("BLC", "Black Chernozem", "Black Chernozem"));
			entries.Add(new SoilSurvey_Chart_Entry("DGC", "Dark Gray Chernozem", "Dark Gray Chernozem"));
			entries.Add(new SoilSurvey_Chart_Entry("TC", "Turbic Cryosol", "Turbic Cryosol"));
			entries.Add(new SoilSurvey_Chart_Entry("SC", "Static Cryosol", "Static Cryosol"));
			entries.Add(new SoilSurvey_Chart_Entry("OC", "Organic Cryosol", "Organic Cryosol"));
			entries.Add(new SoilSurvey_Chart_Entry("HG", "Humic Gleysol", "Humic Gleysol"));
			entries.Add(new SoilSurvey_Chart_Entry("G", "Gleysol", "Gleysol"));
			entries.Add(new SoilSurvey_Chart_Entry("LG", "Luvic Gleysol", "Luvic Gleysol"));
			entries.Add(new SoilSurvey_Chart_Entry("GBL", "Gray Brown Luvisol", "Gray Brown Luvisol"));
			entries.Add(new SoilSurvey_Chart_Entry("GL", "Gray Luvisol", "Gray Luvisol"));
			// "F" is a great group here but a slope class in SoilSurvey_Chart_Slope, so a code has
			// meaning only within its own chart.
			entries.Add(new SoilSurvey_Chart_Entry("F", "Fibrisol", "Fibrisol"));
			entries.Add(new SoilSurvey_Chart_Entry("M", "Mesisol", "Mesisol"));
			entries.Add(new SoilSurvey_Chart_Entry("H", "Humisol", "Humisol"));
			entries.Add(new SoilSurvey_Chart_Entry("FO", "Folisol", "Folisol"));
			entries.Add(new SoilSurvey_Chart_Entry("HP", "Humic Podzol", "Humic Podzol"));
			entries.Add(new SoilSurvey_Chart_Entry("FHP", "Ferro-Humic Podzol", "Ferro-Humic Podzol"));
			entries.Add(new SoilSurvey_Chart_Entry("HFP", "Humo-Ferric Podzol", "Humo-Ferric Podzol"));
			entries.Add(new SoilSurvey_Chart_Entry("R", "Regosol", "Regosol"));
			entries.Add(new SoilSurvey_Chart_Entry("HR", "Humic Regosol", "Humic Regosol"));
			// "SZ" means Solonetz here, as in LookupLGGroup, while LookupLSGroup reads the same
			// code as the Solonetzic prefix.
			entries.Add(new SoilSurvey_Chart_Entry("SZ", "Solonetz", "Solonetz"));
			entries.Add(new SoilSurvey_Chart_Entry("SS", "Solodized Solonetz", "Solodized Solonetz"));
			entries.Add(new SoilSurvey_Chart_Entry("SO", "Solod", "Solod"));
			entries.Add(new SoilSurvey_Chart_Entry("VSZ", "Vertic Solonetz", "Vertic Solonetz"));
			entries.Add(new SoilSurvey_Chart_Entry("V", "Vertisol", "Vertisol"));
			entries.Add(new SoilSurvey_Chart_Entry("HV", "Humic Vertisol", "Humic Vertisol"));
			// Unlike the slope chart, this chart gives the "-" entry an empty description.
			entries.Add(new SoilSurvey_Chart_Entry("-", "N/A", ""));
		}
	}
}
