/*
 * Fills the soil order chart with a name, a description, one reference link and eleven entries: a
 * two-letter code for each soil order plus "-" for not applicable.
 */
using System;

namespace RenraTec.SoilSurvey
{
	public class SoilSurvey_Chart_SoilOrder : SoilSurvey_Chart
	{
		protected override void Load()
		{
			ChartName = "Soil Order (3rd Edition)";
			ChartDescription = "Identifies the soil order according to the Canadian System of Soil Classification 3rd edition.";
			// Links holds (title, address) pairs, kept apart from the coded entries.
			Links.Add(new Tuple<string, string>("Agriculture and Agri-Food Canada", "http://sis.agr.gc.ca/cansis/nsdb/soil/v2/snt/order3.html") );
			entries.Add(new SoilSurvey_Chart_Entry("BR", "Brunisolic", "Brunisolic"));
			entries.Add(new SoilSurvey_Chart_Entry("CH", "Chernozemic", "Chernozemic"));
			entries.Add(new SoilSurvey_Chart_Entry("CY", "Cryosolic", "Cryosolic"));
			// "GL" means Gleysolic here, while the great-group chart uses "GL" for Gray Luvisol.
			entries.Add(new SoilSurvey_Chart_Entry("GL", "Gleysolic", "Gleysolic"));
			entries.Add(new SoilSurvey_Chart_Entry("LU", "Luvisolic", "Luvisolic"));
			entries.Add(new SoilSurvey_Chart_Entry("OR", "Organic", "Organic"));
			entries.Add(new SoilSurvey_Chart_Entry("PZ", "Podzolic", "Podzolic"));
			entries.Add(new SoilSurvey_Chart_Entry("RG", "Regosolic", "Regosolic"));
			entries.Add(new SoilSurvey_Chart_Entry("SZ", "Solonetzic", "Solonetzic"));
			entries.Add(new SoilSurvey_Chart_Entry("VE", "Vertisolic", "Vertisolic"));
			entries.Add(new SoilSurvey_Chart_Entry("-", "N/A", ""));
		}
	}
}
