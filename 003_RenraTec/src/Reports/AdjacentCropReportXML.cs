/*
 * Builds the XML data for an adjacent-crops report. LoadReport stamps a header and a footer with
 * the contact's name, cell number and the current date, and resolves a logo file. It then collects
 * each given farm's plantings for the crop year, keeps those whose planted-crops text contains the
 * filter, and groups them into per-farm lists of fields with the crops on their four sides. toXML
 * joins the header, the farm entries inside a Farms element and the footer into one string. Farms
 * starts empty, so calling toXML before LoadReport gives an empty Farms element.
 */
using System;
using System.Collections.Generic;
using RenraTec.Models;
using System.IO;

namespace RenraTec.Reports
{
	public class AdjacentCropReportXML : GenericReport
	{
		// report parameters
		int _CropYear;
		String _CropFilter = "";
		// report data
		AdjacentCropsReportHeader Header;
		public AdjacentCropsReportFooter Footer;
		public List<AdjacentCropsReportFarm> Farms;
		DateTime _ReportDate;

		public AdjacentCropReportXML()
			: base()
		{
			Header = new AdjacentCropsReportHeader();
			Footer = new AdjacentCropsReportFooter();
			Farms = new List<AdjacentCropsReportFarm>();

			xslFileName = "";
			ReportName = "AdjacentCropsReport";

			xslIsGenerated = false;
			xslFileResources.Add( "AdjacentCropReport/AdjacentCropsReport.xsl" );
		}

		public void LoadReport( ICRDataContext dataContext, List<Guid> FarmIDs, int CropYear, String CropFilter, IContact contact )
		{
			DataContext = dataContext;
			_CropYear = CropYear;
			_CropFilter = CropFilter;
			_ReportDate = DateTime.Now;
			// Load the report header
			IFileReference fr = contact.ILogoFileReference();
			if( fr != null && fr.ExistsInDatabase )
			{
				Header.ConsultantLogo = fr.CopyToTemporaryFile( TempDirectoryPath );
			}
			// ConsultantLogo is still null when the contact has no stored logo, and File.Exists is
			// false for null or a missing path, so a placeholder image is used in either case.
			if ( !File.Exists( Header.ConsultantLogo ) )
			{
				Header.ConsultantLogo = ReportsHelper.GetPlaceholderJPG( new FilePathApp( TempDirectoryPath ) );
			}
			// Backslashes become forward slashes before the path is written into the XML.
			Header.ConsultantLogo = Header.ConsultantLogo.Replace( "\\", "/" );
			Header.Date = _ReportDate.ToLongDateString();
			Header.ConsultantInfoLine1 = contact.FullName;
			Header.ConsultantInfoLine2 = "cell:" + contact.Cellular;
			// Load the report footer
			Footer.ReportDate = _ReportDate.ToLongDateString();
			Footer.ConsultantInfoLine1 = contact.FullName;
			Footer.ConsultantInfoLine2 = "cell:" + contact.Cellular;
			// Get a list of all planting from the farms
			List<ICropPlanting> CropPlantings = new List<ICropPlanting>();
			IFarmRepository farmRepository = dataContext.GetFarmRepository();
			// Plantings are appended farm by farm, which keeps each farm's plantings together for
			// the grouping loop below; a repeated farm ID adds that farm's plantings twice.
			foreach (Guid farmId in FarmIDs)
			{
				IFarm farm = farmRepository.GetByID( farmId );
				CropPlantings.AddRange( farm.CropPlantingsForCropYear( _CropYear )  );
			}
			// Process the planting records
			Guid farmID = Guid.Empty;
			// farmID starts at Guid.Empty, so the first matching planting with a real farm ID
			// opens a new farm entry.
			AdjacentCropsReportFarm report_Farm = null;
			foreach( ICropPlanting CropPlanting in CropPlantings )
			{
				IFarm Farm = CropPlanting.IFarm;
				IField Field = CropPlanting.IField;
				// An empty filter matches every planting, since any string contains "".
				if (CropPlanting.CropsAndVarietiesPlantedString().Contains(_CropFilter))
				{
					// A new farm entry starts only when the farm ID differs from that of the
					// previous matching planting. For example, plantings A1, A2 and B1 give two
					// entries: A with two fields and B with one.
					if ( CropPlanting.FarmID != farmID )
					{
						report_Farm = new AdjacentCropsReportFarm();
						report_Farm.FarmName = Farm.FarmName;
						farmID = CropPlanting.FarmID;
						Farms.Add( report_Farm );
					}
					AdjacentCropsReportField report_field = new AdjacentCropsReportField();
					// A null description compares unequal to "" and takes the else branch. For
					// example, field "North" with description "East half" becomes "North -East
					// half".
					if ( String.Compare( CropPlanting.PlantingDescription, "" ) == 0 )
					{
						report_field.FieldName = Field.FieldName;
					}
					else
					{
						// if there is multiple plantings on a field, use this name instead
						report_field.FieldName = Field.FieldName + " -" + CropPlanting.PlantingDescription;
					}
					report_field.CropName = CropPlanting.CropsAndVarietiesPlantedString();
					report_field.CropYear = CropPlanting.CropYear.ToString();
					report_field.CropToNorth = CropPlanting.CropToNorth;
					report_field.CropToSouth = CropPlanting.CropToSouth;
					report_field.CropToEast = CropPlanting.CropToEast;
					report_field.CropToWest = CropPlanting.CropToWest;
					report_Farm.Fields.Add( report_field );
				}
			}
		}

		public override string toXML()
		{
			String xml = "<?xml version=\"1.0\" encoding=\"utf-8\" ?>\r";
			xml += "<Report>\r";
			xml += Header.toXML();
			xml += "<Farms>\r";
			foreach ( var Farm in Farms )
			{
				xml += Farm.toXML();
			}
			xml += "</Farms>\r";
			xml += Footer.toXML();
			xml += "</Report>\r";
			return xml;
		}
	}

	/// <summary>
	/// Class used for the report Header element. used by the AdjacentCropsReport
	/// </summary>
	public class AdjacentCropsReportHeader
	{
		public String ConsultantLogo;
		public String Date;
		public String ConsultantInfoLine1;
		public String ConsultantInfoLine2;

		/// <summary>
		/// Only the two consultant lines pass through ReportsHelper.CleanXML; the logo path and the
		/// date are inserted as they are.
		/// </summary>
		public String toXML()
		{
			String xml = "<ReportHeader>\r";
			xml += "\t<ConsultantLogo>" + ConsultantLogo + "</ConsultantLogo>\r";
			xml += "\t<Date>" + Date + "</Date>\r";
			xml += "\t<ConsultantInfoLine1>" + ReportsHelper.CleanXML( ConsultantInfoLine1 ) + "</ConsultantInfoLine1>\r";
			xml += "\t<ConsultantInfoLine2>" + ReportsHelper.CleanXML( ConsultantInfoLine2 ) + "</ConsultantInfoLine2>\r";
			xml += "</ReportHeader>\r";
			return xml;
		}
	}
}
