/*
 * Builds the XML data for a crop planting report that also splits planted and GPS area among field
 * owners. LoadReport fills the header and footer from the consultant and crop year. For each
 * selected farm it builds one row per crop planting with an ownership text, feeds each owner's
 * share into the farm's OwnerTotals through AddToOwnerTotals, and finally adds an entry for area
 * that no owner share covers. toXML writes header, footer and farms, each farm emitting its
 * plantings followed by its owner totals. Farms is only appended to, so repeated LoadReport calls
 * repeat the farms.
 */
using RenraTec.Helper;
using RenraTec.Models;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraTec.Reports {
    public class CropPlantingWithOwnershipReportXML : GenericReport {
        public CropPlantingWithOwnershipReportHeader Header;
        public CropPlantingWithOwnershipReportFooter Footer;
        public List<CropPlantingWithOwnershipReportFarm> Farms;

        /// <summary>
        /// Sets the report name CropPlantingByOwnerReport and lists this report's own stylesheet
        /// resource path in the inherited collection.
        /// </summary>
        public CropPlantingWithOwnershipReportXML() {
            Farms = new List<CropPlantingWithOwnershipReportFarm>();
            Header = new CropPlantingWithOwnershipReportHeader();
            Footer = new CropPlantingWithOwnershipReportFooter();

            this.xslFileName = "";
            this.ReportName = "CropPlantingByOwnerReport";

            this.xslIsGenerated = false;

            xslFileResources.Add(@"CropPlantingWithOwnershipReport/CropPlantingWithOwnershipReport.xsl");
        }
        /// <summary>
        /// Writes the farms in the order LoadReport added them, after the header and footer.
        /// </summary>
        public override string toXML() {
            String retVal = @"<?xml version=""1.0"" encoding=""utf-8"" ?>" + "\r";
            retVal += @"<Report>" + "\r";
            retVal += Header.toXML();
            retVal += Footer.toXML();
            retVal += "<Farms>";
            foreach(CropPlantingWithOwnershipReportFarm farm in Farms) {
                retVal += farm.toXML();
            }
            retVal += "</Farms>";

            retVal += @"</Report>" + "\r";

            return retVal;
        }

        /// <summary>
        /// If the logo is absent or uncopied, File.Exists on the unset path fails and the
        /// placeholder image is used. The path is then rewritten with forward slashes before it
        /// reaches the header.
        /// </summary>
        public void LoadReport(ICRDataContext dataContext, List<IFarm> FarmSelections, int CropYear, IClientDeviceUser ClientDeviceUser) {
            this.DataContext = dataContext;
            IContact consultant = ClientDeviceUser.IContact();
            IFileReference consultantLogoFileReference = consultant.ILogoFileReference();
            if(consultantLogoFileReference != null && consultantLogoFileReference.ExistsInDatabase) {
                Header.ConsultantLogo = consultantLogoFileReference.CopyToTemporaryFile(TempDirectoryPath);
            }
            if(!System.IO.File.Exists(Header.ConsultantLogo)) {
                Header.ConsultantLogo = ReportsHelper.GetPlaceholderJPG(new FilePathApp(TempDirectoryPath));
            }
            Header.ConsultantLogo = Header.ConsultantLogo.Replace(@"\", "/");
            Header.CropYear = CropYear.ToString();
            Footer.DatePrinted = DateTime.Now.ToLongDateString();
            Footer.ConsultantInfoLine1 = consultant.FullName;
            Footer.ConsultantInfoLine2 = "cell:" + consultant.Cellular;
            if(FarmSelections != null) {
                CropPlantingWithOwnershipReportFarm cropPlantOwnFarm;
                foreach(IFarm f in FarmSelections) {
                    cropPlantOwnFarm = new CropPlantingWithOwnershipReportFarm();
                    cropPlantOwnFarm.FarmName = f.FarmName;
                    // Only the exact string "hectares" yields Hectares. This label also names the
                    // unallocated entry built further down.
                    cropPlantOwnFarm.FarmAcresUnit = f.AcresUnit == "hectares" ? "Hectares" : "Acres";
                    double acres = 0;
                    double acresGPS = 0;
                    List<ICropPlanting> cropPlantings = f.CropPlantingsForCropYear(CropYear);
                    List<Guid> fieldIDs = new List<Guid>();
                    int i = 0;
                    foreach(ICropPlanting cp in cropPlantings) {
                        CropPlantingWithOwnershipReportCropPlanting cropPlant = new CropPlantingWithOwnershipReportCropPlanting();
                        IField fieldObj = cp.IField;

                        cropPlant.Crop = cp.CropsAndVarietiesPlantedString();
                        cropPlant.CropPlantingAcres = cp.Acres.ToString("0.##");

                        // Per-planting amounts in the farm's unit, used only for the owner split.
                        // Both reset to zero for every planting, so fieldAcresGPS stays 0 on a
                        // field's second and later plantings and that field's GPS area is shared
                        // out once.
                        double fieldAcresGPS = 0;
                        double cropPlantAcres = 0;
                        // First planting on a field: its GPS area joins the farm total and the
                        // owner split, and is shown on this row only.
                        if(!fieldIDs.Contains(cp.FieldID)) {
                            fieldIDs.Add(cp.FieldID);
                            cropPlant.CropPlantingAcresGPS = fieldObj.AcresGPS.ToString("0.##");

                            if(fieldObj.AcresUnit == f.AcresUnit) {
                                acresGPS += fieldObj.AcresGPS;
                                fieldAcresGPS = fieldObj.AcresGPS;
                            }
                            else {
                                acresGPS += AcresConverter.ConvertUnits(fieldObj.AcresGPS, fieldObj.AcresUnit, f.AcresUnit);
                                // The same conversion feeds both the farm total and the owner
                                // split; keeping them equal is what lets the unallocated
                                // difference come out near zero when shares add to 100.
                                fieldAcresGPS = AcresConverter.ConvertUnits(fieldObj.AcresGPS, fieldObj.AcresUnit, f.AcresUnit);
                            }
                        }
                        if(fieldObj.AcresUnit == f.AcresUnit) {
                            acres += cp.Acres;
                            cropPlantAcres = cp.Acres;
                        }
                        else {
                            // The ha or ac abbreviation marks rows whose shown acres are in the
                            // field's unit rather than the farm's.
                            cropPlant.CropPlantingAcresUnitAbbrev = fieldObj.AcresUnit == "hectares" ? "ha" : "ac";
                            acres += AcresConverter.ConvertUnits(cp.Acres, fieldObj.AcresUnit, f.AcresUnit);
                            // Converted acres go to the owner split, while the row text keeps the
                            // unconverted figure.
                            cropPlantAcres = AcresConverter.ConvertUnits(cp.Acres, fieldObj.AcresUnit, f.AcresUnit);
                        }
                        cropPlant.LandLocation = fieldObj.LandLocation;
                        cropPlant.FieldName = fieldObj.FieldName;
                        // Builds text such as "Owner A 60%, Owner B 40%", putting a comma before
                        // every owner but the first; a field without owners leaves it empty.
                        String OwnerString = "";
                        foreach(IFieldOwner fieldOwner in fieldObj.IFieldOwners()) {
                            if(OwnerString != "")
                                OwnerString += ", ";
                            string ownerName = fieldOwner.OwnerName;
                            // A blank name shows as Unknown only in this text. AddToOwnerTotals
                            // still receives the original empty name, so all blank-named owners
                            // share one total keyed by the empty string.
                            if(ownerName == "")
                                ownerName = "Unknown";
                            // Percentage prints with at most two decimals, so 33.333 appears as
                            // 33.33%.
                            String owner = ownerName + " " + fieldOwner.Percentage.ToString("0.##") + "%";
                            OwnerString += owner;

                            // Each owner receives their percentage of this planting's acres and of
                            // the field's GPS acres, both in the farm unit; 80 acres at 25% adds
                            // 20.
                            cropPlantOwnFarm.AddToOwnerTotals(fieldOwner.OwnerName, cropPlantAcres, fieldAcresGPS, fieldOwner.Percentage);
                        }
                        cropPlant.Ownership = OwnerString;
                        cropPlantOwnFarm.CropPlantings.Add(cropPlant);
                        i++;
                    }
                    // Farm totals are computed as in the plain report and cover every planting,
                    // owned or not.
                    cropPlantOwnFarm.CropPlantingTotalAcres = acres.ToString("0.##");
                    cropPlantOwnFarm.CropPlantingTotalAcresGPS = acresGPS.ToString("0.##");

                    // add unallocated
                    double totalOwnerAllocatedAcres = 0;
                    double totalOwnerAllocatedAcresGPS = 0;
                    // Sums every owner's share, so area on fields without owners, or on fields
                    // whose shares add to less than 100, is what remains.
                    foreach(CropPlantingWithOwnershipReportOwnerTotal reportTotal in cropPlantOwnFarm.OwnerTotals) {
                        totalOwnerAllocatedAcres += reportTotal.Acres;
                        totalOwnerAllocatedAcresGPS += reportTotal.AcresGPS;
                    }
                    // Example: one 100 acre planting owned 50% and 30% allocates 80, leaving 20.
                    // Shares over 100% turn the result negative; 110% leaves -10.
                    double unallocatedAcres = acres - totalOwnerAllocatedAcres;
                    double unallocatedAcresGPS = acresGPS - totalOwnerAllocatedAcresGPS;
                    // The entry is added whenever unallocated acres lie at least 0.01 from zero in
                    // either direction, so tiny floating point remainders are skipped. The GPS
                    // difference is carried along but never decides.
                    if(!(unallocatedAcres < 0.01 && unallocatedAcres > -0.01)) {
                        CropPlantingWithOwnershipReportOwnerTotal reportTotal = new CropPlantingWithOwnershipReportOwnerTotal();
                        // Reads "Unallocated Acres" or "Unallocated Hectares" and is appended
                        // after all owner entries.
                        reportTotal.OwnerName = "Unallocated " + cropPlantOwnFarm.FarmAcresUnit;
                        reportTotal.Acres = unallocatedAcres;
                        reportTotal.AcresGPS = unallocatedAcresGPS;
                        cropPlantOwnFarm.OwnerTotals.Add(reportTotal);
                    }
                    this.Farms.Add(cropPlantOwnFarm);
                }
            }
        }
    }

    /// <summary>
    /// Holds one farm's planting rows, formatted totals and per-owner totals, with the owner totals
    /// still kept as numbers.
    /// </summary>
    public class CropPlantingWithOwnershipReportFarm {
        public String FarmName = "";
        public String CropPlantingTotalAcres = "";
        public String CropPlantingTotalAcresGPS = "";
        public String FarmAcresUnit = "";
        public List<CropPlantingWithOwnershipReportCropPlanting> CropPlantings;
        public List<CropPlantingWithOwnershipReportOwnerTotal> OwnerTotals;

        public CropPlantingWithOwnershipReportFarm() {
            CropPlantings = new List<CropPlantingWithOwnershipReportCropPlanting>();
            OwnerTotals = new List<CropPlantingWithOwnershipReportOwnerTotal>();
        }

        /// <summary>
        /// Writes plantings first and then OwnerTotals, each in list order, so the unallocated
        /// entry, when present, comes last.
        /// </summary>
        public string toXML() {
            string retVal = @"<Farm>" + "\r";
            retVal += @"<FarmName>" + ReportsHelper.CleanXML(FarmName) + "</FarmName>";
            retVal += @"<CropPlantingTotalAcres>" + ReportsHelper.CleanXML(CropPlantingTotalAcres) + "</CropPlantingTotalAcres>";
            retVal += @"<CropPlantingTotalAcresGPS>" + ReportsHelper.CleanXML(CropPlantingTotalAcresGPS) + "</CropPlantingTotalAcresGPS>";
            retVal += @"<FarmAcresUnit>" + ReportsHelper.CleanXML(FarmAcresUnit) + "</FarmAcresUnit>";
            retVal += "<CropPlantings>";
            foreach(CropPlantingWithOwnershipReportCropPlanting cropPlanting in CropPlantings) {
                retVal += cropPlanting.toXML();
            }
            retVal += @"</CropPlantings>" + "\r";
            retVal += "<OwnerTotals>";
            foreach(CropPlantingWithOwnershipReportOwnerTotal ownerTotal in OwnerTotals) {
                retVal += ownerTotal.toXML();
            }
            retVal += @"</OwnerTotals>" + "\r";
            retVal += @"</Farm>" + "\r";
            return retVal;
        }

        /// <summary>
        /// Finds the entry whose name matches exactly (case-sensitive), or appends a new one so
        /// entries keep first-seen order. It then adds Percentage hundredths of each amount. Calls
        /// for the same owner accumulate: 50% of 40 and then 25% of 80 give 40.
        /// </summary>
        public void AddToOwnerTotals(string OwnerName, double Acres, double AcresGPS, double Percentage) {
            CropPlantingWithOwnershipReportOwnerTotal ownerTotal = null;
            if(OwnerTotals.Exists(t => t.OwnerName == OwnerName)) {
                ownerTotal = OwnerTotals.First(t => t.OwnerName == OwnerName);
            }
            else {
                ownerTotal = new CropPlantingWithOwnershipReportOwnerTotal();
                ownerTotal.OwnerName = OwnerName;
                OwnerTotals.Add(ownerTotal);
            }
            ownerTotal.Acres += ((Percentage * Acres) / 100);
            ownerTotal.AcresGPS += ((Percentage * AcresGPS) / 100);
        }
    }

    /// <summary>
    /// Same row as the plain report plus Ownership, the comma-separated owner text built in
    /// LoadReport.
    /// </summary>
    public class CropPlantingWithOwnershipReportCropPlanting {
        public String FieldName = "";
        public String CropPlantingAcres = "";
        public String CropPlantingAcresGPS = "";
        public String CropPlantingAcresUnitAbbrev = "";
        public String LandLocation = "";
        public String Crop = "";
        public String Ownership = "";
        public String toXML() {
            return @"<CropPlanting" + "\r>" +
                @"<FieldName>" + "\r" + ReportsHelper.CleanXML(FieldName) + @"</FieldName>" + "\r" +
                @"<CropPlantingAcres>" + "\r" + ReportsHelper.CleanXML(CropPlantingAcres) + @"</CropPlantingAcres>" + "\r" +
                @"<CropPlantingAcresGPS>" + "\r" + ReportsHelper.CleanXML(CropPlantingAcresGPS) + @"</CropPlantingAcresGPS>" + "\r" +
                @"<CropPlantingAcresUnitAbbrev>" + "\r" + ReportsHelper.CleanXML(CropPlantingAcresUnitAbbrev) + @"</CropPlantingAcresUnitAbbrev>" + "\r" +
                @"<LandLocation>" + "\r" + ReportsHelper.CleanXML(LandLocation) + @"</LandLocation>" + "\r" +
                @"<Crop>" + "\r" + ReportsHelper.CleanXML(Crop) + @"</Crop>" + "\r" +
                @"<Ownership>" + "\r" + ReportsHelper.CleanXML(Ownership) + @"</Ownership>" + "\r" +
                @"</CropPlanting>" + "\r";
        }
    }

    /// <summary>
    /// Amounts stay doubles until toXML formats them with at most two decimals, so sums are rounded
    /// only on output.
    /// </summary>
    public class CropPlantingWithOwnershipReportOwnerTotal {
        public String OwnerName = "";
        public Double Acres = 0;
        public Double AcresGPS = 0;
        public String toXML() {
            return @"<OwnerTotal" + "\r>" +
                @"<OwnerName>" + "\r" + ReportsHelper.CleanXML(OwnerName) + @"</OwnerName>" + "\r" +
                @"<OwnerAcres>" + "\r" + ReportsHelper.CleanXML(Acres.ToString("0.##")) + @"</OwnerAcres>" + "\r" +
                @"<OwnerAcresGPS>" + "\r" + ReportsHelper.CleanXML(AcresGPS.ToString("0.##")) + @"</OwnerAcresGPS>" + "\r" +
                @"</OwnerTotal>" + "\r";
        }
    }
    /// <summary>
    /// LoadReport sets only ConsultantLogo and CropYear; those two are inserted as they stand,
    /// while the other fields pass through CleanXML.
    /// </summary>
    public class CropPlantingWithOwnershipReportHeader {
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
    /// Holds the print date and consultant lines; DatePrinted is inserted without CleanXML.
    /// </summary>
    public class CropPlantingWithOwnershipReportFooter {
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
