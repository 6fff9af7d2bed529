/*
 * Builds the XML for a soil survey report, which the listed XSL stylesheet resource turns into the
 * printed page. LoadReport fills the header and footer from the farm and the consultant contact.
 * It then creates one SoilSurveyReportField per input field, and each field looks up its cached
 * soil survey polygon and turns its soil components into SoilSurveyReportField_CMP entries. A
 * single legend object is passed to every field and component, and toXML writes it once, after all
 * fields, when the legend flag is set. LoadReport must run before toXML, which only serializes
 * what is already loaded.
 */
using RenraTec.Models;
using System.Collections.Generic;
using System;
using RenraTec.Sync;
using RenraTec.Helper;

namespace RenraTec.Reports
{
    public class SoilSurveyReportXML : GenericReport
    {
		public SoilSurveyReportHeader Header;
		public SoilSurveyReportFooter Footer;
		public List<SoilSurveyReportField> Fields;

		bool printLegend;
		string ReportComment = "";
		/// <summary>
		/// One legend instance for the whole report; LoadReport hands this same object to every
		/// field's SetField, which passes it on to each component's SetComponent.
		/// </summary>
		private SoilSurveyReportLegend Legend = new SoilSurveyReportLegend();
		ISoilSurveyPolygonCacheRepository soilSurveyPolygonCacheRepository;

		public SoilSurveyReportXML()
		{
			this.Header = new SoilSurveyReportHeader();
			this.Footer = new SoilSurveyReportFooter();
			this.Fields = new List<SoilSurveyReportField>();

			xslFileName = "";
			ReportName = "SoilSurveyReport";

			xslIsGenerated = false; //set to true if we want build a custom xsl
			xslFileResources.Add("SoilSurveyReport/SoilSurveyReport.xsl");
		}

    	/// <summary>
    	/// Writes the parts in a fixed order inside one Report root: header, comment, fields,
    	/// optional legend, footer. Free text goes through CleanXML, while the child objects supply
    	/// their own markup.
    	/// </summary>
    	public override string toXML()
        {
            string ReturnXML = "<?xml version=\"1.0\" encoding=\"utf-8\" ?>\r";ReturnXML += "<Report>\r";
            ReturnXML += Header.toXML();
			ReturnXML = ReturnXML + "<ReportComment>" + ReportsHelper.CleanXML(ReportComment) + "</ReportComment>\r";

            ReturnXML += "<Fields>\r";
            foreach (var field in Fields)
            {
				ReturnXML += field.toXML();
            }
            ReturnXML += "</Fields>\r";

			if (printLegend)
				ReturnXML += Legend.toXML ();
			
            ReturnXML += Footer.toXML();

            ReturnXML += "</Report>\r";
            return ReturnXML;
        }
	
		/// <summary>
		/// Appends to Fields without clearing it, so a second call on the same object adds the
		/// fields again. Fields appear in the order of the given list.
		/// </summary>
		public void LoadReport(ICRDataContext dataContext, IFarm farm, List<IField> fields, IClientDeviceUser clientDeviceUser, bool printLegend, bool hideNonAgriculturalLand)
		{
			this.DataContext = dataContext;
			this.soilSurveyPolygonCacheRepository = dataContext.GetSoilSurveyPolygonCacheRepository();

			//get the data
			string ReportDate = DateTime.Now.ToLongDateString();
			this.printLegend = printLegend;


			IContact consultantContact = clientDeviceUser.IContact();


			var consultantLogoFileReference = consultantContact.ILogoFileReference();
			if (consultantLogoFileReference != null && consultantLogoFileReference.ExistsInDatabase)
			{
				Header.ConsultantLogo = consultantLogoFileReference.CopyToTemporaryFile(this.TempDirectoryPath);
			}

			//get the template one instead
			if (!System.IO.File.Exists(Header.ConsultantLogo))
			{
				Header.ConsultantLogo = ReportsHelper.GetPlaceholderJPG(new FilePathApp (this.TempDirectoryPath));
			}
			// Forward slashes give the form the FO image paths use, the same conversion as
			// ReportsHelper.FOPCompatiblePath.
			Header.ConsultantLogo = Header.ConsultantLogo.Replace("\\","/");

			Header.FarmName = farm.FarmName;
			Header.Date = ReportDate;
			Header.ConsultantInfoLine1 = consultantContact.FullName;
			Header.ConsultantInfoLine2 = "cell:" + consultantContact.Cellular;

			Footer.ConsultantInfoLine1 = consultantContact.FullName;
			Footer.ConsultantInfoLine2 = "cell:" + consultantContact.Cellular;

            foreach (var field in fields)
            {
            	SoilSurveyReportField soilSurveyReportField = new SoilSurveyReportField();
				soilSurveyReportField.SetField(soilSurveyPolygonCacheRepository, farm, field, Legend, hideNonAgriculturalLand);
				this.Fields.Add(soilSurveyReportField);
            }
		}
    }

	public class SoilSurveyReportHeader
    {
        public string ConsultantLogo;
        public string FarmName;
        public string Date;
        public string ConsultantInfoLine1;
        public string ConsultantInfoLine2;
		public string toXML()
        {
            return "<ReportHeader>\r" +
                "\t<ConsultantLogo>" + ConsultantLogo + "</ConsultantLogo>\r" +
                "\t<FarmName>" + ReportsHelper.CleanXML(FarmName) + "</FarmName>\r" +
                "\t<Date>" + Date + "</Date>\r" +
                "\t<ConsultantInfoLine1>" + ReportsHelper.CleanXML(ConsultantInfoLine1) + "</ConsultantInfoLine1>\r" +
                "\t<ConsultantInfoLine2>" + ReportsHelper.CleanXML(ConsultantInfoLine2) + "</ConsultantInfoLine2>\r" +
                "</ReportHeader>\r";
        }

    }

	public class SoilSurveyReportField
	{
		public string FarmName;
		public string FieldName;
		public string PolygonID;
		public string Acres;
		public List<SoilSurveyReportField_CMP> Components;

		public SoilSurveyReportField()
		{
			this.Components = new List<SoilSurveyReportField_CMP>();
		}

		/// <summary>
		/// If the polygon has no cached row, Components stays empty and the field still prints with
		/// an empty component list.
		/// </summary>
		public void SetField(ISoilSurveyPolygonCacheRepository soilSurveyPolygonCacheRepository, IFarm farm, IField field, SoilSurveyReportLegend legend, bool hideNonAgriculturalLand)
		{
			FarmName = farm.FarmName;
			FieldName = field.FieldName;
			PolygonID = field.SoilSurveyPolygonID.ToString();

			int PolygonIDInt = Convert.ToInt32(field.SoilSurveyPolygonID);
			var soilSurveyPolygonCache = soilSurveyPolygonCacheRepository.GetByID(PolygonIDInt);

			if (soilSurveyPolygonCache.ExistsInDatabase)
			{
                foreach (SoilSurvey_CMP_Obj_V1 component in soilSurveyPolygonCache.SoilSurvey_Polygon_Obj_V1.Components)
                {
					// With hideNonAgriculturalLand set, only components whose Profile is exactly
					// "A" are kept; otherwise every component is listed.
					if (hideNonAgriculturalLand == false || component.Profile == "A")
					{

						SoilSurveyReportField_CMP report_CMP = new SoilSurveyReportField_CMP();
						report_CMP.SetComponent(component, legend);
						Components.Add(report_CMP);

					}
                }
			}
			
		}

		public string toXML()
		{
			string ReturnXML = "<Field>";
			ReturnXML += "\r";
			ReturnXML = ReturnXML + "\t<FarmName>" + ReportsHelper.CleanXML(FarmName) + "</FarmName>\r";
			ReturnXML = ReturnXML + "\t<FieldName>" + ReportsHelper.CleanXML(FieldName) + "</FieldName>\r";
			ReturnXML = ReturnXML + "\t<PolygonID>" + ReportsHelper.CleanXML(PolygonID) + "</PolygonID>\r";
			ReturnXML = ReturnXML + "\t<Acres>" + Acres + "</Acres>\r";

			ReturnXML += "\t<FieldComponents>\r";
			foreach (var component in Components)
			{
				ReturnXML += component.toXML();
			}
			ReturnXML += "</FieldComponents>\r";

			ReturnXML += "</Field>\r";
			return ReturnXML;
		}
	}
}
