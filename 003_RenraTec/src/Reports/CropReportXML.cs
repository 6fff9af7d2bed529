/*
 * Builds a crop report object that XmlSerializer turns into XML for a stylesheet. LoadReport fills
 * the header, footer and year headings, then builds one entry per report field, each holding that
 * field's five-year crop history from CropsForFiveYears. While it walks the plantings, it passes
 * those from the report's crop year to a CropReportTotalAcres accumulator. The accumulator keeps
 * running totals per crop and variety, converted to the farm's acre unit. After the loop, four
 * summary methods regroup those totals by crop group, plant group, canola category and lentil
 * category into the report's summary lists and total strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenraTec.Models;
using System.IO;
using RenraTec.Helper;
using RenraTec;
using System.Xml.Serialization;

namespace RenraTec.Reports
{
    /// <summary>
    /// Gives the class the XML type name Report, so the serialized output uses that name instead of
    /// the class name.
    /// </summary>
    [XmlType("Report")]
    public class CropReportXML : GenericReport
    {
        public CropReportHeader PageHeader { get; set; } = new CropReportHeader();
        public CropReportFooter PageFooter { get; set; } = new CropReportFooter();
        public string AcresUnitHeading { get; set; } = "";
        public string AcresUnitHeadingShort { get; set; } = "";
        /// <summary>
        /// The five year headings run oldest to newest: for a crop year Y, CropY1Heading is Y-4 and
        /// CropY5Heading is Y itself.
        /// </summary>
        public string CropY1Heading { get; set; } = "";
        public string CropY2Heading { get; set; } = "";
        public string CropY3Heading { get; set; } = "";
        public string CropY4Heading { get; set; } = "";
        public string CropY5Heading { get; set; } = "";
        /// <summary>
        /// a collection of crop yourney rows from the crop report
        /// </summary>
        public List<CropReportFieldObj> Fields { get; set; } = new List<CropReportFieldObj>();
        public List<CropReportCropAcres1> CropAcres1 { get; set; } = new List<CropReportCropAcres1>();
        public List<CropReportCropAcres2> CropAcres2 { get; set; } = new List<CropReportCropAcres2>();
        public List<CropReportCropAcres3> CropAcres3 { get; set; } = new List<CropReportCropAcres3>();
        public List<LentilSummary> LentilsSummaries { get; set; } = new List<LentilSummary>();
        /// <summary>
        /// The numbered totals match the numbered summary lists: 1 is crop groups, 2 is plant
        /// groups and 3 is canola categories. The unnumbered TotalAcres and TotalAcresGPS are not
        /// set anywhere in this class.
        /// </summary>
        public string TotalAcres1 { get; set; } = "";
        public string TotalAcresGPS1 { get; set; } = "";
        public string TotalAcres2 { get; set; } = "";
        public string TotalAcresGPS2 { get; set; } = "";
        public string TotalAcres3 { get; set; } = "";
        public string TotalAcresGPS3 { get; set; } = "";
        public string TotalAcres { get; set; } = "";
        public string TotalAcresGPS { get; set; } = "";
        public string TotalLentils { get; set; } = "";
        public string TotalLentilsGPS { get; set; } = "";


        /// <summary>
        /// Null until LoadReport creates it, so the private summary methods and toXML data depend
        /// on LoadReport having run first.
        /// </summary>
        CropReportTotalAcres totalAcresBuilder = null;

        /// <summary>
        /// Registers the stylesheet resource path in the base class list. The XSL is therefore
        /// loaded from that resource rather than generated.
        /// </summary>
        public CropReportXML()
        {
            xslFileName = "";
            ReportName = "CropReport";
            xslIsGenerated = false;
            xslFileResources.Add("CropReport/CropsReport.xsl");
        }
        /// <summary>
        /// The lists are appended to, not cleared, so the object is meant to be filled by a single
        /// LoadReport call.
        /// </summary>
        public void LoadReport(ICRDataContext dataContext,  ICropReport cropreport, IClientDeviceUser clientDeviceUser, bool showNextYear)
        {
            DataContext = dataContext;

            IFarm farm = cropreport.IFarm;
            // The accumulator is told the farm's acre unit so that fields recorded in another unit
            // are converted before they are summed.
            totalAcresBuilder = new CropReportTotalAcres(dataContext, farm.AcresUnit);

            AcresUnitHeading = AcresConverter.AcresUnitHeading(farm.AcresUnit);
            AcresUnitHeadingShort = AcresConverter.AcresUnitHeadingShort(farm.AcresUnit);

            string todaysDate = DateTime.Now.ToLongDateString();
            IContact contact = clientDeviceUser.IContact();
            

            IFileReference consultantLogoFileRef = contact.ILogoFileReference();
            // The logo is copied to the temp directory only when a reference exists and its data
            // is in the database.
            if (consultantLogoFileRef != null && consultantLogoFileRef.ExistsInDatabase)
            {
                PageHeader.ConsultantLogo = consultantLogoFileRef.CopyToTemporaryFile(TempDirectoryPath);
            }
            // This also covers the case where no copy was made: File.Exists returns false for a
            // null or empty path, so the placeholder image is used instead.
            if (!File.Exists(PageHeader.ConsultantLogo))
            {
                PageHeader.ConsultantLogo = ReportsHelper.GetPlaceholderJPG(new FilePathApp(TempDirectoryPath));
            }
            // Backslashes become forward slashes so the path is written into the XML in one
            // separator style.
            PageHeader.ConsultantLogo = PageHeader.ConsultantLogo.Replace("\\", "/");
            PageHeader.ConsultantInfoLine1 = contact.FullName;
            PageHeader.ConsultantInfoLine2 = "cell:" + contact.Cellular;
            PageHeader.Date = todaysDate;
            PageHeader.FarmName = farm.FarmName;
            PageHeader.CropReportTitle = cropreport.CropReportTitle;

            PageFooter.ReportDate = todaysDate;
            PageFooter.ConsultantInfoLine1 = contact.FullName;
            PageFooter.ConsultantInfoLine2 = "cell:" + contact.Cellular;
            // Worked example: with a crop year of Y, the headings read Y-4, Y-3, Y-2, Y-1 and Y.
            int lastCropYear = cropreport.CropYear;
            CropY1Heading = (lastCropYear - 4).ToString();
            CropY2Heading = (lastCropYear - 3).ToString();
            CropY3Heading = (lastCropYear - 2).ToString();
            CropY4Heading = (lastCropYear - 1).ToString();
            CropY5Heading = (lastCropYear).ToString();

            foreach (ICropReportField row in cropreport.ICropReportFields())
            {
                IField field = row.IField;
                string fieldName = field.FieldName;
                Guid fieldID = row.FieldID;
                string landLocation = field.LandLocation;
                string acres = field.AcresNominal.ToString();
                string acresGPS = field.AcresGPS.ToString();
                string notes = row.Notes;
                string recroppingRestrictions = row.RecroppingRestrictions;
                string annuals = row.Annuals;
                string winterAnnuals = row.WinterAnnualsPerennials;

                CropReportFieldObj newfield = new CropReportFieldObj();

                // Reformats the GPS acres to one decimal, for example 80.26 becomes "80.3". If the
                // text does not parse, it is kept as produced by ToString.
                double testDouble = 0;
                if (double.TryParse(acresGPS, out testDouble))
                {
                    acresGPS = testDouble.ToString("0.0");
                }
                newfield.AcresGPS = acresGPS;
                // With showNextYear, the history window moves one year ahead, to crop year +1 down
                // to crop year -3, while the headings above stay fixed on the crop year.
                // CropsForFiveYears fills acres for the first two years of its window, and both
                // choices of window include the crop year.
                int showYear = showNextYear ? lastCropYear + 1 : lastCropYear;
                foreach (CropYearDescription cropsForYear in CropsForFiveYears(showYear, field, showNextYear))
                {
                    string acresplant = "";
                    // Zero acres is shown as an empty cell. That covers years without a planting
                    // and the older years, for which CropsForFiveYears leaves acres at zero.
                    if (cropsForYear.CropPlantingAcres != 0)
                    {
                        acresplant = cropsForYear.CropPlantingAcres.ToString();
                    }
                    // Compares against the report's crop year, not showYear, so the highlighted
                    // row and the totals always refer to the report's crop year.
                    bool isCurrentYear = cropsForYear.CropYear == lastCropYear;
                    // The unit abbreviation is shown only when the field's unit differs from the
                    // farm's unit.
                    string thisFieldUnitAbbrev = farm.AcresUnit == field.AcresUnit ? "" : AcresConverter.AcresUnitAbbreviation(field.AcresUnit);
                    // GPS acres use "0.#", so 40.0 shows as "40" and 12.34 as "12.3".
                    newfield.CropRows.Add(new CropYearRow(cropsForYear.CropYear.ToString(), cropsForYear.Desc, acresplant, cropsForYear.EstimatedAcresGPS.ToString("0.#"), isCurrentYear, thisFieldUnitAbbrev));
                    if (isCurrentYear)
                    {
                        // Each planting of the crop year is added separately. Plantings without
                        // varieties carry Guid.Empty for both IDs and are totalled together under
                        // that pair.
                        totalAcresBuilder.AddAcres(cropsForYear.FirstCropID, cropsForYear.FirstCropVarietyID, cropsForYear.CropPlantingAcres, cropsForYear.EstimatedAcresGPS, field.AcresUnit);
                    }
                }
                newfield.FieldName = fieldName;
                newfield.LandLocation = landLocation;
                newfield.Acres = acres;
                newfield.Notes = notes;
                newfield.ReCroppingRestrictions = recroppingRestrictions;
                newfield.Annuals = annuals;
                newfield.WinterAnnualsPerennials = winterAnnuals;
                Fields.Add(newfield);

            }
            // All four summaries read the same accumulator, which is complete only after the field
            // loop has finished.
            GetAcres1Summary2();
            GetAcres2Summary2();
            GetCanolaSummary2();
            GetLentilsSummary();
        }
        /// <summary>
        /// Produces one row per distinct crop group, with acres rounded to whole numbers by "F0".
        /// </summary>
        private void GetAcres1Summary2()
        {
            var summary = totalAcresBuilder.GetCropGroupSummary();
            foreach (var row in summary.Rows)
            {
                CropReportCropAcres1 cropSummary = new CropReportCropAcres1();
                cropSummary.CropName1 = ReportsHelper.CleanXML(row.Description);
                cropSummary.CropAcres1 = row.AcresNominal.ToString("F0");
                cropSummary.CropAcresGPS1 = row.AcresGPS.ToString("F0");
                CropAcres1.Add(cropSummary);
            }
            // List.Sort without a comparer uses the element type's own IComparable implementation
            // and throws if there is none.
            CropAcres1.Sort();
            var totals = summary.Totals();
            // Convert.ToInt32 rounds halves to even before formatting, so 10.5 gives "10" and 11.5
            // gives "12".
            TotalAcres1 = Convert.ToInt32(totals.AcresNominal).ToString("F0");
            TotalAcresGPS1 = totals.AcresGPS.ToString("F0");
        }
        /// <summary>
        /// Always produces four rows in a fixed order: Cereals, Broadleafs, "SMF, CF" and Other.
        /// Plant groups with any other name appear in neither the rows nor TotalAcres2.
        /// </summary>
        private void GetAcres2Summary2()
        {
            var summary = totalAcresBuilder.GetPlantGroupSummary();

            CropReportCropAcres2 cropCereals = new CropReportCropAcres2();
            cropCereals.CropName2 = "Cereals";
            // This match is case-sensitive, unlike the broadleaf match below, which lowercases the
            // description first.
            var cerealRow = summary.Rows.FirstOrDefault((t) => { return t.Description == "Cereal"; });
            if (cerealRow != null)
            {
                cropCereals.CropAcres2 = cerealRow.AcresNominal.ToString();
                // Nominal acres here use plain ToString, so 120.5 stays "120.5", while GPS acres
                // are rounded with "F0".
                cropCereals.CropAcresGPS2 = cerealRow.AcresGPS.ToString("F0");
            }
            else
            {
                cerealRow = new CropReportAcres();
            }
            CropAcres2.Add(cropCereals);

            CropReportCropAcres2 crop2 = new CropReportCropAcres2();
            crop2.CropName2 = "Broadleafs";
            var broadleafRow = summary.Rows.FirstOrDefault((t) => { return t.Description.ToLower() == "broadleaf"; });
            if (broadleafRow != null)
            {
                crop2.CropAcres2 = broadleafRow.AcresNominal.ToString();
                crop2.CropAcresGPS2 = broadleafRow.AcresGPS.ToString("F0");
            }
            else
            {
                broadleafRow = new CropReportAcres();
            }
            CropAcres2.Add(crop2);

            CropReportCropAcres2 crop3 = new CropReportCropAcres2();
            crop3.CropName2 = "SMF, CF";
            var smfRow = summary.Rows.FirstOrDefault((t) => { return t.Description == "SMF"; });
            var cfRow = summary.Rows.FirstOrDefault((t) => { return t.Description == "CF"; });
            if (smfRow == null)
            {
                smfRow = new CropReportAcres();
            }
            if (cfRow == null)
            {
                cfRow = new CropReportAcres();
            }
            // SMF and CF are merged into one row. For example, 30.4 + 20.3 = 50.7 nominal acres
            // becomes 51 after Convert.ToInt32.
            int checkFieldsCount = Convert.ToInt32(smfRow.AcresNominal + cfRow.AcresNominal);
            double checkFieldsCountGPS = (smfRow.AcresGPS + cfRow.AcresGPS);
            crop3.CropAcres2 = checkFieldsCount.ToString();
            crop3.CropAcresGPS2 = checkFieldsCountGPS.ToString("F0");
            CropAcres2.Add(crop3);


            CropReportCropAcres2 crop4 = new CropReportCropAcres2();
            crop4.CropName2 = "Other";
            var otherRow = summary.Rows.FirstOrDefault((t) => { return t.Description == "Other"; });
            if (otherRow != null)
            {
                crop4.CropAcres2 = otherRow.AcresNominal.ToString();
                crop4.CropAcresGPS2 = otherRow.AcresGPS.ToString("F0");
            }
            else
            {
                otherRow = new CropReportAcres();
            }
            CropAcres2.Add(crop4);


            TotalAcres2 = (cerealRow.AcresNominal + broadleafRow.AcresNominal + smfRow.AcresNominal + cfRow.AcresNominal + otherRow.AcresNominal).ToString("F0");
            TotalAcresGPS2 = (cerealRow.AcresGPS + broadleafRow.AcresGPS + smfRow.AcresGPS + cfRow.AcresGPS + otherRow.AcresGPS).ToString("F0");

        }
        /// <summary>
        /// Takes rows only from crops whose crop group is exactly "Canola" and gives one row per
        /// canola category, rounded by "F0".
        /// </summary>
        private void GetCanolaSummary2()
        {
            var summary = totalAcresBuilder.GetCanolaSummary();
            foreach (var row in summary.Rows)
            {
                CropReportCropAcres3 cropSummary = new CropReportCropAcres3();
                cropSummary.CropName3 = ReportsHelper.CleanXML(row.Description);
                cropSummary.CropAcres3 = row.AcresNominal.ToString("F0");
                cropSummary.CropAcresGPS3 = row.AcresGPS.ToString("F0");
                CropAcres3.Add(cropSummary);
            }
            CropAcres3.Sort();
            var totals = summary.Totals();
            TotalAcres3 = Convert.ToInt32(totals.AcresNominal).ToString("F0");
            TotalAcresGPS3 = totals.AcresGPS.ToString("F0");
        }

        /// <summary>
        /// Each lentil category found among crops in the "Lentils" group becomes one row. Each row
        /// sums every accumulated crop whose LentilsCategory matches that category.
        /// </summary>
        private void GetLentilsSummary()
        {
            var summary = totalAcresBuilder.GetLentilsSummary();
            foreach (var row in summary.Rows)
            {
                LentilSummary lentilSummmary = new LentilSummary();
                lentilSummmary.LentilType = row.Description;
                lentilSummmary.LentilAcres = row.AcresNominal.ToString("F0");
                lentilSummmary.LentilAcresGPS = row.AcresGPS.ToString("F0");
                LentilsSummaries.Add(lentilSummmary);
            }
            // Sorted by LentilSummary.CompareTo, which puts the "Other" type after the named
            // types.
            LentilsSummaries.Sort();
            var totals = summary.Totals();
            TotalLentils = Convert.ToInt32(totals.AcresNominal).ToString("F0");
            TotalLentilsGPS = totals.AcresGPS.ToString("F0");
        }

        /// <summary>
        /// Serialization goes through the base class helper, using this concrete type so that all
        /// the public lists and strings above are written.
        /// </summary>
        public override string toXML()
        {
            return SerializeObject(typeof(CropReportXML));
        }



        /// <summary>
        /// Determine which crops were grown in the field over the past 5 years. 
        /// Always show all five years, with an empty entry if not available.
        /// </summary>
        public List<CropYearDescription> CropsForFiveYears(int lastYear, IField field, bool showAcresOnSecondLastYear)
        {
            // Walks from lastYear down to lastYear-4; for example, lastYear 10 gives years 10, 9,
            // 8, 7 and 6. A year with two plantings yields two entries, and a year with none
            // yields one entry with an empty description.
            List<CropYearDescription> results = new List<CropYearDescription>();

            for (int year = lastYear; year > lastYear - 5; year--)
            {
                bool isLastYear = year == lastYear;
                bool isSecondLastYear = year == lastYear - 1;
                List<ICropPlanting> crops = field.ICropPlantingsForYear(year);
                foreach (var crop in crops)
                {
                    CropYearDescription desc1 = new CropYearDescription();
                    // The entry's year comes from the planting record, not the loop counter, so
                    // the caller's crop-year comparison depends on the two matching.
                    desc1.CropYear = crop.CropYear;

                    desc1.Desc = crop.CropsAndVarietiesPlantedString();

                    List<ICropPlantingVariety> varieties = crop.IVarieties();
                    // Only the first variety supplies the crop and variety IDs, so a mixed
                    // planting is totalled entirely under its first variety.
                    if (varieties.Count > 0)
                    {
                        ICropVariety cropVariety = varieties[0].ICropVariety;
                        // IDs are set only for the two newest years of the window; older entries
                        // keep Guid.Empty.
                        if (isLastYear || isSecondLastYear)
                        {
                            desc1.FirstCropID = cropVariety.CropID;
                            desc1.FirstCropVarietyID = cropVariety.CropVarietyID;
                        }
                    }
                    if (isLastYear || isSecondLastYear)
                    {
                        // The entry is new, so adding to zero simply stores the planting's acres.
                        // Older years stay at zero and render as empty cells.
                        desc1.CropPlantingAcres += crop.Acres;
                        desc1.EstimatedAcresGPS = crop.IEstimatedAcresGPS();
                    }
                    results.Add(desc1);
                }
                if (crops.Count == 0)
                {
                    CropYearDescription descUnknown = new CropYearDescription();
                    descUnknown.CropYear = year;
                    results.Add(descUnknown);
                }
            }
            return results;
        }

        

    }
    /// <summary>
    /// One planting, or one empty year, within a field's five-year history, carrying what both the
    /// history row and the acre totals need.
    /// </summary>
    public class CropYearDescription
    {
        public int CropYear;
        public string Desc = "";
        public double CropPlantingAcres;
        public double EstimatedAcresGPS;
        public Guid FirstCropID = Guid.Empty;
        public Guid FirstCropVarietyID = Guid.Empty;
    }
    public class CropReportAcres
    {
        public string Description = "";
        public double AcresNominal = 0;
        public double AcresGPS = 0;
        public CropReportAcres()
        {

        }
        public CropReportAcres(string description, double acresNominal, double acresGPS)
        {
            Description = description;
            AcresNominal = acresNominal;
            AcresGPS = acresGPS;
        }
    }
    public class CropReportAcresSummaryTable
    {
        public string Description = "";
        public List<CropReportAcres> Rows = new List<CropReportAcres>();
        public CropReportAcresSummaryTable()
        {
            
        }
        /// <summary>
        /// Sums every row into one entry labelled "total"; an empty table gives zeros.
        /// </summary>
        public CropReportAcres Totals()
        {
            double nominalTotal = Rows.Sum((t) => { return t.AcresNominal; });
            double gpsTotal = Rows.Sum((t) => { return t.AcresGPS; });
            CropReportAcres total = new CropReportAcres("total", nominalTotal, gpsTotal);
            return total;
        }
    }
    /// <summary>
    /// Accumulates acres for the report's crop year, keyed by crop and variety. All stored values
    /// are in the farm's acre unit, so the summary tables can add them directly.
    /// </summary>
    public class CropReportTotalAcres
    {
        ICRDataContext dataContext;
        ICropRepository cropRepository = null;
        ICropVarietyRepository cropVarietyRepository;
        List<CropReportTotalAcres_Crop> cropTotals = new List<CropReportTotalAcres_Crop>();
        string farmAcresUnit = "";
        public CropReportTotalAcres(ICRDataContext dataContext, string farmAcresUnit)
        {
            this.dataContext = dataContext;
            cropRepository = dataContext.GetCropRepository();
            cropVarietyRepository = dataContext.GetCropVarietyRepository();
            this.farmAcresUnit = farmAcresUnit;
        }
        public void AddAcres(Guid cropID, Guid cropVarietyID, double acresNominal, double acresGPS, string fieldAcresUnit)
        {
            // A linear search over the existing totals; each distinct crop and variety pair is
            // stored once.
            CropReportTotalAcres_Crop totalCrop = cropTotals.FirstOrDefault((t) => { return t.CropID == cropID && t.CropVarietyID == cropVarietyID; });
            if (totalCrop == null)
            {
                // Repository lookups happen only the first time a pair is seen; later calls reuse
                // the cached entry.
                ICrop crop = cropRepository.GetByID(cropID);
                ICropVariety cropVariety = cropVarietyRepository.GetByID(cropVarietyID);
                totalCrop = new CropReportTotalAcres_Crop(crop, cropVariety);
                cropTotals.Add(totalCrop);
            }
            if (totalCrop != null)
            {
                // Units are compared as plain strings. When they differ, both figures are
                // converted from the field's unit to the farm's unit before they are added.
                if (fieldAcresUnit == farmAcresUnit)
                {
                    totalCrop.AddAcres(acresNominal, acresGPS);
                }
                else
                {
                    double acresNominal2 = AcresConverter.ConvertUnits(acresNominal, fieldAcresUnit, farmAcresUnit);
                    double acresGPS2 = AcresConverter.ConvertUnits(acresGPS, fieldAcresUnit, farmAcresUnit);
                    totalCrop.AddAcres(acresNominal2, acresGPS2);
                }

            }
        }

        /// <summary>
        /// Grand total across every crop and variety pair.
        /// </summary>
        public CropReportAcres GetTotalAcres()
        {
            double nominalTotal = cropTotals.Sum((t) => { return t.AcresNominal; });
            double gpsTotal = cropTotals.Sum((t) => { return t.AcresGPS; });
            CropReportAcres total = new CropReportAcres("total", nominalTotal, gpsTotal);
            return total;
        }
        /// <summary>
        /// Groups the totals by PlantGroup, producing rows in order of the first occurrence of each
        /// group.
        /// </summary>
        public CropReportAcresSummaryTable GetPlantGroupSummary()
        {
            CropReportAcresSummaryTable plantGroupSummary = new CropReportAcresSummaryTable();
            plantGroupSummary.Description = "Plant Group Summary";
            var plantGroups = cropTotals.Select((o) => { return o.PlantGroup; }).Distinct().ToList();
            foreach (var plantGroup in plantGroups)
            {
                var cropTotals2 = cropTotals.Where((t) => { return t.PlantGroup == plantGroup; }).ToList();
                double nominalTotal = cropTotals2.Sum((t) => { return t.AcresNominal; });
                double gpsTotal = cropTotals2.Sum((t) => { return t.AcresGPS; });
                plantGroupSummary.Rows.Add(new CropReportAcres(plantGroup, nominalTotal, gpsTotal));
            }
            return plantGroupSummary;
        }

        /// <summary>
        /// Groups the totals by CropGroup, producing rows in order of the first occurrence of each
        /// group.
        /// </summary>
        public CropReportAcresSummaryTable GetCropGroupSummary()
        {
            CropReportAcresSummaryTable cropGroupSummary = new CropReportAcresSummaryTable();
            cropGroupSummary.Description = "Crop Group Summary";
            var cropGroups = cropTotals.Select((o) => { return o.CropGroup; }).Distinct().ToList();
            foreach (var cropGroup in cropGroups)
            {
                var cropTotals2 = cropTotals.Where((t) => { return t.CropGroup == cropGroup; }).ToList();
                double nominalTotal = cropTotals2.Sum((t) => { return t.AcresNominal; });
                double gpsTotal = cropTotals2.Sum((t) => { return t.AcresGPS; });
                cropGroupSummary.Rows.Add(new CropReportAcres(cropGroup, nominalTotal, gpsTotal));
            }
            return cropGroupSummary;
        }
        public CropReportAcresSummaryTable GetCanolaSummary()
        {
            CropReportAcresSummaryTable canolaSummary = new CropReportAcresSummaryTable();
            canolaSummary.Description = "Canola Summary";
            // The crop group must equal "Canola" exactly, including case.
            var cropCanola = cropTotals.Where((t) => { return t.CropGroup == "Canola"; }).ToList();
            var canolaCategories = cropCanola.Select((o) => { return o.CanolaCategory; }).Distinct().ToList();
            foreach (var canolaCategory in canolaCategories)
            {
                var canolaTotals = cropCanola.Where((t) => { return t.CanolaCategory == canolaCategory; }).ToList();
                double nominalTotal = canolaTotals.Sum((t) => { return t.AcresNominal; });
                double gpsTotal = canolaTotals.Sum((t) => { return t.AcresGPS; });
                canolaSummary.Rows.Add(new CropReportAcres(canolaCategory, nominalTotal, gpsTotal));
            }
            return canolaSummary;
        }
        public CropReportAcresSummaryTable GetLentilsSummary()
        {
            CropReportAcresSummaryTable lentilsSummary = new CropReportAcresSummaryTable();
            lentilsSummary.Description = "Lentils Summary";
            var cropLentils = cropTotals.Where((t) => { return t.CropGroup == "Lentils"; }).ToList();
            var lentilsCategories = cropLentils.Select((o) => { return o.LentilsCategory; }).Distinct().ToList();
            foreach (var lentilCategory in lentilsCategories)
            {
                var lentilTotals = cropTotals.Where((t) => { return t.LentilsCategory == lentilCategory; }).ToList();
                double nominalTotal = lentilTotals.Sum((t) => { return t.AcresNominal; });
                double gpsTotal = lentilTotals.Sum((t) => { return t.AcresGPS; });
                lentilsSummary.Rows.Add(new CropReportAcres(lentilCategory, nominalTotal, gpsTotal));
            }
            return lentilsSummary;
        }

    }
    /// <summary>
    /// All values are strings so the serializer writes them as text. IsCurrentYear holds "true" or
    /// "false" for the stylesheet to test.
    /// </summary>
    [XmlType("CropYearRow")]
    public class CropYearRow
    {
        public string CropYear { get; set; } = "";
        public string Crop { get; set; } = "";
        public string Acres { get; set; } = "";
        public string AcresGPS { get; set; } = "";
        public string FieldAcresUnitAbbrev { get; set; } = "";
        public string IsCurrentYear { get; set; } = "false";

        public CropYearRow()
        {

        }
        public CropYearRow(string cropYear, string crop, string acres, string acresGPS, bool isCurrentYear, string acresUnitAbbrev)
        {

            CropYear = cropYear;
            Crop = crop;
            Acres = acres;
            AcresGPS = acresGPS;
            IsCurrentYear = isCurrentYear ? "true" : "false";
            // A leading space is always prepended, so an empty abbreviation becomes a single
            // space.
            FieldAcresUnitAbbrev = " " + acresUnitAbbrev;
        }
    }
    [XmlType("LentilSummary")]
    public class LentilSummary: IComparable<LentilSummary>
    {
        public string LentilType { get; set; } = "";
        public string LentilAcres { get; set; } = "";
        public string LentilAcresGPS { get; set; } = "";
        public LentilSummary()
        {

        }
        /// <summary>
        /// Any "Other" entry sorts after every named type; the rest are ordered by culture-aware
        /// string comparison of LentilType.
        /// </summary>
        int IComparable<LentilSummary>.CompareTo(LentilSummary other)
        {
            if (LentilType == "Other") return 1;
            if (other.LentilType == "Other") return -1;
            return LentilType.CompareTo(other.LentilType);
        }

    }


    /// <summary>
    /// Writes a page footer by string concatenation rather than the serializer, with tab indents
    /// and carriage-return line ends.
    /// </summary>
    public class CR_Page_Footer
    {
        public string DatePrinted;
        public string ConsultantInfoLine1;
        public string ConsultantInfoLine2;
        public string toXML()
        {
            string result = "" +
                "<PageFooter>\r" +
                "\t" + "<DatePrinted>" + DatePrinted + "</DatePrinted>\r" +
                "\t" + "<ConsultantInfoLine1>" + ReportsHelper.CleanXML(ConsultantInfoLine1) + "</ConsultantInfoLine1>\r" +
                "\t" + "<ConsultantInfoLine2>" + ReportsHelper.CleanXML(ConsultantInfoLine2) + "</ConsultantInfoLine2>\r" +
                "</PageFooter>\r";
            return result;
        }
        /// <summary>
        /// Fills the footer from a contact, cleaning the two consultant lines as they are stored.
        /// </summary>
        public void Load(IContact contact, string datePrinted)
        {
            DatePrinted = datePrinted;
            ConsultantInfoLine1 = ReportsHelper.CleanXML(contact.FullName);
            ConsultantInfoLine2 = ReportsHelper.CleanXML("cell:" + contact.Cellular);
        }
    }
}
