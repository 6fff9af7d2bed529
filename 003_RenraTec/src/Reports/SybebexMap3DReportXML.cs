/*
 * Builds the XML data for two map reports that an XSL stylesheet turns into pages. Each report
 * class gathers its data in LoadReport: it copies the consultant logo (and, for the 3D report, a
 * set of embedded images) into the report's temporary directory, falls back to a placeholder image
 * when a file is missing, and then creates one child object per entry in the report's field list.
 * toXML is called afterwards. It concatenates the footer (and, for the plain map report, the
 * header) with each child's own toXML output inside a SybebexMapReports element. Image paths are
 * converted to forward slashes, and most text values pass through ReportsHelper.CleanXML before
 * they are written.
 */
using System;
using System.IO;
using System.Collections.Generic;
using RenraTec.Models;
using RenraTec.Helper;

namespace RenraTec.Reports
{
    /// <summary>
    /// Report of 3D field maps: one SybebexMap3DReportCreation per field in the map report, sharing
    /// one footer and one set of direction, heading and legend images.
    /// </summary>
    public class SybebexMap3DReportXML : GenericReport
    {
        /// <summary>
        /// Created in the constructor and filled by LoadReport; toXML writes it before the map
        /// list.
        /// </summary>
        public SybebexMap3DReportFooter Footer = null;
        /// <summary>
        /// Holds one entry per report field, appended by LoadReport in the order the fields are
        /// returned; nothing clears it, so a second LoadReport call adds a second set.
        /// </summary>
        public List<SybebexMap3DReportCreation> maplists = null;
        /// <summary>
        /// This path and the ones below start empty and are set by LoadReport to temporary copies
        /// of embedded images; they are then handed unchanged to every map in maplists.
        /// </summary>
        public string DirectionImagePath = "";
        public string DirectionImagePath90 = "";
        public string DirectionImagePath180 = "";
        public string DirectionImagePath270 = "";
        public string SybebexMapHeadingImagePath = "";
        public string SybebexMapLegendImagePath = "";
        public string EcLegendImagePath = "";
        public string BayMapLegendPath = "";
        public string BayMapHeadingPath = "";
        public string CorrelationMatrixHeadingPath = "";
        public string CorrelationMatrixLegendPath = "";

        public SybebexMap3DReportXML()
        {
            maplists = new List<SybebexMap3DReportCreation>();
            Footer = new SybebexMap3DReportFooter();
            xslFileName = "";
            ReportName = "SybebexMap3DReport";
            xslIsGenerated = false;
			// The constructor only registers the stylesheet resource; the report data is supplied
			// later by LoadReport.
			xslFileResources.Add("SybebexMap3DReport/SybebexMap3DReport.xsl");
        }

        /// <summary>
        /// Builds the XML the SybebexMap3DReport stylesheet reads. The footer is written before the
        /// map list, and the map list is wrapped in SybebexMapReports even when it is empty.
        /// </summary>
        public override string toXML()
        {
            string str = "<?xml version=\"1.0\" encoding=\"utf-8\" ?>\r";
            str += "<Report>\r";

            str += Footer.toXML();

            str += "<SybebexMapReports>";
            foreach (SybebexMap3DReportCreation obj in maplists)
            {
                str += obj.toXML();
            }
            str += "</SybebexMapReports>";

            str += "</Report>\r";

            return str;
        }

        /// <summary>
        /// Sets the data context, resolves the consultant logo, fills the footer, copies the shared
        /// images and then builds one SybebexMap3DReportCreation per report field. The images must
        /// be copied before the field loop, because their paths are passed into every Map3DInfo
        /// call. Every copy is written under TempDirectoryPath.
        /// </summary>
        public void LoadReport(ICRDataContext dataContext, IClientDeviceUser clientDeviceUser, IMap3DReport map3DReport, IFarm farm)
        {
            this.DataContext = dataContext;

            IContact consultant = clientDeviceUser.IContact();

            // Stays empty when the consultant has no logo reference or the logo is not stored in
            // the database; the File.Exists check below is then false for the empty path, and the
            // placeholder JPG is used instead.
            String consultantLogoFileName = "";
            var fr = consultant.ILogoFileReference();
            if (fr != null && fr.ExistsInDatabase)
            {
                consultantLogoFileName = fr.CopyToTemporaryFile(this.TempDirectoryPath);
            }
            if (!File.Exists(consultantLogoFileName))
            {
                consultantLogoFileName = ReportsHelper.GetPlaceholderJPG(new FilePathApp(this.TempDirectoryPath));
            }
            // Applied to both the copied logo and the placeholder, so every map receives a
            // forward-slash path.
            consultantLogoFileName = consultantLogoFileName.Replace(@"\", "/");

            // ToLongDateString uses the current culture's long date pattern and is taken when
            // LoadReport runs, not when toXML is called.
            this.Footer.DatePrinted = System.DateTime.Now.ToLongDateString();
            this.Footer.ConsultantInfoLine1 = consultant.FullName;
            // String concatenation treats a null Cellular as empty, so a consultant without a cell
            // number yields just "cell:".
            this.Footer.ConsultantInfoLine2 = "cell:" + consultant.Cellular;

            DirectionImagePath = RenraTec.Helper.ResourceHelper2.CopyEmbeddedResourceToTemporaryFile(this.TempDirectoryPath, "Map3DDirectionImage.PNG");
            // The slash conversion happens only when the copy exists; otherwise the returned value
            // is kept as it is. The same pattern repeats for each image below.
            if (System.IO.File.Exists(DirectionImagePath))
            {
                DirectionImagePath = DirectionImagePath.Replace(@"\", "/");
            }

            DirectionImagePath90 = RenraTec.Helper.ResourceHelper2.CopyEmbeddedResourceToTemporaryFile(this.TempDirectoryPath, "Map3DDirectionImage90.PNG");
            if (System.IO.File.Exists(DirectionImagePath90))
            {
                DirectionImagePath90 = DirectionImagePath90.Replace(@"\", "/");
            }

            DirectionImagePath180 = RenraTec.Helper.ResourceHelper2.CopyEmbeddedResourceToTemporaryFile(this.TempDirectoryPath, "Map3DDirectionImage180.PNG");
            if (System.IO.File.Exists(DirectionImagePath180))
            {
                DirectionImagePath180 = DirectionImagePath180.Replace(@"\", "/");
            }

            DirectionImagePath270 = RenraTec.Helper.ResourceHelper2.CopyEmbeddedResourceToTemporaryFile(this.TempDirectoryPath, "Map3DDirectionImage270.PNG");
            if (System.IO.File.Exists(DirectionImagePath270))
            {
                DirectionImagePath270 = DirectionImagePath270.Replace(@"\", "/");
            }

            // This and the other Resized copies get a size from getFOPImageSize at 96 dpi with
            // Normal mode, while the four direction images and the correlation matrix legend are
            // copied as stored.
            SybebexMapHeadingImagePath = ResourceHelper2.CopyEmbeddedResourceToTemporaryFileResized(this.TempDirectoryPath, "WELSAREXlogo688x153.jpg", ReportsHelper.getFOPImageSize(210, 46, 96 /* dpi */), CRImageResizeMode.Normal);
            if (System.IO.File.Exists(SybebexMapHeadingImagePath))
            {
                SybebexMapHeadingImagePath = SybebexMapHeadingImagePath.Replace(@"\", "/");
            }

            SybebexMapLegendImagePath = ResourceHelper2.CopyEmbeddedResourceToTemporaryFileResized(this.TempDirectoryPath, "SybebexMapLegend.PNG", ReportsHelper.getFOPImageSize(210, 20, 96 /* dpi */), CRImageResizeMode.Normal);
            if (System.IO.File.Exists(SybebexMapLegendImagePath))
            {
                SybebexMapLegendImagePath = SybebexMapLegendImagePath.Replace(@"\", "/");
            }
            EcLegendImagePath = ResourceHelper2.CopyEmbeddedResourceToTemporaryFileResized(this.TempDirectoryPath, "SybebexMapECLegend.PNG", ReportsHelper.getFOPImageSize(210, 20, 96 /* dpi */), CRImageResizeMode.Normal);
            if (System.IO.File.Exists(EcLegendImagePath))
            {
                EcLegendImagePath = EcLegendImagePath.Replace(@"\", "/");
            }

            BayMapLegendPath = ResourceHelper2.CopyEmbeddedResourceToTemporaryFileResized(this.TempDirectoryPath, "3dBayMapsLegend.jpg", ReportsHelper.getFOPImageSize(210, 20, 96 /* dpi */), CRImageResizeMode.Normal);
            if (System.IO.File.Exists(BayMapLegendPath))
            {
                BayMapLegendPath = BayMapLegendPath.Replace(@"\", "/");
            }
            BayMapHeadingPath = ResourceHelper2.CopyEmbeddedResourceToTemporaryFileResized(this.TempDirectoryPath, "3dBayMapsHeading2.jpg", ReportsHelper.getFOPImageSize(210, 45, 96 /* dpi */), CRImageResizeMode.Normal);
            if (System.IO.File.Exists(BayMapHeadingPath))
            {
                BayMapHeadingPath = BayMapHeadingPath.Replace(@"\", "/");
            }

            CorrelationMatrixLegendPath = RenraTec.Helper.ResourceHelper2.CopyEmbeddedResourceToTemporaryFile(this.TempDirectoryPath, "CorrelationMatrix_Legend.png");
            if (System.IO.File.Exists(CorrelationMatrixLegendPath))
            {
                CorrelationMatrixLegendPath = CorrelationMatrixLegendPath.Replace(@"\", "/");
            }

            CorrelationMatrixHeadingPath = ResourceHelper2.CopyEmbeddedResourceToTemporaryFileResized(this.TempDirectoryPath, "SybebexMapECLegend.PNG", ReportsHelper.getFOPImageSize(210, 20, 96 /* dpi */), CRImageResizeMode.Normal);
            if (System.IO.File.Exists(CorrelationMatrixHeadingPath))
            {
                CorrelationMatrixHeadingPath = CorrelationMatrixHeadingPath.Replace(@"\", "/");
            }

            // Each field contributes its IMap3D; the logo path and farm name are the same for
            // every map.
            var lst = map3DReport.IGetMap3DReportFields();
            foreach (var field in lst)
            {
                var map3d = field.IMap3D;

                SybebexMap3DReportCreation swatmapreportf = new SybebexMap3DReportCreation();
                // Arguments are positional: the bay map heading is passed before its legend, but
                // the correlation matrix legend is passed before its heading, so any change here
                // must follow Map3DInfo's parameter order.
                swatmapreportf.Map3DInfo(map3d, consultantLogoFileName, farm.FarmName, this.DirectionImagePath, this.DirectionImagePath90, this.DirectionImagePath180, this.DirectionImagePath270, this.SybebexMapHeadingImagePath, this.SybebexMapLegendImagePath, this.EcLegendImagePath, this.BayMapHeadingPath, this.BayMapLegendPath, this.CorrelationMatrixLegendPath, this.CorrelationMatrixHeadingPath, this.TempDirectoryPath);
                maplists.Add(swatmapreportf);
            }
        }
    }
    public class SybebexMap3DReportFooter
    {
        public string ConsultantInfoLine1;
        public string ConsultantInfoLine2;
        public string DatePrinted;

        /// <summary>
        /// DatePrinted is written as given, while the two consultant lines pass through CleanXML;
        /// each value follows a \r placed right after its opening tag.
        /// </summary>
        public string toXML()
        {
            return "<ReportFooter\r>" +
                "<DatePrinted>\r" + this.DatePrinted + "</DatePrinted>\r" +
                "<ConsultantInfoLine1>\r" + ReportsHelper.CleanXML(this.ConsultantInfoLine1) + "</ConsultantInfoLine1>\r" +
                "<ConsultantInfoLine2>\r" + ReportsHelper.CleanXML(this.ConsultantInfoLine2) + "</ConsultantInfoLine2>\r" +
                "</ReportFooter>\r";
        }
    }
    /// <summary>
    /// One sybebex map observation: field, crop, date, three zone map images with captions, and notes.
    /// </summary>
    public class SybebexMapReportCreation
    {
        public String CropName;
        public String FieldName;
        /// <summary>
        /// Private and set only by LoadSybebexInfo, so it is null until that method runs and cannot
        /// be assigned from outside.
        /// </summary>
        String SybebexMapObsDate;
        public String Zone1MapPath;
        public String Zone2MapPath;
        public String Zone3MapPath;

        public String Zone1MapCaption;
        public String Zone2MapCaption;
        public String Zone3MapCaption;
        public String Notes;

        /// <summary>
        /// Copies one observation's data out of an ISybebexMap: the field name looked up in the
        /// farm, the crop string, the creation date, three zone images, and the captions and notes.
        /// tempDirectoryPath receives the resized image copies and any placeholders.
        /// </summary>
        public void LoadSybebexInfo(ISybebexMap sybebexMap, IFarm farm1, string tempDirectoryPath)
        {
            var fieldlist = farm1.IFields();
            // The loop does not stop at a match, so with duplicate FieldIDs the last one wins;
            // with no match FieldName keeps its prior value, which is null on a new instance.
            foreach (var t in fieldlist)
            {
                if (t.FieldID == sybebexMap.FieldID)
                    this.FieldName = t.FieldName;
            }
            this.CropName = sybebexMap.ICropPlanting.CropsAndVarietiesPlantedString();

            var DateCreatedTicks = sybebexMap.DateCreatedTicks;
            // The ticks are read with DateTimeKind.Unspecified, so no time zone conversion is made
            // before formatting.
            var dateCreated = new DateTime(DateCreatedTicks);

            // MMM gives the culture's abbreviated month name and dd a zero-padded two-digit day,
            // followed by the four-digit year.
            this.SybebexMapObsDate = dateCreated.ToString("MMM dd yyyy");

            var fr1 = sybebexMap.IFileReference1;
            // When the image is not in the database, Zone1MapPath keeps its prior value, which is
            // null on a new instance; File.Exists(null) returns false, so the placeholder is used.
            // Zones 2 and 3 follow the same steps.
            if (fr1.ExistsInDatabase)
            {
                // Each zone image is resized to a size from getFOPImageSize at 96 dpi with
                // CenterZoomAndFill, unlike the Normal mode used for the 3D report's images.
                this.Zone1MapPath = fr1.CopyToTemporaryFileResized2(tempDirectoryPath,
                    ReportsHelper.getFOPImageSize(59, 100, 96 /* dpi */), CRImageResizeMode.CenterZoomAndFill);
            }
            if (!File.Exists(this.Zone1MapPath))
            {
                this.Zone1MapPath = ReportsHelper.GetPlaceholderJPG(new FilePathApp(tempDirectoryPath));
            }
            this.Zone1MapPath = this.Zone1MapPath.Replace(@"\", "/");

            var fr2 = sybebexMap.IFileReference2;
            if (fr2.ExistsInDatabase)
            {
                this.Zone2MapPath = fr2.CopyToTemporaryFileResized2(tempDirectoryPath,
                    ReportsHelper.getFOPImageSize(59, 100, 96 /* dpi */), CRImageResizeMode.CenterZoomAndFill);
            }
            if (!File.Exists(this.Zone2MapPath))
            {
                this.Zone2MapPath = ReportsHelper.GetPlaceholderJPG(new FilePathApp(tempDirectoryPath));
            }
            this.Zone2MapPath = this.Zone2MapPath.Replace(@"\", "/");

            var fr3 = sybebexMap.IFileReference3;
            if (fr3.ExistsInDatabase)
            {
                this.Zone3MapPath = fr3.CopyToTemporaryFileResized2(tempDirectoryPath,
                    ReportsHelper.getFOPImageSize(59, 100, 96 /* dpi */), CRImageResizeMode.CenterZoomAndFill);
            }
            if (!File.Exists(this.Zone3MapPath))
            {
                this.Zone3MapPath = ReportsHelper.GetPlaceholderJPG(new FilePathApp(tempDirectoryPath));
            }
            this.Zone3MapPath = this.Zone3MapPath.Replace(@"\", "/");
            // Captions and notes are copied raw; escaping happens only in toXML.
            this.Zone1MapCaption = sybebexMap.MapCaption1;
            this.Zone2MapCaption = sybebexMap.MapCaption2;
            this.Zone3MapCaption = sybebexMap.MapCaption3;
            this.Notes = sybebexMap.Notes;
        }

        /// <summary>
        /// Every value, paths included, goes through CleanXML, and each element ends with \r.
        /// </summary>
        public string toXML()
        {
            return "<SybebexMapObservation>\r" +
               "<CropName>" + ReportsHelper.CleanXML(CropName) + "</CropName>\r" +
                "<FieldName>" + ReportsHelper.CleanXML(FieldName) + "</FieldName>\r" +
                "<SybebexMapObsDate>" + ReportsHelper.CleanXML(SybebexMapObsDate) + "</SybebexMapObsDate>\r" +
                "<Zone1MapPath>" + ReportsHelper.CleanXML(Zone1MapPath) + "</Zone1MapPath>\r" +
                "<Zone2MapPath>" + ReportsHelper.CleanXML(Zone2MapPath) + "</Zone2MapPath>\r" +
                "<Zone3MapPath>" + ReportsHelper.CleanXML(Zone3MapPath) + "</Zone3MapPath>\r" +
                "<Zone1MapCaption>" + ReportsHelper.CleanXML(Zone1MapCaption) + "</Zone1MapCaption>\r" +
                "<Zone2MapCaption>" + ReportsHelper.CleanXML(Zone2MapCaption) + "</Zone2MapCaption>\r" +
                "<Zone3MapCaption>" + ReportsHelper.CleanXML(Zone3MapCaption) + "</Zone3MapCaption>\r" +
                "<Notes>" + ReportsHelper.CleanXML(Notes) + "</Notes>\r" +
                "</SybebexMapObservation>\r";
        }
    }
    /// <summary>
    /// Report listing sybebex map observations, one per field, under a header and a footer.
    /// </summary>
    public class SybebexMapReportXML : GenericReport
    {
        /// <summary>
        /// Header and footer are created in the constructor and filled by LoadReport; maplists
        /// gains one observation per report field.
        /// </summary>
        public SybebexMapReportHeader Header = null;
        public SybebexMapReportFooter Footer = null;
        public List<SybebexMapReportCreation> maplists = null;

        public SybebexMapReportXML()
        {
            maplists = new List<SybebexMapReportCreation>();
            Header = new SybebexMapReportHeader();
            Footer = new SybebexMapReportFooter();
            xslFileName = "";
            ReportName = "WelsaRexReport";
            xslIsGenerated = false;
			xslFileResources.Add("SYBEBEXMapReport/WelsaRexReport.xsl");
        }

        /// <summary>
        /// Here the header comes before the footer. Both come before the SybebexMapReports list, which
        /// is written even when empty.
        /// </summary>
        public override string toXML()
        {
            string str = "<?xml version=\"1.0\" encoding=\"utf-8\" ?>\r";
            str += "<Report>\r";

            str += Header.toXML();
            str += Footer.toXML();

            str += "<SybebexMapReports>";
            foreach (SybebexMapReportCreation obj in maplists)
            {
                str += obj.toXML();
            }
            str += "</SybebexMapReports>";

            str += "</Report>\r";

            return str;
        }

        /// <summary>
        /// Resolves the consultant logo into the header, sets the farm name, fills the footer and
        /// loads one SybebexMapReportCreation per report field. Header.FieldName and
        /// Header.CropYear are not set here, so FieldName stays null and CropYear stays empty
        /// unless they are assigned elsewhere.
        /// </summary>
        public void LoadReport(ICRDataContext dataContext, IFarm farm, IClientDeviceUser clientDeviceUser, ISybebexMapReport sybebexMapReport)
        {
            this.DataContext = dataContext;

            IContact consultant = clientDeviceUser.IContact();

            var fr = consultant.ILogoFileReference();
            if (fr != null && fr.ExistsInDatabase)
            {
                this.Header.ConsultantLogo = fr.CopyToTemporaryFile(this.TempDirectoryPath);
            }
            // ConsultantLogo is null on a new header when no stored logo was copied;
            // File.Exists(null) is false, so the placeholder is chosen.
            if (!File.Exists(this.Header.ConsultantLogo))
            {
                this.Header.ConsultantLogo = ReportsHelper.GetPlaceholderJPG(new FilePathApp(this.TempDirectoryPath));
            }
            this.Header.ConsultantLogo = this.Header.ConsultantLogo.Replace(@"\", "/");

            this.Header.FarmName = farm.FarmName;
            
            this.Footer.DatePrinted = DateTime.Now.ToLongDateString();
            this.Footer.ConsultantInfoLine1 = consultant.FullName;
            this.Footer.ConsultantInfoLine2 = "cell:" + consultant.Cellular;

            // The false argument is passed through to IGetSybebexMapReportFields as it is.
            var lst = sybebexMapReport.IGetSybebexMapReportFields(false);
            foreach (var field in lst)
            {
                var swatmap = field.ISybebexMap;

                SybebexMapReportCreation swatmapreportf = new SybebexMapReportCreation();
                // The farm is passed so that LoadSybebexInfo can find the field name among the
                // farm's fields.
                swatmapreportf.LoadSybebexInfo(swatmap, farm, this.TempDirectoryPath);
                maplists.Add(swatmapreportf);
            }
        }
    }
    /// <summary>
    /// CropYear starts as an empty string, so an unset year still writes an empty element.
    /// ConsultantLogo and CropYear are written as given, while FarmName and FieldName go through
    /// CleanXML.
    /// </summary>
    public class SybebexMapReportHeader
    {
        public string FarmName;
        public string FieldName;
        public string ConsultantLogo;
        public string CropYear = "";
        public string toXML()
        {
            return "<ReportHeader\r>" +
                "<FarmName>\r" + ReportsHelper.CleanXML(FarmName) + "</FarmName>\r" +
                "<FieldName>\r" + ReportsHelper.CleanXML(FieldName) + "</FieldName>\r" +
                "<ConsultantLogo>\r" + ConsultantLogo + "</ConsultantLogo>\r" +
                "<CropYear>\r" + CropYear + "</CropYear>\r" +
                "</ReportHeader>\r";
        }
    }
    /// <summary>
    /// Has the same fields and XML layout as SybebexMap3DReportFooter and is used by the plain map
    /// report.
    /// </summary>
    public class SybebexMapReportFooter
    {
        public string ConsultantInfoLine1;
        public string ConsultantInfoLine2;
        public string DatePrinted;

        public string toXML()
        {
            return "<ReportFooter\r>" +
                "<DatePrinted>\r" + this.DatePrinted + "</DatePrinted>\r" +
                "<ConsultantInfoLine1>\r" + ReportsHelper.CleanXML(this.ConsultantInfoLine1) + "</ConsultantInfoLine1>\r" +
                "<ConsultantInfoLine2>\r" + ReportsHelper.CleanXML(this.ConsultantInfoLine2) + "</ConsultantInfoLine2>\r" +
                "</ReportFooter>\r";
        }
    }
}
