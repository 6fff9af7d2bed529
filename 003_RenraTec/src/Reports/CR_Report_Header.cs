/*
 * Fills a report header's display strings: a logo image path, the consultant's XML-cleaned name
 * and "cell:" phone line, the print date and two titles. Load keeps a logo path already assigned
 * when that file exists, while LoadWithCropRecordsLogo replaces it with the path returned for an
 * embedded banner resource copied to the temporary directory. Both fall back to a placeholder JPG
 * and turn backslashes into forward slashes.
 */
using System;
using System.IO;
using RenraTec.Models;
using RenraTec.Helper;

namespace RenraTec.Reports
{
	public class CR_Report_Header
	{
		public string ConsultantLogo { get; set; } = "";
		public string Date { get; set; } = "";
		public string ReportTitle { get; set; } = "";
		public string Title2 { get; set; } = "";
		public string ConsultantInfoLine1 { get; set; } = "";
		public string ConsultantInfoLine2 { get; set; } = "";

		private string tempDirectoryPath = "";
		public CR_Report_Header() { }

		public void Load(ICRDataContext dataContext, IContact contact, string datePrinted, string reportTitle, string title2, string tempDirectoryPath)
		{
			this.tempDirectoryPath = tempDirectoryPath;

			// ConsultantLogo starts as an empty string, so unless a caller assigned the path of an
			// existing file before calling Load, this check fails and the placeholder is used.
			if (!System.IO.File.Exists(ConsultantLogo))
			{
				ConsultantLogo = ReportsHelper.GetPlaceholderJPG(new Models.FilePathApp(tempDirectoryPath));
			}
			ConsultantLogo = ConsultantLogo.Replace("\\", "/");

			ConsultantInfoLine1 = ReportsHelper.CleanXML(contact.FullName);
			ConsultantInfoLine2 = ReportsHelper.CleanXML("cell:" + contact.Cellular);
			Date = datePrinted;
			Title2 = ReportsHelper.CleanXML(title2);
			ReportTitle = reportTitle;
		}

		public void LoadWithCropRecordsLogo(ICRDataContext dataContext, IContact contact, string datePrinted, string reportTitle, string title2, string tempDirectoryPath)
		{
			this.tempDirectoryPath = tempDirectoryPath;

			ConsultantLogo = ResourceHelper2.CopyEmbeddedResourceToTemporaryFile(tempDirectoryPath, "JalmeDorBanner2.jpg");

			if (!System.IO.File.Exists(ConsultantLogo))
			{
				ConsultantLogo = ReportsHelper.GetPlaceholderJPG(new Models.FilePathApp(tempDirectoryPath));
			}
			ConsultantLogo = ConsultantLogo.Replace("\\", "/");

			ConsultantInfoLine1 = ReportsHelper.CleanXML(contact.FullName);
			ConsultantInfoLine2 = ReportsHelper.CleanXML("cell:" + contact.Cellular);
			Date = datePrinted;
			Title2 = ReportsHelper.CleanXML(title2);
			ReportTitle = reportTitle;
		}
	}
}
