/*
 * Builds the XML data for a crop planting report from a set of farms and one crop year. LoadReport
 * fills a header with the consultant logo path and crop year, and a footer with the print date and
 * consultant contact lines. It then adds one farm entry per selected farm, holding one row per
 * crop planting plus totals converted to the farm's unit. toXML walks the same objects in order
 * (header, footer, farms), and each nested class writes its own element by string concatenation.
 * Farms is only ever appended to, so calling LoadReport twice repeats every farm.
 */
using RenraTec.Helper;
using RenraTec.Models;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace RenraTec.Reports {
    public class CropPlantingReportXML : GenericReport {
        public CropPlantingReportHeader Header;
        public CropPlantingReportFooter Footer;
        public List<CropPlantingReportFarm> Farms;

        /// <summary>
        /// Creates the header, footer and farm list up front so LoadReport can fill them directly,
        /// and sets the inherited report name and the single stylesheet resource path for this
        /// report.
        /// </summary>
        public CropPlantingReportXML() {
            Farms = new List<CropPlantingReportFarm>();
            Header = new CropPlantingReportHeader();
            Footer = new CropPlantingReportFooter();

            this.xslFileName = "";
            this.ReportName = "CropPlantingReport";

            this.xslIsGenerated = false;

            xslFileResources.Add(@"CropPlantingReport/CropPlantingReport.xsl");
        }
        /// <summary>
        /// Concatenates the declaration, a Report root, the header and footer elements, and a Farms
        /// wrapper holding each farm's XML. Farms appear in the order LoadReport added them, which
        /// follows FarmSelections.
        /// </summary>
        public override string toXML() {
            String retVal = @"<?xml version=""1.0"" encoding=""utf-8"" ?>" + "\r";
            retVal += @"<Report>" + "\r";
            retVal += Header.toXML();
            retVal += Footer.toXML();
            retVal += "<Farms>";
            foreach(CropPlantingReportFarm farm in Farms) {
                retVal += farm.toXML();
            }
            retVal += "</Farms>";

            retVal += @"</Report>" + "\r";

            return retVal;
        }

        /// <summary>
        /// Header and footer are filled even when FarmSelections is null; a null selection only
        /// leaves Farms empty.
        /// </summary>
        public void LoadReport(ICRDataContext dataContext, List<IFarm> FarmSelections, int CropYear, IClientDeviceUser ClientDeviceUser) {
            this.DataContext = dataContext;
            IContact consultant = ClientDeviceUser.IContact();
            IFileReference consultantLogoFileReference = consultant.ILogoFileReference();
            // The logo is copied to the temporary directory only when a reference exists and is
            // stored in the database; otherwise ConsultantLogo stays unset here.
            if(consultantLogoFileReference != null && consultantLogoFileReference.ExistsInDatabase) {
                Header.ConsultantLogo = consultantLogoFileReference.CopyToTemporaryFile(TempDirectoryPath);
            }
            // This also covers the unset case, because File.Exists returns false for a null path,
            // so a missing or uncopied logo falls back to the placeholder image.
            if(!System.IO.File.Exists(Header.ConsultantLogo)) {
                Header.ConsultantLogo = ReportsHelper.GetPlaceholderJPG(new FilePathApp(TempDirectoryPath));
            }
            // Backslashes become forward slashes, so a path like temp\logo.jpg is written into the
            // XML as temp/logo.jpg.
            Header.ConsultantLogo = Header.ConsultantLogo.Replace(@"\", "/");
            Header.CropYear = CropYear.ToString();
            // Uses the current culture's long date pattern at the moment the report is loaded.
            Footer.DatePrinted = DateTime.Now.ToLongDateString();
            Footer.ConsultantInfoLine1 = consultant.FullName;
            Footer.ConsultantInfoLine2 = "cell:" + consultant.Cellular;

            if(FarmSelections != null) {
                CropPlantingReportFarm cropPlantOwnFarm;
                foreach(IFarm f in FarmSelections) {

                    cropPlantOwnFarm = new CropPlantingReportFarm();
                    cropPlantOwnFarm.FarmName = f.FarmName;
                    // Only the exact lowercase string "hectares" selects Hectares; any other unit
                    // value, including an empty one, is labelled Acres.
                    cropPlantOwnFarm.FarmAcresUnit = f.AcresUnit == "hectares" ? "Hectares" : "Acres";
                    double acres = 0;
                    double acresGPS = 0;
                    // Each planting becomes one row. acres sums every planting's area, while
                    // acresGPS sums each field's GPS area once; both totals are in the farm's
                    // unit.
                    List<ICropPlanting> cropPlantings = f.CropPlantingsForCropYear(CropYear);
                    // Tracks fields that already contributed GPS area. A field with two plantings
                    // adds its GPS acres to the total once, and only its first row shows a GPS
                    // value; later rows keep an empty string.
                    List<Guid> fieldIDs = new List<Guid>();
                    int i = 0;
                    foreach(ICropPlanting cp in cropPlantings) {
                        CropPlantingReportCropPlanting cropPlant = new CropPlantingReportCropPlanting();
                        IField fieldObj = cp.IField;
                        cropPlant.Crop = cp.CropsAndVarietiesPlantedString();
                        // Row acres stay in the field's own unit. "0.##" keeps at most two
                        // decimals and drops trailing zeros, so 40 prints as 40 and 3.14159 as
                        // 3.14.
                        cropPlant.CropPlantingAcres = cp.Acres.ToString("0.##");

                        if(!fieldIDs.Contains(cp.FieldID)) {
                            fieldIDs.Add(cp.FieldID);
                            cropPlant.CropPlantingAcresGPS = fieldObj.AcresGPS.ToString("0.##");

                            // Converts from the field's unit to the farm's before summing, so the
                            // farm total does not mix units.
                            if(fieldObj.AcresUnit == f.AcresUnit) {
                                acresGPS += fieldObj.AcresGPS;
                            }
                            else {
                                acresGPS += AcresConverter.ConvertUnits(fieldObj.AcresGPS, fieldObj.AcresUnit, f.AcresUnit);
                            }
                        }
                        // The abbreviation is set only when the field's unit differs from the
                        // farm's. For a hectares field on an acres farm, a 10 ha planting shows 10
                        // with ha, while the total receives the converted amount.
                        if(fieldObj.AcresUnit == f.AcresUnit) {
                            acres += cp.Acres;
                        }
                        else {
                            cropPlant.CropPlantingAcresUnitAbbrev = fieldObj.AcresUnit == "hectares" ? "ha" : "ac";
                            acres += AcresConverter.ConvertUnits(cp.Acres, fieldObj.AcresUnit, f.AcresUnit);
                        }
                        cropPlant.LandLocation = fieldObj.LandLocation;
                        cropPlant.FieldName = fieldObj.FieldName;
                        cropPlantOwnFarm.CropPlantings.Add(cropPlant);
                        i++;
                    }
                    // Totals are formatted only after all plantings are summed, so rounding to two
                    // decimals happens once rather than per row.
                    cropPlantOwnFarm.CropPlantingTotalAcres = acres.ToString("0.##");
                    cropPlantOwnFarm.CropPlantingTotalAcresGPS = acresGPS.ToString("0.##");
                    this.Farms.Add(cropPlantOwnFarm);
                }
            }
        }
    }

    /// <summary>
    /// Holds one farm's planting rows and totals, already formatted as strings by LoadReport.
    /// </summary>
    public class CropPlantingReportFarm {
        public String FarmName = "";
        public String CropPlantingTotalAcres = "";
        public String CropPlantingTotalAcresGPS = "";
        public String FarmAcresUnit = "";
        public List<CropPlantingReportCropPlanting> CropPlantings;

        public CropPlantingReportFarm() {
            CropPlantings = new List<CropPlantingReportCropPlanting>();
        }

        /// <summary>
        /// Writes the farm's fields, then every planting row in insertion order inside
        /// CropPlantings; text values go through ReportsHelper.CleanXML before being embedded.
        /// </summary>
        public string toXML() {
            string retVal = @"<Farm>" + "\r";
            retVal += @"<FarmName>" + ReportsHelper.CleanXML(FarmName) + "</FarmName>";
            retVal += @"<CropPlantingTotalAcres>" + ReportsHelper.CleanXML(CropPlantingTotalAcres) + "</CropPlantingTotalAcres>";
            retVal += @"<CropPlantingTotalAcresGPS>" + ReportsHelper.CleanXML(CropPlantingTotalAcresGPS) + "</CropPlantingTotalAcresGPS>";
            retVal += @"<FarmAcresUnit>" + ReportsHelper.CleanXML(FarmAcresUnit) + "</FarmAcresUnit>";
            retVal += "<CropPlantings>";
            foreach(CropPlantingReportCropPlanting cropPlanting in CropPlantings) {
                retVal += cropPlanting.toXML();
            }
            retVal += @"</CropPlantings>" + "\r";
            retVal += @"</Farm>" + "\r";
            return retVal;
        }
    }
    public class CropPlantingReportCropPlanting {
        public String FieldName = "";
        public String CropPlantingAcres = "";
        public String CropPlantingAcresGPS = "";
        public String CropPlantingAcresUnitAbbrev = "";
        public String LandLocation = "";
        public String Crop = "";
        public String toXML() {
            // The "\r>" places a carriage return inside the opening tag, which XML treats as
            // whitespace. The carriage return after each opening tag becomes the first character
            // of that element's text.
            return @"<CropPlanting" + "\r>" +
                @"<FieldName>" + "\r" + ReportsHelper.CleanXML(FieldName) + @"</FieldName>" + "\r" +
                @"<CropPlantingAcres>" + "\r" + ReportsHelper.CleanXML(CropPlantingAcres) + @"</CropPlantingAcres>" + "\r" +
                @"<CropPlantingAcresGPS>" + "\r" + ReportsHelper.CleanXML(CropPlantingAcresGPS) + @"</CropPlantingAcresGPS>" + "\r" +
                @"<CropPlantingAcresUnitAbbrev>" + "\r" + ReportsHelper.CleanXML(CropPlantingAcresUnitAbbrev) + @"</CropPlantingAcresUnitAbbrev>" + "\r" +
                @"<LandLocation>" + "\r" + ReportsHelper.CleanXML(LandLocation) + @"</LandLocation>" + "\r" +
                @"<Crop>" + "\r" + ReportsHelper.CleanXML(Crop) + @"</Crop>" + "\r" +
                @"</CropPlanting>" + "\r";
        }
    }
    /// <summary>
    /// LoadReport sets only ConsultantLogo and CropYear here; FarmName and FieldName keep their
    /// default values when written.
    /// </summary>
    public class CropPlantingReportHeader {
        public String FarmName;
        public String FieldName;
        public String ConsultantLogo;
        public String CropYear = "";
        public String toXML() {
            return @"<ReportHeader" + "\r>" +
                @"<FarmName>" + "\r" + ReportsHelper.CleanXML(FarmName) + @"</FarmName>" + "\r" +
                @"<FieldName>" + "\r" + ReportsHelper.CleanXML(FieldName) + @"</FieldName>" + "\r" +
                @"<ConsultantLogo>" + "\r" + ConsultantLogo + @"</ConsultantLogo>" + "\r" +
                @"<CropYear>" + "\r" + CropYear + @"</CropYear>" + "\r" +
                @"</ReportHeader>" + "\r";
        }
    }
    /// <summary>
    /// Receives the print date and two consultant lines from LoadReport; DatePrinted is inserted as
    /// it stands, and the consultant lines go through CleanXML.
    /// </summary>
    public class CropPlantingReportFooter {
        public String ConsultantInfoLine1;
        public String ConsultantInfoLine2;
        public String DatePrinted;
        public String toXML() {
            return @"<ReportFooter" + "\r>" +
                @"<DatePrinted>" + "\r" + DatePrinted + @"</DatePrinted>" + "\r" +
                @"<ConsultantInfoLine1>" + "\r" + ReportsHelper.CleanXML(ConsultantInfoLine1) + @"</ConsultantInfoLine1>" + "\r" +
                @"<ConsultantInfoLine2>" + "\r" + ReportsHelper.CleanXML(ConsultantInfoLine2) + @"</ConsultantInfoLine2>" + "\r" +
                @"</ReportFooter>" + "\r";
        }
    }
}
