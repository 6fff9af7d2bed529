/*
 * Serialises the tissue-test report header: logo path and date are inserted unchanged, while the
 * farm name and both consultant lines go through ReportsHelper.CleanXML; each child sits on its
 * own tab-indented line.
 */
namespace RenraTec.Models
{
	using RenraTec.Reports;
	public class TissueTestReportHeader
	{
		public string ConsultantLogo;
		public string FarmName;
		/// <summary>
		/// Filled by TissueTestReportXML.LoadReport with the current date as a long date string.
		/// </summary>
		public string Date;
		public string ConsultantInfoLine1;
		public string ConsultantInfoLine2;

		public string toXML()
		{
			string i_Str;

			i_Str = "<ReportHeader" + ">\r";
			i_Str += "\t" + "<ConsultantLogo>" + this.ConsultantLogo + "</ConsultantLogo>" + "\r";
			i_Str += "\t" + "<FarmName>" + RenraTec.Reports.ReportsHelper.CleanXML(this.FarmName) + "</FarmName>" + "\r";
			i_Str += "\t" + "<Date>" + this.Date + "</Date>" + "\r";
			i_Str += "\t" + "<ConsultantInfoLine1>" + RenraTec.Reports.ReportsHelper.CleanXML(this.ConsultantInfoLine1) + "</ConsultantInfoLine1>" + "\r";
			i_Str += "\t" + "<ConsultantInfoLine2>" + RenraTec.Reports.ReportsHelper.CleanXML(this.ConsultantInfoLine2) + "</ConsultantInfoLine2>" + "\r";
			i_Str += "</ReportHeader>" + "\r";

			return i_Str;
		}
	}
}
