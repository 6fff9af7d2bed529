/*
 * Fills the chart of parent-material chemistry classes when the base constructor calls Load: codes
 * for acidity or calcareousness, plus a dash for not applicable.
 */
using System;

namespace RenraTec.SoilSurvey
{
	public class SoilSurvey_Chart_Chem : SoilSurvey_Chart
	{
		protected override void Load()
		{
			ChartName = "PMCHEM1";
			ChartDescription = "The chemical composition class of the upper layer parent material.";
			Links.Add(new Tuple<string, string>("Agriculture and Agri-Food Canada", "http://sis.agr.gc.ca/cansis/nsdb/soil/v2/snt/pmchem1.html"));
			entries.Add(new SoilSurvey_Chart_Entry("UD", "Undifferentiated", "Undifferentiated acidity and/or calcareousness"));
			entries.Add(new SoilSurvey_Chart_Entry("EA", "Extremely / Strongly Acidic", "pH < 5.6"));
			// The descriptions give adjacent bands: pH below 5.6 is EA and 5.6 to 7.4 is AN. The
			// calcareous classes split at 6 and 40 percent CaCO3, so 20 percent reads as VC.
			entries.Add(new SoilSurvey_Chart_Entry("AN", "Medium Acid to Neutral", "pH 5.6 - 7.4"));
			entries.Add(new SoilSurvey_Chart_Entry("WC", "Weakly Calcareous", "< 6 CaCO3 equivalent (%)"));
			entries.Add(new SoilSurvey_Chart_Entry("VC", "Moderately / Very Strongly Calcareous", "6 - 40 CaCO3 equivalent (%)"));
			entries.Add(new SoilSurvey_Chart_Entry("EC", "Extremely Calcareous", "> 40 CaCO3 equivalent (%)"));
			entries.Add(new SoilSurvey_Chart_Entry("SA", "Calcareous and Saline", "Calcareous and Saline"));
			// Its description is empty, so GetTableEntry("-") returns class N/A with no text.
			entries.Add(new SoilSurvey_Chart_Entry("-", "N/A", ""));
		}
	}
}
