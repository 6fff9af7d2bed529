/*
 * Builds XML data for two kinds of report output. SprayReportXML turns a spray report into a
 * header, per-field spray rows and a footer. It groups work orders by consecutive crop planting,
 * shows work-order acres once per work order, and trims trailing zeros from rates.
 * SybebexMap3DReportCreation copies up to six map images, with their legends, from a map record
 * into a temp directory. It adds one page for each image that exists, and every page carries the
 * observation date and a direction image chosen from the map's direction. In both classes, toXML
 * only writes what the loading method has already stored, so that method must be called first.
 */
using RenraTec.Helper;
using RenraTec.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace RenraTec.Reports
{
    public class SprayReportXML : GenericReport
    {
        /// <summary>
        /// This report has no totals part. The constructor sets up the header, the footer and an
        /// empty field list, and registers the spray XSL resource.
        /// </summary>
        public SprayReportXML() : base()
        {
            Header = new SprayReportHeader();
            Footer = new SprayReportFooter();
            Fields = new List<SprayReportField>();
            xslFileName = "";
            ReportName = "SprayReport";
            xslIsGenerated = false;
            xslFileResources.Add("SprayReport/SprayReport.xsl");
        }
        
        public SprayReportHeader Header;
        public SprayReportFooter Footer;
        public List<SprayReportField> Fields;       

        /// <summary>
        /// Same document layout as the herbicide report, minus the ReportTotals element.
        /// </summary>
        public override string toXML()
        {
            string xmlFile = "<?xml version=\"1.0\" encoding=\"utf-8\" ?>\r";

            xmlFile += "<Report>\r";
            xmlFile += Header.toXML();

            xmlFile += "<Fields>\r";
            foreach (SprayReportField field in Fields)
            {
                xmlFile += field.toXML();
            }
            xmlFile += "</Fields>\r";

            xmlFile += Footer.toXML();

            xmlFile += "</Report>\r";
            return xmlFile;
        }
        public void LoadReport(ICRDataContext dataContext, ISprayReport sprayreport, IClientDeviceUser ClientDeviceUser)
        {
            DataContext = dataContext;
            IFarm farm = sprayreport.IFarm;
            String date = DateTime.Now.ToLongDateString();

            IContact contact = ClientDeviceUser.IContact();
            IFileReference imageFileRef = contact.ILogoFileReference();
            // With no stored logo, ConsultantLogo stays null and File.Exists(null) is false, so
            // the placeholder JPG is used. The same fallback applies when a copy produced no file.
            if(imageFileRef != null && imageFileRef.ExistsInDatabase)
            {                
                Header.ConsultantLogo = imageFileRef.CopyToTemporaryFile(TempDirectoryPath);
            }
            if (!System.IO.File.Exists(Header.ConsultantLogo))
            {
                Header.ConsultantLogo = ReportsHelper.GetPlaceholderJPG(new FilePathApp(TempDirectoryPath));
            }
            // The logo element skips CleanXML, so the path with forward slashes is written exactly
            // as set here.
            Header.ConsultantLogo = Header.ConsultantLogo.Replace("\\", "/");
            Header.ConsultantInfoLine1 = contact.FullName;
            Header.ConsultantInfoLine2 = "cell:" + contact.Cellular;
            Header.Date = date;
            Header.FarmName = farm.FarmName;
            Footer.ReportDate = date;
            Footer.ConsultantInfoLine1 = contact.FullName;
            Footer.ConsultantInfoLine2 = "cell:" + contact.Cellular;
            Guid CropPlantingId = Guid.Empty;
            SprayReportField currentReportField = null;
            // A new field entry starts whenever the planting ID differs from the previous work
            // order's. Only consecutive work orders for one planting share an entry.
            foreach (ISprayReportWorkOrder workOrder in sprayreport.ISprayReportWorkOrders())
            {
                IFieldWorkOrder fieldWorkOrder = workOrder.IFieldWorkOrder;
                String workOrderNotes = fieldWorkOrder.Notes + " ";
                // Because the comparison starts from Guid.Empty, a first work order whose planting
                // ID is empty opens no field. currentReportField then stays null and its products
                // are not added.
                if (CropPlantingId != fieldWorkOrder.CropPlantingID) {
                    ICropPlanting cropPlanting = fieldWorkOrder.ICropPlanting;
                    IField field = cropPlanting.IField;
                    SprayReportField reportfield = new SprayReportField();
                    reportfield.FieldName = field.FieldName;
                    if (cropPlanting.PlantingDescription != "")
                        reportfield.FieldName = reportfield.FieldName + " - " + cropPlanting.PlantingDescription;
                    reportfield.LandLocation = field.LandLocation;
                    reportfield.Crop = cropPlanting.CropsAndVarietiesPlantedString();
                    // The acres heading text comes from AcresConverter for the field's own unit.
                    reportfield.AcresUnitHeader = AcresConverter.AcresUnitHeading(field.AcresUnit);
                    CropPlantingId = fieldWorkOrder.CropPlantingID;
                    Fields.Add(reportfield);
                    currentReportField = reportfield;
                }
                int i = 0;
                foreach (IFieldWorkOrderProduct workOrderProducts in fieldWorkOrder.IFieldWorkOrderProducts()) { 
                    SprayReportFieldSpray fieldspray = new SprayReportFieldSpray();
                    // Only the first product of a work order shows the work order's acres, and
                    // later rows get an empty string. E.g. three products on 40.25 acres render as
                    // 40.25, empty, empty.
                    fieldspray.Acres = i == 0 ? fieldWorkOrder.Acres.ToString("0.###") : "";
                    fieldspray.SprayName = workOrderProducts.HerbicideName;
                    // The rate is trimmed first so that trailing spaces do not hide the trailing
                    // zeros removed below.
                    String usedRate = workOrderProducts.Rate.Trim();
                    // This loop strips zeros after a decimal point and then a bare point, e.g.
                    // 2.50 becomes 2.5 and 3.000 becomes 3. The Contains check stops the loop once
                    // no point is left, so a whole number such as 100 keeps its zeros.
                    while ((usedRate.EndsWith("0") || usedRate.EndsWith(".")) && usedRate.Contains("."))
                    {
                        if (usedRate.EndsWith("0") && usedRate.Contains("."))
                        {
                            usedRate = usedRate.Substring(0, usedRate.Length - 1);
                        }
                        // The point is checked in the same pass, so 2.0 goes to 2. and then
                        // straight to 2.
                        if (usedRate.EndsWith("."))
                        {
                            usedRate = usedRate.Substring(0, usedRate.Length - 1);
                        }
                    }
                    // The trimmed rate and the rate type are joined with one space. The Rate
                    // element later inserts this text without CleanXML.
                    fieldspray.Rate = usedRate + " " + workOrderProducts.RateType;
                    fieldspray.HoursRainfast = workOrderProducts.HoursRainFast;
                    // The window text belongs to the work order, so every product of one work
                    // order shows the same window.
                    fieldspray.Window = fieldWorkOrder.WindowText;
                    fieldspray.Notes = workOrderProducts.Notes;
                    // Rows that come before any field entry exists are not added to any field.
                    if (currentReportField != null)
                    {
                        currentReportField.Sprays.Add(fieldspray);
                    }
                    i++;
                }
            }
        }        
    }
    /// <summary>
    /// Same shape as the herbicide report header. The logo path and date are inserted without
    /// CleanXML.
    /// </summary>
    public class SprayReportHeader
    {
        public string ConsultantLogo;
        public string FarmName;
        public string Date;
        public string ConsultantInfoLine1;
        public string ConsultantInfoLine2;

        public string toXML()
        {
            string xmlHeader = "<ReportHeader>\r";
            xmlHeader += "\t<ConsultantLogo>" + ConsultantLogo + "</ConsultantLogo>\r";
            xmlHeader += "\t<FarmName>" + ReportsHelper.CleanXML(FarmName) + "</FarmName>\r";
            xmlHeader += "\t<Date>" + Date + "</Date>\r";
            xmlHeader += "\t<ConsultantInfoLine1>" + ReportsHelper.CleanXML(ConsultantInfoLine1) + "</ConsultantInfoLine1>\r";
            xmlHeader += "\t<ConsultantInfoLine2>" + ReportsHelper.CleanXML(ConsultantInfoLine2) + "</ConsultantInfoLine2>\r";
            xmlHeader += "</ReportHeader>\r";

            return xmlHeader;
        }


    }
    public class SprayReportField
    {
        /// <summary>
        /// LandLocation defaults to an empty string until LoadReport copies the field's value.
        /// </summary>
        public String LandLocation = "";
        public string FieldName;
        public string Crop;
        public string Acres;
        public string AcresUnitHeader;
        public List<SprayReportFieldSpray> Sprays;
        public SprayReportField()
        {
            Sprays = new List<SprayReportFieldSpray>();
        }
        /// <summary>
        /// The single crop string is wrapped in a Crops/Crop/CropName nesting, so each field
        /// renders exactly one crop element.
        /// </summary>
        public string toXML()
        {
            string xmlField = "<Field>";
            xmlField += "\r";
            xmlField += "\t<FieldName>" + ReportsHelper.CleanXML(FieldName) + "</FieldName>\r";
            xmlField += "\t<LandLocation>" + ReportsHelper.CleanXML(LandLocation) + "</LandLocation>\r";
            xmlField += "\t<Crops>\r";
            xmlField += "\t<Crop><CropName>" + ReportsHelper.CleanXML(Crop) + "</CropName></Crop>\r";
            xmlField += "\t</Crops>\r";
            xmlField += "\t<Acres>" + Acres + "</Acres>\r";
            xmlField += "\t<AcresUnitHeader>" + AcresUnitHeader + "</AcresUnitHeader>\r";

            xmlField += "\t<Sprays>\r";
            foreach (SprayReportFieldSpray spray in Sprays)
            {
                xmlField += spray.toXML();
            }
            xmlField += "</Sprays>\r";

            xmlField += "</Field>\r";

            return xmlField;
        }
    }
    public class SprayReportFieldSpray
    {
        /// <summary>
        /// Acres defaults to empty, and LoadReport fills it only on the first product row of a work
        /// order.
        /// </summary>
        public String Acres = "";
        public string SprayName;
        public string Rate;
        public string HoursRainfast;
        public string Window;
        public string Notes;

        /// <summary>
        /// Acres and Rate are inserted unchanged, while the other text values pass through
        /// CleanXML.
        /// </summary>
        public string toXML()
        {
            string xml = "<Spray>\r";
            xml += "\t<Acres>" + Acres + "</Acres>\r";
            xml += "\t<SprayName>" + ReportsHelper.CleanXML(SprayName) + "</SprayName>\r";
            xml += "\t<Rate>" + Rate + "</Rate>\r";
            xml += "\t<HoursRainfast>" + ReportsHelper.CleanXML(HoursRainfast) + "</HoursRainfast>\r";
            xml += "\t<Window>" + ReportsHelper.CleanXML(Window) + "</Window>\r";
            xml += "\t<Notes>" + ReportsHelper.CleanXML(Notes) + "</Notes>\r";
            xml += "</Spray>\r";

            return xml;
        }
    }
    /// <summary>
    /// Repeats the report date and the consultant lines that LoadReport also put in the header.
    /// </summary>
    public class SprayReportFooter
    {
        public string ReportDate;
        public string ConsultantInfoLine1;
        public string ConsultantInfoLine2;

        public string toXML()
        {
            string xmlFooter = "<ReportFooter>\r";
            xmlFooter += "\t<ReportDate>" + ReportDate + "</ReportDate>\r";
            xmlFooter += "\t<ConsultantInfoLine1>" + ReportsHelper.CleanXML(ConsultantInfoLine1) + "</ConsultantInfoLine1>\r";
            xmlFooter += "\t<ConsultantInfoLine2>" + ReportsHelper.CleanXML(ConsultantInfoLine2) + "</ConsultantInfoLine2>\r";
            xmlFooter += "</ReportFooter>\r";

            return xmlFooter;
        }

    }

    /// <summary>
    /// Collects the map images of one map record as report pages. Map3DInfo must run before toXML,
    /// because it stores the date and direction images that AddPage copies onto each page.
    /// </summary>
    public class SybebexMap3DReportCreation
    {
        /// <summary>
        /// Formatted observation date shared by all pages. Map3DInfo sets it before any page is
        /// added.
        /// </summary>
        string Map3DObsDate = "";
        /// <summary>
        /// Pages in the order map 1 to map 6, skipping any image that does not exist on disk.
        /// </summary>
        List<SybebexMap3DReportPage> pages = new List<SybebexMap3DReportPage>();
        public string DirectionImagePath = "";
        public string DirectionImagePath90 = "";
        public string DirectionImagePath180 = "";
        public string DirectionImagePath270 = "";

        /// <summary>
        /// Parameters named like the direction fields hide them, which is why the this. assignments
        /// are needed. The heading, legend and logo paths are passed to pages unchanged, so callers
        /// supply them in the form the XML should hold.
        /// </summary>
        public void Map3DInfo(IMap3D map3D, string consultantLogoImagePath, string farmName, string DirectionImagePath,string DirectionImagePath90, string DirectionImagePath180, string DirectionImagePath270, string SybebexMapHeadingImagePath, string SybebexMapLegendPath, 
            string ecLegendImagePath, string bayMapHeadingPath, string bayMapLegendPath, string correlationMatrixLegendPath, string correlationMatrixHeadingPath, string tempDirectoryPath)
        {
            String FieldName = map3D.IField.FieldName;          
            this.DirectionImagePath= DirectionImagePath;
            this.DirectionImagePath90= DirectionImagePath90;
            this.DirectionImagePath180= DirectionImagePath180;
            this.DirectionImagePath270= DirectionImagePath270;


            // Ticks are read as UTC and converted to local time. They are then formatted as an
            // abbreviated month, a two-digit day and a four-digit year.
            long DateCreatedTicks = map3D.DateCreatedTicks;
            DateTime datetime = new DateTime(DateCreatedTicks, DateTimeKind.Utc);
            Map3DObsDate = datetime.ToLocalTime().ToString("MMM dd yyyy");
            int direction = map3D.Direction;

            IFileReference ifileref1 = map3D.FileReference1;
            String Image1Path = "";
            // Map 1 is copied when ExistsInDatabase is true alone, while maps 2 to 6 and the
            // legends also require a non-empty FileReferenceID.
            if (ifileref1.ExistsInDatabase)
            {
                // Each map image is copied at the size given by its own arguments to
                // ReportsHelper.getFOPImageSize, and all record legends share one size.
                Image1Path = ifileref1.CopyToTemporaryFileResized2(tempDirectoryPath,
                    ReportsHelper.getFOPImageSize(208, 120, 96), CRImageResizeMode.Normal);
            }
            // A page is added only if the copied file exists. An empty path fails File.Exists, so
            // an image not in the database adds no page.
            if (File.Exists( Image1Path))
            {
                Image1Path = Image1Path.Replace("\\", "/");
                // Map 1 uses the legend path supplied by the caller instead of a legend from the
                // record, and it has no second legend.
                AddPage(Image1Path, SybebexMapLegendPath, "", consultantLogoImagePath, farmName, FieldName, map3D.MapType1, SybebexMapHeadingImagePath, direction);
            }

            String image2Path = "";
            IFileReference ifileref2 = map3D.FileReference2;
            if (ifileref2.ExistsInDatabase && ifileref2.FileReferenceID != Guid.Empty)
            {
                image2Path = ifileref2.CopyToTemporaryFileResized2(tempDirectoryPath,
                    ReportsHelper.getFOPImageSize(205, 173, 96), CRImageResizeMode.Normal);
            }

            String LegendFileReferenceID2Path = "";
            IFileReference idfileref_legend2 = map3D.LegendFileReference2;
            if (idfileref_legend2.ExistsInDatabase && idfileref_legend2.FileReferenceID != Guid.Empty)
            {
                LegendFileReferenceID2Path = idfileref_legend2.CopyToTemporaryFileResized2(tempDirectoryPath,
                    ReportsHelper.getFOPImageSize(210, 20, 96), CRImageResizeMode.Normal);
            }
            // A legend that is not on disk keeps its value unconverted, possibly empty, and is
            // still passed to the page.
            if (File.Exists(LegendFileReferenceID2Path))
            {
                LegendFileReferenceID2Path = LegendFileReferenceID2Path.Replace("\\", "/");
            }
            if (File.Exists(image2Path))
            {
                image2Path = image2Path.Replace("\\", "/");
                AddPage(image2Path, LegendFileReferenceID2Path, "", consultantLogoImagePath, farmName, FieldName, map3D.MapType2, SybebexMapHeadingImagePath, direction);
            }

            String image3Path = "";
            IFileReference ifileref3 = map3D.FileReference3;
            if (ifileref3.ExistsInDatabase && ifileref3.FileReferenceID != Guid.Empty)
            {
                image3Path = ifileref3.CopyToTemporaryFileResized2(tempDirectoryPath,
                    ReportsHelper.getFOPImageSize(205,150, 96), CRImageResizeMode.Normal);
            }
            if (File.Exists(image3Path))
            {
                image3Path = image3Path.Replace("\\", "/");
                AddPage(image3Path, ecLegendImagePath, "", consultantLogoImagePath, farmName, FieldName, map3D.MapType3, SybebexMapHeadingImagePath, direction);
            }

            String image4Path = "";
            IFileReference ifileref4 = map3D.FileReference4;
            if (ifileref4.ExistsInDatabase && ifileref4.FileReferenceID != Guid.Empty)
            {
                image4Path = ifileref4.CopyToTemporaryFileResized2(tempDirectoryPath,
                    ReportsHelper.getFOPImageSize(205, 150, 96), CRImageResizeMode.Normal);
            }

            String LegendFileReferenceID4Path = "";
            IFileReference idfileref_legend4 = map3D.LegendFileReference4;
            if (idfileref_legend4.ExistsInDatabase && idfileref_legend4.FileReferenceID != Guid.Empty)
            {
                LegendFileReferenceID4Path = idfileref_legend4.CopyToTemporaryFileResized2(tempDirectoryPath,
                    ReportsHelper.getFOPImageSize(210, 20, 96), CRImageResizeMode.Normal);
            }
            if (File.Exists(LegendFileReferenceID4Path))
            {
                LegendFileReferenceID4Path = LegendFileReferenceID4Path.Replace("\\", "/");
            }

            // Map 4 is the only page with a second legend, taken from LegendFileReferenceb4.
            String LegendFileReferenceIDb4Path = "";
            IFileReference idfileref_legendB4 = map3D.LegendFileReferenceb4;
            if (idfileref_legendB4.ExistsInDatabase && idfileref_legendB4.FileReferenceID != Guid.Empty)
            {
                LegendFileReferenceIDb4Path = idfileref_legendB4.CopyToTemporaryFileResized2(tempDirectoryPath,
                    ReportsHelper.getFOPImageSize(210, 20, 96), CRImageResizeMode.Normal);
            }
            if (File.Exists( LegendFileReferenceIDb4Path))
            {
                LegendFileReferenceIDb4Path = LegendFileReferenceIDb4Path.Replace("\\", "/");
            }

            if (File.Exists(image4Path))
            {
                image4Path = image4Path.Replace("\\", "/");
                AddPage(image4Path, LegendFileReferenceID4Path, LegendFileReferenceIDb4Path, consultantLogoImagePath, farmName, FieldName, map3D.MapType4, SybebexMapHeadingImagePath, direction);
            }

            String image5Path = "";
            IFileReference ifileref5 = map3D.FileReference5;
            if (ifileref5.ExistsInDatabase && ifileref5.FileReferenceID != Guid.Empty)
            {
                image5Path = ifileref5.CopyToTemporaryFileResized2(tempDirectoryPath,
                    ReportsHelper.getFOPImageSize(205, 150, 96), CRImageResizeMode.Normal);
            }
            if (File.Exists(image5Path))
            {
                image5Path = image5Path.Replace("\\", "/");
                // Map 5 uses its own heading and legend images passed in by the caller instead of
                // the sybebex map heading.
                AddPage(image5Path, bayMapLegendPath, "", consultantLogoImagePath, farmName, FieldName, map3D.MapType5, bayMapHeadingPath, direction);
            }

            String image6Path = "";
            IFileReference ifileref6 = map3D.FileReference6;
            if (ifileref6.ExistsInDatabase && ifileref6.FileReferenceID != Guid.Empty)
            {
                image6Path = ifileref6.CopyToTemporaryFileResized2(tempDirectoryPath,
                    ReportsHelper.getFOPImageSize(205, 150, 96), CRImageResizeMode.Normal);
            }
            if (File.Exists(image6Path))
            {
                image6Path = image6Path.Replace("\\", "/");
                // Map 6 pairs with the caller's correlation-matrix legend and heading images.
                AddPage(image6Path, correlationMatrixLegendPath, "", consultantLogoImagePath, farmName, FieldName, map3D.MapType6, correlationMatrixHeadingPath, direction);
            }
        }

        /// <summary>
        /// The page takes the date and direction images from fields set earlier in Map3DInfo. A
        /// direction of 90, 180 or 270 picks the matching image, and any other value, including 0,
        /// keeps DirectionImagePath.
        /// </summary>
        private void AddPage(string mapPath, string legendPath, String legendPath2, string consultantLogoImagePath, String farmName, String fieldName, String mapType, string sybebexMapHeadingImagePath, int direction)
        {
            SybebexMap3DReportPage page = new SybebexMap3DReportPage();
            page.MapPath = mapPath;
            page.LegendPath = legendPath;
            page.LegendPath2 = legendPath2;
            page.FarmName = farmName;
            page.FieldName = fieldName;
            page.SybebexMapHeadingImagePath = sybebexMapHeadingImagePath;
            page.MapType = mapType;
            page.ConsultantLogoImagePath = consultantLogoImagePath;
            page.Map3DObsDate = Map3DObsDate;
            page.DirectionImagePath = DirectionImagePath;
            if (direction == 90)
            {
                page.DirectionImagePath = DirectionImagePath90;
            }
            else if(direction == 180)
            {
                page.DirectionImagePath = DirectionImagePath180;
            }
            else if (direction == 270)
            {
                page.DirectionImagePath = DirectionImagePath270;
            }
            pages.Add(page);
        }

        /// <summary>
        /// Pages are joined with no separator between them. An empty page list still yields both
        /// wrapper elements.
        /// </summary>
        public string toXML()
        {
            string xml = "<SybebexMap3DObservation>\r";
            xml += "<SybebexMap3DPages>";
            foreach (SybebexMap3DReportPage page in pages)
            {
                xml += page.toXML();
            }
            xml += "</SybebexMap3DPages>";
            xml += "</SybebexMap3DObservation>\r";

            return xml;
        }
    }

    public class SybebexMap3DReportPage
    {
        internal string Map3DObsDate;
        public string MapPath;
        public string FieldName;
        public string FarmName;
        public string DirectionImagePath;
        public string ConsultantLogoImagePath;
        public string MapType;
        public string LegendPath;
        public String LegendPath2;
        public string SybebexMapHeadingImagePath;

        /// <summary>
        /// Every value except MapType passes through ReportsHelper.CleanXML.
        /// </summary>
        public string toXML()
        {
            string xml = "<SybebexMap3DPage>\r";
            xml += "<ConsultantLogoImagePath>" + ReportsHelper.CleanXML(ConsultantLogoImagePath) + "</ConsultantLogoImagePath>\r";
            xml += "<SybebexMapHeadingImagePath>" + ReportsHelper.CleanXML(SybebexMapHeadingImagePath) + "</SybebexMapHeadingImagePath>\r";
            xml += "<FarmName>" + ReportsHelper.CleanXML(FarmName) + "</FarmName>\r";
            xml += "<FieldName>" + ReportsHelper.CleanXML(FieldName) + "</FieldName>\r";
            xml += "<Map3DObsDate>" + ReportsHelper.CleanXML(Map3DObsDate) + "</Map3DObsDate>\r";
            xml += "<DirectionImage>" + ReportsHelper.CleanXML(DirectionImagePath) + "</DirectionImage>\r";
            xml += "<MapPath>" + ReportsHelper.CleanXML(MapPath) + "</MapPath>\r";
            xml += "<MapType>" + MapType + "</MapType>\r";
            xml += "<LegendPath>" + ReportsHelper.CleanXML(LegendPath) + "</LegendPath>\r";
            xml += "<LegendPath2>" + ReportsHelper.CleanXML(LegendPath2) + "</LegendPath2>\r";
            xml += "</SybebexMap3DPage>\r";
            return xml;
        }
    }
}
