/*
 * Builds the XML data for a field history report, with one page per field.
 * FieldHistoryReportXML.LoadReport creates a FieldHistoryReportPage for each report field. Each
 * page then reads the farm, the consultant contact, the field's acreage, and the version-1 JSON
 * data for weed rating and map. From the field it collects crop plantings with their variety
 * yields and past herbicide applications. toXML then walks the same tree: report, pages, header
 * and footer, crop plantings, varieties and herbicides. Each object returns its own fragment, and
 * the parent joins them in order.
 */
using RenraTec.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace RenraTec.Reports
{
    public class FieldHistoryReportXML : GenericReport
    {
        private List<FieldHistoryReportPage> Pages;

        public FieldHistoryReportXML()
        {
            Pages = new List<FieldHistoryReportPage>();
            // The stylesheet is named only through the resource path added to xslFileResources
            // below; xslFileName is left empty.
            xslFileName = "";
            ReportName = "FieldHistoryReport";
            xslIsGenerated = false;
            xslFileResources.Add("FieldHistoryReport/FieldHistoryReport.xsl");
        }

        /// <summary>
        /// Must run before toXML, which only serializes the Pages built here. Each page receives
        /// TempDirectoryPath as it stands at the time of this call, so that path has to be set
        /// beforehand. Logo and map images are copied into that directory.
        /// </summary>
        public void LoadReport(ICRDataContext dataContext, IFieldHistoryReport fieldhistoryreport, IClientDeviceUser clientDeviceUser)
        {

            this.DataContext = dataContext;

            //load one page per field in the report
            List<IFieldHistoryReportField> fieldhistoryreportfieldlist = fieldhistoryreport.IFieldHistoryReportFields();

            foreach (IFieldHistoryReportField fieldhistoryreportfield in fieldhistoryreportfieldlist)
            {
                FieldHistoryReportPage fieldhistoryreportpage = new FieldHistoryReportPage(dataContext);
                fieldhistoryreportpage.LoadReport(fieldhistoryreport, fieldhistoryreportfield, clientDeviceUser, this.TempDirectoryPath);
                Pages.Add(fieldhistoryreportpage);
            }
        }


        /// <summary>
        /// Writes the UTF-8 declaration and a single Report root, then each page's fragment in the
        /// order the report listed its fields. With no fields the result is an empty Report
        /// element.
        /// </summary>
        public override string toXML()
        {
            string outString = "<?xml version=\"1.0\" encoding=\"utf-8\" ?>" + (char)13;
            outString += "<Report>" + (char)13;
            foreach (FieldHistoryReportPage fieldhistoryreportpage in this.Pages)
            {
                outString += fieldhistoryreportpage.toXML();
            }
            outString += "</Report>" + (char)13;
            return outString;
        }

    }

    public class FieldHistoryReportPage
    {
        private ICRDataContext dataContext;
        /// <summary>
        /// Used by LoadReport to look up the field map image by the ID stored in the report's JSON
        /// data.
        /// </summary>
        private IFileReferenceRepository fileReferenceRepository;

        public FieldHistoryReportHeader Header;
        public FieldHistoryReportFooter Footer;


        public string Acres;
        public string AcresGPS;
        /// <summary>
        /// Defaults to empty so the element is still written when the heading is never set.
        /// </summary>
        public string AcresUnitHeading = "";
        public string WeedRating;
        public string LandLocation;
        public string FieldMapPath;

        public List<FieldHistoryReportCropPlanting> CropPlantings;
        public List<FieldHistoryReportHerbicide> Herbicides;


        /// <summary>
        /// Header, Footer and both lists are created here, so toXML never meets a null list even if
        /// LoadReport has not filled them.
        /// </summary>
        public FieldHistoryReportPage(ICRDataContext dataContext)
        {
            this.dataContext = dataContext;
            this.fileReferenceRepository = dataContext.GetFileReferenceRepository();
            CropPlantings = new List<FieldHistoryReportCropPlanting>();
            Herbicides = new List<FieldHistoryReportHerbicide>();
            Header = new FieldHistoryReportHeader();
            Footer = new FieldHistoryReportFooter();
        }


        /// <summary>
        /// Element order is header, footer, the field's scalar values, crop plantings, then
        /// herbicides. The crop and herbicide lists are written in the order GetCropInfo and
        /// GetHerbicideHistory added them.
        /// </summary>
        public string toXML()
        {
            string outString = "";
            outString += "<ReportPage>" + (char)13;
            outString += Header.toXML();
            outString += this.Footer.toXML();
            outString += "<Acres>" + this.Acres + "</Acres>";
            outString += "<AcresGPS>" + this.AcresGPS + "</AcresGPS>";
            outString += "<AcresUnitHeading>" + this.AcresUnitHeading + "</AcresUnitHeading>";
            outString += "<WeedRating>" + ReportsHelper.CleanXML(this.WeedRating) + "</WeedRating>";
            outString += "<LandLocation>" + ReportsHelper.CleanXML(this.LandLocation) + "</LandLocation>";
            outString += "<FieldMapPath>" + this.FieldMapPath + "</FieldMapPath>";

            outString += "<CropPlantings>" + (char)13;
            foreach (FieldHistoryReportCropPlanting CropPlanting in this.CropPlantings)
            {
               outString += CropPlanting.toXML();
            }
            outString += "</CropPlantings>" + (char)13;




            outString += "<Herbicides>" + (char)13;
            // The counter is raised before the herbicide is appended, so the break comes right
            // after the 22nd entry is written. With 30 herbicides, entries 23 to 30 are left out
            // of the page; with 5, all are written.
            int I = 0;
            foreach (FieldHistoryReportHerbicide Herbicide in this.Herbicides)
            {
                I ++;
                outString += Herbicide.toXML();
                if (I >= 22) break; //only print 22 entries.
            }
            outString += "</Herbicides>" + (char)13;

            outString += "</ReportPage>" + (char)13;
            return outString;
        }




        /// <summary>
        /// Adds one FieldHistoryReportCropPlanting per planting on the field, each with a variety
        /// row list. A planting-level yield and per-variety yields decide which rows get a yield
        /// and protein. ReportDate is accepted but does not filter plantings here.
        /// </summary>
        private void GetCropInfo(DateTime ReportDate, IField field1)
        {
            foreach (ICropPlanting cropPlanting in field1.ICropPlantings())
            {

                FieldHistoryReportCropPlanting fieldhistoryCropPlanting1 = new FieldHistoryReportCropPlanting();
                fieldhistoryCropPlanting1.Year = cropPlanting.CropYear.ToString();
                fieldhistoryCropPlanting1.PlantingDescription = cropPlanting.PlantingDescription;
                // The format keeps up to three decimals with no trailing zeros: 120.4567 becomes
                // "120.457" and 80.0 becomes "80".
                fieldhistoryCropPlanting1.Acres = cropPlanting.Acres.ToString("0.###");
                string crop_yield = "";
                string crop_protein = "";
                bool HasPlantingYield = false;
                bool HasSeparateVarietyYields = false;

                // The call with false gives only the planting's own yields; only the first one is
                // shown.
                var list = cropPlanting.ICropPlantingYields(false);
                if (list.Count > 0)
                {
                    ICropPlantingYield yield1 = list[0];

                    // The space inside the format is a literal, so the text ends with a space:
                    // 42.5 becomes "42.5 " and 40 becomes "40 ".
                    crop_yield = yield1.Yield.ToString("0.## ");
                    crop_protein = yield1.Protein;
                    HasPlantingYield = true;
                }

                //see if there are varietal yields
                if (cropPlanting.ICropPlantingYields(true).Count > list.Count)
                {
                    // Set when asking for yields with true returns more entries than with false,
                    // meaning some yields are recorded against varieties.
                    HasSeparateVarietyYields = true; //has varietals with yields.
                }

                //get the varieties.
                int itemCounterInt = 0;

                foreach (ICropPlantingVariety variety1 in cropPlanting.IVarieties())
                {
                    //get that variety's yield
                    FieldHistoryReportCropPlantingVariety FieldHistoryReportCropPlantingVariety1 = new FieldHistoryReportCropPlantingVariety();
                    FieldHistoryReportCropPlantingVariety1.CropName = variety1.CropAndVarietyPlantedString; // Equivalent to "Crop, Variety"

                    string variety_yield = "";
                    string variety_protein = "";
                    string variety_notes = "";

                    // If there is only a planting yield, it goes on the first variety row alone.
                    // For example, a planting yield of 42.5 with two varieties gives "42.5 " on
                    // the first row and blanks on the second. In every other case, each variety
                    // shows its own first yield or blanks.
                    if(HasPlantingYield && !HasSeparateVarietyYields)
                    {
                        if (itemCounterInt == 0 )
                        {
                            variety_yield = crop_yield;
                            variety_protein = crop_protein;
                        }
                    }
                    else
                    {
                        // Reached when separate variety yields exist, or when the planting has no
                        // yield of its own.
                        var varietyYields = variety1.ICropPlantingYields();
                        if (varietyYields.Count > 0)
                        {
                            ICropPlantingYield yield1 = varietyYields[0];

                            variety_yield = yield1.Yield.ToString("0.## ");
                            variety_protein = yield1.Protein;
                        }
                    }
                    FieldHistoryReportCropPlantingVariety1.Yield = variety_yield;
                    FieldHistoryReportCropPlantingVariety1.Protein = variety_protein;
                    FieldHistoryReportCropPlantingVariety1.Notes = variety_notes;

                    fieldhistoryCropPlanting1.CropPlantingVarieties.Add(FieldHistoryReportCropPlantingVariety1);

                    itemCounterInt ++;
                }
                // When both kinds of yield exist, the variety rows show their own yields. An extra
                // row then carries the planting-level figure under the name "Combined Varieties".
                if(HasSeparateVarietyYields && HasPlantingYield)
                {
                    //create a variety for the combined
                    FieldHistoryReportCropPlantingVariety FieldHistoryReportCropPlantingVariety1 = new FieldHistoryReportCropPlantingVariety();
                    FieldHistoryReportCropPlantingVariety1.CropName = "Combined Varieties";

                    string variety_yield = "";
                    string variety_protein = "";
                    string variety_notes = "";
                    variety_yield = crop_yield;
                    variety_protein = crop_protein;
                    FieldHistoryReportCropPlantingVariety1.Yield = variety_yield;
                    FieldHistoryReportCropPlantingVariety1.Protein = variety_protein;
                    FieldHistoryReportCropPlantingVariety1.Notes = variety_notes;

                    fieldhistoryCropPlanting1.CropPlantingVarieties.Add(FieldHistoryReportCropPlantingVariety1);
                }

                this.CropPlantings.Add(fieldhistoryCropPlanting1);
            }

        }


        /// <summary>
        /// Adds one herbicide row per product of each spray operation that ended on or before
        /// ReportDate. Rows follow work order, then operation, then product order.
        /// </summary>
        private void GetHerbicideHistory(DateTime ReportDate, IFarm farm, IField field)
        {

            List<IFieldWorkOrder> spraylist = field.ISprayWorkOrders();

            foreach (IFieldWorkOrder spraycheckedworkorder1 in spraylist)
            {

                foreach (IFieldOperation operation1 in spraycheckedworkorder1.IFieldOperations())
                {
                    // The cutoff is inclusive: an operation ending exactly at ReportDate is
                    // included.
                    if (operation1.EndTimeStamp <= ReportDate)
                    {

                        //convert the operation time to the farm's local time for display.
                        foreach (IFieldOperationProduct operationproduct1 in operation1.IFieldOperationProducts())
                        {

                            FieldHistoryReportHerbicide herbicide1 = new FieldHistoryReportHerbicide();
                            // Shown as a two-digit day, abbreviated month name and two-digit year,
                            // in the farm's local time.
                            herbicide1.HerbicideDate = operation1.EndTimeStamp.ToFarmLocalTime(farm).ToString("dd-MMM-yy");
                            herbicide1.Product = operationproduct1.HerbicideName;
                            herbicide1.RecommendedRate = operationproduct1.Rate;
                            herbicide1.RecommendedRateType = operationproduct1.RateType;
                            herbicide1.Group = operationproduct1.HerbicideGroup;
                            herbicide1.HerbicidePlantingDescription = operation1.ICropPlanting.PlantingDescription;
                            herbicide1.Acres = operation1.Acres.ToString("0.##");
                            // A row is built for every product, but it is kept only when the
                            // product is not an additive and has a non-empty name.
                            if (!operationproduct1.IHerbicide.Additive && herbicide1.Product != "")
                            {
                                this.Herbicides.Add(herbicide1);
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Loads one page of the field history report for a single field
        /// </summary>
        public void LoadReport(IFieldHistoryReport fieldhistoryreport, IFieldHistoryReportField fieldhistoryreportfield, IClientDeviceUser clientDeviceUser, string tempDirectoryPath)
        {

            // Reads the farm, contact and field from the saved report and copies the logo and map
            // images into tempDirectoryPath. It then fills the crop and herbicide lists, so it
            // must run before toXML.
            IFarm farm1 = fieldhistoryreport.IFarm;

            string ReportDataJSON = fieldhistoryreport.ReportDataJSON;


            DateTime today = System.DateTime.Now;

            // Uses the device's local clock at load time, not the report date.
            this.Footer.DatePrinted = today.ToLongDateString();

            //consultant logo
            IContact contact1 = clientDeviceUser.IContact();
            IFileReference consultantlogofilereference1 = contact1.ILogoFileReference();
            // The logo is copied only when a reference exists and is stored in the database;
            // otherwise ConsultantLogo stays null.
            if ((consultantlogofilereference1 != null) && (consultantlogofilereference1.ExistsInDatabase))
            {
                this.Header.ConsultantLogo = consultantlogofilereference1.CopyToTemporaryFile(tempDirectoryPath);
            }

            // File.Exists returns false for a null path, so a missing reference and a failed copy
            // both fall back to the placeholder image.
            if (!File.Exists(this.Header.ConsultantLogo))
            {
                this.Header.ConsultantLogo = ReportsHelper.GetPlaceholderJPG(dataContext);
            }

            // Backslashes become forward slashes so the path can be used in the XML as a URI-style
            // path.
            this.Header.ConsultantLogo = this.Header.ConsultantLogo.Replace(@"\", @"/");

            this.Header.FarmName = farm1.FarmName;
            this.Footer.ConsultantInfoLine1 = contact1.FullName;
            this.Footer.ConsultantInfoLine2 = "cell:" + contact1.Cellular;


            IField field1 = fieldhistoryreportfield.IField;

            Acres = field1.AcresNominal.ToString();
            AcresGPS = field1.AcresGPS.ToString();
            // Turns the field's acreage unit into the heading text shown beside the acre values.
            this.AcresUnitHeading = Helper.AcresConverter.AcresUnitHeading(field1.AcresUnit);
            LandLocation = field1.LandLocation;

            this.Header.FieldName = field1.FieldName;

            IFarm farm = fieldhistoryreport.IFarm;

            this.Header.FarmName = farm.FarmName;


            //Get Weed Rating
            //only version 1 report data is read
            if (fieldhistoryreport.ReportDataVersion == "1.0.0.0")
            {
                // Weed rating and field map come only from version-1 data; for any other version
                // both stay null.
                FieldHistoryReportField_Data_V1 outData = FieldHistoryReportField_Data_V1_Manager.FromJson(ReportDataJSON);

                this.WeedRating = outData.WeedRating;

                IFileReference FieldMapFileReference = fileReferenceRepository.GetByID(outData.FieldMapFileReferenceID);
                if ((FieldMapFileReference != null) && (FieldMapFileReference.ExistsInDatabase))
                {
                    this.FieldMapPath = FieldMapFileReference.CopyToTemporaryFile(tempDirectoryPath);
                }

                // The same fallback as the logo: a null or missing map path is replaced by a
                // placeholder JPG written under tempDirectoryPath.
                if (!File.Exists(FieldMapPath))
                {
                    FieldMapPath = ReportsHelper.GetPlaceholderJPG(new FilePathApp(tempDirectoryPath));
                }
            }

            // Both helpers append to the page's lists, so calling LoadReport twice on one page
            // would repeat the rows.
            GetCropInfo(fieldhistoryreport.ReportDate, field1);
            GetHerbicideHistory(fieldhistoryreport.ReportDate, farm, field1);
        }



    }


    /// <summary>
    /// Same shape and element names as the farm yield report header, so a page's header serializes
    /// as a ReportHeader element.
    /// </summary>
    public class FieldHistoryReportHeader
    {
        public string FarmName;
        public string FieldName;
        public string ConsultantLogo;

        public string toXML()
        {
            string outString = ""
                                + "<ReportHeader" + (char)13 + ">"
                                + "<FarmName>" + (char)13 + ReportsHelper.CleanXML(this.FarmName) + "</FarmName>" + (char)13
                                + "<FieldName>" + (char)13 + ReportsHelper.CleanXML(this.FieldName) + "</FieldName>" + (char)13
                                + "<ConsultantLogo>" + (char)13 + this.ConsultantLogo + "</ConsultantLogo>" + (char)13
                                + "</ReportHeader>" + (char)13;
            return outString;
        }

    }

    public class FieldHistoryReportFooter
    {
        public string ConsultantInfoLine1;
        public string ConsultantInfoLine2;
        public string DatePrinted;

        public string toXML()
        {

            // The date is written as is; the consultant lines go through CleanXML.
            string outString = ""
                                + "<ReportFooter" + (char)13+ ">"
                                + "<DatePrinted>" + (char)13 + this.DatePrinted + "</DatePrinted>" + (char)13 
                                + "<ConsultantInfoLine1>" + (char)13 + ReportsHelper.CleanXML(this.ConsultantInfoLine1) + "</ConsultantInfoLine1>" + (char)13 
                                + "<ConsultantInfoLine2>" + (char)13 + ReportsHelper.CleanXML(this.ConsultantInfoLine2) + "</ConsultantInfoLine2>" + (char)13 
                                + "</ReportFooter>" + (char)13;
            return outString;

        }

    }



    /// <summary>
    /// One crop planting on the field, with a variety row for each variety and, when both kinds of
    /// yield exist, a combined row.
    /// </summary>
    public class FieldHistoryReportCropPlanting
    {

        public string Year;
        public string PlantingDescription;
        public string Acres;

        public List<FieldHistoryReportCropPlantingVariety> CropPlantingVarieties = new List<FieldHistoryReportCropPlantingVariety>();

        public string toXML()
        {
            string outString = "<CropPlanting" + (char)13 + ">";
            outString += "<CropYear>" + (char)13 + ReportsHelper.CleanXML(Year ) +"</CropYear>" + (char)13;
            // The description element is left out only when the text is exactly empty; a null
            // description compares as non-equal, so the element is still written.
            if(String.Compare(PlantingDescription , "") != 0)
            {
                outString += "<PlantingDescription>" + (char)13 + ReportsHelper.CleanXML(PlantingDescription) + "</PlantingDescription>" + (char)13;
            }
            outString += "<PlantingAcres>" + (char)13 + Acres + "</PlantingAcres>" + (char)13;
  
            //Varieties

            outString += "<CropPlantingVarieties>" + (char)13;
            foreach (FieldHistoryReportCropPlantingVariety Variety in this.CropPlantingVarieties)
            {
                outString += Variety.toXML();
            }
            outString += "</CropPlantingVarieties>" + (char)13;

            outString += "</CropPlanting>" + (char)13;
            return outString;
        }

    }

    public class FieldHistoryReportCropPlantingVariety
    {
        public string CropName;
        public string Variety;
        public string Yield;
        public string Protein;
        public string Notes;

        public string toXML()
        {
            string outString = ""
                               + "<CropPlantingVariety" + (char)13 + ">"
                                + "<CropName>" + (char)13 + ReportsHelper.CleanXML(this.CropName) + "</CropName>" + (char)13
                                + "<Variety>" + (char)13 + ReportsHelper.CleanXML(this.Variety) + "</Variety>" + (char)13
                                + "<Yield>" + (char)13 + this.Yield + "</Yield>" + (char)13
                                + "<Protein>" + (char)13 + this.Protein + "</Protein>" + (char)13
                                + "<Notes>" + (char)13 + ReportsHelper.CleanXML(this.Notes) + "</Notes>" + (char)13
                                + "</CropPlantingVariety>" + (char)13;
            return outString;
        }
    }

    public class FieldHistoryReportHerbicide
    {

        public string HerbicideDate;
        public string Product;
        public string Group;
        public string RecommendedRate;
        public string RecommendedRateType;
        public string HerbicidePlantingDescription;
        public string Acres;


        public string toXML()
        {
            // Fields are written in a fixed order that does not match the order they are declared
            // in the class.
            string outString = "<Herbicide" + (char)13 + ">";
            outString += "<HerbicideDate>" + (char)13 + this.HerbicideDate + "</HerbicideDate>" + (char)13;
            outString += "<Product>" + (char)13 + ReportsHelper.CleanXML(this.Product) + "</Product>" + (char)13;
            outString += "<Group>" + (char)13 + ReportsHelper.CleanXML(this.Group) + "</Group>" + (char)13;
            outString += "<Acres>" + (char)13 + ReportsHelper.CleanXML(this.Acres) + "</Acres>" + (char)13;
            outString += "<RecommendedRate>" + (char)13 + this.RecommendedRate + "</RecommendedRate>" + (char)13;
            outString += "<RecommendedRateType>" + (char)13 + ReportsHelper.CleanXML(this.RecommendedRateType) + "</RecommendedRateType>" + (char)13;
            // As with plantings, only an exactly empty description drops the element. When it is
            // written, the text is wrapped in parentheses, for example "(Canola)".
            if (String.Compare(HerbicidePlantingDescription, "") != 0)
            {
                outString += "<HerbicidePlantingDescription>" + (char)13 + "(" + ReportsHelper.CleanXML( this.HerbicidePlantingDescription) + ")</HerbicidePlantingDescription>" + (char)13;
            }
            outString += "</Herbicide>" + (char)13;
            return outString;
        }
    }



}
