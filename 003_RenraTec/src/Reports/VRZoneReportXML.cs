/*
 * Builds the XML data for a variable-rate zone report, with one ReportPage per observation,
 * alongside the XSL resource the constructor registers. LoadReport walks the report's
 * observations. For each one, VRZoneReportObservationXML.Load gathers field, crop, farm and
 * consultant data, copies the logo and map images into the inherited temp directory, and fills a
 * header and a footer object. toXML then joins every page's own toXML inside a single Report
 * element, so LoadReport must run first or the output is an empty Report. Every image path falls
 * back to a placeholder JPEG when its file is absent and is written with forward slashes.
 */
using RenraTec.Models;
using System;
using System.Collections.Generic;
using System.IO;

using System.Xml.Serialization;
using RenraTec.Helper;

namespace RenraTec.Reports
{
    public class VRZoneReportXML : GenericReport
    {
        /// <summary>
        /// Pages are kept in observation order; LoadReport fills them and toXML reads them.
        /// </summary>
        private List<VRZoneReportObservationXML> Pages;

        public VRZoneReportXML()
        {
            Pages = new List<VRZoneReportObservationXML>();
            xslFileName = "";
            ReportName = "VRZoneReport";
            xslIsGenerated = false;
            xslFileResources.Add("VRZoneReport/VRZoneReport.xsl");
        }
        public override string toXML()
        {
            // The declaration, the pages and the closing tag are joined in order; with no pages
            // the result is just the declaration and an empty Report element.
            string xml = "<?xml version=\"1.0\" encoding=\"utf-8\" ?>\r";
            xml += "<Report>\r";
            foreach (VRZoneReportObservationXML page in Pages)
            {
                xml += page.toXML();
            }
            xml += "</Report>\r";
            return xml;
        }
        public void LoadReport(
            ICRDataContext dataContext,
            IVRZoneReport vrZoneReport,
            IClientDeviceUser clientDeviceUser)
        {
            // The context is stored on the base report, and the same context is also handed to
            // every page it builds.
            DataContext = dataContext;

            foreach (IVRZoneReportObservation vrZoneReportObservation in vrZoneReport.IVRZoneReportObservations())
            {
                // One page is built per observation, in the order IVRZoneReportObservations
                // returns them; TempDirectoryPath comes from the base class and receives the
                // copied images.
                VRZoneReportObservationXML page = new VRZoneReportObservationXML(dataContext);
                page.Load(
                    vrZoneReport,
                    vrZoneReportObservation,
                    clientDeviceUser,
                    TempDirectoryPath);
                Pages.Add(page);
            }
        }

    }

    /// <summary>
    /// One report page. Load fills the public fields from the model objects and toXML writes them
    /// out, so Load has to run before toXML for the page to carry any data.
    /// </summary>
    public class VRZoneReportObservationXML
    {
        private ICRDataContext dataContext;
        public VRZoneReportHeader Header;
        public VRZoneReportFooter Footer;
        public string Notes;
        public string Crop = "";
        public string Acres;
        public string AcresGPS;
        public string AcresUnitHeading;
        public string DateScouted;
        public string LandLocation;
        public string Zone1MapPath;
        public string Zone2MapPath;
        public string Zone3MapPath;
        public string Zone4MapPath;
        public string Zone5MapPath;
        public string FieldMapPath;
        public string VRZoneZone1 = "";
        public string VRZoneZone2 = "";
        public string VRZoneZone3 = "";
        public string VRZoneZone4 = "";
        public string VRZoneZone5 = "";
        public string VRZoneAvg = "";
        public VRZoneReportObservationXML(ICRDataContext dataContext)
        {
            this.dataContext = dataContext;
            Header = new VRZoneReportHeader();
            Footer = new VRZoneReportFooter();
        }
        /// <summary>
        /// The header and footer come first, then the notes, then the field data and the map paths.
        /// Text values pass through ReportsHelper.CleanXML, while Acres, AcresGPS, AcresUnitHeading
        /// and DateScouted are written as they are.
        /// </summary>
        public string toXML()
        {
            string xml = "<ReportPage>\r";
            xml += Header.toXML();
            xml += Footer.toXML();
            // A null Notes leaves out the Notes element entirely, while an empty string still
            // yields one empty Note.
            if (Notes != null)
            {
                // The split covers all three line-ending forms, with "\r\n" listed first so a
                // Windows break counts as one, and it keeps empty entries: "a\r\n\r\nb" gives
                // three NoteLine elements, the middle one empty.
                var lines = Notes.Split(new[] { "\r\n", "\r", "\n" }, StringSplitOptions.None);
                xml += "<Notes>";
                for (int i = 0; i < lines.Length; i++)
                {
                    xml += "<Note><NoteLine>" + ReportsHelper.CleanXML(lines[i]) + "</NoteLine></Note>";
                }
                xml += "</Notes>";

            }
            xml += "<Crop>" + ReportsHelper.CleanXML(Crop) + "</Crop>";
            xml += "<Acres>" + Acres + "</Acres>";
            xml += "<AcresGPS>" + AcresGPS + "</AcresGPS>";
            xml += "<AcresUnitHeading>" + AcresUnitHeading + "</AcresUnitHeading>";
            xml += "<DateScouted>" + DateScouted + "</DateScouted>";
            xml += "<LandLocation>" + ReportsHelper.CleanXML(LandLocation) + "</LandLocation>";
            xml += "<FieldMapPath>" + ReportsHelper.CleanXML(FieldMapPath) + "</FieldMapPath>";
            xml += "<Zone1MapPath>" + ReportsHelper.CleanXML(Zone1MapPath) + "</Zone1MapPath>";
            xml += "<Zone2MapPath>" + ReportsHelper.CleanXML(Zone2MapPath) + "</Zone2MapPath>";
            xml += "<Zone3MapPath>" + ReportsHelper.CleanXML(Zone3MapPath) + "</Zone3MapPath>";
            xml += "<Zone4MapPath>" + ReportsHelper.CleanXML(Zone4MapPath) + "</Zone4MapPath>";
            xml += "<Zone5MapPath>" + ReportsHelper.CleanXML(Zone5MapPath) + "</Zone5MapPath>";
            xml += "</ReportPage>\r";
            return xml;
        }
        /// <summary>
        /// Fills the page from the observation's field and crop planting, the report's farm and the
        /// user's contact; tempDirectoryPath receives copies of the logo and map images.
        /// </summary>
        public void Load(
            IVRZoneReport vrZoneReport,
            IVRZoneReportObservation vrZoneReportObservation,
            IClientDeviceUser clientDeviceUser,
            string tempDirectoryPath)
        {
            IField field = vrZoneReportObservation.IField;
            Acres = field.AcresNominal.ToString();
            AcresGPS = field.AcresGPS.ToString();
            AcresUnitHeading = AcresConverter.AcresUnitHeading(field.AcresUnit);
            LandLocation = field.LandLocation;
            Header.FieldName = field.FieldName;
            
            IVRZoneObservation vrZoneObservation = vrZoneReportObservation.IVRZoneObservation;
            ICropPlanting cropPlanting = vrZoneObservation.ICropPlanting;
            Crop = cropPlanting.CropsAndVarietiesPlantedString();
            // A non-empty planting description is appended to the field name, so field "North"
            // with description "Canola" becomes "North - Canola".
            if (string.Compare(cropPlanting.PlantingDescription, "") != 0)
            {
                Header.FieldName += " - " + cropPlanting.PlantingDescription;
            }

            IFarm farm = vrZoneReport.IFarm;
            Header.FarmName = farm.FarmName;
            IContact contact = clientDeviceUser.IContact();
            IFileReference logoFileReference = contact.ILogoFileReference();
            // The logo is copied only when the reference exists in the database; otherwise
            // Header.ConsultantLogo keeps its initial null for the check below.
            if (logoFileReference != null && logoFileReference.ExistsInDatabase)
            {
                Header.ConsultantLogo = logoFileReference.CopyToTemporaryFile(tempDirectoryPath);
            }
            // File.Exists returns false for null as well as for a missing file, so both a skipped
            // copy and a failed one get the placeholder JPEG.
            if (System.IO.File.Exists(Header.ConsultantLogo) == false)
            {
                Header.ConsultantLogo = ReportsHelper.GetPlaceholderJPG(new FilePathApp(tempDirectoryPath));
            }
            // Backslashes become forward slashes, e.g. tmp\a.jpg becomes tmp/a.jpg; every image
            // path in this method gets the same treatment.
            Header.ConsultantLogo = Header.ConsultantLogo.Replace("\\", "/");
            // The printed date is taken when Load runs, in the current culture's long date format,
            // not when toXML runs.
            Footer.DatePrinted = DateTime.Now.ToLongDateString();
            Footer.ConsultantInfoLine1 = contact.FullName;
            Footer.ConsultantInfoLine2 = "cell:" + contact.Cellular;
            // Observation ticks are read as UTC and shifted to the farm's local time before being
            // formatted day first as dd/MM/yyyy, so the date shown is the farm's local date.
            DateScouted = IFarm_Manager.ToFarmLocalTime(new DateTime(vrZoneObservation.ObservationDateTicks, DateTimeKind.Utc), farm).ToString("dd/MM/yyyy");
            Notes = vrZoneObservation.Notes;

            IFileReference vrZoneFieldMapImage = vrZoneObservation.IFieldFileReference;
            // The field map has its own size, computed by ReportsHelper.getFOPImageSize from 118,
            // 48 and 96, and is centred, zoomed and cropped to fill it; the placeholder and slash
            // steps then match the logo's.
            if (vrZoneFieldMapImage != null && vrZoneFieldMapImage.ExistsInDatabase)
            {
                FieldMapPath = IFileReference_Manager.CopyToTemporaryFileResized2(vrZoneFieldMapImage, tempDirectoryPath, ReportsHelper.getFOPImageSize(118, 48, 96), CRImageResizeMode.CenterZoomAndFill);
            }
            if (System.IO.File.Exists(FieldMapPath) == false)
            {
                FieldMapPath = ReportsHelper.GetPlaceholderJPG(new FilePathApp(tempDirectoryPath));
            }
            FieldMapPath = FieldMapPath.Replace("\\", "/");

            // All five zone maps share one size from getFOPImageSize(39, 63, 96). Each zone
            // repeats the copy, placeholder and slash steps used for the field map, so a zone with
            // no image still gets a usable path.
            CRSizeLong imageSize = ReportsHelper.getFOPImageSize(39, 63, 96);
            IFileReference zone1FileReference = vrZoneObservation.IFileReferenceZone1;
            if (zone1FileReference != null && zone1FileReference.ExistsInDatabase)
            {
                Zone1MapPath = IFileReference_Manager.CopyToTemporaryFileResized2(zone1FileReference, tempDirectoryPath, imageSize, CRImageResizeMode.CenterZoomAndFill);
            }
            if (System.IO.File.Exists(Zone1MapPath) == false)
            {
                Zone1MapPath = ReportsHelper.GetPlaceholderJPG(new FilePathApp(tempDirectoryPath));
            }
            Zone1MapPath = Zone1MapPath.Replace("\\", "/");

            IFileReference zone2FileReference = vrZoneObservation.IFileReferenceZone2;
            if (zone2FileReference != null && zone2FileReference.ExistsInDatabase)
            {
                Zone2MapPath = IFileReference_Manager.CopyToTemporaryFileResized2(zone2FileReference, tempDirectoryPath, imageSize, CRImageResizeMode.CenterZoomAndFill);
            }
            if (System.IO.File.Exists(Zone2MapPath) == false)
            {
                Zone2MapPath = ReportsHelper.GetPlaceholderJPG(new FilePathApp(tempDirectoryPath));
            }
            Zone2MapPath = Zone2MapPath.Replace("\\", "/");

            IFileReference zone3FileReference = vrZoneObservation.IFileReferenceZone3;
            if (zone3FileReference != null && zone3FileReference.ExistsInDatabase)
            {
                Zone3MapPath = IFileReference_Manager.CopyToTemporaryFileResized2(zone3FileReference, tempDirectoryPath, imageSize, CRImageResizeMode.CenterZoomAndFill);
            }
            if (System.IO.File.Exists(Zone3MapPath) == false)
            {
                Zone3MapPath = ReportsHelper.GetPlaceholderJPG(new FilePathApp(tempDirectoryPath));
            }
            Zone3MapPath = Zone3MapPath.Replace("\\", "/");

            IFileReference zone4FileReference = vrZoneObservation.IFileReferenceZone4;
            if (zone4FileReference != null && zone4FileReference.ExistsInDatabase)
            {
                Zone4MapPath = IFileReference_Manager.CopyToTemporaryFileResized2(zone4FileReference, tempDirectoryPath, imageSize, CRImageResizeMode.CenterZoomAndFill);
            }
            if (System.IO.File.Exists(Zone4MapPath) == false)
            {
                Zone4MapPath = ReportsHelper.GetPlaceholderJPG(new FilePathApp(tempDirectoryPath));
            }
            Zone4MapPath = Zone4MapPath.Replace("\\", "/");

            IFileReference zone5FileReference = vrZoneObservation.IFileReferenceZone5;
            if (zone5FileReference != null && zone5FileReference.ExistsInDatabase)
            {
                Zone5MapPath = IFileReference_Manager.CopyToTemporaryFileResized2(zone5FileReference, tempDirectoryPath, imageSize, CRImageResizeMode.CenterZoomAndFill);
            }

            if (System.IO.File.Exists(Zone5MapPath) == false)
            {
                Zone5MapPath = ReportsHelper.GetPlaceholderJPG(new FilePathApp(tempDirectoryPath));
            }
            Zone5MapPath = Zone5MapPath.Replace("\\", "/");

        }


    }

    /// <summary>
    /// Page header. toXML passes the farm and field names through CleanXML but writes the logo path
    /// unchanged; Load has already switched that path to forward slashes.
    /// </summary>
    public class VRZoneReportHeader
    {
        public string ConsultantLogo;
        public string FarmName;
        public string FieldName;
        public string toXML()
        {
            string xml = "<ReportHeader\r>";
            xml += "<FarmName>\r" + ReportsHelper.CleanXML(FarmName) + "</FarmName>\r";
            xml += "<FieldName>\r" + ReportsHelper.CleanXML(FieldName) + "</FieldName>\r";
            xml += "<ConsultantLogo>\r" + ConsultantLogo + "</ConsultantLogo>\r";
            xml += "</ReportHeader>\r";
            return xml;
        }
    }

    /// <summary>
    /// Page footer. DatePrinted is written as it is, while both consultant lines pass through
    /// CleanXML.
    /// </summary>
    public class VRZoneReportFooter
    {
        public string ConsultantInfoLine1;
        public string ConsultantInfoLine2;
        public string DatePrinted;
        public string toXML()
        {
            string xml = "<ReportFooter\r>";
            xml += "<DatePrinted>\r" + DatePrinted + "</DatePrinted>\r";
            xml += "<ConsultantInfoLine1>\r" + ReportsHelper.CleanXML(ConsultantInfoLine1) + "</ConsultantInfoLine1>\r";
            xml += "<ConsultantInfoLine2>\r" + ReportsHelper.CleanXML(ConsultantInfoLine2) + "</ConsultantInfoLine2>\r";
            xml += "</ReportFooter>\r";
            return xml;
        }
    }
}
