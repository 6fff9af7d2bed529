/*
 * Gathers the bay map observations of one farm into an XML document for the BayMapsReport
 * stylesheet, including the image file paths it renders. BayMapReportXML.LoadReport fills a header
 * with the consultant logo and a heading image, and a footer with the print date and consultant
 * details. It then adds one BayMapReportCreation per bay map listed in the bay map report. Each
 * BayMapReportCreation copies its three zone images into the report's temporary directory and
 * falls back to a placeholder JPG. toXML then joins the header, the footer and the map entries in
 * that order.
 */
using System;
using System.Collections.Generic;
using RenraTec.Models;
using RenraTec.Sync;
using RenraTec.Helper;
using System.IO;
using GeoLibrary.Model;

namespace RenraTec.Reports
{
    /// <summary>
    /// One bay map entry of the report; LoadBayInfo must run before toXML, since it sets the values
    /// toXML writes.
    /// </summary>
    public class BayMapReportCreation
    {
        public string CropName;
        public string FieldName;
        private string BayMapObsDate;
        public string Zone1MapPath;
        public string Zone2MapPath;
        public string Zone3MapPath;
        public string Zone1MapCaption;
        public string Zone2MapCaption;
        public string Zone3MapCaption;
        public string Notes;

        public void LoadBayInfo(IBayMap baymapdetail, IFarm farm1, string tempDirectoryPath)
        {
            // Scans every field of the farm for the bay map's FieldID; if several match the last
            // one wins, and if none match FieldName stays null.
            foreach (IField field in farm1.IFields())
            {
                if (field.FieldID == baymapdetail.FieldID)
                {
                    this.FieldName = field.FieldName;
                }
            }

            this.CropName = baymapdetail.ICropPlanting.CropsAndVarietiesPlantedString();

            // DateCreatedTicks is read as DateTime ticks and formatted as "MMM dd yyyy":
            // abbreviated month name, two-digit day, four-digit year.
            Int64 BayMapTicks = baymapdetail.DateCreatedTicks;
            DateTime baymapdate = new DateTime(BayMapTicks);
            this.BayMapObsDate = baymapdate.ToString("MMM dd yyyy");

            IFileReference ifile1 = baymapdetail.IFileReference1;
            // The image is copied only when it exists in the database, resized with
            // CenterZoomAndFill to the size ReportsHelper.getFOPImageSize returns for these
            // arguments; all three zones use the same size.
            if (ifile1.ExistsInDatabase)
            {
                this.Zone1MapPath = IFileReference_Manager.CopyToTemporaryFileResized2(ifile1, tempDirectoryPath, ReportsHelper.getFOPImageSize(59, 100, 96), CRImageResizeMode.CenterZoomAndFill);
            }
            // A path that is unset, or whose file is missing, is replaced with a placeholder JPG,
            // so the stylesheet is given an image for every zone.
            if (!File.Exists(this.Zone1MapPath))
            {
                this.Zone1MapPath = ReportsHelper.GetPlaceholderJPG(new FilePathApp(tempDirectoryPath));
            }
            // Backslashes are turned into forward slashes before the path is written into the XML
            // the stylesheet reads.
            this.Zone1MapPath = this.Zone1MapPath.Replace("\\", "/");
            // Zones 2 and 3 repeat the zone 1 steps: copy if stored, placeholder if no file, then
            // slash conversion.
            IFileReference ifile2 = baymapdetail.IFileReference2;
            if (ifile2.ExistsInDatabase)
            {
                this.Zone2MapPath = IFileReference_Manager.CopyToTemporaryFileResized2(ifile2, tempDirectoryPath, ReportsHelper.getFOPImageSize(59, 100, 96), CRImageResizeMode.CenterZoomAndFill);
            }
            if (!File.Exists(this.Zone2MapPath))
            {
                this.Zone2MapPath = ReportsHelper.GetPlaceholderJPG(new FilePathApp(tempDirectoryPath));
            }
            this.Zone2MapPath = this.Zone2MapPath.Replace("\\", "/");
            IFileReference ifile3 = baymapdetail.IFileReference3;
            if (ifile3.ExistsInDatabase)
            {
                this.Zone3MapPath = IFileReference_Manager.CopyToTemporaryFileResized2(ifile3, tempDirectoryPath, ReportsHelper.getFOPImageSize(59, 100, 96), CRImageResizeMode.CenterZoomAndFill);
            }
            if (!File.Exists(this.Zone3MapPath))
            {
                this.Zone3MapPath = ReportsHelper.GetPlaceholderJPG(new FilePathApp(tempDirectoryPath));
            }
            this.Zone3MapPath = this.Zone3MapPath.Replace("\\", "/");
            this.Zone1MapCaption = baymapdetail.MapCaption1;
            this.Zone2MapCaption = baymapdetail.MapCaption2;
            this.Zone3MapCaption = baymapdetail.MapCaption3;
            this.Notes = baymapdetail.Notes;
        }

        public string toXML()
        {
            string response =
                    "<BayMapObservation>\r" +
                    "<CropName>" + ReportsHelper.CleanXML(CropName) + "</CropName>\r" +
                    "<FieldName>" + ReportsHelper.CleanXML(FieldName) + "</FieldName>\r" +
                    "<BayMapObsDate>" + ReportsHelper.CleanXML(BayMapObsDate) + "</BayMapObsDate>\r" +
                    "<Zone1MapPath>" + ReportsHelper.CleanXML(Zone1MapPath) + "</Zone1MapPath>\r" +
                    "<Zone2MapPath>" + ReportsHelper.CleanXML(Zone2MapPath) + "</Zone2MapPath>\r" +
                    "<Zone3MapPath>" + ReportsHelper.CleanXML(Zone3MapPath) + "</Zone3MapPath>\r" +
                    "<Zone1MapCaption>" + ReportsHelper.CleanXML(Zone1MapCaption) + "</Zone1MapCaption>\r" +
                    "<Zone2MapCaption>" + ReportsHelper.CleanXML(Zone2MapCaption) + "</Zone2MapCaption>\r" +
                    "<Zone3MapCaption>" + ReportsHelper.CleanXML(Zone3MapCaption) + "</Zone3MapCaption>\r" +
                    "<Notes>" + ReportsHelper.CleanXML(Notes) + "</Notes>\r" +
                "</BayMapObservation>\r";

            return response;
        }
    }

    /// <summary>
    /// Root of the bay maps report; the header, footer and map list are created in the constructor,
    /// so LoadReport and toXML can use them directly.
    /// </summary>
    public class BayMapReportXML:GenericReport  
    {
        // attributes
        public BayMapReportHeader Header;
        public BayMapReportFooter Footer;
        public List<FarmEquipmentVRReportFertilizingUnits> FertilizingUnits;
        public List<BayMapReportCreation> maplists;

        public BayMapReportXML()
            : base()
        {
            this.FertilizingUnits = new List<FarmEquipmentVRReportFertilizingUnits>();
            this.maplists = new List<BayMapReportCreation>();
            this.Header = new BayMapReportHeader();
            this.Footer = new BayMapReportFooter();

            xslFileName = "";
            ReportName = "BayMapsReport";
            xslIsGenerated = false;
            xslFileResources.Add("BayMapReport/BayMapsReport.xsl");
        }

        public override string toXML()
        {
            // Output is built by hand: an XML declaration, then a Report element holding the
            // header, the footer and a BayMapReports element with each map in the order LoadReport
            // added them.
            string response = "<?xml version=\"1.0\" encoding=\"utf-8\" ?>\r";

            response += "<Report>\r";

            response += Header.toXML();
            response += Footer.toXML();
            response += "<BayMapReports>";
            foreach (BayMapReportCreation map in maplists)
            {
                response += map.toXML();
            }
            response += "</BayMapReports>";
            
            response += "</Report>\r";

            return response;
        }

        public void LoadReport(ICRDataContext dataContext, IFarm farm, IClientDeviceUser clientDeviceUser, IBayMapReport bayMapReport)
        {
            this.DataContext = dataContext;
            // Contact Info
            IContact Consultant = clientDeviceUser.IContact();
            // The consultant logo is copied into the temporary directory when one is stored;
            // otherwise, or if the copy left no file, a placeholder JPG is used.
            IFileReference ConsultantLogo = Consultant.ILogoFileReference();
            if (ConsultantLogo != null)
            {
                if (ConsultantLogo.ExistsInDatabase)
                {
                    this.Header.ConsultantLogo = ConsultantLogo.CopyToTemporaryFile(this.TempDirectoryPath);
                }
            }
            if (!File.Exists(Header.ConsultantLogo))
            {
                Header.ConsultantLogo = ReportsHelper.GetPlaceholderJPG(new FilePathApp(this.TempDirectoryPath));
            }
            Header.ConsultantLogo = Header.ConsultantLogo.Replace("\\", "/");
            
            // The heading image comes from an embedded resource that is copied and resized into
            // the temporary directory. Slashes are converted only when the copy produced a file,
            // and the path is stored either way.
            string HeadingPath = ResourceHelper2.CopyEmbeddedResourceToTemporaryFileResized(this.TempDirectoryPath, "3dBayMapsHeading2.jpg", ReportsHelper.getFOPImageSize(210, 45, 96), CRImageResizeMode.Normal);
            if (File.Exists(HeadingPath))
            {
                HeadingPath = HeadingPath.Replace("\\", "/");
            }
            this.Header.HeadingPath = HeadingPath;

            // load farm info
            Header.FarmName = farm.FarmName;

            // load footer
            this.Footer.DatePrinted = DateTime.Now.ToLongDateString();
            this.Footer.ConsultantInfoLine1 = Consultant.FullName;
            // The second footer line is the consultant's cellular number after a "cell:" prefix.
            this.Footer.ConsultantInfoLine2 = "cell:" + Consultant.Cellular;

            //add each map of the report
            foreach (IBayMapReportField bmrf in bayMapReport.IBayMapReportFields(false))
            {
                // Maps follow the order of IBayMapReportFields, and each entry is given the farm
                // so it can look up its own field name.
                IBayMap bm = bmrf.IBayMap;
                BayMapReportCreation bayMapReportCreation = new BayMapReportCreation();
                bayMapReportCreation.LoadBayInfo(bm, farm, this.TempDirectoryPath);
                this.maplists.Add(bayMapReportCreation);
            }
        }
    }

    public class BayMapReportHeader
    {
        public string FarmName;
        public string FieldName;
        public string CropYear = "";
        public string ConsultantLogo;
        public string HeadingPath;

        /// <summary>
        /// Each value follows a carriage return inside its element, and ConsultantLogo and CropYear
        /// are written without CleanXML.
        /// </summary>
        public string toXML()
        {
            string response =
                "<ReportHeader\r>" +
                    "<FarmName>\r" + ReportsHelper.CleanXML(FarmName) + "</FarmName>\r" +
                    "<FieldName>\r" + ReportsHelper.CleanXML(FieldName) + "</FieldName>\r" +
                    "<ConsultantLogo>\r" + ConsultantLogo + "</ConsultantLogo>\r" +
                    "<CropYear>\r" + CropYear + "</CropYear>\r" +
                    "<HeadingPath>" + ReportsHelper.CleanXML(HeadingPath) + "</HeadingPath>\r"+
                "</ReportHeader>\r";

            return response;
        }
    }

    public class BayMapReportFooter
    {
        public string ConsultantInfoLine1;
        public string ConsultantInfoLine2;
        public string DatePrinted;

        /// <summary>
        /// Same layout as the header: DatePrinted goes in as it stands while the two consultant
        /// lines pass through CleanXML.
        /// </summary>
        public string toXML()
        {
            string response =
                "<ReportFooter\r>" +
                    "<DatePrinted>\r" + DatePrinted + "</DatePrinted>\r" +
                    "<ConsultantInfoLine1>\r" + ReportsHelper.CleanXML(ConsultantInfoLine1) + "</ConsultantInfoLine1>\r" +
                    "<ConsultantInfoLine2>\r" + ReportsHelper.CleanXML(ConsultantInfoLine2) + "</ConsultantInfoLine2>\r" +
                "</ReportFooter>\r";

            return response;
        }
    }
}
