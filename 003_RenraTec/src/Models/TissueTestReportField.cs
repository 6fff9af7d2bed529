/*
 * Serialises one field of the tissue-test report: name and crop through ReportsHelper.CleanXML,
 * Acres written as given, then each TissueTestReportFieldArea's own XML inside <FieldAreas>, in
 * list order.
 */
namespace RenraTec.Models
{
	using System.Collections.Generic;
	using RenraTec.Reports;
	public class TissueTestReportField
	{
		public string FieldName;
		public string Crop;
		public string Acres;
		/// <summary>
		/// Created in the constructor so a field without tests serialises with an empty
		/// &lt;FieldAreas&gt; element.
		/// </summary>
		public System.Collections.Generic.List<TissueTestReportFieldArea> FieldAreas;
		
		public TissueTestReportField()
		{
			this.FieldAreas = new System.Collections.Generic.List<TissueTestReportFieldArea>();
		}

		public string toXML()
		{
			string i_Str = "<Field>";
			i_Str += "\r";
			i_Str += "\t" + "<FieldName>" + RenraTec.Reports.ReportsHelper.CleanXML(this.FieldName) + "</FieldName>" + "\r";
			i_Str += "\t" + "<Crop>" + RenraTec.Reports.ReportsHelper.CleanXML(this.Crop) + "</Crop>" + "\r";
			i_Str += "\t" + "<Acres>" + this.Acres + "</Acres>" + "\r";
			i_Str += "\t<FieldAreas>\r";
			foreach (TissueTestReportFieldArea ffa in FieldAreas)
			{
				i_Str += ffa.toXML();
			}
			i_Str += "</FieldAreas>\r";
			
			i_Str += "</Field>\r";

			return i_Str;
		}
	}
}
