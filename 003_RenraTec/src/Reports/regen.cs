/*
 * Builds the XML for one plant stand report page and holds shared report helpers. Load reads the
 * observation's field, crop planting, farm and consultant contact into plain string fields. It
 * copies the field map and five zone photos into the temp directory at fixed print sizes, and
 * formats the five zone stand counts and their average with a unit. toXML then writes these
 * fields, plus the header and footer, into one ReportPage element, so Load must come first.
 * ReportsHelper escapes text for the XML, extracts placeholder images when a photo is missing,
 * converts millimetres to pixel sizes and opens finished PDF files.
 */
using System;
using System.IO;
using RenraTec.Models;
using RenraTec.Helper;

namespace RenraTec.Reports
{
	public class PlantStandReportObservationXML
	{
		ICRDataContext dataContext;
		public PlantStandReportHeader Header;
		public PlantStandReportFooter Footer;
		public string Notes;
		public string Acres;
		public string AcresGPS;
		public string DateScouted;
		public string LandLocation;

		public string Crop = "";

		public string PlantStandUnit = string.Empty;
		/// <summary>
		/// Each stand value gets at most one decimal and a space before the unit, so 12.34 becomes
		/// "12.3 " plus the unit and 12.0 becomes "12 "; a zero count leaves the value empty.
		/// </summary>
		public string PlantStandZone1 = "";
		public string PlantStandZone2 = "";
		public string PlantStandZone3 = "";
		public string PlantStandZone4 = "";
		public string PlantStandZone5 = "";
		public string PlantStandAvg = "";

		//images
		public string Zone1MapPath;
		public string Zone2MapPath;
		public string Zone3MapPath;
		public string Zone4MapPath;
		public string Zone5MapPath;
		public string FieldMapPath;

		public PlantStandReportObservationXML()
		{
			Header = new PlantStandReportHeader();
			Footer = new PlantStandReportFooter();
		}

		/// <summary>
		/// Header and footer come first, then notes, crop, acres, date, image paths and stand
		/// values as flat children of ReportPage. Acres, AcresGPS and DateScouted are written
		/// without CleanXML.
		/// </summary>
		public string toXML()
		{
			string toReturn = "<ReportPage>\r";

			toReturn += Header.toXML();
			toReturn += Footer.toXML();

			//clean the notes into lines
			string[] NotesSeperator = { "\r\n", "\n", "\r" };
			// A null Notes omits the Notes element entirely, while an empty string still yields
			// one empty NoteLine. "\r\n" is listed first so a Windows line break counts as one
			// separator and adds no empty line: "a\r\nb" gives two lines.
			if (Notes != null)
			{
				string[] NoteLines = Notes.Split(NotesSeperator, StringSplitOptions.None);
				toReturn = toReturn + "<Notes>";
				for (int i = 0; i < NoteLines.Length; i++)
				{
					toReturn = toReturn + "<Note><NoteLine>" + ReportsHelper.CleanXML(NoteLines[i]) + "</NoteLine></Note>";
				}
				toReturn = toReturn + "</Notes>";
			}

            //Custom data
            toReturn = toReturn + "<Crop>" + ReportsHelper.CleanXML(Crop) + "</Crop>";
			toReturn = toReturn + "<Acres>" + Acres + "</Acres>";
			toReturn = toReturn + "<AcresGPS>" + AcresGPS + "</AcresGPS>";
			toReturn = toReturn + "<DateScouted>" + DateScouted + "</DateScouted>";
			toReturn = toReturn + "<LandLocation>" + ReportsHelper.CleanXML( LandLocation )+ "</LandLocation>";


			//photos
			toReturn = toReturn + "<FieldMapPath>" + ReportsHelper.CleanXML(FieldMapPath) + "</FieldMapPath>";
			toReturn = toReturn + "<Zone1MapPath>" + ReportsHelper.CleanXML(Zone1MapPath) + "</Zone1MapPath>";
			toReturn = toReturn + "<Zone2MapPath>" + ReportsHelper.CleanXML(Zone2MapPath) + "</Zone2MapPath>";
			toReturn = toReturn + "<Zone3MapPath>" + ReportsHelper.CleanXML(Zone3MapPath) + "</Zone3MapPath>";
			toReturn = toReturn + "<Zone4MapPath>" + ReportsHelper.CleanXML(Zone4MapPath) + "</Zone4MapPath>";
			toReturn = toReturn + "<Zone5MapPath>" + ReportsHelper.CleanXML(Zone5MapPath) + "</Zone5MapPath>";

			//stand
			toReturn = toReturn + "<PlantStandZone1>" + ReportsHelper.CleanXML(PlantStandZone1) + "</PlantStandZone1>";
			toReturn = toReturn + "<PlantStandZone2>" + ReportsHelper.CleanXML(PlantStandZone2) + "</PlantStandZone2>";
			toReturn = toReturn + "<PlantStandZone3>" + ReportsHelper.CleanXML(PlantStandZone3) + "</PlantStandZone3>";
			toReturn = toReturn + "<PlantStandZone4>" + ReportsHelper.CleanXML(PlantStandZone4) + "</PlantStandZone4>";
			toReturn = toReturn + "<PlantStandZone5>" + ReportsHelper.CleanXML(PlantStandZone5) + "</PlantStandZone5>";
			toReturn = toReturn + "<PlantStandAvg>" + ReportsHelper.CleanXML(PlantStandAvg) + "</PlantStandAvg>";


			toReturn += "</ReportPage>\r";
			return toReturn;
		}

		/// <summary>
		/// Fills every field toXML reads; tempDirectoryPath receives the copied logo, the photos
		/// and any placeholders, and each stored image path uses forward slashes.
		/// </summary>
		public void Load(ICRDataContext dataContext,
		                 IPlantStandReport plantStandReport,
		                 IPlantStandReportObservation plantStandReportObservation,
		                 IClientDeviceUser clientDeviceUser,
						 string tempDirectoryPath
						)
		{
			this.dataContext = dataContext;
			IField field = plantStandReportObservation.IField;

			//text
			Acres = field.AcresNominal.ToString();
			AcresGPS = field.AcresGPS.ToString();
			LandLocation = field.LandLocation;

			Header.FieldName = field.FieldName;


			IPlantStandObservation plantStandObservation = plantStandReportObservation.IPlantStandObservation;

			//get crop
			ICropPlanting cropPlanting = plantStandObservation.ICropPlanting;
			Crop = cropPlanting.CropsAndVarietiesPlantedString();

			// A non-empty planting description is appended to the field name, so the header shows
			// the field name, a dash, then the description.
			if (string.Compare(cropPlanting.PlantingDescription, "") != 0)
			{
				Header.FieldName = Header.FieldName + " - " + cropPlanting.PlantingDescription;
			}


			IFarm farm = plantStandReport.IFarm;
			Header.FarmName = farm.FarmName;

			IContact consultantContact = clientDeviceUser.IContact();

			//load the consultant logo
			var consultantLogoFileReference = consultantContact.ILogoFileReference();
			if (consultantLogoFileReference != null && consultantLogoFileReference.ExistsInDatabase)
			{
				Header.ConsultantLogo = consultantLogoFileReference.CopyToTemporaryFile(tempDirectoryPath);
			}

			//get the template one instead
			if (!File.Exists(Header.ConsultantLogo))
			{
				Header.ConsultantLogo = ReportsHelper.GetPlaceholderJPG(new FilePathApp (tempDirectoryPath));
			}
			Header.ConsultantLogo = Header.ConsultantLogo.Replace("\\", "/");

			Footer.DatePrinted = DateTime.Now.ToLongDateString();
			Footer.ConsultantInfoLine1 = consultantContact.FullName;
			Footer.ConsultantInfoLine2 = "cell:" + consultantContact.Cellular;

			// ObservationDateTicks are read as UTC ticks and shifted to the farm's local time
			// before formatting as day/month/year.
			DateScouted = (new DateTime(plantStandObservation.ObservationDateTicks, DateTimeKind.Utc).ToFarmLocalTime(farm).ToString("dd/MM/yyyy"));
			Notes = plantStandObservation.Notes;

			// At 96 dpi the 118 x 48 mm field map becomes 446 x 181 pixels, and the 39 x 63 mm
			// zone photos become 147 x 238 pixels.
			CRSizeLong mainSize = ReportsHelper.getFOPImageSize(118, 48, 96);

			CRSizeLong smallSize = ReportsHelper.getFOPImageSize(39, 63, 96);

			IFileReference fieldFileReference = plantStandObservation.IFieldFileReference;
			if (fieldFileReference != null && fieldFileReference.ExistsInDatabase)
			{
				FieldMapPath = fieldFileReference.CopyToTemporaryFileResized2(tempDirectoryPath, mainSize, CRImageResizeMode.CenterZoomAndFill);
			}
			// FieldMapPath is null until a copy succeeds, so File.Exists fails and the placeholder
			// is used; the five zone blocks below repeat this pattern with the smaller size.
			if (!File.Exists(FieldMapPath))
			{
				FieldMapPath = ReportsHelper.GetPlaceholderJPG(new FilePathApp(tempDirectoryPath));
			}
			FieldMapPath = FieldMapPath.Replace("\\", "/");

			//zone 1
			IFileReference fileZone1 = plantStandObservation.IFileReferenceZone1;
			if (fileZone1 != null && fileZone1.ExistsInDatabase)
			{
				Zone1MapPath = fileZone1.CopyToTemporaryFileResized2(tempDirectoryPath, smallSize, CRImageResizeMode.CenterZoomAndFill);
			}
			if (!File.Exists(Zone1MapPath))
			{
				Zone1MapPath = ReportsHelper.GetPlaceholderJPG(new FilePathApp (tempDirectoryPath));
			}
			Zone1MapPath = Zone1MapPath.Replace("\\", "/");

			//zone2
			IFileReference fileZone2 = plantStandObservation.IFileReferenceZone2;
			if (fileZone2 != null && fileZone2.ExistsInDatabase)
			{
				Zone2MapPath = fileZone2.CopyToTemporaryFileResized2(tempDirectoryPath, smallSize, CRImageResizeMode.CenterZoomAndFill);
			}
			if (!File.Exists(Zone2MapPath))
			{
				Zone2MapPath = ReportsHelper.GetPlaceholderJPG(new FilePathApp (tempDirectoryPath));
			}
			Zone2MapPath = Zone2MapPath.Replace("\\", "/");

			//zone3
			IFileReference fileZone3 = plantStandObservation.IFileReferenceZone3;
			if (fileZone3 != null && fileZone3.ExistsInDatabase)
			{
				Zone3MapPath = fileZone3.CopyToTemporaryFileResized2(tempDirectoryPath, smallSize, CRImageResizeMode.CenterZoomAndFill);
			}
			if (!File.Exists(Zone3MapPath))
			{
				Zone3MapPath = ReportsHelper.GetPlaceholderJPG(new FilePathApp (tempDirectoryPath));
			}
			Zone3MapPath = Zone3MapPath.Replace("\\", "/");

			//zone4
			IFileReference fileZone4 = plantStandObservation.IFileReferenceZone4;
			if (fileZone4 != null && fileZone4.ExistsInDatabase)
			{
				Zone4MapPath = fileZone4.CopyToTemporaryFileResized2(tempDirectoryPath, smallSize, CRImageResizeMode.CenterZoomAndFill);
			}
			if (!File.Exists(Zone4MapPath))
			{
				Zone4MapPath = ReportsHelper.GetPlaceholderJPG(new FilePathApp (tempDirectoryPath));
			}
			Zone4MapPath = Zone4MapPath.Replace("\\", "/");

			//zone5
			IFileReference fileZone5 = plantStandObservation.IFileReferenceZone5;
			if (fileZone5 != null && fileZone5.ExistsInDatabase)
			{
				Zone5MapPath = fileZone5.CopyToTemporaryFileResized2(tempDirectoryPath, smallSize, CRImageResizeMode.CenterZoomAndFill);
			}
			if (!File.Exists(Zone5MapPath))
			{
				Zone5MapPath = ReportsHelper.GetPlaceholderJPG(new FilePathApp (tempDirectoryPath));
			}
			Zone5MapPath = Zone5MapPath.Replace("\\", "/");


			// get unit

			PlantStandUnit = plantStandObservation.PlantStandUnit;
			// The observation's own unit is used first; only a null, empty or whitespace unit
			// falls back to the unit looked up from the crop planting and the consultant's
			// company.
			if (string.IsNullOrWhiteSpace(PlantStandUnit))
			{
				PlantStandUnit = IPlantStandObservation_Manager.GetPlantStandUnit(cropPlanting, clientDeviceUser.IContact().ICompany);
			}

			//stand
			if (plantStandObservation.PlantStandZone1 != 0)
				PlantStandZone1 = string.Format ("{0:0.#} ", plantStandObservation.PlantStandZone1) + PlantStandUnit;

			if (plantStandObservation.PlantStandZone2 != 0)
				PlantStandZone2 = string.Format ("{0:0.#} ", plantStandObservation.PlantStandZone2) + PlantStandUnit;

			if (plantStandObservation.PlantStandZone3 != 0)
				PlantStandZone3 = string.Format ("{0:0.#} ", plantStandObservation.PlantStandZone3) + PlantStandUnit;

			if (plantStandObservation.PlantStandZone4 != 0)
				PlantStandZone4 = string.Format ("{0:0.#} ", plantStandObservation.PlantStandZone4) + PlantStandUnit;

			if (plantStandObservation.PlantStandZone5 != 0)
				PlantStandZone5 = string.Format ("{0:0.#} ", plantStandObservation.PlantStandZone5) + PlantStandUnit;

			if (plantStandObservation.PlantStandAvg != 0)
				PlantStandAvg = string.Format ("{0:0.#} ", plantStandObservation.PlantStandAvg) + PlantStandUnit;
		}
	}


	public class PlantStandReportHeader
	{
		public string FarmName;
		public string FieldName;
		public string ConsultantLogo;

		public string toXML()
		{
			// The carriage return sits inside the opening tag, where XML treats it as whitespace,
			// and each child's text starts with a carriage return. The logo path is inserted
			// without CleanXML.
			return ("<ReportHeader\r") + ">" +
				"<FarmName>\r" + ReportsHelper.CleanXML(FarmName) + "</FarmName>\r" +
				"<FieldName>\r" + ReportsHelper.CleanXML(FieldName) + "</FieldName>\r" +
				"<ConsultantLogo>\r" + ConsultantLogo + "</ConsultantLogo>\r" +
				"</ReportHeader>\r";
		}
	}

	public class PlantStandReportFooter
	{
		public string ConsultantInfoLine1;
		public string ConsultantInfoLine2;
		public string DatePrinted;

		public string toXML()
		{
			return ("<ReportFooter\r") + ">" +
				"<DatePrinted>\r" + DatePrinted + "</DatePrinted>\r" +
				"<ConsultantInfoLine1>\r" + ReportsHelper.CleanXML(ConsultantInfoLine1) + "</ConsultantInfoLine1>\r" +
				"<ConsultantInfoLine2>\r" + ReportsHelper.CleanXML(ConsultantInfoLine2) + "</ConsultantInfoLine2>\r" +
				"</ReportFooter>\r";
		}
	}


	/// <summary>
	/// Static helpers shared by the report builders in this namespace.
	/// </summary>
	public static class ReportsHelper
	{
		/// <summary>
		/// Ampersands are replaced first so the entities added by the later replacements are not
		/// escaped a second time. Straight quotes become typographic ones, so A &amp; "B" becomes A
		/// &amp;amp; &amp;#8220;B&amp;#8220;. Null yields an empty string.
		/// </summary>
		public static string CleanXML(string DirtyString)
		{
			if (DirtyString == null)
				DirtyString = "";

			//escape characters that break the FO
			DirtyString = DirtyString.Replace("&", "&amp;");
			DirtyString = DirtyString.Replace("'", "&#8217;"); // right quote
			DirtyString = DirtyString.Replace("\"", "&#8220;"); // left double-quote
			DirtyString = DirtyString.Replace("<", "&lt;");
			DirtyString = DirtyString.Replace(">", "&gt;");

			return DirtyString;
		}


		/// <summary>
		/// Uses local time, and month and day are not zero-padded, so month 3, day 5 ends in _3_5.
		/// </summary>
		public static string ShortDate() // this is for naming the PDF files
		{
			var dt = System.DateTime.Now;
			return (dt.Year.ToString() + "_" + dt.Month.ToString() + "_" + dt.Day.ToString());
		}

		/// <summary>
		/// Opens the file with the shell's associated application. A missing file is skipped
		/// without notice, and any start failure is logged through NLog and not rethrown.
		/// </summary>
		public static void LaunchPDF(string PDFPath)
		{
			if (System.IO.File.Exists(PDFPath))
			{
				try
				{
					var p = new System.Diagnostics.Process();
					var securepath = new System.Diagnostics.ProcessStartInfo(PDFPath)
					{
						UseShellExecute = true,
						WindowStyle = System.Diagnostics.ProcessWindowStyle.Normal
					};
					p.StartInfo = securepath;
					p.Start();
				}
				catch (System.Exception e) {
					NLog.LogManager.GetCurrentClassLogger().Error(e.ToString());
				}
			}
		}

		/// <summary>
		/// Writes the embedded EmptyImage.jpg under a new GUID name in the daily temp directory,
		/// creating the directory if needed, so every call produces a separate file. If extraction
		/// fails the error is logged and an empty string is returned.
		/// </summary>
		public static string GetPlaceholderJPG(ICRDataContext dataContext)
		{
			string OutputPath = "";
			String subdirectoryDaily = dataContext.TempDirectoryDaily.ToString().ToString();
			String extension = ".jpg";
			String filename = Guid.NewGuid().ToString() + extension;
			String path = Path.Combine(subdirectoryDaily, filename);
			//Create the path to contain the file
			Directory.CreateDirectory(subdirectoryDaily);
			//Write the file from the resource system
			try
			{
				ResourceHelper2.ExtractEmbeddedResource("EmptyImage.jpg", path);
				OutputPath = path;
			}
			catch (Exception ex)
			{
				NLog.LogManager.GetCurrentClassLogger().Error(ex.ToString());
			}


			return OutputPath;
		}

		/// <summary>
		/// Works like the overload above, but writes into the given directory instead of the data
		/// context's daily one.
		/// </summary>
		public static string GetPlaceholderJPG(FilePathApp tempDirectory)
		{
			string OutputPath = "";
			String subdirectoryDaily = tempDirectory.ToString ();
			String extension = ".jpg";
			String filename = Guid.NewGuid().ToString() + extension;
			String path = Path.Combine(subdirectoryDaily, filename);
			//Create the path to contain the file
			Directory.CreateDirectory(subdirectoryDaily);
			//Write the file from the resource system
			try
			{
				ResourceHelper2.ExtractEmbeddedResource("EmptyImage.jpg", path);
				OutputPath = path;
			}
			catch (Exception ex)
			{
				NLog.LogManager.GetCurrentClassLogger().Error(ex.ToString());
			}


			return OutputPath;
		}

		/// <summary>
		/// Load and LoadReport perform this same replacement inline on their image paths.
		/// </summary>
		public static string FOPCompatiblePath(string Path)
		{
			return Path.Replace("\\", "/");
		}

		// units need to be in MM - a 25.4mm image would be 1 inch
		public static CRSizeLong getFOPImageSize(double widthMM,
		                                         double heightMM,
		                                         double dpi)
		{
			// Pixels are millimetres divided by 25.4, times dpi; Convert.ToInt64 rounds to the
			// nearest whole number, with halves going to the even one. For example, 39 mm at 96
			// dpi is 147.4, stored as 147.
			CRSizeLong toReturn = new CRSizeLong();

			toReturn.Width = Convert.ToInt64((widthMM / 25.4) * dpi);
			toReturn.Height = Convert.ToInt64((heightMM / 25.4) * dpi);

			return toReturn;
		}
	}

	/// <summary>
	/// Pixel dimensions passed to the image resize calls; both start at zero.
	/// </summary>
	public class CRSizeLong
	{
		public long Width { get; set; }
		public long Height { get; set; }

		public CRSizeLong()
		{
			this.Width = 0;
			this.Height = 0;
		}
	}
}
