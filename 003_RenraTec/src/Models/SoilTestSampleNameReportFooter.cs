/*
 * Builds the <ReportFooter> element for the sample-name report: DatePrinted inserted verbatim, the
 * two consultant lines passed through ReportsHelper.CleanXML, each value led by a carriage return
 * inside its tag.
 */
namespace RenraTec.Models
{
	using RenraTec.Reports;
	public class SoilTestSampleNameReportFooter
	{
		public string ConsultantInfoLine1;
		public string ConsultantInfoLine2;
		public string DatePrinted;
		public string toXML()
		{
			string i_Str;
			i_Str = "<ReportFooter" + "\r" + ">";
			i_Str += "<DatePrinted>" + "\r" + this.DatePrinted + "</DatePrinted>" + "\r";
			i_Str += "<ConsultantInfoLine1>" + "\r" + ReportsHelper.CleanXML(this.ConsultantInfoLine1) + "</ConsultantInfoLine1>" + "\r";
			i_Str += "<ConsultantInfoLine2>" + "\r" + ReportsHelper.CleanXML(this.ConsultantInfoLine2) + "</ConsultantInfoLine2>" + "\r";
			i_Str += "</ReportFooter>" + "\r";
			return i_Str;
		}
	}
}
