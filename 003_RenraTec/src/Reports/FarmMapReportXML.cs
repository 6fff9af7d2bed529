/*
 * Builds the data document for the farm map report, and LoadReport must run before toXML.
 * LoadReport copies notes, acreage and the map image path from the farm map and fills the header
 * and footer from the farm and the consultant. It places image copies in the base report's
 * temporary directory. toXML writes the XML declaration and a Report root holding the header, the
 * footer, the acreage and path values, and one FarmMapNote per line of the notes.
 */
using System;
using RenraTec.Models;

namespace RenraTec.Reports
{
    public class FarmMapReportXML : GenericReport
    {
        public FarmMapReportHeader Header;
        public FarmMapReportFooter Footer;


        // farm map specific stuff
        public string FarmMapNotes;
        public string CommentsLine1;
        public string CommentsLine2;
        public string CommentsLine3;
        public string CommentsLine4;
        public string CommentsLine5;
        public string CommentsLine6;
        public string FarmMapPath;
        public string Acres;
        public string AcresGPS;

        /// <summary>
        /// Only this field has a default; the other strings stay null until LoadReport sets them.
        /// </summary>
        public string AcresUnitHeading = "";


        public FarmMapReportXML()
                : base()
        {
            Header = new FarmMapReportHeader();

            Footer = new FarmMapReportFooter();
            xslFileName = "";
            ReportName = "FarmMapReport";
            xslIsGenerated = false;
            xslFileResources.Add("FarmMapReport/FarmMapReport.xsl");



        } // FarmMapReportXML

        public override string toXML()
        {
            string x = "<?xml version=\"1.0\" encoding=\"utf-8\" ?>\r";
            x += "<Report>\r";
            x += Header.toXML();
            x += Footer.toXML();

            // These four values are written as given, with no CleanXML and no line breaks between
            // the elements.
            x += "<Acres>" + Acres + "</Acres>";
            x += "<AcresGPS>" + AcresGPS + "</AcresGPS>";
            x += "<FarmMapPath>" + FarmMapPath + "</FarmMapPath>";
            x += "<AcresUnitHeading>" + AcresUnitHeading + "</AcresUnitHeading>";


            // CRLF is listed before the single characters, so a Windows line break splits once:
            // "a\r\nb" gives two lines, while "a\n\nb" gives three with an empty middle line.
            // StringSplitOptions.None keeps empty lines, and FarmMapNotes must be non-null here.
            string[] delimiter = new string[] { "\r\n", "\n", "\r" };
            string[] lines = FarmMapNotes.Split(delimiter, System.StringSplitOptions.None);

            x += "<FarmMapNotes>";

            // An empty notes string still yields one FarmMapNote with an empty NoteLine, because
            // Split returns one element for it.
            for (int i = 0; i < lines.Length; i++)
            {
                x += "<FarmMapNote><NoteLine>" + ReportsHelper.CleanXML(lines[i]) + "</NoteLine></FarmMapNote>";
            }

            x += "</FarmMapNotes>";
            

            x += "</Report>\r";
            return x;
        }


        #region code that depends on the Classes.dll
        /// <summary>
        /// Reads from the farm map, its farm and the user's contact. It assigns fields only and
        /// does not build XML.
        /// </summary>
        public void LoadReport(ICRDataContext dataContext, IFarmMap farmmap, IClientDeviceUser clientDeviceUser)
        {


            DataContext = dataContext;

            /* stuff for report */
            FarmMapNotes = farmmap.FarmMapNotes;
            Acres = farmmap.AcresNominal.ToString();
            AcresGPS = farmmap.AcresGPS.ToString();
            IFileReference farmmapfilereference = farmmap.IFileReference;

            // The map image is copied only when a reference exists and is stored in the database;
            // otherwise FarmMapPath stays null.
            if ((farmmapfilereference != null) && farmmapfilereference.ExistsInDatabase)
            {
                FarmMapPath = farmmapfilereference.CopyToTemporaryFile(TempDirectoryPath);
            }

            // File.Exists returns false for a null path, so a missing reference and a copy that
            // left no file both fall back to the placeholder JPG.
            if (!System.IO.File.Exists(FarmMapPath))
            {

                FarmMapPath = ReportsHelper.GetPlaceholderJPG(new FilePathApp(TempDirectoryPath));

            }

            // Backslashes become forward slashes, so C:\temp\map.jpg turns into C:/temp/map.jpg in
            // the XML.
            FarmMapPath = FarmMapPath.Replace("\\", "/");


            IFarm farm = farmmap.IFarm;

            Header.FarmName = farm.FarmName;
            AcresUnitHeading = RenraTec.Helper.AcresConverter.AcresUnitHeading(farm.AcresUnit);

            IContact consultant = clientDeviceUser.IContact();


            IFileReference consultantLogoFileReference = consultant.ILogoFileReference();
            if ((consultantLogoFileReference != null) && consultantLogoFileReference.ExistsInDatabase)
            {
                Header.ConsultantLogo = consultantLogoFileReference.CopyToTemporaryFile(TempDirectoryPath);

            }
            // The logo gets the same fallback as the map: a null or nonexistent path is swapped
            // for the placeholder.
            if (!System.IO.File.Exists(Header.ConsultantLogo))
            {
                Header.ConsultantLogo = ReportsHelper.GetPlaceholderJPG(new FilePathApp(TempDirectoryPath));
            }

            Header.ConsultantLogo = Header.ConsultantLogo.Replace("\\", "/");

            // The date is taken at load time, in the current culture's long date form, not when
            // toXML runs.
            Footer.DatePrinted = System.DateTime.Now.ToLongDateString();
            Footer.ConsultantInfoLine1 = consultant.FullName;
            Footer.ConsultantInfoLine2 = "cell:" + consultant.Cellular;



        }
        #endregion
    }
}
