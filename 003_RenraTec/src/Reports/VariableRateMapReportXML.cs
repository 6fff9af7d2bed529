/*
 * Builds the data for a variable-rate map report. LoadReport walks each prescription attached to
 * the report and turns its field, crop history, map images, zone rates and nutrient averages into
 * one VariableRateMapReportField, which it appends to Fields. Five soil-test field areas are
 * looked up once per load and shared by every prescription. For each area, GetSoilTestRow reads
 * the most recent tests at the prescription date, and SetNutrients then fills the row's nutrient
 * columns from a nutrient summary. Image files are copied into the report's temporary directory,
 * falling back to the image from ReportsHelper.GetPlaceholderJPG when no file results. toXML then
 * writes the comment and every loaded field, in load order, for the XSL resources the constructor
 * registers.
 */
using RenraTec.Helper;
using RenraTec.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Linq;
namespace RenraTec.Reports
{
    /// <summary>
    /// Report whose XML is rendered through the XSL resources listed in the constructor. LoadReport
    /// has to run before toXML, because toXML only writes out what is already in Fields.
    /// </summary>
    public class VariableRateMapReportXML : GenericReport
    {
        /// <summary>
        /// Holds one entry per prescription, in the order the report returns them. LoadReport
        /// appends without clearing, so a second call adds a second set of entries after the first.
        /// </summary>
        public List<VariableRateMapReportField> Fields = new List<VariableRateMapReportField>();
        /// <summary>
        /// toXML writes this inside the ReportComment element after passing it through
        /// ReportsHelper.CleanXML. It starts as an empty string, which gives an empty element.
        /// </summary>
        private string ReportComment = "";

        /// <summary>
        /// The stylesheet named by the caller is registered first, under the VariableRateMapReport
        /// folder. It is followed by the master, header, footer, fungicide and soil-test sheets.
        /// xslFileName is left empty and xslIsGenerated is false.
        /// </summary>
        public VariableRateMapReportXML(string reportXslFileName)
        {
            this.xslFileName = "";
            this.ReportName = "MAPSReport";
            this.xslIsGenerated = false;
            this.xslFileResources.Add("VariableRateMapReport/" + reportXslFileName);
            this.xslFileResources.Add("Master.xsl");
            this.xslFileResources.Add("VariableRateMapReport/VariableRateMapsHeader.xsl");
            this.xslFileResources.Add("VariableRateMapReport/VariableRateMapsFooter.xsl");
            this.xslFileResources.Add("VariableRateMapReport/VariableRateMapsFungicide.xsl");
            this.xslFileResources.Add("VariableRateMapReport/VariableRateMapsSoilTests.xsl");
        }
        /// <summary>
        /// Caches the legend image path. An empty string means no copy has been made yet.
        /// </summary>
        private string _sybebexMapLegendPath = "";
        private string GetSybebexMapLegendPath()
        {
            // A copy is made only when the cache is empty. If the copy call returns an empty
            // string, the next call tries again. Any other result is kept, even a path with no
            // file behind it.
            if (_sybebexMapLegendPath == "")
            {
                // The embedded image is resized with ReportsHelper.getFOPImageSize, called with
                // the fixed arguments 210, 20 and 96, before it is written under
                // TempDirectoryPath.
                _sybebexMapLegendPath = Helper.ResourceHelper2.CopyEmbeddedResourceToTemporaryFileResized(this.TempDirectoryPath, "SybebexMapLegend.PNG", ReportsHelper.getFOPImageSize(210, 20, 96), Helper.CRImageResizeMode.Normal);
                if (System.IO.File.Exists(_sybebexMapLegendPath))
                {
                    // Backslashes become forward slashes only when the file exists. A path to a
                    // missing file is returned exactly as the copy call gave it.
                    _sybebexMapLegendPath = _sybebexMapLegendPath.Replace("\\", "/");
                }
            }
            return _sybebexMapLegendPath;
        }

        /// <summary>
        /// Fills Fields from every prescription of the report. All of them share the contact's logo
        /// and name, the farm name and one request date. The data context is stored on the report
        /// and is also handed to each prescription, so that later lookups use it.
        /// </summary>
        public void LoadReport(ICRDataContext dataContext, IVariableRateMapReport variableRateMapReport, IContact contact)
        {
            DataContext = dataContext;
            DateTime t0 = System.DateTime.Now;
            IFarm thisFarm = variableRateMapReport.IFarm;
            // The date is taken once, so every field's header and footer carry the same long date
            // string, formatted by the current culture.
            string dateRequested = System.DateTime.Now.ToLongDateString();
         

            //Soil Tests
            List<ISoilTestFieldArea> soilTestFieldAreas = new List<ISoilTestFieldArea>();
            // Each of the five soil-test field areas is looked up by its fixed name and added only
            // when found, keeping zone order. The soil-test loop further down pairs the area at
            // position i with the i-th pair of zones.
            var fieldArea1 = ISoilTestFieldArea_Manager.GetSoilTestFieldAreaByName(dataContext, "Zone 1,2");
            if ( fieldArea1 != null )
                soilTestFieldAreas.Add(fieldArea1);
            var fieldArea2 = ISoilTestFieldArea_Manager.GetSoilTestFieldAreaByName(dataContext, "Zone 3,4");
            if (fieldArea2 != null)
                soilTestFieldAreas.Add(fieldArea2);
            var fieldArea3 = ISoilTestFieldArea_Manager.GetSoilTestFieldAreaByName(dataContext, "Zone 5,6");
            if (fieldArea3 != null)
                soilTestFieldAreas.Add(fieldArea3);
            var fieldArea4 = ISoilTestFieldArea_Manager.GetSoilTestFieldAreaByName(dataContext, "Zone 7,8");
            if (fieldArea4 != null)
                soilTestFieldAreas.Add(fieldArea4);
            var fieldArea5 = ISoilTestFieldArea_Manager.GetSoilTestFieldAreaByName(dataContext, "Zone 9,10");
            if (fieldArea5 != null)
                soilTestFieldAreas.Add(fieldArea5);
            
            var company = contact.ICompany;
            // The company's VRSoilTestFormat string picks the layout number. Format2 gives 2 and
            // NextLevelAg gives 3; anything else, including null or an empty string, stays 1.
            int soilTestFormat = 1;
            if (company.VRSoilTestFormat == "Format2")
                soilTestFormat = 2;
            else if (company.VRSoilTestFormat == "NextLevelAg")
                soilTestFormat = 3;

            //Base Fields Setup
            foreach (var plimi in variableRateMapReport.IVariableRateMapReportPrescriptions())
            {
                DateTime t1 = System.DateTime.Now;

                var prescription = plimi.IVariableRatePrescription;
                // Set before any manager call below, because the NPKS calculation reads
                // prescription.DataContext rather than the dataContext argument.
                prescription.DataContext = dataContext;

                //Fertility Plan Stuff
                List<FertilityPlanCropPlantingBlendExtended> fertilityPlanCropPlantingBlendExtendeds = variableRateMapReport.IGetPrescriptionFertilityPlanCropPlantingBlendExtendeds(prescription);


                // A new field object is made for each prescription. Its Zones collection is
                // indexed 0 to 9 further down, so it relies on having at least ten zones.
                VariableRateMapReportField thisField = new VariableRateMapReportField();

                thisField.SoilTestFormat = soilTestFormat;

                //*************Header***************
                var consultantLogo = contact.ILogoFileReference();
                // The logo is copied into the temporary directory only when a reference exists in
                // the database. Otherwise ConsultantLogo keeps whatever value the new field
                // started with.
                if ( consultantLogo != null && consultantLogo.ExistsInDatabase )
                {
                    thisField.Header.ConsultantLogo = consultantLogo.CopyToTemporaryFile(this.TempDirectoryPath);
                }
                // File.Exists returns false for a null or empty path as well as for a missing
                // file. So any skipped or failed copy falls through to the image from
                // ReportsHelper.GetPlaceholderJPG.
                if ( System.IO.File.Exists(thisField.Header.ConsultantLogo) == false )
                {
                    thisField.Header.ConsultantLogo = ReportsHelper.GetPlaceholderJPG(new FilePathApp(this.TempDirectoryPath));
                }
                // The logo path is given forward slashes directly. The map and legend paths below
                // go through ReportsHelper.FOPCompatiblePath instead.
                thisField.Header.ConsultantLogo = thisField.Header.ConsultantLogo.Replace("\\", "/");

                thisField.Header.ConsultantInfoLine1 = contact.FullName;
                // The contact's cellular number gets the prefix cell: on both the header and the
                // footer lines.
                thisField.Header.ConsultantInfoLine2 = "cell:" + contact.Cellular;

                thisField.Header.Date = dateRequested;
                thisField.Header.FarmName = thisFarm.FarmName;

                //*************Footer***************
                thisField.Footer.ReportDate = dateRequested;
                thisField.Footer.ConsultantInfoLine1 = contact.FullName;
                thisField.Footer.ConsultantInfoLine2 = "cell:" + contact.Cellular;


                //*********NOTES********
                thisField.Notes = prescription.Notes;



                //*********MAPS******************
                string prescriptionType = "Standard";
                bool isFungicide = false;
                // Only the two fungicide prescription types change the type label, set a second
                // map name and mark the field as fungicide. Every other type stays Standard and
                // leaves Map2Name unset. isFungicide later decides whether a rate of 1 is shown.
                if (prescription.PrescriptionType == "VR Fungicide - Imagery")
                {
                    prescriptionType = "FungicideImagery";
                    thisField.Map2Name = prescription.Map2Name;
                    isFungicide = true;
                }
                else if (prescription.PrescriptionType == "VR Fungicide - WELSAREX")
                {
                    prescriptionType = "FungicideWelsaRex";
                    // The WELSAREX type uses a fixed second map name instead of the prescription's
                    // Map2Name.
                    thisField.Map2Name = "SYBEBEX MAP";
                    isFungicide = true;
                }
                thisField.PrescriptionType = prescriptionType;

                //PATHS FOR MAP1
                var field = prescription.IField;
                thisField.Landlocation = field.LandLocation;
                thisField.FieldName = field.FieldName;
                // Nominal and GPS acres are stored as plain ToString text with no rounding. The
                // unit headings and the yield-goal units are all derived from the field's
                // AcresUnit.
                thisField.Acres = field.AcresNominal.ToString();
                thisField.AcresGPS = field.AcresGPS.ToString();
                thisField.AcresUnitHeading = AcresConverter.AcresUnitHeading(field.AcresUnit);
                thisField.AcresUnitHeadingShort = AcresConverter.AcresUnitHeadingShort(field.AcresUnit);
                thisField.YieldGoalUnits = AcresConverter.AcresUnitToYieldGoalUnits(field.AcresUnit);


                var cropPlanting = prescription.ICropPlanting;
                thisField.CurrentCrop = cropPlanting.CropsAndVarietiesPlantedString();
                thisField.CurrentCropYear = cropPlanting.CropYear.ToString();

                // Crop history comes from plantings in the year before the current crop year.
                int lastCropYear = cropPlanting.CropYear - 1;
                var cropPlantings = field.ICropPlantingsForYear(lastCropYear);
                // At most two plantings of that year are shown: the first in LastCrop and the
                // second in LastCrop2. When there are none, both keep their defaults.
                if (cropPlantings.Count > 0)
                {
                     thisField.LastCrop = cropPlantings[0].CropsAndVarietiesPlantedString();
                     thisField.LastCropYear = cropPlantings[0].CropYear.ToString();
                }
                if (cropPlantings.Count > 1)
                {
                     thisField.LastCrop2 = cropPlantings[1].CropsAndVarietiesPlantedString();
                     thisField.LastCropYear2 = cropPlantings[1].CropYear.ToString();
                }


                // Both maps follow the same pattern. The stored file is copied when it exists in
                // the database, a missing result is replaced by the GetPlaceholderJPG image, and
                // the path is then normalised through FOPCompatiblePath.
                var vrMapReference1 = prescription.IMapFileReference1;
                if (vrMapReference1 != null && vrMapReference1.ExistsInDatabase)
                {
                    thisField.VRMap1Path = vrMapReference1.CopyToTemporaryFile(this.TempDirectoryPath);
                }
                //for demonstration without a map
                if (System.IO.File.Exists(thisField.VRMap1Path) == false)
                {
                    // This also covers prescriptions with no first map reference at all, so the
                    // report always has an image file to point at.
                    thisField.VRMap1Path = ReportsHelper.GetPlaceholderJPG(new FilePathApp(this.TempDirectoryPath));
                }
                thisField.VRMap1Path = ReportsHelper.FOPCompatiblePath(thisField.VRMap1Path);

                //MAP2
                var vrMapReference2 = prescription.IMapFileReference2;
                if (vrMapReference2 != null && vrMapReference2.ExistsInDatabase)
                {
                    thisField.VRMap2Path = vrMapReference2.CopyToTemporaryFile(this.TempDirectoryPath);
                }
                //for demonstration without a map
                if (System.IO.File.Exists(thisField.VRMap2Path) == false)
                {
                    thisField.VRMap2Path = ReportsHelper.GetPlaceholderJPG(new FilePathApp(this.TempDirectoryPath));
                }
                // After this line the second map path has the same form as the first, whether it
                // came from the database or from the fallback image.
                thisField.VRMap2Path = ReportsHelper.FOPCompatiblePath(thisField.VRMap2Path);

                {

                    // The legend image is copied only for the two fungicide types. Every other
                    // type always ends up with the fallback image, even when it has a legend
                    // reference.
                    if ( prescription.PrescriptionType == "VR Fungicide - Imagery"
                         || prescription.PrescriptionType == "VR Fungicide - WELSAREX")
                    {
                        var vrLegend1Reference = prescription.ILegendFileReference1;
                        if (vrLegend1Reference != null && vrLegend1Reference.ExistsInDatabase)
                        {
                            thisField.VRLegend1Path = vrLegend1Reference.CopyToTemporaryFile(this.TempDirectoryPath);
                        }
                    }
                    //for demonstration without a map
                    if (System.IO.File.Exists(thisField.VRLegend1Path) == false)
                    {
                        thisField.VRLegend1Path = ReportsHelper.GetPlaceholderJPG(new FilePathApp(this.TempDirectoryPath));
                    }
                    thisField.VRLegend1Path = ReportsHelper.FOPCompatiblePath(thisField.VRLegend1Path);
                }

                //******Prescription Stuff********
                thisField.PrescriptionFileName = prescription.PrescriptionFileName;
                // The prescription file name and controller type are copied as text, with no
                // lookup.
                thisField.MachineController = prescription.MachineControllerType;




                //*************Fertility Plan, Zone Info and Soil Tests***************
                //Prescription Data
                DateTime t9 = System.DateTime.Now;
                DateTime t2 = System.DateTime.Now;
                DateTime t3 = System.DateTime.Now;
                DateTime t4 = System.DateTime.Now;
                DateTime t5 = System.DateTime.Now;
                DateTime t7 = System.DateTime.Now;
                DateTime t8 = System.DateTime.Now;
                // Starts as an empty legend and is replaced only when the prescription data is
                // version 1.
                VariableRateLegend_Data_V1 legend = new VariableRateLegend_Data_V1();
                {
                    // Everything from here to the soil-test rows depends on the prescription data
                    // being VariableRatePrescription_Data_V1. Any other result leaves this field's
                    // zone, product, nutrient and soil-test values at their defaults, and the
                    // field is still added to Fields.
                    IVariableRatePrescription_Data prescriptionDataGeneric = IVariableRatePrescription_Manager.GetPrescriptionData(prescription);

                    if (prescriptionDataGeneric is VariableRatePrescription_Data_V1)
                    {
                        t2 = System.DateTime.Now;
                        VariableRatePrescription_Data_V1 prescriptionData = (VariableRatePrescription_Data_V1)prescriptionDataGeneric;

                        // The zone count is stored as given. The loops below still walk all ten
                        // zone slots whatever the count.
                        thisField.NumZones = prescriptionData.NumberOfZones;


                        //SHORT PG 1 AND LONG PG2 INFO
                        //Zone Info


                        //Legend
                        legend = VariableRateLegend_Data_V1.Load(prescriptionData.LegendColors);
                        t3 = System.DateTime.Now;
                        // Ten zones are copied, so ZoneAcres, YieldGoals and the legend must cover
                        // indexes 0 to 9. Acres and yield goals are plain ToString text; colour
                        // and name come from the legend.
                        for (int i = 0; i < 10; i++)
                        {
                            thisField.Zones[i].ZoneAcres = prescriptionData.ZoneAcres[i].ToString();
                            thisField.Zones[i].ZoneYieldGoal = prescriptionData.YieldGoals[i].ToString();

                            //legend color and name
                            thisField.Zones[i].ZoneColor = legend.GetZoneColor(i);
                            thisField.Zones[i].ZoneName = legend.GetZoneName(i);
                        }
                        // The average yield goal is rounded to one decimal, so 42.36 becomes 42.4.
                        // The same text is reused as YieldGoal.
                        thisField.YieldGoalAverage = prescriptionData.YieldGoalAverage.ToString("0.0");
                        thisField.YieldGoal = thisField.YieldGoalAverage;

                        //Blend Summary

                        thisField.Product1 = prescriptionData.Products[0].ProductName;
                        // Only product 1 carries a unit. Products 1 to 5 come from Products[0] to
                        // Products[4], so the data must hold at least five products.
                        thisField.Product1Unit = prescriptionData.Products[0].ProductUnit;
                        thisField.Product2 = prescriptionData.Products[1].ProductName;
                        thisField.Product3 = prescriptionData.Products[2].ProductName;
                        thisField.Product4 = prescriptionData.Products[3].ProductName;
                        thisField.Product5 = prescriptionData.Products[4].ProductName;

                        // For each of the five product names, the matching fertility-plan blend is
                        // found in the report's blend list for this prescription. fpcps[k] lines
                        // up with Products[k] in the NPKS call below.
                        FertilityPlanCropPlantingBlendExtended[] fpcps = new FertilityPlanCropPlantingBlendExtended[5];
                        fpcps[0] = FertilityPlanCropPlantingBlendExtended.FindFertilityPlanCropPlantingBlendExtended(thisField.Product1, fertilityPlanCropPlantingBlendExtendeds, prescription, prescription.PrescriptionFileName);
                        fpcps[1] = FertilityPlanCropPlantingBlendExtended.FindFertilityPlanCropPlantingBlendExtended(thisField.Product2, fertilityPlanCropPlantingBlendExtendeds, prescription, prescription.PrescriptionFileName);
                        fpcps[2] = FertilityPlanCropPlantingBlendExtended.FindFertilityPlanCropPlantingBlendExtended(thisField.Product3, fertilityPlanCropPlantingBlendExtendeds, prescription, prescription.PrescriptionFileName);
                        fpcps[3] = FertilityPlanCropPlantingBlendExtended.FindFertilityPlanCropPlantingBlendExtended(thisField.Product4, fertilityPlanCropPlantingBlendExtendeds, prescription, prescription.PrescriptionFileName);
                        fpcps[4] = FertilityPlanCropPlantingBlendExtended.FindFertilityPlanCropPlantingBlendExtended(thisField.Product5, fertilityPlanCropPlantingBlendExtendeds, prescription, prescription.PrescriptionFileName);



                        // Accumulates the acres where product 1 is applied: zones whose raw rate
                        // is non-zero and not shown as Off.
                        double offAcres = 0;
                        //Zones Info
                        for (int zone = 0; zone < 5; zone++)
                        {
                            // The outer variable zone indexes the product (0 to 4) and itemIndex
                            // indexes the zone (0 to 9). Each zone therefore collects five product
                            // rates and five NPKS contributions.
                            for (int itemIndex = 0; itemIndex < 10; itemIndex++)  //loop through all 10 zones
                            {
                                // Rates are turned into plain ToString text first, so the checks
                                // below match exact strings. A rate of 1.0 prints as 1 and is
                                // matched as well.
                                string prodRate = prescriptionData.Products[zone].ZoneRates[itemIndex].ToString();

                                // -10000 and -10001 are shown as Off and On. A rate of 0 shows
                                // blank, and a rate of 1 shows blank unless the prescription is a
                                // fungicide. For example, -10000 displays Off and 2.5 displays
                                // 2.5.
                                if (prodRate == "-10000")
                                    prodRate = "Off";
                                else if (prodRate == "-10001")
                                    prodRate = "On";

                                //zero
                                if (String.Compare(prodRate, "0") == 0)
                                    prodRate = "";

                                //turn off VR MAP product 2 = 1
                                if (String.Compare(prodRate, "1") == 0 && isFungicide == false)
                                    prodRate = "";


                                // ZoneProducts[zone] keeps the product order, so column k of a
                                // zone row holds product k+1.
                                thisField.Zones[itemIndex].ZoneProducts[zone] = prodRate;
                                // GetNPKS_LbsPerAcre gets the 1-based zone number, itemIndex + 1.
                                // Its result is added to the zone's running npks, so all five
                                // products are summed for each zone.
                                thisField.Zones[itemIndex].npks += IVariableRatePrescription_Manager.GetNPKS_LbsPerAcre(prescription.DataContext, fpcps[zone], prescriptionData.Products[zone], (itemIndex + 1));

                                if (zone == 0)
                                {
                                    // Each zone is counted once, on the first product only. The
                                    // check uses the raw rate, so a zone at rate 1 whose text was
                                    // blanked still counts as applied. A zone at 0 or -10000 does
                                    // not count.
                                    if (prescriptionData.Products[zone].ZoneRates[itemIndex] != 0 && prodRate != "Off")
                                    {
                                        offAcres += prescriptionData.ZoneAcres[itemIndex];
                                    }
                                }
                            }
                        }

                        //zone average calculation
                        SolverNutrients nutrientTotal = new SolverNutrients();
                        double acreTotal = 0;
                        for (int i = 0; i < thisField.Zones.Count; i++)
                        {
                            // Area-weighted average across zones: each zone's NPKS is scaled by
                            // its acres, summed, and divided by the total acres. For example, 50
                            // lbs on 10 acres and 100 lbs on 30 acres give (500 + 3000) / 40 =
                            // 87.5 lbs per acre.
                            nutrientTotal += new SolverNutrients(thisField.Zones[i].npks) * prescriptionData.ZoneAcres[i];
                            acreTotal += prescriptionData.ZoneAcres[i];
                        }
                        thisField.NutrientAverage = (nutrientTotal / acreTotal).ToNPKS_lbsPerAcre();


                        //zone averages for Product 1 - 5
                        double[] averages = prescriptionData.ProductAverages;
                        string[] averageStrings = new string[5];
                        // Only positive averages are printed, with one decimal, so 12.34 becomes
                        // 12.3. A zero or negative average leaves that product's average blank.
                        for (int i = 0; i < 5; i++)
                        {
                            if (averages[i] > 0)
                            {
                                averageStrings[i] = averages[i].ToString("0.0");
                            }
                            else
                            {
                                averageStrings[i] = "";
                            }
                        }

                        thisField.Product1Avg = averageStrings[0];
                        thisField.Product2Avg = averageStrings[1];
                        thisField.Product3Avg = averageStrings[2];
                        thisField.Product4Avg = averageStrings[3];
                        thisField.Product5Avg = averageStrings[4];

                        //Protein Goal
                        thisField.ProteinGoal = prescriptionData.ProteinGoal;

                        //Percent of field by zone for product1

                        double totalAcres = prescriptionData.TotalAcres;
                        // A zero total is replaced by 1, so the divisions below stay finite. In
                        // that case each percentage is just the pair's acres times 100.
                        if (totalAcres == 0) totalAcres = 1;

                        double[] zoneAcres = prescriptionData.ZoneAcres;
                        t4 = System.DateTime.Now;
                        // The ten zones are folded into five pairs, zones 1+2 through 9+10,
                        // matching the five soil-test field area names. For example, 10 and 15
                        // acres in zones 1 and 2 of a 100-acre total give 25 percent.
                        List<double> percentOfFieldByZone = new List<double>()
                        {
                             100 * (zoneAcres[0]+zoneAcres[1])/totalAcres,
                             100 * (zoneAcres[2]+zoneAcres[3])/totalAcres,
                             100 * (zoneAcres[4]+zoneAcres[5])/totalAcres,
                             100 * (zoneAcres[6]+zoneAcres[7])/totalAcres,
                             100 * (zoneAcres[8]+zoneAcres[9])/totalAcres,
                        };

                        double percentOfFieldOff = 0;
                        if (totalAcres != 0)
                        {
                            // The share of total acres outside offAcres, as a percentage. For
                            // example, 80 applied acres out of 100 give 100 * (1 - 0.8) = 20,
                            // shown as 20%. The format 0.# keeps at most one decimal, so 12.5
                            // stays 12.5%.
                            percentOfFieldOff = 100 * (1 - offAcres / totalAcres);
                        }
                        thisField.PercentOfFieldOff = percentOfFieldOff.ToString("0.#") + "%";





                        t5 = System.DateTime.Now;

                        //*Soil Tests**

                        //There are 5 Soil Test Field Areas
                        int maxSoilTestNYear = prescription.IGetMaxSoilTestNYear(soilTestFieldAreas);
                        // The latest N soil-test year across the five areas sets which years get N
                        // columns. The same list drives both the titles here and the N1 to N3
                        // values in each soil-test row, so the two stay aligned.
                        List<int> MostRecentThreeNYears = prescription.IGetMostRecentThreeNYears(maxSoilTestNYear);

                        t7 = System.DateTime.Now;
                        //Titles for N
                        int i2 = 0;
                        foreach (int nYear in MostRecentThreeNYears)
                        {
                            string nTitle = nYear.ToString();
                            string nTitleThisYear = "";
                            // Only a four-character year gets a title, made from its last two
                            // digits; a year ending in 21 gives N(21). Any other length leaves
                            // that title blank, and a fourth or later year sets no title.
                            if (nTitle.Length == 4)
                            {
                                nTitleThisYear = "N(" + nTitle.Substring(2, 2) + ")";
                            }
                            if (i2 == 0)
                                thisField.N1Title = nTitleThisYear;
                            if (i2 == 1)
                                thisField.N2Title = nTitleThisYear;
                            if (i2 == 2)
                                thisField.N3Title = nTitleThisYear;
                            i2 += 1;
                        }



                        t8 = System.DateTime.Now;
                        //Soil Tests
                        for (int i = 0; i < 5; i++)
                        {
                            // One row per field-area pair, in zone order, each carrying that
                            // pair's percent of field. The argument true is passed as Use_P_Olsen.
                            thisField.SoilTests.Add(GetSoilTestRow(soilTestFieldAreas[i], percentOfFieldByZone[i], prescription, field, thisFarm, true, maxSoilTestNYear, MostRecentThreeNYears));
                        }
                    }
                }

                DateTime t10 = System.DateTime.Now;

                TimeSpan ts1 = (t9 - t1);
                double setup = ts1.TotalMilliseconds;

                TimeSpan ts2 = (t2 - t9);
                double prescriptionData1 = ts2.TotalMilliseconds;

                TimeSpan ts3 = (t3 - t2);
                double legend1 = ts3.TotalMilliseconds;

                TimeSpan ts4 = (t4 - t3);
                double zone1 = ts4.TotalMilliseconds;

                TimeSpan ts5 = (t5 - t4);
                double zone2 = ts5.TotalMilliseconds;

                TimeSpan ts6 = (t7 - t5);
                double fertility = ts6.TotalMilliseconds;

                TimeSpan ts7 = (t8 - t7);
                double soilTest1 = ts7.TotalMilliseconds;

                TimeSpan ts8 = (t10 - t8);
                double soilTest2 = ts8.TotalMilliseconds;

                // The field is added whether or not its prescription data was version 1.
                Fields.Add(thisField);
            }

            TimeSpan tsTotal = (System.DateTime.Now - t0);
            double total = tsTotal.TotalMilliseconds;
        }

        /// <summary>
        /// Builds one soil-test table row for a field area. It sets the percent of field, the area
        /// name and the test date, takes values from the most recent tests at the prescription
        /// date, then adds the full nutrient set from SetNutrients, the texture and up to three
        /// yearly N values.
        /// </summary>
        private VariableRateMapReportSoilTest GetSoilTestRow(ISoilTestFieldArea soilTestFieldArea, double PercentOfField, IVariableRatePrescription variableRatePrescription, IField field, IFarm farm, bool Use_P_Olsen, int MaxSoilTestNYear, List<int> MostRecentThreeNYears)
        {
            VariableRateMapReportSoilTest soilTestRow = new VariableRateMapReportSoilTest();

            // Rounded to a whole number, so 24.6 becomes 25.
            soilTestRow.PercentOfField = string.Format("{0:0}", PercentOfField);

            var soilTestFieldAreaID = soilTestFieldArea.SoilTestFieldAreaID;
            soilTestRow.FieldAreaName = soilTestFieldArea.FieldArea;
            // All tests for the area are fetched once and reused for every lookup below.
            List<ISoilTest> allSoilTestsForFieldArea = field.ISoilTestsForFieldArea(soilTestFieldAreaID);

            ISoilTest soilTestForFieldArea = field.IMostRecentSoilTestForFieldAreaAtDate(allSoilTestsForFieldArea, variableRatePrescription.PrescriptionDate);
            // The most recent complete test supplies the date. When there is none, it falls back
            // to the most recent test of any kind, so it is never null when hasSoilTest is true.
            ISoilTest mostRecentCompleteSoilTestsForFieldAreaAtDate = IField_Manager.MostRecentCompleteSoilTestsForFieldAreaAtDate(field, allSoilTestsForFieldArea, variableRatePrescription.PrescriptionDate);
            if (mostRecentCompleteSoilTestsForFieldAreaAtDate == null)
            {
                mostRecentCompleteSoilTestsForFieldAreaAtDate = soilTestForFieldArea;
            }


            bool hasSoilTest = (soilTestForFieldArea != null);
            if (hasSoilTest == true)
            {
                // The report date is shifted to the farm's local time and printed as short month,
                // two-digit day and year.
                DateTime localTime = IFarm_Manager.ToFarmLocalTime(mostRecentCompleteSoilTestsForFieldAreaAtDate.ReportDate, farm);
                soilTestRow.CMPTDate = string.Format("{0:MMM dd, yyyy}", localTime);

                // SetNutrients, further down, assigns again every value set in this block except
                // CMPTDate: OM, pH, P, K, S, Cl, Zn, Cu, B, salinity, calcium, magnesium, CEC and
                // Mn. Its values are the ones the row ends up with.
                NutrientsSummaryList ns = IVariableRatePrescription_Manager.GetMostRecentNutrientsForFieldArea(variableRatePrescription, allSoilTestsForFieldArea);
                string OMPercent = ns.OMPercent;
                string pH = ns.pH;
                string P = ns.P;
                string K = ns.K;
                string S = ns.S;
                string CL = ns.Cl;
                string Zn = ns.Zn;
                string Cu = ns.Cu;
                string B = ns.B;
                string Salinity = ns.Salinity;

                string Calcium_ppm = ns.Calcium_ppm;
                string Magnesium_ppm = ns.Magnesium_ppm;
                string CEC = ns.CEC;
                string Mn = ns.Mn;


                // Unparsable text, including null or empty, falls back to 0, so OM prints 0.0
                // rather than blank. A value of 7 prints as 7.0.
                double OMPercent_Val = 0;
                if (!Double.TryParse(OMPercent, out OMPercent_Val))
                {
                    OMPercent_Val = 0;
                }
                soilTestRow.OMPercent = string.Format("{0:0.0}", OMPercent_Val);

                double pH_Val = 0;
                if (!Double.TryParse(pH, out pH_Val))
                {
                    pH_Val = 0;
                }
                soilTestRow.PH = string.Format("{0:0.0}", pH_Val);

                soilTestRow.P = P;
                soilTestRow.K = K;
                soilTestRow.S = S;
                soilTestRow.CL = CL;
                soilTestRow.Calcium_ppm = Calcium_ppm;
                soilTestRow.Magnesium_ppm = Magnesium_ppm;
                soilTestRow.CEC = CEC;

                soilTestRow.Mn = Mn;

                double Zn_Val = 0;
                if (!Double.TryParse(Zn, out Zn_Val))
                {
                    Zn_Val = 0;
                }
                soilTestRow.Zn = string.Format("{0:0.0}", Zn_Val);

                double Cu_Val = 0;
                if (!Double.TryParse(Cu, out Cu_Val))
                {
                    Cu_Val = 0;
                }
                soilTestRow.Cu = string.Format("{0:0.0}", Cu_Val);
                double B_Val = 0;
                if (!Double.TryParse(B, out B_Val))
                {
                    B_Val = 0;
                }
                soilTestRow.B = string.Format("{0:0.0}", B_Val);
                double Salinity_Val = 0;
                // Salinity is parsed only when it is not the empty string. Empty text prints 0.00,
                // and 1.5 prints 1.50.
                if (String.Compare(Salinity, "") != 0)
                {
                    Salinity_Val = Double.Parse(Salinity);
                }
                soilTestRow.Salinity = string.Format("{0:0.00}", Salinity_Val);
            }


            SoilTestSampleIDInfo stsin = field.ISoilTestSampleName(soilTestFieldAreaID);
            string SoilTestSampleName = stsin.SoilTestSampleName;
            Guid soilTestSampleNameID = stsin.SoilTestSampleNameID;



            ISoilTest texture = variableRatePrescription.ISoilTestForFieldArea(allSoilTestsForFieldArea);
            // Texture is set only from a test that exists in the database. SetNutrients later
            // assigns ns.Texture to the same property.
            if (texture != null && texture.ExistsInDatabase)   //process soil test retrieved
            {
                soilTestRow.Texture = texture.Texture;
            }


            SetNutrients(variableRatePrescription, Use_P_Olsen, soilTestRow, allSoilTestsForFieldArea);

            // N (loading most recent 3 years)
            int i = 0;
            // Walks the same year list used for the N titles. The first three years fill N1, N2
            // and N3 in order, and each value is limited to zero decimals.
            foreach (int thisYear in MostRecentThreeNYears)
            {
                string N = IVariableRatePrescription_Manager.GetNForFieldAreaAndYear(variableRatePrescription, allSoilTestsForFieldArea.Cast<ISoilTest>().ToList(), thisYear);
                N = DoubleString_Helper.LimitDecimals(N, 0);

                if (i == 0)
                {
                    soilTestRow.N1 = N;
                }
                else if (i == 1)
                {
                    soilTestRow.N2 = N;
                }
                else if (i == 2)
                {
                    soilTestRow.N3 = N;
                }
                i++;
            }

            // A row is returned even when the area has no soil test. CMPTDate then keeps its
            // default, while SetNutrients and the N loop still run.
            return soilTestRow;
        }

        /// <summary>
        /// Copies the area's nutrient summary into the row. Numeric text is rounded with
        /// DoubleString_Helper: ExactDecimals for OM, pH, Zn and Cu, and LimitDecimals for most
        /// other readings. Ratios, unit strings and text fields are copied unchanged.
        /// </summary>
        private static void SetNutrients(IVariableRatePrescription variableRatePrescription, bool Use_P_Olsen, VariableRateMapReportSoilTest SoilTestRow, List<ISoilTest> allSoilTestsForFieldArea)
        {
            NutrientsSummaryList ns = IVariableRatePrescription_Manager.GetMostRecentNutrientsForFieldArea(variableRatePrescription, allSoilTestsForFieldArea);

            string B = ns.B;
            string Salinity = ns.Salinity;

            SoilTestRow.OMPercent = DoubleString_Helper.ExactDecimals(ns.OMPercent, 1);
            SoilTestRow.PH = DoubleString_Helper.ExactDecimals(ns.pH, 1);
            // P is blank when there is no consolidated value. Otherwise it is the whole-number
            // value, followed by its source in parentheses when a source is given; source X gives
            // the value then (X).
            SoilTestRow.P = string.IsNullOrWhiteSpace(ns.P_Consolidated) ? String.Empty : (string.IsNullOrWhiteSpace(ns.P_ConsolidatedSource) ? DoubleString_Helper.LimitDecimals(ns.P_Consolidated, 0) : (DoubleString_Helper.LimitDecimals(ns.P_Consolidated, 0) + " (" + ns.P_ConsolidatedSource + ")"));
            SoilTestRow.K = DoubleString_Helper.LimitDecimals(ns.K, 0);
            // The sample depth range comes from SoilTestHelper, called with 8 and 24 as arguments.
            // Its two inch values are then used to convert sulfur and chloride to pounds.
            var sample = SoilTestHelper.GetSampleDepthInInches(SoilTestRow.SampleDepth, 8, 24);
            double topInchFirst = sample.Item1;
            double bottomInchFirst = sample.Item2;

            string convertedSulfur = UnitConversion.ConvertNutrientToPounds(ns.S_Consolidated, ns.S_ConsolidatedUnit, topInchFirst, bottomInchFirst);
            SoilTestRow.S = DoubleString_Helper.LimitDecimals(convertedSulfur, 0);

            string convertedCL = UnitConversion.ConvertNutrientToPounds(ns.Cl_Consolidated, ns.Cl_ConsolidatedUnit, topInchFirst, bottomInchFirst);
            SoilTestRow.CL = DoubleString_Helper.LimitDecimals(convertedCL, 0);
            SoilTestRow.Zn = DoubleString_Helper.ExactDecimals(ns.Zn, 1);
            SoilTestRow.Cu = DoubleString_Helper.ExactDecimals(ns.Cu, 1);

            // B and salinity use the same fallbacks as in GetSoilTestRow: unparsable B prints 0.0
            // and empty salinity prints 0.00.
            double B_Val = 0;
            if (!Double.TryParse(B, out B_Val))
            {
                B_Val = 0;
            }
            SoilTestRow.B = string.Format("{0:0.0}", B_Val);

            double Salinity_Val = 0;
            if (String.Compare(Salinity, "") != 0)
            {
                Salinity_Val = Double.Parse(Salinity);
            }
            SoilTestRow.Salinity = string.Format("{0:0.00}", Salinity_Val);









            // From here, each reading passes through LimitDecimals with the decimal count given as
            // its second argument. Most use 0; subsoil salinity uses 2, and the pH, ratio and H3A
            // phosphorus readings use 1.
            SoilTestRow.NO3_0_6 = DoubleString_Helper.LimitDecimals(ns.NO3_0_6, 0);
            SoilTestRow.NO3_6_24 = DoubleString_Helper.LimitDecimals(ns.NO3_6_24, 0);
            SoilTestRow.Total_N = DoubleString_Helper.LimitDecimals(ns.Total_N, 0);
            SoilTestRow.NO3 = DoubleString_Helper.LimitDecimals(ns.NO3, 0);
            SoilTestRow.NO3_SubSoil = DoubleString_Helper.LimitDecimals(ns.NO3Subsoil, 0);
            SoilTestRow.VAST = DoubleString_Helper.LimitDecimals(ns.VAST, 0);
            SoilTestRow.SLAN = DoubleString_Helper.LimitDecimals(ns.SLAN, 0);
            SoilTestRow.P_Bray = DoubleString_Helper.LimitDecimals(ns.P_Bray, 0);
            SoilTestRow.P_Olsen = DoubleString_Helper.LimitDecimals(ns.P_Olsen, 0);
            SoilTestRow.Calcium_ppm = DoubleString_Helper.LimitDecimals(ns.Calcium_ppm, 0);
            SoilTestRow.Magnesium_ppm = DoubleString_Helper.LimitDecimals(ns.Magnesium_ppm, 0);
            SoilTestRow.Mn = DoubleString_Helper.LimitDecimals(ns.Mn, 0);
            SoilTestRow.Fe = DoubleString_Helper.LimitDecimals(ns.Fe, 0);
            SoilTestRow.Al = DoubleString_Helper.LimitDecimals(ns.Al, 0);
            SoilTestRow.Na = DoubleString_Helper.LimitDecimals(ns.Na, 0);
            SoilTestRow.Salinity_SubSoil = DoubleString_Helper.LimitDecimals(ns.SalinitySubSoil, 2);
            SoilTestRow.ExcessLime = DoubleString_Helper.LimitDecimals(ns.ExcessLime, 1);
            SoilTestRow.PH_SubSoil = DoubleString_Helper.LimitDecimals(ns.PH_SubSoil, 1);
            SoilTestRow.PH_Buffer = DoubleString_Helper.LimitDecimals(ns.PH_Buffer, 1);
            SoilTestRow.CEC = DoubleString_Helper.LimitDecimals(ns.CEC, 1);
            SoilTestRow.Solvita = DoubleString_Helper.LimitDecimals(ns.Solvita, 0);
            SoilTestRow.H2O_Nitrate = DoubleString_Helper.LimitDecimals(ns.H2O_Nitrate, 0);
            SoilTestRow.H2O_Ammoniacal = DoubleString_Helper.LimitDecimals(ns.H2O_Ammoniacal, 0);
            SoilTestRow.CN_Ratio = DoubleString_Helper.LimitDecimals(ns.CN_Ratio, 1);
            SoilTestRow.Organic_N_WEON = DoubleString_Helper.LimitDecimals(ns.Organic_N_WEON, 0);
            SoilTestRow.Inorganic_N = DoubleString_Helper.LimitDecimals(ns.Inorganic_N, 0);
            SoilTestRow.MacWEON = DoubleString_Helper.LimitDecimals(ns.MacWEON, 0);
            SoilTestRow.WEOC = DoubleString_Helper.LimitDecimals(ns.WEOC, 0);
            SoilTestRow.Total_Est_N_Release = DoubleString_Helper.LimitDecimals(ns.Total_Est_N_Release, 0);
            SoilTestRow.Total_P_H3A = DoubleString_Helper.LimitDecimals(ns.Total_P_H3A, 1);
            SoilTestRow.Inorganic_P_H3A = DoubleString_Helper.LimitDecimals(ns.Inorganic_P_H3A, 1);
            SoilTestRow.Organic_P_H3A = DoubleString_Helper.LimitDecimals(ns.Organic_P_H3A, 1);
            SoilTestRow.Available_P2O5 = DoubleString_Helper.LimitDecimals(ns.Available_P2O5, 0);
            SoilTestRow.P_Sat = DoubleString_Helper.LimitDecimals(ns.P_Sat, 0);
            SoilTestRow.K_H3A = DoubleString_Helper.LimitDecimals(ns.K_H3A, 0);
            SoilTestRow.Ca_H3A = DoubleString_Helper.LimitDecimals(ns.Ca_H3A, 0);
            SoilTestRow.Ca_Sat = DoubleString_Helper.LimitDecimals(ns.Ca_Sat, 0);
            SoilTestRow.Fe_H3A = DoubleString_Helper.LimitDecimals(ns.Fe_H3A, 0);
            SoilTestRow.Al_H3A = DoubleString_Helper.LimitDecimals(ns.Al_H3A, 0);
            SoilTestRow.Fe_and_Al_Factor = DoubleString_Helper.LimitDecimals(ns.Fe_and_Al_Factor, 0);
            SoilTestRow.K_Percent = DoubleString_Helper.LimitDecimals(ns.K_Percent, 1);
            SoilTestRow.Mg_Percent = DoubleString_Helper.LimitDecimals(ns.Mg_Percent, 1);
            SoilTestRow.Ca_Percent = DoubleString_Helper.LimitDecimals(ns.Ca_Percent, 1);
            SoilTestRow.Na_Percent = DoubleString_Helper.LimitDecimals(ns.Na_Percent, 1);
            SoilTestRow.H_Percent = DoubleString_Helper.LimitDecimals(ns.H_Percent, 1);
            // The values from here to the next rounded group are copied as given, with no
            // rounding.
            SoilTestRow.SampleDepth = ns.SampleDepth;
            SoilTestRow.KperMg = ns.KperMg;
            SoilTestRow.Clay_Percent = ns.Clay_Percent;
            SoilTestRow.Exch_Acid_KCl = ns.Exch_Acid_KCl;
            SoilTestRow.Acid_Sat = ns.Acid_Sat;
            SoilTestRow.Ca_Colon_Mg = ns.Ca_Colon_Mg;
            SoilTestRow.Ca_Plus_Mg_Over_K = ns.Ca_Plus_Mg_Over_K;
            SoilTestRow.Mg_Colon_K = ns.Mg_Colon_K;
            SoilTestRow.S_Value = ns.S_Value;
            SoilTestRow.Na_Colon_K = ns.Na_Colon_K;
            SoilTestRow.Density = ns.Density;
            SoilTestRow.S_ppm = DoubleString_Helper.LimitDecimals(ns.S_ppm, 0);
            SoilTestRow.Cl_ppm = DoubleString_Helper.LimitDecimals(ns.Cl_ppm, 0);
            SoilTestRow.S_SubSoil_lb = DoubleString_Helper.LimitDecimals(ns.S_SubSoil_lb, 0);
            SoilTestRow.N_Total_Consolidated_lb = DoubleString_Helper.LimitDecimals(ns.N_Total_Consolidated_lb, 0);
            SoilTestRow.NO3_Consolidated = DoubleString_Helper.LimitDecimals(ns.NO3_Consolidated, 0);

            // Unit strings are copied beside their rounded consolidated values, so each number
            // keeps its unit.
            SoilTestRow.NO3_ConsolidatedUnit = ns.NO3_ConsolidatedUnit;

            SoilTestRow.NO3Subsoil_Consolidated = DoubleString_Helper.LimitDecimals(ns.NO3Subsoil_Consolidated, 0);
            SoilTestRow.NO3Subsoil_ConsolidatedUnit = ns.NO3Subsoil_ConsolidatedUnit;
            SoilTestRow.S_Consolidated = DoubleString_Helper.LimitDecimals(ns.S_Consolidated, 0);
            SoilTestRow.S_ConsolidatedUnit = ns.S_ConsolidatedUnit;
            SoilTestRow.SSubsoil_Consolidated = DoubleString_Helper.LimitDecimals(ns.SSubsoil_Consolidated, 0);
            SoilTestRow.SSubsoil_ConsolidatedUnit = ns.SSubsoil_ConsolidatedUnit;
            SoilTestRow.Cl_Consolidated = DoubleString_Helper.LimitDecimals(ns.Cl_Consolidated, 0);
            SoilTestRow.Cl_ConsolidatedUnit = ns.Cl_ConsolidatedUnit;
            SoilTestRow.Sand_Percent = ns.Sand_Percent;
            SoilTestRow.Silt_Percent = ns.Silt_Percent;
            SoilTestRow.Gravel_Percent = ns.Gravel_Percent;
            SoilTestRow.P_Percent_Rate = ns.P_Percent_Rate;
            SoilTestRow.Al_Percent = ns.Al_Percent;
            SoilTestRow.Al_Percent_Rate = ns.Al_Percent_Rate;
            SoilTestRow.Gfi = ns.Gfi;
            SoilTestRow.P_Kelowna = ns.P_Kelowna;
            SoilTestRow.P_Mehlich_3 = ns.P_Mehlich_3;
            SoilTestRow.ReportDate = ns.ReportDate;
            SoilTestRow.Co = ns.Co;
            SoilTestRow.Cr = ns.Cr;
            SoilTestRow.Ni = ns.Ni;
            SoilTestRow.Pb = ns.Pb;
            SoilTestRow.WETK = ns.WETK;
            SoilTestRow.P_Bray_2 = ns.P_Bray_2;
            SoilTestRow.Silicon_Supplementary = ns.Silicon_Supplementary;
            SoilTestRow.Clay_MIR = ns.Clay_MIR;
            SoilTestRow.OM_MIR = ns.OM_MIR;
            SoilTestRow.N_Category = ns.N_Category;
            SoilTestRow.N_Volatilization = ns.N_Volatilization;
            SoilTestRow.Reserve_K = ns.Reserve_K;
            SoilTestRow.Yield_Target = ns.Yield_Target;
            SoilTestRow.Crop = ns.Crop;
            SoilTestRow.Recommended_N = ns.Recommended_N;
            SoilTestRow.Recommended_P = ns.Recommended_P;
            SoilTestRow.Recommended_K = ns.Recommended_K;
            SoilTestRow.Recommended_Lime = ns.Recommended_Lime;
            SoilTestRow.Recommended_Lime_Type = ns.Recommended_Lime_Type;
            SoilTestRow.Recommended_Zn = ns.Recommended_Zn;
            SoilTestRow.Recommended_S = ns.Recommended_S;
            SoilTestRow.Sampling_Date = ns.Sampling_Date;
            SoilTestRow.PH_CaCl2 = ns.PH_CaCl2;
            SoilTestRow.Organic_Carbon = ns.Organic_Carbon;
            SoilTestRow.Texture2 = ns.Texture2;
            SoilTestRow.NH4 = ns.NH4;
            SoilTestRow.P_Colwell = ns.P_Colwell;
            SoilTestRow.PBI_PCol = ns.PBI_PCol;
            SoilTestRow.Ca_cmol = ns.Ca_cmol;
            SoilTestRow.Mg_cmol = ns.Mg_cmol;
            SoilTestRow.K_cmol = ns.K_cmol;
            SoilTestRow.Na_cmol = ns.Na_cmol;
            SoilTestRow.GTRI = ns.GTRI;
            SoilTestRow.ECR = ns.ECR;
            SoilTestRow.Exchangeable_Acidity = ns.Exchangeable_Acidity;
            SoilTestRow.Exchangeable_Al = ns.Exchangeable_Al;
            SoilTestRow.Exchangeable_H = ns.Exchangeable_H;
            SoilTestRow.ECE = ns.ECE;
            SoilTestRow.TDS = ns.TDS;
            SoilTestRow.Texture = ns.Texture;
        }

        /// <summary>
        /// Builds the report XML by string concatenation, with a carriage return after each
        /// element. It writes the declaration and a Report root holding the cleaned ReportComment
        /// and a Fields element with each field's own toXML output in list order. Only
        /// ReportComment passes through CleanXML here.
        /// </summary>
        public override string toXML()
        {
            string s = "<?xml version=\"1.0\" encoding=\"utf-8\" ?>\r";
            s += "<Report>\r";

            s += "<ReportComment>" + ReportsHelper.CleanXML(this.ReportComment) + "</ReportComment>\r";
            s += "<Fields>\r";

            foreach (var field in Fields)
            {
                s += field.toXML();
            }

            s += "</Fields>\r";
            s += "</Report>\r";

            // An empty Fields list still gives a complete document with an empty Fields element.
            return s;
        }
    }
}
