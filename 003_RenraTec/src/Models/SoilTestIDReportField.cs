/*
 * Serialises one field row as a <Field> element holding the field name and up to five sample
 * names, each passed through ReportsHelper.CleanXML; unset slots keep their "" default and give
 * empty elements.
 */
namespace RenraTec.Models
{
	using RenraTec.Reports;
	public class SoilTestIDReportField
	{
		public string FieldName = "";
		public string SampleName1 = "";
		public string SampleName2 = "";
		public string SampleName3 = "";
		public string SampleName4 = "";
		public string SampleName5 = "";
		public string toXML()
		{
			string i_Str;
			i_Str = "<Field" + "\r" + ">";
			// Each opening tag is followed by a carriage return, so every element's text starts
			// with a line break before the cleaned value.
			i_Str += "<FieldName>" + "\r" + RenraTec.Reports.ReportsHelper.CleanXML(FieldName) + "</FieldName>" + "\r";
			i_Str += "<SampleName1>" + "\r" + RenraTec.Reports.ReportsHelper.CleanXML(SampleName1) + "</SampleName1>" + "\r";
			i_Str += "<SampleName2>" + "\r" + RenraTec.Reports.ReportsHelper.CleanXML(SampleName2) + "</SampleName2>" + "\r";
			i_Str += "<SampleName3>" + "\r" + RenraTec.Reports.ReportsHelper.CleanXML(SampleName3) + "</SampleName3>" + "\r";
			i_Str += "<SampleName4>" + "\r" + RenraTec.Reports.ReportsHelper.CleanXML(SampleName4) + "</SampleName4>" + "\r";
			i_Str += "<SampleName5>" + "\r" + RenraTec.Reports.ReportsHelper.CleanXML(SampleName5) + "</SampleName5>" + "\r";
			i_Str += "</Field>" + "\r";
			return i_Str;
		}
	}
}
