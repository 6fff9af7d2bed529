/*
 * Produces the XML for a farm acreage report with its own report name and stylesheet. The document
 * holds a header with the logo path, a footer with the print date and contact lines, and one Farm
 * element per selected farm containing its fields and summed acreage. LoadReport fills the model
 * from the data context's objects and must be called before toXML, which only concatenates the
 * prepared strings. Every value is stored as text, and numeric areas are formatted during loading.
 */
using System;
using System.Collections.Generic;
using RenraTec.Models;
using RenraTec.Helper;

namespace RenraTec.Reports
{
	public class FarmAcreageWithOwnershipReportXML : GenericReport
	{
		public FarmAcreageWithOwnershipReportHeader Header;
		public FarmAcreageWithOwnershipReportFooter Footer;
		public List<FarmAcreageWithOwnershipReportFarm> Farms;

		/// <summary>
		///  Farms is the collection of individual farms and each farm contains a collection of fields
		///  Each individual farm has its own name, unit and totals as well as the collection of fields within that farm
		///  This report serves as a container for individual farms and the customer header and footer
		/// </summary>
		public FarmAcreageWithOwnershipReportXML()
		{
			Farms = new List<FarmAcreageWithOwnershipReportFarm>();
			Header = new FarmAcreageWithOwnershipReportHeader();
			Footer = new FarmAcreageWithOwnershipReportFooter();
			xslFileName = "";
			ReportName = "FarmAcreageOwnerReport";
			xslIsGenerated = false;
			// Adds this report's own stylesheet resource path to the inherited list held by the
			// base class.
			xslFileResources.Add("FarmAcreageWithOwnershipReport/FarmAcreageWithOwnershipReport.xsl");
		}
		/// <summary>
		/// the farm acreage report is the outer most container and contains the report header, report footer and a collection of farms
		/// </summary>
		public override string toXML()
		{
			// Output order is fixed: the declaration, the Report root, the header, the footer,
			// then Farms, with parts separated only by carriage returns.
			string s = "<?xml version=\"1.0\" encoding=\"utf-8\" ?>\r";
			s += "<Report>\r";
			s += Header.toXML();
			s += Footer.toXML();
			s += "<Farms>";
			foreach (FarmAcreageWithOwnershipReportFarm farm in Farms)
			{
				s += farm.toXML();
			}
			s += "</Farms>";
			s += "</Report>\r";
			return s;
		}

		/// <summary>
		/// Takes the farm list before the user, unlike the plain acreage report. dataContext is
		/// kept on the base class, and the user's contact supplies the logo, name and cell number.
		/// </summary>
		public void LoadReport(Models.ICRDataContext dataContext, List<IFarm> farmSelections, IClientDeviceUser ClientDeviceUser)
		{
			this.DataContext = dataContext;
			var contact = ClientDeviceUser.IContact();

			Models.IFileReference logo = contact.ILogoFileReference();
			if (logo != null)
				if (logo.ExistsInDatabase)
					Header.ConsultantLogo = logo.CopyToTemporaryFile(TempDirectoryPath);

			// Reached with a null or missing path when the contact has no stored logo or the copy
			// produced no file; the placeholder JPG for the temporary directory path is then used
			// instead.
			if (!System.IO.File.Exists(Header.ConsultantLogo))
			{
				Header.ConsultantLogo = ReportsHelper.GetPlaceholderJPG(new Models.FilePathApp(TempDirectoryPath));
			}
			Header.ConsultantLogo = Header.ConsultantLogo.Replace("\\", "/");

			// The print date uses the current culture's long date format, taken at load time
			// rather than at toXML time.
			Footer.DatePrinted = DateTime.Now.ToLongDateString();
			Footer.ConsultantInfoLine1 = contact.FullName;
			Footer.ConsultantInfoLine2 = "cell:" + contact.Cellular;

			if (farmSelections != null)
			{
				foreach (IFarm farm in farmSelections)
				{
					FarmAcreageWithOwnershipReportFarm f = new FarmAcreageWithOwnershipReportFarm();
					f.FarmName = farm.FarmName;
					// A stored unit of "hectares" is shown as "Hectares"; any other value is shown
					// unchanged.
					f.FarmAcresUnit = farm.AcresUnit == "hectares" ? "Hectares" : farm.AcresUnit;
					FarmAcresTotal t = new Models.FarmAcresTotal();

					foreach (IField field in farm.IFields())
					{
						FarmAcreageWithOwnershipReportField fld = new FarmAcreageWithOwnershipReportField();
						// Each field row keeps its own unconverted values. GPS area is shown with
						// at most two decimals, so 12.5 stays "12.5" and 12.0 becomes "12";
						// nominal area uses default formatting.
						fld.AcresGPS = field.AcresGPS.ToString("0.##");
						fld.AcresNominal = field.AcresNominal.ToString();
						fld.FieldName = field.FieldName;

						if(farm.AcresUnit != field.AcresUnit)
						{
							fld.FieldAcresUnit = field.AcresUnit;
							t.AcresGPS += AcresConverter.ConvertUnits(field.AcresGPS, field.AcresUnit, farm.AcresUnit);
							t.AcresNominal += AcresConverter.ConvertUnits(Convert.ToDouble(field.AcresNominal), field.AcresUnit, farm.AcresUnit);
						}
						else
						{
							t.AcresGPS += field.AcresGPS;
							t.AcresNominal += field.AcresNominal;
						}
						t.FieldCount++;

						f.Fields.Add(fld);
					}

					// Totals are formatted only after every field has been added, so rounding
					// happens once on the sum rather than per field.
					f.FarmTotalAcresGPS = t.AcresGPS.ToString("0.##");
					f.FarmTotalAcresNominal = t.AcresNominal.ToString("0.##");

					Farms.Add(f);
				}
			}
		}
	}

	public class FarmAcreageWithOwnershipReportFarm
	{
		public List<FarmAcreageWithOwnershipReportField> Fields;
		public string FarmName = "";
		public string FarmTotalAcresNominal = "";
		public string FarmTotalAcresGPS = "";
		/// <summary>
		/// The "Acres" default appears only for farms built outside LoadReport, because LoadReport
		/// always overwrites it.
		/// </summary>
		public string FarmAcresUnit = "Acres";

		public FarmAcreageWithOwnershipReportFarm()
		{
			Fields = new List<FarmAcreageWithOwnershipReportField>();
		}

		public string toXML()
		{
			string s = "<Farm>\r";
			s += "<FarmName>" + ReportsHelper.CleanXML(FarmName) + "</FarmName>";
			s += "<FarmTotalAcresNominal>" + ReportsHelper.CleanXML(FarmTotalAcresNominal) + "</FarmTotalAcresNominal>";
			s += "<FarmTotalAcresGPS>" + ReportsHelper.CleanXML(FarmTotalAcresGPS) + "</FarmTotalAcresGPS>";
			s += "<FarmAcresUnit>" + ReportsHelper.CleanXML(FarmAcresUnit) + "</FarmAcresUnit>";
			s += "<Fields>";
			foreach (FarmAcreageWithOwnershipReportField field in Fields)
			{
				s += field.toXML();
			}
			s += "</Fields>\r";
			s += "</Farm>\r";
			return s;
		}
	}

	public class FarmAcreageWithOwnershipReportField
	{
		public string FieldName = "";
		public string AcresNominal = "";
		public string AcresGPS = "";
		public string FieldAcresUnit = "";

		public string toXML()
		{
			string s = "<Field" + "\r" + ">" +
				"<FieldName>" + "\r" + ReportsHelper.CleanXML(FieldName) + "</FieldName>" + "\r" +
				"<AcresNominal>" + "\r" + ReportsHelper.CleanXML(AcresNominal) + "</AcresNominal>" + "\r" +
				"<AcresGPS>" + "\r" + ReportsHelper.CleanXML(AcresGPS) + "</AcresGPS>" + "\r" + 
				"<FieldAcresUnit>" + "\r" + ReportsHelper.CleanXML(FieldAcresUnit) + "</FieldAcresUnit>" + "\r" +
				"</Field>" + "\r";
			return s;
		}
	}

	public class FarmAcreageWithOwnershipReportHeader
	{
		public string FarmName;
		public string FieldName;
		public string ConsultantLogo;

		public string toXML()
		{
			string s = "<ReportHeader" + "\r" + ">" +
				"<FarmName>" + "\r" + ReportsHelper.CleanXML(FarmName) + "</FarmName>" + "\r" +
				"<FieldName>" + "\r" + ReportsHelper.CleanXML(FieldName) + "</FieldName>" + "\r" +
				"<ConsultantLogo>" + "\r" + ConsultantLogo + "</ConsultantLogo>" + "\r" +
				"</ReportHeader>" + "\r";
			return s;
		}
	}

	public class FarmAcreageWithOwnershipReportFooter
	{
		public string ConsultantInfoLine1;
		public string ConsultantInfoLine2;
		public string DatePrinted;

		public string toXML()
		{
			string s = "<ReportFooter" + "\r" + ">" +
				"<DatePrinted>" + "\r" + DatePrinted + "</DatePrinted>" + "\r" +
				"<ConsultantInfoLine1>" + "\r" + ReportsHelper.CleanXML(ConsultantInfoLine1) + "</ConsultantInfoLine1>" + "\r" +
				"<ConsultantInfoLine2>" + "\r" + ReportsHelper.CleanXML(ConsultantInfoLine2) + "</ConsultantInfoLine2>" + "\r" +
				"</ReportFooter>" + "\r";
			return s;
		}
	}
}
