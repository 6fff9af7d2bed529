/*
 * Builds a crop fertility plan report for one farm and turns it into an XML string.
 * LoadCropFertilityPlanReport fills the header and footer from the contact. It then creates one
 * blend total per plan blend and walks the plan's crop plantings, optionally limited to one field.
 * Each planting adds a field row and feeds the shared product, blend, acre-group, crop-group and
 * farm totals. Once every planting is in, blend quantities are split into their analyses, the farm
 * average cost is derived, and US gallons and tonnes are adjusted for display. toXML and
 * GenerateXSL read what the load left behind, so the load must run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenraTec.Models;
using RenraTec.Helper;
using System.IO;

namespace RenraTec.Models {
    /// <summary>
    /// Report model whose public lists and totals are filled by LoadCropFertilityPlanReport and its
    /// private helpers, then read back by toXML.
    /// </summary>
    public class CropFertilityPlanReportXML : RenraTec.Reports.GenericReport {
        public CropFertilityPlanReportHeader Header;
        public List<CropFertilityPlanReportField> CropFertilityPlanReportFields = new List<CropFertilityPlanReportField>();
        /// <summary>
        /// Sum of FieldTotalCost (per-acre cost times acres) over every planting that passed the
        /// field filter.
        /// </summary>
        public double TotalFarmProjectedCost;
        /// <summary>
        /// TotalFarmProjectedCost divided by TotalAcres, or 0 when no acres were loaded.
        /// </summary>
        public double TotalFarmProjectedAvgCost;
        public CropFertilityPlanReportFooter Footer;
        /// <summary>
        /// One entry per plan blend that carries a blend or fertilizer ID, created before any
        /// planting so UpdateBlendTotal can find it by BlendID.
        /// </summary>
        public List<CropFertilityPlanBlendTotal> BlendTotals = new List<CropFertilityPlanBlendTotal>();
        /// <summary>
        /// Keyed by FertilizerID plus season name, so the same product applied in Spring and Fall
        /// yields two entries.
        /// </summary>
        public List<CropFertilityPlanProductTotal> ProductTotals = new List<CropFertilityPlanProductTotal>();
        /// <summary>
        /// Holds the four fixed plant groups added during the load; entries are matched by
        /// substring in UpdatePlantGroupTotals.
        /// </summary>
        public List<CropFertilityPlanAcresTotal> AcreTotals = new List<CropFertilityPlanAcresTotal>();
        /// <summary>
        /// Starts empty; UpdateCropGroupTotals adds a group the first time no existing group name
        /// contains it.
        /// </summary>
        public List<CropFertilityPlanCropTotal> CropTotals = new List<CropFertilityPlanCropTotal>();
        /// <summary>
        /// Sum of the acres of every included planting, whether or not its plant group matched an
        /// AcreTotals entry.
        /// </summary>
        public double TotalAcres = 0;
        private string FertilityPlanTitle = "";

        /// <summary>
        /// Kept from the load so GenerateXSL can pass the same plan to the stylesheet.
        /// </summary>
        private IFertilityPlan fertilityPlan;

        /// <summary>
        /// Leaves xslFileName empty until GenerateXSL writes the stylesheet and sets it.
        /// </summary>
        public CropFertilityPlanReportXML() {
            Header = new CropFertilityPlanReportHeader();
            Footer = new CropFertilityPlanReportFooter();
            xslFileName = "";

            ReportName = "FertilityPlanReport";
            xslIsGenerated = true;
        }
        /// <summary>
        /// A fieldIDFilter of Guid.Empty includes every planting; any other value keeps only
        /// plantings on that field. The steps run in a fixed order. Blend totals must exist before
        /// plantings add quantities to them. CalculateBlendTotals needs the final blend quantities,
        /// and the conversions must come after all tonnes have been summed.
        /// </summary>
        public void LoadCropFertilityPlanReport(ICRDataContext dataContext, IFertilityPlan fertilityPlan, IContact contact, Guid fieldIDFilter) {
            DataContext = dataContext;

            this.fertilityPlan = fertilityPlan;


            // Uses the current culture's long date format; the footer shows the same string.
            Header.Date = DateTime.Now.ToLongDateString();
            Footer.ReportDate = Header.Date;
            // If the contact's logo is stored in the database it is copied into the temp
            // directory. Otherwise ConsultantLogo stays unset, File.Exists returns false, and the
            // placeholder JPG is used instead.
            IFileReference headerLogo = contact.ILogoFileReference();
            if (headerLogo != null) {
                if (headerLogo.ExistsInDatabase) {
                    Header.ConsultantLogo = headerLogo.CopyToTemporaryFile(this.TempDirectoryPath);
                }
            }
            if (!File.Exists(Header.ConsultantLogo)) {
                Header.ConsultantLogo = RenraTec.Reports.ReportsHelper.GetPlaceholderJPG(new FilePathApp(TempDirectoryPath));
            }
            // The logo path goes into the XML without CleanXML, so only its separators are
            // rewritten.
            Header.ConsultantLogo = Header.ConsultantLogo.Replace("\\", "/");
            Header.ConsultantInfoLine1 = contact.FullName;
            Header.ConsultantInfoLine2 = "cell:" + contact.Cellular;
            Footer.ConsultantInfoLine1 = Header.ConsultantInfoLine1;
            Footer.ConsultantInfoLine2 = Header.ConsultantInfoLine2;
            // Called before any blend or planting is read from the plan.
            fertilityPlan.IFixFertilityPlanCropPlantingBlends();

            FertilityPlanTitle = "Fertility Report";
            // A plan titled "North" gives "Fertility Report - North"; an empty plan title leaves
            // "Fertility Report".
            if (fertilityPlan.FertilityPlanTitle.Length > 0) FertilityPlanTitle += " - " + fertilityPlan.FertilityPlanTitle;

            IFarm farm1 = fertilityPlan.IFarm;
            Header.FarmName = farm1.FarmName;

            // The first argument is the key matched with Contains, so a plant group of "SMF" or
            // "CF" both land in the "SMF,CF" entry. An empty group string matches the first entry,
            // Cereal.
            AcreTotals.Add(new CropFertilityPlanAcresTotal("Cereal", "Cereals"));
            AcreTotals.Add(new CropFertilityPlanAcresTotal("BroadLeaf", "Broadleafs"));
            AcreTotals.Add(new CropFertilityPlanAcresTotal("SMF,CF", "SMF, CF"));
            AcreTotals.Add(new CropFertilityPlanAcresTotal("Other", "Other"));


            // Fills BlendTotals in plan order; the same order later drives each field's blend
            // columns.
            foreach (IFertilityPlanBlend fertilityplanblend in fertilityPlan.IFertilityPlanBlends()) {
                AddToBlendTotals(fertilityPlan, fertilityplanblend);
            }
            foreach (IFertilityPlanCropPlanting fertilityplancropplanting in fertilityPlan.IFertilityPlanCropPlantings()) {
                // Plantings outside the filter add nothing to any total, including TotalAcres.
                if ((fieldIDFilter == Guid.Empty) || (fertilityplancropplanting.ICropPlanting.FieldID == fieldIDFilter))
                    AddFertilityPlanCropPlanting(fertilityPlan, fertilityplancropplanting);
            }
            // Runs after every planting so each analysis share is taken from the final blend
            // quantity.
            CalculateBlendTotals();
            // For example, 12,000 dollars over 400 acres gives 30.00 per acre. The guard avoids a
            // NaN or infinite average when no acres were loaded.
            if (TotalAcres > 0) {
                TotalFarmProjectedAvgCost = TotalFarmProjectedCost / TotalAcres;
            } else {
                TotalFarmProjectedAvgCost = 0;
            }
            ApplyConversionsAndRounding();
        }

        /// <summary>
        /// Runs once, after all accumulation. ProductTonnes was already summed from the US-gallon
        /// figures, so changing the quantity unit here does not affect tonnes.
        /// </summary>
        private void ApplyConversionsAndRounding() {
            // convert gallons (US) to gallons (IMP)
            // convert tonnes to round(3 significant digits)
            foreach (CropFertilityPlanProductTotal producttotal in ProductTotals) {
                // For example, 1,000 gal US becomes about 832.67 gal IMP.
                if (string.Compare(producttotal.ProductQuantityUnit, "gal US") == 0) {
                    producttotal.ProductQuantity *= 0.83267384;
                    producttotal.ProductQuantityUnit = "gal IMP";
                }
                // ProductTonnes is infinite when a product's GallonsUSPerTonne is zero; such
                // values are left as they are instead of being rounded.
                if (!double.IsInfinity(producttotal.ProductTonnes))
                    producttotal.ProductTonnes = producttotal.ProductTonnes.RoundToSignificantDigits(3);
            }
        }

        /// <summary>
        /// Handles two kinds of plan entry. A blend gets its price from the blend for the crop
        /// year, one analysis row per fertilizer slot above zero percent, and a summed nutrient
        /// string. A single fertilizer is priced for the farm, year and application period and gets
        /// one analysis row at 100 percent. An entry with neither ID adds nothing, so later lookups
        /// for it find no total.
        /// </summary>
        private void AddToBlendTotals(IFertilityPlan fp1, IFertilityPlanBlend fpBlend1) {
            CropFertilityPlanBlendTotal BlendTotal1 = new CropFertilityPlanBlendTotal();
            // check fpBlend1
            if (fpBlend1.BlendID != Guid.Empty) {
                // blend of fertilizers
                BlendTotal1.BlendID = fpBlend1.BlendID;
                IBlend blend1 = fpBlend1.IBlend;
                BlendTotal1.BlendDescription = blend1.Description;
                // temporarily store CountFertilizers  -- used to filter subtotals in the report.
                BlendTotal1.FertilizerCount = blend1.IFertilizerCount();

                PricePerQuantity ppu1 = blend1.IPricePerUnit(fp1.CropYear);
                // Price is shown with two decimals, and its unit is "$/" followed by the unit it
                // is priced per.
                BlendTotal1.BlendPrice1 = ppu1.Price.ToString("0.00");
                BlendTotal1.BlendPriceUnit1 = "$/" + ppu1.UnitPer;
                // Each of the six slots goes through the same helper, which skips slots whose
                // percentage is not above zero.
                AddFertilizerToBlendAnalysisList(BlendTotal1, blend1.IFertilizer1, blend1.FertilizerPct1);
                AddFertilizerToBlendAnalysisList(BlendTotal1, blend1.IFertilizer2, blend1.FertilizerPct2);
                AddFertilizerToBlendAnalysisList(BlendTotal1, blend1.IFertilizer3, blend1.FertilizerPct3);
                AddFertilizerToBlendAnalysisList(BlendTotal1, blend1.IFertilizer4, blend1.FertilizerPct4);
                AddFertilizerToBlendAnalysisList(BlendTotal1, blend1.IFertilizer5, blend1.FertilizerPct5);
                AddFertilizerToBlendAnalysisList(BlendTotal1, blend1.IFertilizer6, blend1.FertilizerPct6);
                // Taken only after all six slots have added their share to Nutrients.
                BlendTotal1.NutrientsDescription = BlendTotal1.Nutrients.ToString();
                BlendTotals.Add(BlendTotal1);
            } else if (fpBlend1.FertilizerID != Guid.Empty) {
                // just a fertilizer
                BlendTotal1.BlendID = fpBlend1.FertilizerID;
                IFertilizer fert1 = fpBlend1.IFertilizer;
                BlendTotal1.BlendDescription = fert1.FertilizerName;
                // A count of 1 keeps this entry out of the blend section in toXML, which shows
                // only counts above 1.
                BlendTotal1.FertilizerCount = 1;

                PricePerQuantity ppu1 = IFertilityPlan_Manager.PricePerUnit(fert1, fp1.IFarm, fp1.CropYear, fpBlend1.ApplicationPeriod);
                BlendTotal1.BlendPrice1 = ppu1.Price.ToString("0.00");
                BlendTotal1.BlendPriceUnit1 = "$/" + ppu1.UnitPer;
                AddFertilizerToBlendAnalysisList(BlendTotal1, fpBlend1.IFertilizer, 100);
                BlendTotals.Add(BlendTotal1);
            }
        }

        /// <summary>
        /// Adds one planting's rate times acres to the matching blend total, converting pounds to
        /// tonnes at 2204 lbs per tonne. For "lbs/ac Actual N" the rate is pounds of N, so it is
        /// first scaled by 100 over the blend's N percent. At 46 percent N, 50 lbs/ac on 100 acres
        /// gives 100/46 × 5,000 ≈ 10,870 lbs, about 4.93 tonnes. Gallon units are summed as they
        /// are. Any other unit adds nothing and leaves the unit unchanged.
        /// </summary>
        private void UpdateBlendTotal(IBlend blend, double rate, double acres) {
            // No total exists when the plan blend had neither ID, and the call then does nothing.
            CropFertilityPlanBlendTotal _BlendTotal = BlendTotals.FirstOrDefault(t => t.BlendID == blend.BlendID);
            if (_BlendTotal != null) {
                switch (blend.DefaultUnits) {
                    case "lbs/ac":
                        _BlendTotal.BlendQuantity += ((rate * acres) / 2204);
                        _BlendTotal.BlendQuantityUnit = "tonnes";
                        break;
                    case "lbs/ac Actual N":
                        {
                            NPKS_Percent blendNPKS = IBlend_Manager.NPKS_Total_Percent(blend);
                            _BlendTotal.BlendQuantity += (((100d / Convert.ToDouble(blendNPKS.N)) * (rate * acres)) / 2204);
                            _BlendTotal.BlendQuantityUnit = "tonnes";
                            break;
                        }
                    case "gal/ac IMP":
                        _BlendTotal.BlendQuantity += (rate * acres);
                        _BlendTotal.BlendQuantityUnit = "gal IMP";
                        break;
                    case "gal/ac US":
                        _BlendTotal.BlendQuantity += (rate * acres);
                        _BlendTotal.BlendQuantityUnit = "gal US";
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Gives each analysis row its share of the blend's final quantity and unit. A 10-tonne
        /// blend with a 60 percent slot gives that slot 6 tonnes.
        /// </summary>
        private void CalculateBlendTotals() {
            foreach (CropFertilityPlanBlendTotal blendtotal1 in BlendTotals) {
                foreach (BlendAnalysis blendanalysis1 in blendtotal1.BlendAnalysisList) {
                    blendanalysis1.BlendAnalysisQuantityUnit = blendtotal1.BlendQuantityUnit;
                    blendanalysis1.BlendAnalysisQuantity = blendtotal1.BlendQuantity * Convert.ToDouble(blendanalysis1.BlendAnalysisPercent) / 100d;
                }
            }
        }

        /// <summary>
        /// The row is added to the list first and then filled in place. Its per-acre cost is built
        /// up by the blend loop. The plant-group, crop-group and farm totals come after that loop
        /// because they read FieldTotalCost, which would still be zero before it.
        /// </summary>
        private void AddFertilityPlanCropPlanting(IFertilityPlan fp1, IFertilityPlanCropPlanting fertilityplancropplanting) {
            CropFertilityPlanReportField cropFertilityPlanReportField1 = new CropFertilityPlanReportField();
            CropFertilityPlanReportFields.Add(cropFertilityPlanReportField1);
            // get ICropPlanting so we can shortcut a few statements
            ICropPlanting cropplanting1 = fertilityplancropplanting.ICropPlanting;

            IField field1 = cropplanting1.IField;
            // A planting description is appended after the field name, as in "Home - East half";
            // without one the field name stands alone.
            cropFertilityPlanReportField1.FieldName = (cropplanting1.PlantingDescription != "" ?
                field1.FieldName + " - " + cropplanting1.PlantingDescription : field1.FieldName);
            cropFertilityPlanReportField1.LandLocation = field1.LandLocation;
            cropFertilityPlanReportField1.Acres = cropplanting1.Acres;
            TotalAcres += cropplanting1.Acres;
            // "Summerfallow" is reworded for display in both the current and last crop; the last
            // crop is read for the previous crop year.
            cropFertilityPlanReportField1.Crop = ICropPlanting_Manager.CropsPlantedString(cropplanting1).Replace("Summerfallow", "Summer fallow");
            cropFertilityPlanReportField1.LastCrop = field1.ICropDescriptionForYear(fp1.CropYear - 1).Replace("Summerfallow", "Summer fallow");

            List<IFertilityPlanBlend> fertilityplanblends = fp1.IFertilityPlanBlends();
            List<IFertilityPlanCropPlantingBlend> fertilityplancropplantingblends = fertilityplancropplanting.IFertilityPlanCropPlantingBlends();
            // One-based positions. Every field walks the same plan blend list, so a given index
            // means the same blend on every row. The entry is added even when this planting has no
            // rate for that blend.
            int BlendIndex = 0;
            foreach (IFertilityPlanBlend fpBlend1 in fertilityplanblends) {
                BlendIndex++;
                CropFertilityPlanReportBlend blend1 = CreateCropFertilityPlanReportBlend(BlendIndex, fpBlend1, fertilityplancropplantingblends, cropFertilityPlanReportField1, cropplanting1, fp1);
                cropFertilityPlanReportField1.Blends.Add(blend1);
            }

            // Acre & Crop Group subtotals
            List<ICropPlanting> cropplantings = new List<ICropPlanting>();
            cropplantings.Add(cropplanting1);
            string plantgroup = IField_Manager.PlantGroupForCropPlantings(field1, cropplantings);
            string cropgroup = IField_Manager.CropGroupForCropPlantings(field1, cropplantings);

            UpdatePlantGroupTotals(plantgroup, cropplanting1.Acres);
            UpdateCropGroupTotals(cropgroup, cropFertilityPlanReportField1.FieldTotalCost, cropplanting1.Acres);


            TotalFarmProjectedCost += cropFertilityPlanReportField1.FieldTotalCost;
        }

        /// <summary>
        /// Adds the acres to the first of the four groups whose key contains the given group. A
        /// group that matches none is left out of AcreTotals, though its acres are still in
        /// TotalAcres.
        /// </summary>
        private void UpdatePlantGroupTotals(string plantGroup, double acres) {
            // update QSum of Acres in plant groups
            CropFertilityPlanAcresTotal _CropFertilityPlanAcresTotal = AcreTotals.FirstOrDefault(t => t.PlantGroup.Contains(plantGroup));
            if (_CropFertilityPlanAcresTotal != null) {
                _CropFertilityPlanAcresTotal.TotalAcres += acres;
            }
        }

        /// <summary>
        /// An empty crop group is recorded as "Unknown". Matching uses Contains, so an existing
        /// "Durum Wheat" entry absorbs a later "Wheat". Otherwise a new total starts with this
        /// field's cost and acres.
        /// </summary>
        private void UpdateCropGroupTotals(string cropGroup, double fieldTotalCost, double acres) {
            string _cropGroup = (cropGroup == "" ? "Unknown" : cropGroup);
            CropFertilityPlanCropTotal _CropFertilityPlanCropTotal = CropTotals.FirstOrDefault(t => t.CropGroup.Contains(_cropGroup));
            if (_CropFertilityPlanCropTotal != null) {
                _CropFertilityPlanCropTotal.TotalCost += fieldTotalCost;
                _CropFertilityPlanCropTotal.TotalAcres += acres;
            } else { // unknown
                CropFertilityPlanCropTotal _total = new CropFertilityPlanCropTotal(_cropGroup, fieldTotalCost, acres);
                CropTotals.Add(_total);
            }
        }
        /// <summary>
        /// A non-empty BlendID selects the blend path; every other entry, including one with no
        /// fertilizer ID, goes to the fertilizer path.
        /// </summary>
        private CropFertilityPlanReportBlend CreateCropFertilityPlanReportBlend(int blendIndex, IFertilityPlanBlend fpBlend1, List<IFertilityPlanCropPlantingBlend> fertilityplancropplantingblends, CropFertilityPlanReportField cropFertilityPlanReportField, ICropPlanting cropplanting1, IFertilityPlan fp1) {
            // check blend Blend or Fertilizer
            if (fpBlend1.BlendID != Guid.Empty) {
                // blend 
                return CreateCropFertilityPlanReportBlend_FromBlend(blendIndex, fpBlend1, fertilityplancropplantingblends, cropFertilityPlanReportField, cropplanting1, fp1);
            } else {
                return CreateCropFertilityPlanReportBlend_FromFertilizer(blendIndex, fpBlend1, fertilityplancropplantingblends, cropFertilityPlanReportField, cropplanting1, fp1);
            }
        }
        /// <summary>
        /// The planting's blend row is matched on BlendID alone. When no row matches, the report
        /// blend keeps only its index and no total changes. When a row matches, the field gains its
        /// nutrient lbs/ac and cost per acre. The whole-field quantity is worked out from the
        /// blend's default unit and split over its six fertilizer slots by percentage. Each slot is
        /// added to the product totals under the blend's season, and the blend total is updated.
        /// </summary>
        private CropFertilityPlanReportBlend CreateCropFertilityPlanReportBlend_FromBlend(int blendIndex, IFertilityPlanBlend fpBlend1, List<IFertilityPlanCropPlantingBlend> fertilityplancropplantingblends, CropFertilityPlanReportField cropFertilityPlanReportField, ICropPlanting cropplanting1, IFertilityPlan fp1) {
            CropFertilityPlanReportBlend blend1 = new CropFertilityPlanReportBlend();
            blend1.BlendIndex = blendIndex;
            IBlend blend2 = fpBlend1.IBlend;
            IFertilityPlanCropPlantingBlend fpcpBlend1 = fertilityplancropplantingblends.FirstOrDefault(t => t.BlendID == fpBlend1.BlendID);
            if (fpcpBlend1 != null) {
                blend1.Quantity = fpcpBlend1.Rate.ToString();
                blend1.Unit = blend2.DefaultUnits;
                cropFertilityPlanReportField.TotalNPKS += fpcpBlend1.npks_lbsPerAcre();
                CostPerAcre cpa = (IFertilityPlanCropPlantingBlend_Manager.FertilizerCostPerAcre(fpcpBlend1, fp1.CropYear, fp1.IFarm));
                cropFertilityPlanReportField.totalPricePerAcreForField += cpa;
                double measureUnit = 0;
                string measureUnitName = "";
                switch (blend2.DefaultUnits) {
                    case "lbs/ac":
                        // For example, 200 lbs/ac on 160 acres is 32,000 lbs, about 14.52 tonnes.
                        measureUnit = fpcpBlend1.Rate * cropplanting1.Acres / 2204;
                        measureUnitName = "tonnes";
                        break;
                    case "lbs/ac Actual N":
                        NPKS_Percent blendNPKS = IBlend_Manager.NPKS_Total_Percent(blend2);
                        measureUnit = (100d / Convert.ToDouble(blendNPKS.N)) * (fpcpBlend1.Rate * cropplanting1.Acres) / 2204;
                        measureUnitName = "tonnes";
                        break;
                    case "gal/ac IMP":
                        measureUnit = fpcpBlend1.Rate * cropplanting1.Acres;
                        measureUnitName = "gal IMP";
                        break;
                    case "gal/ac US":
                        measureUnit = fpcpBlend1.Rate * cropplanting1.Acres;
                        measureUnitName = "gal US";
                        break;
                    default:
                        // Unrecognised units keep the blend's own unit name. AddFertilizerToTotals
                        // then adds the quantity but no tonnes.
                        measureUnit = fpcpBlend1.Rate * cropplanting1.Acres;
                        measureUnitName = blend2.DefaultUnits;
                        break;
                }
                // Each slot's portion is the field quantity scaled by that slot's percentage over
                // 100.
                double measureUnit1 = blend2.FertilizerPct1 / 100 * measureUnit;
                double measureUnit2 = blend2.FertilizerPct2 / 100 * measureUnit;
                double measureUnit3 = blend2.FertilizerPct3 / 100 * measureUnit;
                double measureUnit4 = blend2.FertilizerPct4 / 100 * measureUnit;
                double measureUnit5 = blend2.FertilizerPct5 / 100 * measureUnit;
                double measureUnit6 = blend2.FertilizerPct6 / 100 * measureUnit;
                Season season1 = Season.Unspecified;
                // Only "Spring" and "Fall" map to a season; any other period, including empty, is
                // Unspecified and forms its own product total.
                switch (blend2.ApplicationPeriod) {
                    case "Spring": season1 = Season.Spring; break;
                    case "Fall": season1 = Season.Fall; break;
                }
                IFarm farm1 = fp1.IFarm;
                // Slots whose fertilizer has an empty ID are skipped inside AddFertilizerToTotals.
                // All six slots share the blend's unit name and season.
                AddFertilizerToTotals(blend2.IFertilizer1, measureUnit1, measureUnitName, farm1, fp1.CropYear, season1);
                AddFertilizerToTotals(blend2.IFertilizer2, measureUnit2, measureUnitName, farm1, fp1.CropYear, season1);
                AddFertilizerToTotals(blend2.IFertilizer3, measureUnit3, measureUnitName, farm1, fp1.CropYear, season1);
                AddFertilizerToTotals(blend2.IFertilizer4, measureUnit4, measureUnitName, farm1, fp1.CropYear, season1);
                AddFertilizerToTotals(blend2.IFertilizer5, measureUnit5, measureUnitName, farm1, fp1.CropYear, season1);
                AddFertilizerToTotals(blend2.IFertilizer6, measureUnit6, measureUnitName, farm1, fp1.CropYear, season1);

                // Repeats the same rate-times-acres conversion, this time into the blend's running
                // total.
                UpdateBlendTotal(blend2, fpcpBlend1.Rate, cropplanting1.Acres);
            }

            return blend1;
        }
        /// <summary>
        /// Mirrors the blend path for a single fertilizer. It uses the fertilizer's own units and
        /// nutrient analysis, the plan entry's application period as the season, and sends the
        /// whole quantity to one product total. It never touches BlendTotals.
        /// </summary>
        private CropFertilityPlanReportBlend CreateCropFertilityPlanReportBlend_FromFertilizer(int blendIndex, IFertilityPlanBlend fpBlend1, List<IFertilityPlanCropPlantingBlend> fertilityplancropplantingblends, CropFertilityPlanReportField cropFertilityPlanReportField, ICropPlanting cropplanting1, IFertilityPlan fp1) {
            CropFertilityPlanReportBlend blend1 = new CropFertilityPlanReportBlend();
            blend1.BlendIndex = blendIndex;
            IFertilizer fertilizer1 = fpBlend1.IFertilizer;
            // Matching also on ApplicationPeriod lets the same fertilizer planned in Spring and
            // Fall pick up its own rate for each period.
            IFertilityPlanCropPlantingBlend fpcpBlend1 = fertilityplancropplantingblends.FirstOrDefault(t => t.FertilizerID == fpBlend1.FertilizerID && t.ApplicationPeriod == fpBlend1.ApplicationPeriod);
            if (fpcpBlend1 != null) {
                blend1.Quantity = fpcpBlend1.Rate.ToString();
                blend1.Unit = fertilizer1.DefaultUnits;
                cropFertilityPlanReportField.TotalNPKS += fpcpBlend1.npks_lbsPerAcre();
                CostPerAcre cpa = (IFertilityPlanCropPlantingBlend_Manager.FertilizerCostPerAcre(fpcpBlend1, fp1.CropYear, fp1.IFarm));
                cropFertilityPlanReportField.totalPricePerAcreForField += cpa;
                double measureUnit = 0;
                string measureUnitName = "";
                switch (fertilizer1.DefaultUnits) {
                    case "lbs/ac":
                        measureUnit = fpcpBlend1.Rate * cropplanting1.Acres / 2204;
                        measureUnitName = "tonnes";
                        break;
                    case "lbs/ac Actual N":
                        NPKS_Percent fertilizerNPKS = fertilizer1.npks;
                        measureUnit = (100d / Convert.ToDouble(fertilizerNPKS.N)) * (fpcpBlend1.Rate * cropplanting1.Acres) / 2204;
                        measureUnitName = "tonnes";
                        break;
                    case "gal/ac IMP":
                        measureUnit = fpcpBlend1.Rate * cropplanting1.Acres;
                        measureUnitName = "gal IMP";
                        break;
                    case "gal/ac US":
                        measureUnit = fpcpBlend1.Rate * cropplanting1.Acres;
                        measureUnitName = "gal US";
                        break;
                    default:
                        measureUnit = fpcpBlend1.Rate * cropplanting1.Acres;
                        measureUnitName = fertilizer1.DefaultUnits;
                        break;
                }
                double measureUnit1 = measureUnit;
                Season season1 = Season.Unspecified;
                switch (fpBlend1.ApplicationPeriod) {
                    case "Spring": season1 = Season.Spring; break;
                    case "Fall": season1 = Season.Fall; break;
                }
                AddFertilizerToTotals(fpBlend1.IFertilizer, measureUnit1, measureUnitName, fp1.IFarm, fp1.CropYear, season1);
            }
            return blend1;
        }
        /// <summary>
        /// Percentages of zero or below are ignored. A kept slot adds a row describing the
        /// fertilizer's analysis and adds its nutrients weighted by the percentage. Half a 46-0-0-0
        /// fertilizer adds 23 to N. The fertilizer is read only when the percentage is positive.
        /// </summary>
        private void AddFertilizerToBlendAnalysisList(CropFertilityPlanBlendTotal BlendTotal1, IFertilizer fertilizer, double fertilizerPercent) {
            if (fertilizerPercent > 0) {
                BlendAnalysis blendAnalysis1 = new BlendAnalysis();
                blendAnalysis1.BlendAnalysisDescription = fertilizer.npks.ToString();
                blendAnalysis1.BlendAnalysisPercent = fertilizerPercent;
                BlendTotal1.BlendAnalysisList.Add(blendAnalysis1);

                NPKS_Percent fertnpks = (fertilizer.npks) * (fertilizerPercent / 100d);
                BlendTotal1.Nutrients += fertnpks;
            }
        }

        /// <summary>
        /// Accumulates a product by FertilizerID and season name. An existing entry gains the
        /// quantity and tonnes, and takes the latest unit name. A new entry is also priced: Fall
        /// prices come from the previous crop year, the price is turned into dollars per pound of
        /// product, and that is split into a cost per pound of each nutrient. Fertilizers with an
        /// empty ID are ignored.
        /// </summary>
        private void AddFertilizerToTotals(IFertilizer fertilizer, double ProductQuantity, string ProductQuantityUnit, IFarm farm1, int CropYear, Season season) {
            if (fertilizer.FertilizerID != Guid.Empty) {
                bool ProductTotalUpdated = false;
                foreach (CropFertilityPlanProductTotal producttotal in ProductTotals) {
                    if (producttotal.FertilizerID == fertilizer.FertilizerID && string.Compare(producttotal.ApplicationPeriod, season.ToString()) == 0) {
                        producttotal.ProductQuantity += ProductQuantity;
                        producttotal.ProductQuantityUnit = ProductQuantityUnit;

                        switch (ProductQuantityUnit) {
                            case "gal IMP":
                                // Imperial gallons are scaled by 1.201 into US gallons before
                                // dividing by US gallons per tonne. For example, 1,000 gal IMP
                                // becomes 1,201 gal US, which is 1.201 tonnes at 1,000 gal US per
                                // tonne.
                                producttotal.ProductTonnes += (ProductQuantity * 1.201 / fertilizer.GallonsUSPerTonne);
                                break;
                            case "gal US":
                                producttotal.ProductTonnes += (ProductQuantity / fertilizer.GallonsUSPerTonne);
                                break;
                            case "tonnes":
                                producttotal.ProductTonnes += (ProductQuantity);
                                break;
                            default:
                                break;
                        }

                        ProductTotalUpdated = true;
                        break;
                    }
                }
                if (!ProductTotalUpdated) {
                    CropFertilityPlanProductTotal producttotal1 = new CropFertilityPlanProductTotal();
                    producttotal1.FertilizerID = fertilizer.FertilizerID;
                    producttotal1.ProductDescription = fertilizer.FertilizerName;
                    producttotal1.ProductQuantity = ProductQuantity;
                    producttotal1.ProductQuantityUnit = ProductQuantityUnit;
                    switch (ProductQuantityUnit) {
                        case "gal IMP":
                            producttotal1.ProductTonnes = (ProductQuantity * 1.201 / fertilizer.GallonsUSPerTonne);
                            break;
                        case "gal US":
                            producttotal1.ProductTonnes = (ProductQuantity / fertilizer.GallonsUSPerTonne);
                            break;
                        case "tonnes":
                            producttotal1.ProductTonnes = (ProductQuantity);
                            break;
                        default:
                            break;
                    }
                    producttotal1.ApplicationPeriod = season.ToString();
                    var _cropYear = CropYear;
                    // A Fall application for crop year Y is priced against crop year Y-1; Spring
                    // and Unspecified use Y.
                    if (string.Compare(producttotal1.ApplicationPeriod, "Fall") == 0) _cropYear -= 1;
                    IProductPrice productprice1 = IFertilizer_Manager.GetBestCurrentPriceForFarmAndSeason(fertilizer, farm1, _cropYear, season);
                    NPKS_Percent npks1 = fertilizer.npks;
                    double perlb;
                    perlb = 0;
                    if (productprice1 != null) {
                        // Every price becomes dollars per pound of product. $/tonne is divided by
                        // 2204. A $/gal US price is scaled by 1.201 to a per-imperial-gallon price
                        // and divided by pounds per imperial gallon. Missing prices or other units
                        // leave it at 0.
                        switch (productprice1.PriceUnit) {
                            case "$/lb":
                                perlb = productprice1.Price;
                                break;
                            case "$/tonne":
                                perlb = productprice1.Price / 2204d;
                                break;
                            case "$/gal US":
                                perlb = productprice1.Price * 1.201 / fertilizer.LbsPerImperialGallon;
                                break;
                            case "$/gal IMP":
                                perlb = productprice1.Price / fertilizer.LbsPerImperialGallon;
                                break;
                        }
                    }
                    // cost per nutrient lb :
                    producttotal1.DollarsPerLbActualN = 0;
                    producttotal1.DollarsPerLbActualP = 0;
                    producttotal1.DollarsPerLbActualK = 0;
                    producttotal1.DollarsPerLbActualS = 0;
                    // A product with only N puts its whole price on N. At 0.40 $/lb of product and
                    // 46 percent N, that is 100 × 0.40 / 46 ≈ 0.87 $/lb of N.
                    if (npks1.P == 0 && npks1.K == 0 && npks1.S == 0) {
                        if (npks1.N > 0) {
                            producttotal1.DollarsPerLbActualN = 100 * perlb / Convert.ToDouble(npks1.N);
                        }
                    } else {
                        // Mixed products first remove the value of their N at the farm's N price
                        // for the season. The remainder is shared over P, K and S. The expression
                        // reduces to 100 × remainder / (P+K+S), so every nutrient present gets the
                        // same per-pound cost. For 11-52-0-0 at 0.50 $/lb with N at 0.90 $/lb:
                        // 0.50 − 0.90 × 11/100 = 0.401, and 100 × 0.401 / 52 ≈ 0.77 $/lb of P.
                        double perlbLessN;
                        perlbLessN = perlb;
                        //dif lbs/ac
                        IProductPrice ppN = farm1.IGetNPriceForCropYear(CropYear, season);
                        IFertilizer fNCost = ppN.IFertilizer;
                        double dpN = 100d * fNCost.ProductPricePerLb(ppN) / Convert.ToDouble(fNCost.npks.N); // dpN DollarsPerLbActualN
                        // dpN is NaN when both the N product's price per pound and its N percent
                        // are zero; the N deduction is then skipped.
                        if (!double.IsNaN(dpN))
                            perlbLessN -= (dpN * Convert.ToDouble(npks1.N)) / 100;
                        double npsTotal = Convert.ToDouble(npks1.P + npks1.K + npks1.S);
                        if (npks1.P > 0) {
                            producttotal1.DollarsPerLbActualP = 100 * perlbLessN * (Convert.ToDouble(npks1.P) / npsTotal) / Convert.ToDouble(npks1.P);
                        }
                        if (npks1.K > 0) {
                            producttotal1.DollarsPerLbActualK = 100 * perlbLessN * (Convert.ToDouble(npks1.K) / npsTotal) / Convert.ToDouble(npks1.K);
                        }
                        if (npks1.S > 0) {
                            producttotal1.DollarsPerLbActualS = 100 * perlbLessN * (Convert.ToDouble(npks1.S) / npsTotal) / Convert.ToDouble(npks1.S);
                        }
                    }
                    // With no price found, ProductPrice1 is just "$ " and ProductPriceUnit1 is
                    // empty.
                    producttotal1.ProductPrice1 = "$ " + (productprice1 != null ? productprice1.Price.ToString("0.00") : null);
                    producttotal1.ProductPriceUnit1 = (productprice1 != null ? productprice1.PriceUnit : null) ?? "";
                    ProductTotals.Add(producttotal1);
                }

            }
        }

        /// <summary>
        /// Writes the sections in a fixed order, separated by carriage returns: header, title,
        /// fields, product totals, optional blend section, acre totals, crop totals, farm totals,
        /// footer. The blend section and its wrapper appear only if some blend total has more than
        /// one fertilizer, and single-fertilizer totals are left out of it. Crop totals are written
        /// in insertion order, with any "Other" group moved to the end by a second pass.
        /// </summary>
        public override string toXML() {
            string rValue = "<?xml version=\"1.0\" encoding=\"utf-8\" ?>\r";
            rValue += "<Report>\r";
            rValue += Header.toXML();
            rValue += "<FertilityPlanTitle>" + RenraTec.Reports.ReportsHelper.CleanXML(FertilityPlanTitle)
                + "</FertilityPlanTitle>\r";
            rValue += "<Fields>\r";
            foreach (CropFertilityPlanReportField field in CropFertilityPlanReportFields) {
                rValue += field.toXML();
            }
            rValue += "</Fields>\r";


            rValue += "<ProductTotals>\r";
            foreach (CropFertilityPlanProductTotal producttotal in ProductTotals) {
                rValue += producttotal.toXML();
            }
            rValue += "</ProductTotals>\r";

            // only show blends if at least 1 exists
            int FertilizerCount = 0;
            foreach (CropFertilityPlanBlendTotal blendtotal in BlendTotals) {
                if (blendtotal.FertilizerCount > 1) FertilizerCount++;
            }
            if (FertilizerCount > 0) rValue += "<BlendSections><BlendSection>\r";

            // only show blends if at least 1 exists
            if (FertilizerCount > 0) {
                rValue += "<BlendTotals>\r";
                foreach (CropFertilityPlanBlendTotal blendtotal in BlendTotals) {
                    if (blendtotal.FertilizerCount > 1) {
                        rValue += blendtotal.toXML();
                    }
                }
                rValue += "</BlendTotals>\r";
            }
            if (FertilizerCount > 0) rValue += "</BlendSection></BlendSections>\r";

            rValue += "<AcreTotals>\r";
            foreach (CropFertilityPlanAcresTotal _PlantGroup in AcreTotals) {
                rValue += _PlantGroup.toXML();
            }
            rValue += "</AcreTotals>\r";


            // CropTotals now a separate column group
            rValue += "<CropTotals>\r";
            foreach (CropFertilityPlanCropTotal _group in CropTotals)   // to ensure "Other" appears as last "Crop"
            {
                if (string.Compare(_group.CropGroup, "Other") != 0)
                {
                    rValue += _group.toXML();
                }
            }
            foreach (CropFertilityPlanCropTotal _group in CropTotals)   // ensure "Other" appears as last "Crop"
            {
                if (string.Compare(_group.CropGroup, "Other") == 0)
                {
                    rValue += _group.toXML();
                }
            }
            rValue += "</CropTotals>\r";

            rValue += "<TotalAcres>" + TotalAcres.ToString("0") + "</TotalAcres>";
            // Farm cost is shown with thousands separators and no decimals, so 12345.6 becomes "$
            // 12,346". The average keeps two decimals.
            rValue += "<TotalFarmProjectedCost>$ " + String.Format("{0:0,0}", TotalFarmProjectedCost) + "</TotalFarmProjectedCost>";
            rValue += "<TotalFarmProjectedAvgCost>$ " + TotalFarmProjectedAvgCost.ToString("0.00") + "</TotalFarmProjectedAvgCost>";
            rValue += Footer.toXML();
            rValue += "</Report>\r";
            return rValue;
        }
        /// <summary>
        /// Creates the temp directory if needed and records the stylesheet path in xslFileName. The
        /// stylesheet is written from the plan stored during the load, so this must run after
        /// LoadCropFertilityPlanReport.
        /// </summary>
        public void GenerateXSL(RenraTec.Reports.XSLFO_PageSize pageSize) {
            RenraTec.Reports.CropFertilityReportStyleSheet report = new RenraTec.Reports.CropFertilityReportStyleSheet();
            if (!System.IO.Directory.Exists(TempDirectoryPath)) System.IO.Directory.CreateDirectory(TempDirectoryPath);
            xslFileName = System.IO.Path.Combine(TempDirectoryPath, "CropFertilityPlanReport.xsl");
            report.SaveAs(xslFileName, fertilityPlan, pageSize);
        }
    }

    /// <summary>
    /// Report header values. Farm name and consultant lines pass through CleanXML; the logo path
    /// and date are written as they are.
    /// </summary>
    public class CropFertilityPlanReportHeader {
        public string ConsultantLogo;
        public string FarmName;
        public string Date;
        public string ConsultantInfoLine1;
        public string ConsultantInfoLine2;
        public CropFertilityPlanReportHeader() {
        }
        public string toXML() {
            string rValue =
                 "<ReportHeader>\r" +

                 "\t<ConsultantLogo>" + ConsultantLogo + "</ConsultantLogo>\r" +
                 "\t<FarmName>" + RenraTec.Reports.ReportsHelper.CleanXML(FarmName) + "</FarmName>\r" +
                 "\t<Date>" + Date + "</Date>\r" +
                 "\t<ConsultantInfoLine1>" + RenraTec.Reports.ReportsHelper.CleanXML(ConsultantInfoLine1) + "</ConsultantInfoLine1>\r" +
                 "\t<ConsultantInfoLine2>" + RenraTec.Reports.ReportsHelper.CleanXML(ConsultantInfoLine2) + "</ConsultantInfoLine2>\r" +

                 "</ReportHeader>\r"
                 ;
            return rValue;
        }
    }
    /// <summary>
    /// Footer values. The consultant lines are escaped with CleanXML and the date is written as it
    /// is.
    /// </summary>
    public class CropFertilityPlanReportFooter {
        public string ReportDate;
        public string ConsultantInfoLine1;
        public string ConsultantInfoLine2;
        public CropFertilityPlanReportFooter() {
        }
        public string toXML() {
            string rValue =
                 "<ReportFooter>\r" +

                 "\t<ReportDate>" + ReportDate + "</ReportDate>\r" +
                 "\t<ConsultantInfoLine1>" + RenraTec.Reports.ReportsHelper.CleanXML(ConsultantInfoLine1) + "</ConsultantInfoLine1>\r" +
                 "\t<ConsultantInfoLine2>" + RenraTec.Reports.ReportsHelper.CleanXML(ConsultantInfoLine2) + "</ConsultantInfoLine2>\r" +

                 "</ReportFooter>\r"
                 ;
            return rValue;
        }
    }
    /// <summary>
    /// One report row per included crop planting. The cost and nutrient fields are built up across
    /// that planting's blends.
    /// </summary>
    public class CropFertilityPlanReportField {
        public string FieldName = "";
        public string LandLocation = "";
        public double Acres;
        public string Crop = "";
        public string LastCrop = "";
        /// <summary>
        /// Every matched blend adds its cost per acre here, and TotalNPKS adds its nutrient lbs/ac
        /// the same way.
        /// </summary>
        public CostPerAcre totalPricePerAcreForField = new CostPerAcre();
        public NPKS_lbsPerAcre TotalNPKS = new NPKS_lbsPerAcre();
        /// <summary>
        /// Blank when no cost was added; otherwise two decimals plus a unit, such as "32.50 $/ac".
        /// </summary>
        public string TotalCostPerAcre {
            get {
                if (this.totalPricePerAcreForField.Value == 0) {
                    return "";
                } else {
                    return this.totalPricePerAcreForField.Value.ToString("0.00") + " $/ac";
                }
            }
        }
        /// <summary>
        /// Per-acre cost times acres; 32.50 $/ac on 160 acres gives 5,200.
        /// </summary>
        public double FieldTotalCost {
            get {
                return this.totalPricePerAcreForField.Value * this.Acres;
            }
        }

        public List<CropFertilityPlanReportBlend> Blends = new List<CropFertilityPlanReportBlend>();
        public CropFertilityPlanReportField() {
        }
        /// <summary>
        /// An all-zero nutrient total "0-0-0-0" is written as blank, and a field cost not above
        /// zero is left blank. Otherwise the cost gets thousands separators, as in "$ 5,200". Acres
        /// use the default number format, and the blend columns follow in plan order.
        /// </summary>
        public string toXML() {

            string rValue = "<Field>";
            rValue += "\r" +
                "\t<FieldName>" + RenraTec.Reports.ReportsHelper.CleanXML(FieldName) + "</FieldName>\r" +
                "\t<LandLocation>" + RenraTec.Reports.ReportsHelper.CleanXML(LandLocation) + "</LandLocation>\r" +
                "\t<Crop>" + RenraTec.Reports.ReportsHelper.CleanXML(Crop) + "</Crop>\r" +
                "\t<LastCrop>" + RenraTec.Reports.ReportsHelper.CleanXML(LastCrop) + "</LastCrop>\r" +
                "\t<Acres>" + Acres.ToString() + "</Acres>\r";
            string sNPKS = TotalNPKS.ToString();
            if (string.Compare(sNPKS, "0-0-0-0") == 0) sNPKS = "";
            rValue +=
                "\t<NPKS>" + sNPKS + "</NPKS>\r" +
                "\t<TotalCostPerAcre>" + TotalCostPerAcre + "</TotalCostPerAcre>\r";
            string sFieldTotalCost = FieldTotalCost > 0 ? String.Format("$ {0:#,0}", FieldTotalCost) : "";
            rValue +=
                "\t<FieldTotalCost>" + sFieldTotalCost + "</FieldTotalCost>\r";
            foreach (CropFertilityPlanReportBlend blend in Blends) {
                rValue += blend.toXML();
            }
            rValue += "</Field>\r";
            return rValue;

        }
    }
}
