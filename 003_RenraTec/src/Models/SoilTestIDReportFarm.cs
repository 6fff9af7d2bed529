/*
 * Holds one farm's block for the soil-test sample-name report and serialises it to a <Farm>
 * element: the farm name, five field-area column labels, then each field's own toXML output in
 * list order.
 */
namespace RenraTec.Models
{
	using System.Collections.Generic;
	using RenraTec.Reports;
	public class SoilTestIDReportFarm
	{
		public string FarmName = "";
		/// <summary>
		/// Created empty in the constructor, so a farm with no fields still serialises with an
		/// empty &lt;Fields&gt;&lt;/Fields&gt; pair.
		/// </summary>
		public System.Collections.Generic.List<SoilTestIDReportField> Fields;
		public string FieldArea1 = "";
		public string FieldArea2 = "";
		public string FieldArea3 = "";
		public string FieldArea4 = "";
		public string FieldArea5 = "";
		public SoilTestIDReportFarm()
			: base()
		{
			this.Fields = new System.Collections.Generic.List<SoilTestIDReportField>();
		}
		public string toXML()
		{
			string i_Str;
			// Carriage returns follow only the opening and closing tags; the name and label
			// elements run together on one line.
			i_Str = "<Farm>" + "\r";
			i_Str += "<FarmName>" + RenraTec.Reports.ReportsHelper.CleanXML(this.FarmName) + "</FarmName>";
			i_Str += "<FieldArea1>" + RenraTec.Reports.ReportsHelper.CleanXML(this.FieldArea1) + "</FieldArea1>";
			i_Str += "<FieldArea2>" + RenraTec.Reports.ReportsHelper.CleanXML(this.FieldArea2) + "</FieldArea2>";
			i_Str += "<FieldArea3>" + RenraTec.Reports.ReportsHelper.CleanXML(this.FieldArea3) + "</FieldArea3>";
			i_Str += "<FieldArea4>" + RenraTec.Reports.ReportsHelper.CleanXML(this.FieldArea4) + "</FieldArea4>";
			i_Str += "<FieldArea5>" + RenraTec.Reports.ReportsHelper.CleanXML(this.FieldArea5) + "</FieldArea5>";
			i_Str += "<Fields>";
			foreach (SoilTestIDReportField field in this.Fields)
			{
				i_Str += field.toXML();
			}
			i_Str += "</Fields>" + "\r";
			i_Str += "</Farm>" + "\r";
			return i_Str;
		}
	}
}
