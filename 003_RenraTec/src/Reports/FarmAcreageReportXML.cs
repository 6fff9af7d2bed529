/*
 * Builds an XML document that lists selected farms, their fields and per-farm acreage totals, for
 * rendering through an XSL stylesheet. LoadReport reads the current user's contact for the logo
 * and footer lines, then turns each farm and its fields into string-only model objects. toXML
 * later walks the same objects: the report wraps the header, the footer and a Farms element, and
 * each farm wraps its Fields. Numbers become text during loading, so toXML only concatenates
 * strings and passes most values through CleanXML. LoadReport must run before toXML for the output
 * to hold data.
 */
using System;
using System.Collections.Generic;
using RenraTec.Models;
using RenraTec.Helper;

namespace RenraTec.Reports
{
	public class FarmAcreageReportXML : GenericReport
	{
		public FarmAcreageReportHeader Header;
		public FarmAcreageReportFooter Footer;
		public List<FarmAcreageReportFarm> Farms;

		/// <summary>
		///  Farms is the collection of individual farms and each farm contains a collection of fields
		///  Each individual farm has its own name, unit and totals as well as the collection of fields within that farm
		///  This report serves as a container for individual farms and the customer header and footer
		/// </summary>
		public FarmAcreageReportXML()
		{
			Farms = new List<FarmAcreageReportFarm>();
			Header = new FarmAcreageReportHeader();
			Footer = new FarmAcreageReportFooter();
			xslFileName = "";
			ReportName = "FarmAcreageReport";
			xslIsGenerated = false;
			// Adds this report's stylesheet resource path to the list held by the base class;
			// ReportName and the empty xslFileName are also base class state.
			xslFileResources.Add("FarmAcreageReport/FarmAcreageReport.xsl");
		}
		/// <summary>
		/// the farm acreage report is the outer most container and contains the report header, report footer and a collection of farms
		/// </summary>
		public override string toXML()
		{
			// The header and footer are written before the Farms element, and the farm list is
			// still wrapped when no farms were loaded.
			string s = "<?xml version=\"1.0\" encoding=\"utf-8\" ?>\r";
			s += "<Report>\r";
			s += Header.toXML();
			s += Footer.toXML();
			s += "<Farms>";
			foreach (FarmAcreageReportFarm farm in Farms)
			{
				s += farm.toXML();
			}
			s += "</Farms>";
			s += "</Report>\r";
			return s;
		}

		public void LoadReport(Models.ICRDataContext dataContext, IClientDeviceUser clientDeviceUser, List<IFarm> farmSelections)
		{
			this.DataContext = dataContext;
			Models.IContact contact = clientDeviceUser.IContact();

			// The logo is copied to the temporary directory only when a reference exists and is
			// stored in the database. Otherwise ConsultantLogo stays null, File.Exists returns
			// false, and the placeholder image is used.
			Models.IFileReference logo = contact.ILogoFileReference();
			if (logo != null)
				if (logo.ExistsInDatabase)
					Header.ConsultantLogo = logo.CopyToTemporaryFile(TempDirectoryPath);

			if (!System.IO.File.Exists(Header.ConsultantLogo))
			{
				Header.ConsultantLogo = ReportsHelper.GetPlaceholderJPG(new Models.FilePathApp(TempDirectoryPath));
			}
			Header.ConsultantLogo = Header.ConsultantLogo.Replace("\\", "/");

			Footer.DatePrinted = DateTime.Now.ToLongDateString();
			Footer.ConsultantInfoLine1 = contact.FullName;
			Footer.ConsultantInfoLine2 = "cell:" + contact.Cellular;

			// A null selection list gives a report with no farms rather than an error.
			if (farmSelections != null)
			{
				foreach (IFarm farm in farmSelections)
				{
					FarmAcreageReportFarm f = new FarmAcreageReportFarm();
					f.FarmName = farm.FarmName;
					// Only the display copy of the unit is capitalised. The comparisons below
					// still use the farm's raw AcresUnit, so a field stored as "hectares" matches
					// a farm stored as "hectares".
					f.FarmAcresUnit = farm.AcresUnit == "hectares" ? "Hectares" : farm.AcresUnit;
					FarmAcresTotal t = new Models.FarmAcresTotal();

					foreach (IField field in farm.IFields())
					{
						FarmAcreageReportField fld = new FarmAcreageReportField();
						fld.AcresGPS = field.AcresGPS.ToString("0.##");
						fld.AcresNominal = field.AcresNominal.ToString();
						fld.FieldName = field.FieldName;

						// A field's unit is shown only when it differs from its farm's unit, and
						// then its areas are converted to the farm unit before being added. The
						// totals are therefore always in the farm unit, while each field row keeps
						// its own stored values.
						if(farm.AcresUnit != field.AcresUnit)
						{
							fld.AcresUnit = field.AcresUnit;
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

					// Totals are rounded to at most two decimals; for example, fields of 10.126
					// and 5.5 give "15.63".
					f.FarmTotalAcresGPS = t.AcresGPS.ToString("0.##");
					f.FarmTotalAcresNominal = t.AcresNominal.ToString("0.##");

					Farms.Add(f);
				}
			}
		}
	}

	public class FarmAcreageReportFarm
	{
		public List<FarmAcreageReportField> Fields;
		public string FarmName = "";
		public string FarmTotalAcresNominal = "";
		public string FarmTotalAcresGPS = "";
		public string FarmAcresUnit = "";

		public FarmAcreageReportFarm()
		{
			Fields = new List<FarmAcreageReportField>();
		}

		public string toXML()
		{
			string s = "<Farm>\r";
			s += "<FarmName>" + ReportsHelper.CleanXML(FarmName) + "</FarmName>";
			s += "<FarmTotalAcresNominal>" + ReportsHelper.CleanXML(FarmTotalAcresNominal) + "</FarmTotalAcresNominal>";
			s += "<FarmTotalAcresGPS>" + ReportsHelper.CleanXML(FarmTotalAcresGPS) + "</FarmTotalAcresGPS>";
			s += "<FarmAcresUnit>" + ReportsHelper.CleanXML(FarmAcresUnit) + "</FarmAcresUnit>";
			s += "<Fields>";
			foreach (FarmAcreageReportField field in Fields)
			{
				s += field.toXML();
			}
			s += "</Fields>\r";
			s += "</Farm>\r";
			return s;
		}
	}

	public class FarmAcreageReportField
	{
		public string FieldName = "";
		public string AcresNominal = "";
		public string AcresGPS = "";
		public string AcresUnit = "";

		public string toXML()
		{
			string s = "<Field" + "\r" + ">" +
				"<FieldName>" + "\r" + ReportsHelper.CleanXML(FieldName) + "</FieldName>" + "\r" +
				"<AcresNominal>" + "\r" + ReportsHelper.CleanXML(AcresNominal) + "</AcresNominal>" + "\r" +
				"<AcresGPS>" + "\r" + ReportsHelper.CleanXML(AcresGPS) + "</AcresGPS>" + "\r" +
				"<FieldAcresUnit>" + "\r" + ReportsHelper.CleanXML(AcresUnit) + "</FieldAcresUnit>" + "\r" +
				"</Field>" + "\r";
			return s;
		}
	}

	public class FarmAcreageReportHeader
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

	public class FarmAcreageReportFooter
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
