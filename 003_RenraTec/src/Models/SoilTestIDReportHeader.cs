/*
 * Serialises a <ReportHeader> with farm and field names cleaned by ReportsHelper.CleanXML and the
 * consultant logo path written unchanged, each value preceded by a carriage return.
 */
namespace RenraTec.Models
{
	using RenraTec.Reports;
	public class SoilTestIDReportHeader
	{
		public string FarmName;
		public string FieldName;
		public string ConsultantLogo;
		public string toXML()
		{
			string i_Str;
			i_Str = "<ReportHeader" + "\r" + ">";
			i_Str += "<FarmName>" + "\r" + RenraTec.Reports.ReportsHelper.CleanXML(FarmName) + "</FarmName>" + "\r";
			i_Str += "<FieldName>" + "\r" + RenraTec.Reports.ReportsHelper.CleanXML(FieldName) + "</FieldName>" + "\r";
			i_Str += "<ConsultantLogo>" + "\r" + ConsultantLogo + "</ConsultantLogo>" + "\r";
			i_Str += "</ReportHeader>" + "\r";
			return i_Str;
		}
	}
}
