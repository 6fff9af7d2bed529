/*
 * Builds the XML data for a herbicide-used report from a spray report. LoadReport fills a header
 * and footer from the current user's contact, groups work-order products into per-field entries,
 * and sums product quantities into per-herbicide totals. toXML then joins header, fields, totals
 * and footer into one document, with each part rendering its own element. The constructor adds an
 * XSL resource path alongside this data. LoadReport must run before toXML, because toXML only
 * serializes what the parts already hold. A second LoadReport call appends to the same Fields and
 * Totals lists.
 */
using RenraTec.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraTec.Reports
{
    public class HerbicideUsedReportXML : GenericReport
    {
        /// <summary>
        /// Every part is created here, so toXML never meets a null part. Its lists start empty.
        /// </summary>
        public HerbicideUsedReportXML() : base()
        {
            Header = new HerbicideUsedReportHeader();
            Footer = new HerbicideUsedReportFooter();
            Fields = new List<HerbicideUsedReportField>();
            Totals = new HerbicideUsedReportTotals();
            xslFileName = "";
            ReportName = "HerbicideUsedReport";
            xslIsGenerated = false;
            xslFileResources.Add("SprayReport/HerbicideUsedReport.xsl");
        }
        
        public HerbicideUsedReportHeader Header;
        public HerbicideUsedReportFooter Footer;
        public List<HerbicideUsedReportField> Fields;
        public HerbicideUsedReportTotals Totals;

        public override string toXML()
        {
            // Elements are separated by carriage returns only. The output order is header, fields,
            // totals, then footer.
            string xmlFile = "<?xml version=\"1.0\" encoding=\"utf-8\" ?>\r";

            xmlFile += "<Report>\r";
            xmlFile += Header.toXML();

            xmlFile += "<Fields>\r";
            foreach (HerbicideUsedReportField field in Fields)
            {
                xmlFile += field.toXML();
            }
            xmlFile += "</Fields>\r";

            xmlFile += Totals.toXML();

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
            // ConsultantLogo stays null when the contact has no stored logo. File.Exists returns
            // false for null, so the next check uses a placeholder image in that case and also
            // when a copy leaves no file.
            if (imageFileRef != null && imageFileRef.ExistsInDatabase) {                
                Header.ConsultantLogo = imageFileRef.CopyToTemporaryFile(TempDirectoryPath);
            }
            if(!System.IO.File.Exists(Header.ConsultantLogo))
            {
                Header.ConsultantLogo = ReportsHelper.GetPlaceholderJPG(new FilePathApp(TempDirectoryPath));
            }
            // The logo element is written without CleanXML, so the path goes in exactly as
            // converted here, e.g. C:\Temp\logo.png becomes C:/Temp/logo.png.
            Header.ConsultantLogo = Header.ConsultantLogo.Replace("\\", "/");
            Header.ConsultantInfoLine1 = contact.FullName;
            Header.ConsultantInfoLine2 = "cell:" + contact.Cellular;
            Header.Date = date;
            Header.FarmName = farm.FarmName;
            Footer.ReportDate = date;
            Footer.ConsultantInfoLine1 = contact.FullName;
            Footer.ConsultantInfoLine2 = "cell:" + contact.Cellular;

            // Running totals are keyed by herbicide name plus unit, so one herbicide measured in
            // two units gives two total lines.
            List<HerbicideTotal> herbicideTotals = new List<HerbicideTotal>();
            Guid CropPlantingId = Guid.Empty;
            HerbicideUsedReportField currentReportField = null;
            // Work orders share a field entry only when they arrive consecutively for the same
            // planting. A planting that reappears after a different one gets a second field entry.
            foreach (ISprayReportWorkOrder workOrder in sprayreport.ISprayReportWorkOrders())
            {
                IFieldWorkOrder fieldWorkOrder = workOrder.IFieldWorkOrder;
                // CropPlantingId starts as Guid.Empty, so the first work order opens a field
                // unless its planting ID is itself empty. In that case currentReportField stays
                // null and the products below are not shown.
                if (CropPlantingId != fieldWorkOrder.CropPlantingID) {
                    ICropPlanting cropPlanting = fieldWorkOrder.ICropPlanting;
                    IField field = cropPlanting.IField;
                    HerbicideUsedReportField reportfield = new HerbicideUsedReportField();
                    reportfield.FieldName = field.FieldName;
                    if (cropPlanting.PlantingDescription != "")
                        reportfield.FieldName = reportfield.FieldName + " - " + cropPlanting.PlantingDescription;
                    // "0.###" keeps at most three decimals and drops trailing zeros, e.g. 12.50
                    // prints as 12.5 and 3.14159 as 3.142.
                    reportfield.Acres = cropPlanting.Acres.ToString("0.###");
                    reportfield.Crop = cropPlanting.CropsAndVarietiesPlantedString();
                    CropPlantingId = fieldWorkOrder.CropPlantingID;
                    Fields.Add(reportfield);
                    currentReportField = reportfield;
                }
                int i = 0;
                foreach (IFieldWorkOrderProduct workOrderProducts in fieldWorkOrder.IFieldWorkOrderProducts()) { 
                    HerbicideUsedReportFieldSpray fieldspray = new HerbicideUsedReportFieldSpray();
                    // Each product row repeats the whole work order's acres, not a per-product
                    // share.
                    fieldspray.SprayAcres = fieldWorkOrder.Acres.ToString("0.###");
                    fieldspray.SprayName = workOrderProducts.HerbicideName;
                    fieldspray.Rate = workOrderProducts.Rate + " " + workOrderProducts.RateType;                    
                    fieldspray.TotalQuantityOfProduct = workOrderProducts.TotalQuantityOfProduct.ToString("0.###") + " " + workOrderProducts.TotalQuantityUnit;

                    // Matching uses exact string equality on name and unit, so names differing
                    // only in case or spacing are totalled separately.
                    var res = herbicideTotals.Where((total) => total.Herbicide == workOrderProducts.HerbicideName && total.TotalQuantityUnit == workOrderProducts.TotalQuantityUnit);
                    if (res.Count() > 0)
                    {
                        // HerbicideTotal is a class, so adding to the first match updates the
                        // entry held in herbicideTotals, e.g. 2.5 L then 1.25 L of one herbicide
                        // gives 3.75 L.
                        res.ElementAt(0).TotalQuantityOfProduct += workOrderProducts.TotalQuantityOfProduct;
                    }
                    else
                    {
                        HerbicideTotal herbicideTotal = new HerbicideTotal();
                        herbicideTotal.Herbicide = workOrderProducts.HerbicideName;
                        herbicideTotal.TotalQuantityOfProduct = workOrderProducts.TotalQuantityOfProduct;
                        herbicideTotal.TotalQuantityUnit = workOrderProducts.TotalQuantityUnit;
                        herbicideTotals.Add(herbicideTotal);
                    }
                    // The quantity above is already counted in the totals even when the row is
                    // left out here for lack of a field entry.
                    if (currentReportField != null)
                    {
                        currentReportField.Sprays.Add(fieldspray);
                    }
                    i++;
                }
            }

            // Total lines are sorted by herbicide name. OrderBy is stable, so two units of one
            // herbicide keep the order in which they were first seen.
            foreach (HerbicideTotal herbicide in herbicideTotals.OrderBy((total)=>total.Herbicide).ToList())
            {
                HerbicideUsedTotalSpray reportsprayTotal = new HerbicideUsedTotalSpray();
                reportsprayTotal.TotalSprayName = herbicide.Herbicide;
                reportsprayTotal.TotalSprayQuantity = herbicide.TotalQuantityOfProduct.ToString("0.###") + " " + herbicide.TotalQuantityUnit;
                Totals.Sprays.Add(reportsprayTotal);
            }
        }        
    }
    /// <summary>
    /// Accumulator used inside LoadReport. The quantity stays a double until formatting, so per-row
    /// values are summed before any rounding to three decimals.
    /// </summary>
    class HerbicideTotal
    {
        public string Herbicide { get; set; }
        public double TotalQuantityOfProduct { get; set; }
        public string TotalQuantityUnit { get; set; }
    }

    public class HerbicideUsedReportHeader
    {
        public string ConsultantLogo;
        public string FarmName;
        public string Date;
        public string ConsultantInfoLine1;
        public string ConsultantInfoLine2;

        /// <summary>
        /// FarmName and both consultant lines pass through ReportsHelper.CleanXML, while the logo
        /// path and the date are inserted unchanged.
        /// </summary>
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
    public class HerbicideUsedReportField
    {
        public string FieldName;
        public string Crop;
        public string Acres;
        public List<HerbicideUsedReportFieldSpray> Sprays;
        public HerbicideUsedReportField()
        {
            Sprays = new List<HerbicideUsedReportFieldSpray>();
        }
        /// <summary>
        /// Spray rows are nested inside their field element in the order LoadReport added them.
        /// </summary>
        public string toXML()
        {
            string xmlField = "<Field>";
            xmlField += "\r";
            xmlField += "\t<FieldName>" + ReportsHelper.CleanXML(FieldName) + "</FieldName>\r";
            xmlField += "\t<Crop>" + ReportsHelper.CleanXML(Crop) + "</Crop>\r";
            xmlField += "\t<Acres>" + Acres + "</Acres>\r";

            xmlField += "\t<Sprays>\r";
            foreach (HerbicideUsedReportFieldSpray spray in Sprays)
            {
                xmlField += spray.toXML();                
            }
            xmlField += "</Sprays>\r";

            xmlField += "</Field>\r";

            return xmlField;
        }
    }
    public class HerbicideUsedReportFieldSpray
    {
        public string SprayName;
        public string Rate;
        public string SprayAcres;                    
        public string TotalQuantityOfProduct;
        
        /// <summary>
        /// Name and rate pass through CleanXML, while the acres and quantity text are inserted
        /// unchanged.
        /// </summary>
        public string toXML()
        {
            string xml = "<Spray>\r";
            xml += "\t<SprayName>" + ReportsHelper.CleanXML(SprayName) + "</SprayName>\r";
            xml += "\t<Rate>" + ReportsHelper.CleanXML(Rate) + "</Rate>\r";
            xml += "\t<Acres>" + SprayAcres + "</Acres>\r";            
            xml += "\t<TotalQuantityOfProduct>" + TotalQuantityOfProduct + "</TotalQuantityOfProduct>\r";            
            xml += "</Spray>\r";

            return xml;
        }
    }
    public class HerbicideUsedReportFooter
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
    /// Holds the name-sorted total lines appended by LoadReport. toXML writes one TotalSpray
    /// element per line.
    /// </summary>
    public class HerbicideUsedReportTotals
    {
        public List<HerbicideUsedTotalSpray> Sprays;

        public HerbicideUsedReportTotals()
        {
            Sprays = new List<HerbicideUsedTotalSpray>();
        }
        public string toXML()
        {
            string xml = "<ReportTotals>\r";
            foreach(HerbicideUsedTotalSpray spray in Sprays)
            {
                xml += spray.toXML();
            }
            xml += "</ReportTotals>\r";

            return xml;
        }
    }

    public class HerbicideUsedTotalSpray
    {
        public string TotalSprayName = "";
        public string TotalSprayQuantity = "";
        /// <summary>
        /// Both values default to empty strings, so an unfilled total renders as empty elements.
        /// </summary>
        public string toXML()
        {
            string xml = "<TotalSpray>\r";
            xml += "\t<TotalSprayName>" + ReportsHelper.CleanXML(TotalSprayName) + "</TotalSprayName>\r";
            xml += "\t<TotalSprayQuantity>" + TotalSprayQuantity + "</TotalSprayQuantity>\r";
            xml += "</TotalSpray>\r";

            return xml;
        }
    }
}
