/*
 * Builds the report footer's XML fragment from the report date and two consultant lines; the
 * consultant lines go through ReportsHelper.CleanXML, while the date is written as given.
 */
using RenraTec.Reports;

namespace CyvaVan.Reports
{
	public class CropFertilityPlanReportFooter
	{
		public CropFertilityPlanReportFooter ()
		{
		}

		public string ReportDate;
		public string ConsultantInfoLine1;
		public string ConsultantInfoLine2;

		public string toXML()
		{
			var xml = "<ReportFooter>\r";
			xml += "\t<ReportDate>" + ReportDate + "</ReportDate>\r";
			xml += "\t<ConsultantInfoLine1>" + ReportsHelper.CleanXML(ConsultantInfoLine1) + "</ConsultantInfoLine1>\r";
			xml += "\t<ConsultantInfoLine2>" + ReportsHelper.CleanXML(ConsultantInfoLine2) + "</ConsultantInfoLine2>\r";
			xml += "</ReportFooter>\r";

			return xml;
		}

	}
}
