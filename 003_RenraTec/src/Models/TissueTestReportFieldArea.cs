/*
 * Holds one tissue test row of the tissue test report as public string fields that each start as
 * "". toXML walks those fields by reflection and wraps each one in an element named after the
 * field. Adding a public field therefore adds an element to the output without any change to
 * toXML.
 */
namespace RenraTec.Models
{
	using System.Text;
	/// <summary>
	/// One tissue test on the tissue test report: its sample, lab and growth stage, and each
	/// nutrient's value, interpretation and low/high range, all as text.
	/// </summary>
	public class TissueTestReportFieldArea
	{
		/// <summary>
		/// Each field starts as "" so that a value the caller never sets still writes as an empty
		/// element rather than reaching CleanXML as null.
		/// </summary>
		public string SampleID = "";
		public string FieldAreaName = "";
		public string LabNumber = "";
		public string GrowthStage = "";
		public string Crop = "";
		public string Ca_Percent = "";
		public string Cl_Percent = "";
		public string K_Percent = "";
		public string Mg_Percent = "";
		public string N_Percent = "";
		public string Na_Percent = "";
		public string P_Percent = "";
		public string S_Percent = "";
		public string B_ppm = "";
		public string Cu_ppm = "";
		public string Fe_ppm = "";
		public string Mn_ppm = "";
		public string Zn_ppm = "";
		public string Al_ppm = "";
		public string Mo_ppm = "";
		public string N1_ppm = "";
		public string NO3N_ppm = "";
		/// <summary>
		/// The _Interp, _Low and _High groups repeat the nutrient list of the value fields, so a
		/// new nutrient needs a field in each group to appear in every part of the row.
		/// </summary>
		public string Ca_Interp = "";
		public string Cl_Interp = "";
		public string K_Interp = "";
		public string Mg_Interp = "";
		public string N_Interp = "";
		public string Na_Interp = "";
		public string P_Interp = "";
		public string S_Interp = "";
		public string B_Interp = "";
		public string Cu_Interp = "";
		public string Fe_Interp = "";
		public string Mn_Interp = "";
		public string Zn_Interp = "";
		public string Al_Interp = "";
		public string Mo_Interp = "";
		public string N1_Interp = "";
		public string NO3N_Interp = "";
		public string Ca_Percent_Low = "";
		public string Cl_Percent_Low = "";
		public string K_Percent_Low = "";
		public string Mg_Percent_Low = "";
		public string N_Percent_Low = "";
		public string Na_Percent_Low = "";
		public string P_Percent_Low = "";
		public string S_Percent_Low = "";
		public string B_ppm_Low = "";
		public string Cu_ppm_Low = "";
		public string Fe_ppm_Low = "";
		public string Mn_ppm_Low = "";
		public string Zn_ppm_Low = "";
		public string Al_ppm_Low = "";
		public string Mo_ppm_Low = "";
		public string N1_ppm_Low = "";
		public string NO3N_ppm_Low = "";
		public string Ca_Percent_High = "";
		public string Cl_Percent_High = "";
		public string K_Percent_High = "";
		public string Mg_Percent_High = "";
		public string N_Percent_High = "";
		public string Na_Percent_High = "";
		public string P_Percent_High = "";
		public string S_Percent_High = "";
		public string B_ppm_High = "";
		public string Cu_ppm_High = "";
		public string Fe_ppm_High = "";
		public string Mn_ppm_High = "";
		public string Zn_ppm_High = "";
		public string Al_ppm_High = "";
		public string Mo_ppm_High = "";
		public string N1_ppm_High = "";
		public string NO3N_ppm_High = "";

		/// <summary>
		/// Writes every value above, in order, as an element of the same name inside one FieldArea
		/// element.
		/// </summary>
		public string toXML()
		{
			// Each line of the output ends in a carriage return alone ("\r"), not "\r\n".
			var s = new StringBuilder("<FieldArea>\r");
			// GetFields() with no arguments returns only public fields, so a private field or a
			// property added here never reaches the XML.
			foreach (var value in GetType().GetFields())
			{
				// The cast to string holds only while every public field is a string; a public
				// field of any other type would make it throw InvalidCastException. Only the value
				// goes through CleanXML, and the field's name is used as the tag name unchanged.
				s.Append("\t<" + value.Name + ">" + RenraTec.Reports.ReportsHelper.CleanXML((string)value.GetValue(this)) + "</" + value.Name + ">\r");
			}
			s.Append("</FieldArea>\r");
			return s.ToString();
		}
	}
}
