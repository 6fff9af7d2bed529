/*
 * Builds the XML data for a herbicide summary report. LoadReport turns a list of spray reports
 * into an in-memory tree of header, footer, and one node per spray report holding fields and
 * totals; toXML then walks that tree, and each node concatenates its own tags. Within a spray
 * report, work orders are grouped into fields by crop planting, and their products are summed
 * twice: per field by herbicide, unit, rate and rate type, and across the whole spray report by
 * herbicide and unit. LoadReport must run before toXML or the output holds no spray reports.
 * Calling LoadReport again appends more spray reports and overwrites the header and footer values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using RenraTec.Models;

namespace RenraTec.Reports
{
    /// <summary>
    /// Report built on GenericReport. The header, footer and spray report list below are its whole
    /// state between LoadReport and toXML.
    /// </summary>
    public class HerbicideSummaryReportXML : GenericReport
    {

        private HerbicideSummaryReportHeader Header;
        private HerbicideSummaryReportFooter Footer;
        /// <summary>
        /// One entry per input spray report, appended in input order by LoadReport.
        /// </summary>
        private List<HerbicideSummarySprayReport> SprayReports;




        /// <summary>
        /// Creates an empty header, footer and list so toXML also works before loading. Sets the
        /// inherited report name, leaves the XSL file name empty, marks the XSL as not generated,
        /// and registers the herbicide summary XSL resource path.
        /// </summary>
        public HerbicideSummaryReportXML()
        {
            Header = new HerbicideSummaryReportHeader();
            Footer = new HerbicideSummaryReportFooter();
            SprayReports = new List<HerbicideSummarySprayReport>();

            xslFileName = "";
            ReportName = "HerbicideSummaryReport";
            xslIsGenerated = false;

            xslFileResources.Add("SprayReport/HerbicideSummaryReport.xsl");
        }

        /// <summary>
        /// Writes the XML declaration, then a Report element holding the header, a SprayReports
        /// element with each loaded spray report in list order, and the footer. Every line ends
        /// with a bare carriage return.
        /// </summary>
        public override string toXML()
        {
            string xml = "<?xml version=\"1.0\" encoding=\"utf-8\" ?>" + "\r";
            xml += "<Report>" + "\r";

            xml += Header.toXML();

            xml += "<SprayReports>" + "\r";
            foreach (HerbicideSummarySprayReport sprayReport in SprayReports)
            {
                xml += sprayReport.toXML();
            }
            xml += "</SprayReports>" + "\r";

            xml += Footer.toXML();
            xml += "</Report>" + "\r";
            return xml;

        }

        /// <summary>
        /// Stores the data context, then fills the header and footer from the consultant of the
        /// client device user and from the farm. Each input spray report is then turned into a
        /// HerbicideSummarySprayReport. The same long-form current date goes into both header and
        /// footer.
        /// </summary>
        public void LoadReport(ICRDataContext dataContext, List<ISprayReport> sprayreports, IClientDeviceUser ClientDeviceUser)
        {
            DataContext = dataContext;

            // The farm comes only from the first report, so sprayreports needs at least one
            // element; indexing an empty list throws ArgumentOutOfRangeException.
            IFarm farm = sprayreports[0].IFarm;
            String reportDate = DateTime.Now.ToLongDateString();
            IContact consultant = ClientDeviceUser.IContact();
            IFileReference consultantLogoFile = consultant.ILogoFileReference();
            // The logo is copied into the temp directory only when a file reference exists and is
            // stored in the database.
            if (consultantLogoFile != null && consultantLogoFile.ExistsInDatabase)
            {
                Header.ConsultantLogo = consultantLogoFile.CopyToTemporaryFile(TempDirectoryPath);
            }
            // Covers the no-logo case, where ConsultantLogo is still null and File.Exists(null)
            // returns false. It also covers a copy that produced no file. In both cases a
            // placeholder JPG path is used instead.
            if (!File.Exists(Header.ConsultantLogo))
            {
                Header.ConsultantLogo = ReportsHelper.GetPlaceholderJPG(new FilePathApp(TempDirectoryPath));
            }
            Header.ConsultantLogo = Header.ConsultantLogo.Replace("\\", "/");
            Header.ConsultantInfoLine1 = consultant.FullName;
            Header.ConsultantInfoLine2 = "cell:" + consultant.Cellular;
            Header.Date = reportDate;
            Header.FarmName = farm.FarmName;




            Footer.ReportDate = reportDate;
            Footer.ConsultantInfoLine1 = consultant.FullName;
            Footer.ConsultantInfoLine2 = "cell:" + consultant.Cellular;

            foreach (ISprayReport sprayreport in sprayreports)
            {
                HerbicideSummarySprayReport sprayReport = new HerbicideSummarySprayReport();
                // The report is added before it is filled; it is filled afterwards through the
                // same reference.
                SprayReports.Add(sprayReport);

                sprayReport.SprayReportDate = sprayreport.SprayReportDate.ToShortDateString();
                // currentField stays null until the first work order arrives. TotalHerbToField
                // holds sums for the current planting only, while TotalHerbToPlant holds sums for
                // the whole spray report.
                HerbicideSummaryReportField currentField = null;
                List<HerbicideTotal2> TotalHerbToPlant = new List<HerbicideTotal2>();
                List<HerbicideTotal2> TotalHerbToField = new List<HerbicideTotal2>();

                // Guid.Empty marks that no planting has been seen yet in this spray report.
                Guid CurrentCropPlantingID = Guid.Empty;
                foreach (ISprayReportWorkOrder sprayreportworkorder in sprayreport.ISprayReportWorkOrders())
                {
                    IFieldWorkOrder fieldworkorder = sprayreportworkorder.IFieldWorkOrder;

                    // Work orders are grouped by runs of equal CropPlantingID, in the order
                    // ISprayReportWorkOrders returns them. A planting that reappears after a
                    // different one starts a second Field entry.
                    if (CurrentCropPlantingID != fieldworkorder.CropPlantingID)
                    {
                        // On every planting change except the first, the finished planting's sums
                        // are flushed into its Field as rows sorted by herbicide name.
                        if (CurrentCropPlantingID != Guid.Empty)
                        {
                            List<HerbicideTotal2> TotalHerbToFieldsort = TotalHerbToField.OrderBy(total => total.Herbicide).ToList();
                            foreach (HerbicideTotal2 herbTotalToFieldSort in TotalHerbToFieldsort)
                            {
                                HerbicideSummaryReportFieldSpray innerReport = new HerbicideSummaryReportFieldSpray();
                                innerReport.SprayName = herbTotalToFieldSort.Herbicide;
                                // The format "0.###" keeps up to three decimals and drops trailing
                                // zeros, in the current culture. For example, 12.5 gives "12.5"
                                // and 3.14159 gives "3.142".
                                innerReport.TotalQuantityOfProduct = herbTotalToFieldSort.TotalQuantityOfProduct.ToString("0.###") + " " + herbTotalToFieldSort.TotalQuantityUnit;
                                innerReport.Rate = herbTotalToFieldSort.Rate + " " + herbTotalToFieldSort.RateType;
                                innerReport.SprayAcres = herbTotalToFieldSort.Acres.ToString("0.###");
                                currentField.Sprays.Add(innerReport);
                            }
                            // Cleared so the next planting's rows start from zero.
                            // TotalHerbToPlant is not cleared and keeps adding across plantings.
                            TotalHerbToField.Clear();

                        }
                        ICropPlanting cropPlanting = fieldworkorder.ICropPlanting;
                        currentField = new HerbicideSummaryReportField();
                        currentField.FieldName = cropPlanting.IField.FieldName;
                        currentField.Acres = cropPlanting.Acres.ToString("0.###");
                        currentField.Crop = cropPlanting.CropsAndVarietiesPlantedString();
                        CurrentCropPlantingID = fieldworkorder.CropPlantingID;
                        sprayReport.Fields.Add(currentField);
                    }


                    foreach (IFieldWorkOrderProduct fieldworkorderproduct in fieldworkorder.IFieldWorkOrderProducts())
                    {
                        // A product merges into an existing field row only when herbicide name,
                        // unit, rate and rate type all match exactly. Each match adds the product
                        // quantity and the work order's acres. Example: two work orders of 40 and
                        // 60 acres on one planting, with 40 and 60 gal of the same herbicide at
                        // the same rate, give one row of 100 gal over 100 acres. With different
                        // rates they give two rows.
                        IEnumerable<HerbicideTotal2> TotalHerbToFieldlist = TotalHerbToField.Where(total => total.Herbicide == fieldworkorderproduct.HerbicideName && total.TotalQuantityUnit == fieldworkorderproduct.TotalQuantityUnit && total.Rate == fieldworkorderproduct.Rate && total.RateType == fieldworkorderproduct.RateType);
                        if (TotalHerbToFieldlist.Count() > 0)
                        {
                            HerbicideTotal2 totalToFieldTotal = TotalHerbToFieldlist.ElementAt(0);
                            totalToFieldTotal.TotalQuantityOfProduct += fieldworkorderproduct.TotalQuantityOfProduct;
                            totalToFieldTotal.Acres += fieldworkorder.Acres;
                        }
                        else
                        {
                            HerbicideTotal2 herbicideTotal = new HerbicideTotal2();
                            herbicideTotal.Herbicide = fieldworkorderproduct.HerbicideName;
                            herbicideTotal.TotalQuantityOfProduct = fieldworkorderproduct.TotalQuantityOfProduct;
                            herbicideTotal.TotalQuantityUnit = fieldworkorderproduct.TotalQuantityUnit;
                            herbicideTotal.Rate = fieldworkorderproduct.Rate;
                            herbicideTotal.RateType = fieldworkorderproduct.RateType;
                            herbicideTotal.Acres = fieldworkorder.Acres;
                            TotalHerbToField.Add(herbicideTotal);

                        }
                        // Report-wide totals match on herbicide name and unit only, ignoring rate,
                        // so the two-rate example above still yields one total of 100 gal. The
                        // same herbicide in two units gives two totals.
                        IEnumerable<HerbicideTotal2> TotalHerbToPlanting = TotalHerbToPlant.Where(total => total.Herbicide == fieldworkorderproduct.HerbicideName && total.TotalQuantityUnit == fieldworkorderproduct.TotalQuantityUnit);
                        if (TotalHerbToPlanting.Count() > 0)
                        {
                            HerbicideTotal2 herbicidetotal = TotalHerbToPlanting.ElementAt(0);
                            herbicidetotal.TotalQuantityOfProduct += fieldworkorderproduct.TotalQuantityOfProduct;
                        }
                        else
                        {
                            HerbicideTotal2 herbicideToPlant = new HerbicideTotal2();
                            herbicideToPlant.Herbicide = fieldworkorderproduct.HerbicideName;
                            herbicideToPlant.TotalQuantityOfProduct = fieldworkorderproduct.TotalQuantityOfProduct;
                            herbicideToPlant.TotalQuantityUnit = fieldworkorderproduct.TotalQuantityUnit;
                            TotalHerbToPlant.Add(herbicideToPlant);

                        }
                    }
                }
                // The loop flushes only when a new planting begins, so the last planting is
                // flushed here. With no work orders the list is empty, and the still-null
                // currentField is never used.
                List<HerbicideTotal2> TotalHerbToFieldsort1 = TotalHerbToField.OrderBy(total => total.Herbicide).ToList();
                foreach (HerbicideTotal2 herbTotalToFieldSort in TotalHerbToFieldsort1)
                {
                    HerbicideSummaryReportFieldSpray innerReport = new HerbicideSummaryReportFieldSpray();
                    innerReport.SprayName = herbTotalToFieldSort.Herbicide;
                    innerReport.TotalQuantityOfProduct = herbTotalToFieldSort.TotalQuantityOfProduct.ToString("0.###") + " " + herbTotalToFieldSort.TotalQuantityUnit;
                    innerReport.Rate = herbTotalToFieldSort.Rate + " " + herbTotalToFieldSort.RateType;
                    innerReport.SprayAcres = herbTotalToFieldSort.Acres.ToString("0.###");
                    currentField.Sprays.Add(innerReport);
                }

                // Report-wide totals, sorted by herbicide name, become this spray report's Totals
                // entries.
                List<HerbicideTotal2> TotalHerbToPlantsort = TotalHerbToPlant.OrderBy(total => total.Herbicide).ToList();
                foreach (HerbicideTotal2 herbTotalToPlantSort in TotalHerbToPlantsort)
                {
                    HerbicideUsedTotalSpray2 spray = new HerbicideUsedTotalSpray2();
                    spray.TotalSprayName = herbTotalToPlantSort.Herbicide;
                    spray.TotalSprayQuantity = herbTotalToPlantSort.TotalQuantityOfProduct.ToString("0.###") + " " + herbTotalToPlantSort.TotalQuantityUnit;
                    sprayReport.Totals.Sprays.Add(spray);
                }
            }
        }

    }

    /// <summary>
    /// Mutable accumulator for one herbicide row. Rate and RateType are compared with ordinal
    /// string equality, and in report-wide totals they are left null.
    /// </summary>
    internal class HerbicideTotal2
    {
        public string Herbicide { get; set; }
        public double TotalQuantityOfProduct { get; set; }
        public string TotalQuantityUnit { get; set; }
        public double Acres { get; set; }
        public string Rate { get; set; }
        public string RateType { get; set; }
    }

    /// <summary>
    /// Header values are preformatted strings. FarmName and both consultant lines pass through
    /// ReportsHelper.CleanXML, while the logo path and date are written as they are.
    /// </summary>
    public class HerbicideSummaryReportHeader
    {
        public string ConsultantLogo;
        public string FarmName;
        public string Date;
        public string ConsultantInfoLine1;
        public string ConsultantInfoLine2;

        public string toXML()
        {
            return
                "<ReportHeader>" + "\r" +
                "\t<ConsultantLogo>" + ConsultantLogo + "</ConsultantLogo>" + "\r" +
                "\t<FarmName>" + ReportsHelper.CleanXML(FarmName) + "</FarmName>" + "\r" +
                "\t<Date>" + Date + "</Date>" + "\r" +
                "\t<ConsultantInfoLine1>" + ReportsHelper.CleanXML(ConsultantInfoLine1) + "</ConsultantInfoLine1>" + "\r" +
                "\t<ConsultantInfoLine2>" + ReportsHelper.CleanXML(ConsultantInfoLine2) + "</ConsultantInfoLine2>" + "\r" +
                "</ReportHeader>" + "\r";

        }
    }

    /// <summary>
    /// One crop planting within a spray report. Acres is already formatted text, and Sprays holds
    /// that planting's herbicide rows in name order.
    /// </summary>
    public class HerbicideSummaryReportField
    {
        public string FieldName;
        public string Crop;
        public string Acres;
        public List<HerbicideSummaryReportFieldSpray> Sprays;
        public HerbicideSummaryReportField()
        {
            Sprays = new List<HerbicideSummaryReportFieldSpray>();
        }
        public string toXML()
        {
            string xml = "<Field>";


            xml += "\r";
            xml += "\t<FieldName>" + ReportsHelper.CleanXML(FieldName) + "</FieldName>" + "\r";
            xml += "\t<Crop>" + ReportsHelper.CleanXML(Crop) + "</Crop>" + "\r";
            xml += "\t<Acres>" + Acres + "</Acres>" + "\r";

            xml += "\t<Sprays>" + "\r";
            foreach (HerbicideSummaryReportFieldSpray spray in Sprays)
            {
                xml += spray.toXML();
            }
            xml += "</Sprays>" + "\r";
            xml += "</Field>" + "\r";
            return xml;
        }
    }

    /// <summary>
    /// One per-field herbicide row. Rate and SprayAcres are inserted as they are, while SprayName
    /// and TotalQuantityOfProduct pass through CleanXML.
    /// </summary>
    public class HerbicideSummaryReportFieldSpray
    {
        public string SprayName;
        public string Rate;
        public string SprayAcres;
        public string TotalQuantityOfProduct;
        public string toXML()
        {
            return
                "<Spray>" + "\r" +
                "\t<SprayName>" + ReportsHelper.CleanXML(SprayName) + "</SprayName>" + "\r" +
                "\t<Rate>" + Rate + "</Rate>" + "\r" +
                "\t<Acres>" + SprayAcres + "</Acres>" + "\r" +
                "\t<TotalQuantityOfProduct>" + ReportsHelper.CleanXML(TotalQuantityOfProduct) + "</TotalQuantityOfProduct>" + "\r" +
                "</Spray>" + "\r";
        }
    }

    /// <summary>
    /// Footer with the report date and the same two consultant lines as the header.
    /// </summary>
    public class HerbicideSummaryReportFooter
    {

        public string ReportDate;
        public string ConsultantInfoLine1;
        public string ConsultantInfoLine2;
        public string toXML()
        {
            return
                "<ReportFooter>" + "\r" +
                "\t<ReportDate>" + ReportDate + "</ReportDate>" + "\r" +
                "\t<ConsultantInfoLine1>" + ReportsHelper.CleanXML(ConsultantInfoLine1) + "</ConsultantInfoLine1>" + "\r" +
                "\t<ConsultantInfoLine2>" + ReportsHelper.CleanXML(ConsultantInfoLine2) + "</ConsultantInfoLine2>" + "\r" +
                "</ReportFooter>" + "\r";
        }
    }

    /// <summary>
    /// Report-wide herbicide totals of one spray report, written after its Fields element.
    /// </summary>
    public class HerbicideSummaryReportTotals
    {
        public List<HerbicideUsedTotalSpray2> Sprays;
        public HerbicideSummaryReportTotals()
        {
            Sprays = new List<HerbicideUsedTotalSpray2>();
        }

        public string toXML()
        {
            string xml = "<ReportTotals>" + "\r";
            foreach (HerbicideUsedTotalSpray2 spray in Sprays)
            {
                xml += spray.toXML();
            }
            xml += "</ReportTotals>" + "\r";
            return xml;
        }
    }

    /// <summary>
    /// Defaults to empty strings, so unset values still produce empty elements.
    /// </summary>
    public class HerbicideUsedTotalSpray2
    {
        public string TotalSprayName = "";
        public string TotalSprayQuantity = "";
        public string toXML()
        {
            return
                    "<TotalSpray>" + "\r" +
                        "\t<TotalSprayName>" + ReportsHelper.CleanXML(TotalSprayName) + "</TotalSprayName>" + "\r" +
                        "\t<TotalSprayQuantity>" + TotalSprayQuantity + "</TotalSprayQuantity>" + "\r" +
                    "</TotalSpray>" + "\r";
        }
    }

    /// <summary>
    /// One node per input spray report. Its XML lists the date, then every field in the order it
    /// was created, then the totals.
    /// </summary>
    public class HerbicideSummarySprayReport
    {
        public string SprayReportDate = "";
        public List<HerbicideSummaryReportField> Fields;
        public HerbicideSummaryReportTotals Totals;
        public HerbicideSummarySprayReport()
        {
            Fields = new List<HerbicideSummaryReportField>();
            Totals = new HerbicideSummaryReportTotals();
        }

        public string toXML()
        {
            string xml = "<SprayReport>" + "\r";
            xml += "<SprayReportDate>";
            xml += ReportsHelper.CleanXML(SprayReportDate);
            xml += "</SprayReportDate>" + "\r";
            xml += "<Fields>" + "\r";
            foreach (HerbicideSummaryReportField field in Fields)
            {

                xml += field.toXML();
            }
            xml += "</Fields>" + "\r";
            xml += Totals.toXML();
            xml += "</SprayReport>" + "\r";
            return xml;
        }
    }
}
