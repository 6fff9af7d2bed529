/*
 * Builds the tissue-test report for one farm: LoadReport fills the header, the footer and one
 * TissueTestReportField per field on the given ITissueTestReport, each holding one area entry per
 * tissue test. toXML then writes them as a single XML document. The header and footer both carry
 * the consultant's name and cell number; the header also gets the logo path, farm name and print
 * date. LoadReport must run before toXML, otherwise Fields is empty.
 */
namespace RenraTec.Models
{
	using System;
	using System.Collections.Generic;

	using RenraTec.Reports;
	public class TissueTestReportXML : RenraTec.Reports.GenericReport
	{
		public TissueTestReportHeader Header;
		public TissueTestReportFooter Footer;
		public System.Collections.Generic.List<TissueTestReportField>	Fields;
		/// <summary>
		/// Starts as "" and is written as the &lt;ReportComment&gt; element between the header and
		/// the fields.
		/// </summary>
		private string ReportComment = "";

		public TissueTestReportXML() : base()
		{
			this.Header = new TissueTestReportHeader();
			this.Footer = new TissueTestReportFooter();
			this.Fields = new System.Collections.Generic.List<TissueTestReportField>();
			this.xslFileName = "";
			this.ReportName = "TissueTestReport";
			this.xslIsGenerated = false;
			this.xslFileResources.Add("TissueTestReport/TissueTestReport.xsl");
		}
		public override string toXML()
		{
			string i_Str;
			// Document order is header, comment, fields, then footer, unlike the sample-name
			// report, which writes its footer before the farms.
			i_Str = "<?xml version=\"1.0\" encoding=\"utf-8\" ?>\r";
			i_Str += "<Report>\r";
			i_Str += this.Header.toXML();
			
			i_Str += "<ReportComment>" + RenraTec.Reports.ReportsHelper.CleanXML(this.ReportComment) + "</ReportComment>\r";

			i_Str += "<Fields>\r";
			foreach (TissueTestReportField field in this.Fields)
			{
				i_Str += field.toXML();
			}
			i_Str += "</Fields>\r";

			i_Str += this.Footer.toXML();
			i_Str += "</Report>\r";

			return i_Str;
		}
		public void LoadReport(RenraTec.Models.ICRDataContext dataContext, RenraTec.Models.ITissueTestReport tissuetestreport, RenraTec.Models.IClientDeviceUser clientDeviceUser)
		{
			this.DataContext = dataContext;
			RenraTec.Models.IFarm farm = tissuetestreport.IFarm;
			// The header date is when the report is generated, not the tissue test report's own
			// ReportDate.
			string reportDate = System.DateTime.Now.ToLongDateString();

			RenraTec.Models.IContact contact = clientDeviceUser.IContact();
			RenraTec.Models.IFileReference logo = contact.ILogoFileReference();
			// A database logo is copied to the temp directory; if none was copied or the file is
			// missing, File.Exists is false (also for null) and a placeholder JPG is used;
			// backslashes then become forward slashes, e.g. C:\tmp\a.jpg gives C:/tmp/a.jpg.
			if (logo != null && logo.ExistsInDatabase)
			{
				this.Header.ConsultantLogo = logo.CopyToTemporaryFile(TempDirectoryPath);
			}
			if (!System.IO.File.Exists(Header.ConsultantLogo))
			{
				Header.ConsultantLogo = RenraTec.Reports.ReportsHelper.GetPlaceholderJPG(new FilePathApp(TempDirectoryPath));
			}
			Header.ConsultantLogo = Header.ConsultantLogo.Replace("\\", "/");

			this.Header.FarmName = farm.FarmName;
			this.Header.Date = reportDate;
			this.Header.ConsultantInfoLine1 = contact.FullName;
			// Header and footer get the same two info lines; a contact whose Cellular is "555"
			// yields "cell:555" with no space.
			this.Header.ConsultantInfoLine2 = "cell:" + contact.Cellular;

			this.Footer.ConsultantInfoLine1 = contact.FullName;
			this.Footer.ConsultantInfoLine2 = "cell:" + contact.Cellular;

			// Fields appear in the order IFieldsOnReport returns them; each crop is looked up for
			// the calendar year of the report's ReportDate.
			System.Collections.Generic.List<RenraTec.Models.IField> fields = tissuetestreport.IFieldsOnReport();
			foreach (RenraTec.Models.IField field in fields)
			{
				TissueTestReportField ttRptField = new TissueTestReportField();
				ttRptField.FieldName = field.FieldName;
				ttRptField.Crop = field.ICropDescriptionForYear(tissuetestreport.ReportDate.Year);
				System.Collections.Generic.List<RenraTec.Models.ITissueTest> tissueTests = tissuetestreport.IGetTissueTestsOnReportForField(field);
				this.AddTissueTestsForField(ttRptField, tissueTests, RenraTec.Models.IFarm_Manager.ToFarmLocalTime(tissuetestreport.ReportDate, farm));
				this.Fields.Add(ttRptField);
			}
		}
		/// <summary>
		/// Adds one TissueTestReportFieldArea per tissue test, in list order, copying every value
		/// straight from the test with no conversion.
		/// </summary>
		private void AddTissueTestsForField(TissueTestReportField ttrf, System.Collections.Generic.List<RenraTec.Models.ITissueTest> tissueTests, System.DateTime reportDate)
		{
			foreach (RenraTec.Models.ITissueTest tissuetest in tissueTests)
			{
				TissueTestReportFieldArea fd = new TissueTestReportFieldArea();
				fd.SampleID = tissuetest.SampleID;
				// Each test must have an ITissueTestFieldArea; a null one throws
				// NullReferenceException here.
				fd.FieldAreaName = tissuetest.ITissueTestFieldArea.FieldArea;
				fd.LabNumber = tissuetest.LabNumber;
				fd.GrowthStage = tissuetest.GrowthStage;
				fd.Crop = tissuetest.Crop;
				// The eight percent values come first, then the nine ppm values; the Interp, Low
				// and High blocks repeat the same 17-element order.
				fd.Ca_Percent = tissuetest.Ca_Percent;
				fd.Cl_Percent = tissuetest.Cl_Percent;
				fd.K_Percent = tissuetest.K_Percent;
				fd.Mg_Percent = tissuetest.Mg_Percent;
				fd.N_Percent = tissuetest.N_Percent;
				fd.Na_Percent = tissuetest.Na_Percent;
				fd.P_Percent = tissuetest.P_Percent;
				fd.S_Percent = tissuetest.S_Percent;
				fd.B_ppm = tissuetest.B_ppm;
				fd.Cu_ppm = tissuetest.Cu_ppm;
				fd.Fe_ppm = tissuetest.Fe_ppm;
				fd.Mn_ppm = tissuetest.Mn_ppm;
				fd.Zn_ppm = tissuetest.Zn_ppm;
				fd.Al_ppm = tissuetest.Al_ppm;
				fd.Mo_ppm = tissuetest.Mo_ppm;
				fd.N1_ppm = tissuetest.N1_ppm;
				fd.NO3N_ppm = tissuetest.NO3N_ppm;
				fd.Ca_Interp = tissuetest.Ca_Interp;
				fd.Cl_Interp = tissuetest.Cl_Interp;
				fd.K_Interp = tissuetest.K_Interp;
				fd.Mg_Interp = tissuetest.Mg_Interp;
				fd.N_Interp = tissuetest.N_Interp;
				fd.Na_Interp = tissuetest.Na_Interp;
				fd.P_Interp = tissuetest.P_Interp;
				fd.S_Interp = tissuetest.S_Interp;
				fd.B_Interp = tissuetest.B_Interp;
				fd.Cu_Interp = tissuetest.Cu_Interp;
				fd.Fe_Interp = tissuetest.Fe_Interp;
				fd.Mn_Interp = tissuetest.Mn_Interp;
				fd.Zn_Interp = tissuetest.Zn_Interp;
				fd.Al_Interp = tissuetest.Al_Interp;
				fd.Mo_Interp = tissuetest.Mo_Interp;
				fd.N1_Interp = tissuetest.N1_Interp;
				fd.NO3N_Interp = tissuetest.NO3N_Interp;
				fd.Ca_Percent_Low = tissuetest.Ca_Percent_Low;
				fd.Cl_Percent_Low = tissuetest.Cl_Percent_Low;
				fd.K_Percent_Low = tissuetest.K_Percent_Low;
				fd.Mg_Percent_Low = tissuetest.Mg_Percent_Low;
				fd.N_Percent_Low = tissuetest.N_Percent_Low;
				fd.Na_Percent_Low = tissuetest.Na_Percent_Low;
				fd.P_Percent_Low = tissuetest.P_Percent_Low;
				fd.S_Percent_Low = tissuetest.S_Percent_Low;
				fd.B_ppm_Low = tissuetest.B_ppm_Low;
				fd.Cu_ppm_Low = tissuetest.Cu_ppm_Low;
				fd.Fe_ppm_Low = tissuetest.Fe_ppm_Low;
				fd.Mn_ppm_Low = tissuetest.Mn_ppm_Low;
				fd.Zn_ppm_Low = tissuetest.Zn_ppm_Low;
				fd.Al_ppm_Low = tissuetest.Al_ppm_Low;
				fd.Mo_ppm_Low = tissuetest.Mo_ppm_Low;
				fd.N1_ppm_Low = tissuetest.N1_ppm_Low;
				fd.NO3N_ppm_Low = tissuetest.NO3N_ppm_Low;
				fd.Ca_Percent_High = tissuetest.Ca_Percent_High;
				fd.Cl_Percent_High = tissuetest.Cl_Percent_High;
				fd.K_Percent_High = tissuetest.K_Percent_High;
				fd.Mg_Percent_High = tissuetest.Mg_Percent_High;
				fd.N_Percent_High = tissuetest.N_Percent_High;
				fd.Na_Percent_High = tissuetest.Na_Percent_High;
				fd.P_Percent_High = tissuetest.P_Percent_High;
				fd.S_Percent_High = tissuetest.S_Percent_High;
				fd.B_ppm_High = tissuetest.B_ppm_High;
				fd.Cu_ppm_High = tissuetest.Cu_ppm_High;
				fd.Fe_ppm_High = tissuetest.Fe_ppm_High;
				fd.Mn_ppm_High = tissuetest.Mn_ppm_High;
				fd.Zn_ppm_High = tissuetest.Zn_ppm_High;
				fd.Al_ppm_High = tissuetest.Al_ppm_High;
				fd.Mo_ppm_High = tissuetest.Mo_ppm_High;
				fd.N1_ppm_High = tissuetest.N1_ppm_High;
				fd.NO3N_ppm_High = tissuetest.NO3N_ppm_High;
				// Each entry is appended to the field row passed in, so calling this twice for one
				// field adds its tests twice.
				ttrf.FieldAreas.Add(fd);
			}
		}
	}
}
