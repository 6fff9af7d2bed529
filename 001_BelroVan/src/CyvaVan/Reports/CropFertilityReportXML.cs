/*
 * Builds the data for a crop fertility plan report and serializes it as an XML string for an
 * XSL-generated layout. LoadCropFertilityPlanReport fills the header and footer from the contact
 * and seeds one blend total per plan blend. It then walks each crop planting, optionally filtered
 * to one field, to build a field row and to add to shared running totals: product quantities and
 * prices, blend quantities, acres per plant group, cost and acres per crop group, and farm cost
 * and acres. Those totals are then finished by spreading blend quantities over their analyses,
 * averaging the farm cost and converting US gallons. toXML writes everything in a fixed element
 * order, and GenerateXSL writes the matching stylesheet for the same plan, so Load must run before
 * either.
 */
using System;
using System.Collections.Generic;

using RenraTec;
using RenraTec.Reports;
using RenraTec.Models;
using RenraTec.Helper;
using BelroVan.CoreModels;

using System.Linq;

namespace CyvaVan.Reports
{
    /// <summary>
    /// Holds the report's public totals lists, which the Add and Update helpers below change in
    /// place while one plan is loaded; an instance suits a single Load call, since nothing here
    /// clears the lists.
    /// </summary>
    public class CropFertilityPlanReportXML : GenericReport
	{
		public CropFertilityPlanReportHeader Header;
		public CropFertilityPlanReportFooter Footer;
		public List<CropFertilityPlanReportField> CropFertilityPlanReportFields = new List<CropFertilityPlanReportField>();
		public List<CropFertilityPlanBlendTotal> BlendTotals = new List<CropFertilityPlanBlendTotal>();
		public List<CropFertilityPlanProductTotal> ProductTotals = new List<CropFertilityPlanProductTotal>();
		public List<CropFertilityPlanAcresTotal> AcreTotals = new List<CropFertilityPlanAcresTotal>();
		public List<CropFertilityPlanCropTotal> CropTotals = new List<CropFertilityPlanCropTotal>();
		/// <summary>
		/// Sum of FieldTotalCost over every added planting; Load divides it by TotalAcres to give
		/// TotalFarmProjectedAvgCost.
		/// </summary>
		public double TotalFarmProjectedCost = 0.0;
		public double TotalFarmProjectedAvgCost = 0.0;
		/// <summary>
		/// Sum of the acres of every planting that passed the field filter.
		/// </summary>
		public double TotalAcres = 0.0;

		/// <summary>
		/// Set in Load to "Fertility Report", with the plan's own title appended after " - " when
		/// that title is non-empty.
		/// </summary>
		string FertilityPlanTitle = "";
		/// <summary>
		/// Kept from Load so GenerateXSL can build the stylesheet for the same plan; it is null
		/// until Load runs.
		/// </summary>
		IFertilityPlan fertilityPlan;

		public CropFertilityPlanReportXML()
		{
			Header = new CropFertilityPlanReportHeader();
			Footer = new CropFertilityPlanReportFooter();
			// The stylesheet path stays empty until GenerateXSL writes one into the temp
			// directory.
			this.xslFileName = "";
			this.ReportName = "FertilityPlanReport";
			this.xslIsGenerated = true;
		}

		/// <summary>
		/// Order matters here. Blend totals must exist before plantings are added, because
		/// UpdateBlendTotal only adds to totals it can find. Blend analyses are computed only after
		/// every planting has contributed. The US-to-imperial gallon conversion comes last, because
		/// AddFertilizerToTotals matches on the unit string "gal US" while accumulating. A
		/// fieldIDFilter of Guid.Empty includes every planting; any other value keeps only
		/// plantings on that field, which also limits TotalAcres and all group totals to it.
		/// </summary>
		public void LoadCropFertilityPlanReport(ICRDataContext dataContext, IFertilityPlan fertilityPlan, IContact contact, Guid fieldIDFilter)
		{
			this.DataContext = dataContext;
			this.fertilityPlan = fertilityPlan;
			this.Header.Date = DateTime.Now.ToLongDateString();
			this.Footer.ReportDate = this.Header.Date;
			// The logo is copied out of the database into a temp file only when a reference exists
			// and is stored; in every other case ConsultantLogo is still null at this point.
			IFileReference logofilereference = contact.ILogoFileReference();
			if (logofilereference != null)
			{
				if (logofilereference.ExistsInDatabase == true)
				{
					this.Header.ConsultantLogo = logofilereference.CopyToTemporaryFile(TempDirectoryPath);
				}
			}
			// File.Exists returns false for a null path, so a missing reference, an unstored one
			// or a failed copy all fall back to a placeholder image.
			if (System.IO.File.Exists(this.Header.ConsultantLogo) == false)
			{
				this.Header.ConsultantLogo = ReportsHelper.GetPlaceholderJPG(new FilePathApp(TempDirectoryPath));
			}
			this.Header.ConsultantLogo = this.Header.ConsultantLogo.Replace(@"\", "/");
			this.Header.ConsultantInfoLine1 = contact.FullName;
			this.Header.ConsultantInfoLine2 = "cell:" + contact.Cellular;
			this.Footer.ConsultantInfoLine1 = this.Header.ConsultantInfoLine1;
			this.Footer.ConsultantInfoLine2 = this.Header.ConsultantInfoLine2;
			// Called before any blend or planting is read, so the lists below see the plan after
			// this step.
			fertilityPlan.IFixFertilityPlanCropPlantingBlends();
			FertilityPlanTitle = "Fertility Report";
			if (fertilityPlan.FertilityPlanTitle.Length > 0)
			{
				FertilityPlanTitle = FertilityPlanTitle + " - " + fertilityPlan.FertilityPlanTitle;
			}
			IFarm farm = fertilityPlan.IFarm;
			Header.FarmName = farm.FarmName;
			// create the AcreTotals for each plant group; these values are required by the report even if zero acres
			AcreTotals.Add(new CropFertilityPlanAcresTotal("Cereal", "Cereals", 0));
			AcreTotals.Add(new CropFertilityPlanAcresTotal("BroadLeaf", "Broadleafs", 0));
			AcreTotals.Add(new CropFertilityPlanAcresTotal("SMF,CF", "SMF, CF", 0));
			AcreTotals.Add(new CropFertilityPlanAcresTotal("Other", "Other", 0));
			// One blend total per plan blend, in plan order; an entry with neither a blend ID nor
			// a fertilizer ID adds none.
			foreach (IFertilityPlanBlend fertilityplanblend in fertilityPlan.IFertilityPlanBlends())
			{
				AddToBlendTotals(fertilityPlan, fertilityplanblend);
			}
			foreach (IFertilityPlanCropPlanting fertilityplancropplanting in fertilityPlan.IFertilityPlanCropPlantings())
			{
				if (fieldIDFilter == Guid.Empty || fertilityplancropplanting.ICropPlanting.FieldID == fieldIDFilter)
				{
					AddFertilityPlanCropPlanting(fertilityPlan, fertilityplancropplanting);
				}
			}
			CalculateBlendTotals();
			// Keeps the average from dividing by zero when no planting passed the filter or all
			// have zero acres.
			if (this.TotalAcres > 0)
			{
				TotalFarmProjectedAvgCost = TotalFarmProjectedCost / TotalAcres;
			}
			else
			{
				TotalFarmProjectedAvgCost = 0;
			}
			ApplyConversionsAndRounding();
		}

		/// <summary>
		/// Runs once after all totals are final. Example: 1,000 gal US becomes 832.67 gal IMP. An
		/// infinite tonnage, which a zero divisor in AddFertilizerToTotals can produce, is not
		/// rounded and stays as it is.
		/// </summary>
		void ApplyConversionsAndRounding()
		{
			foreach (CropFertilityPlanProductTotal ProductTotal in ProductTotals)
			{
				if (string.Compare(ProductTotal.ProductQuantityUnit, "gal US") == 0)
				{
					ProductTotal.ProductQuantity = ProductTotal.ProductQuantity * 0.83267384;
					ProductTotal.ProductQuantityUnit = "gal IMP";
				}
				if (Double.IsInfinity(ProductTotal.ProductTonnes) == false)
				{
					ProductTotal.ProductTonnes = ProductTotal.ProductTonnes.RoundToSignificantDigits(3);
				}
			}
		}

		/// <summary>
		/// A plan blend refers either to a mixed blend (BlendID) or to a straight fertilizer
		/// (FertilizerID), and the blend ID is checked first. The straight fertilizer's ID is
		/// stored as BlendID, so both kinds share one keyed list, with FertilizerCount 1 and a
		/// single 100% analysis. Blend prices come from the blend itself for the crop year;
		/// fertilizer prices come from IFertilityPlan_Manager using the farm and the application
		/// period.
		/// </summary>
		void AddToBlendTotals(IFertilityPlan fp1, IFertilityPlanBlend fertilityplanblend)
		{
			CropFertilityPlanBlendTotal BlendTotal1 = new CropFertilityPlanBlendTotal();
			if (fertilityplanblend.BlendID != Guid.Empty)
			{
				BlendTotal1.BlendID = fertilityplanblend.BlendID;
				IBlend blend = fertilityplanblend.IBlend;
				BlendTotal1.BlendDescription = blend.Description;
				BlendTotal1.FertilizerCount = blend.IFertilizerCount();
				PricePerQuantity pricePerQuantity = blend.IPricePerUnit(fp1.CropYear);
				BlendTotal1.BlendPrice1 = pricePerQuantity.Price.ToString("0.00");
				BlendTotal1.BlendPriceUnit1 = "$/" + pricePerQuantity.UnitPer;
				// All six fertilizer slots are offered; AddFertilizerToBlendAnalysisList skips
				// slots with a zero percentage, so the analysis list holds only the slots in use.
				AddFertilizerToBlendAnalysisList(BlendTotal1, blend.IFertilizer1, blend.FertilizerPct1);
				AddFertilizerToBlendAnalysisList(BlendTotal1, blend.IFertilizer2, blend.FertilizerPct2);
				AddFertilizerToBlendAnalysisList(BlendTotal1, blend.IFertilizer3, blend.FertilizerPct3);
				AddFertilizerToBlendAnalysisList(BlendTotal1, blend.IFertilizer4, blend.FertilizerPct4);
				AddFertilizerToBlendAnalysisList(BlendTotal1, blend.IFertilizer5, blend.FertilizerPct5);
				AddFertilizerToBlendAnalysisList(BlendTotal1, blend.IFertilizer6, blend.FertilizerPct6);
				// Nutrients now holds the percentage-weighted sum of the analyses of every slot in
				// use.
				BlendTotal1.NutrientsDescription = BlendTotal1.Nutrients.ToString();
				this.BlendTotals.Add(BlendTotal1);
			}
			else if (fertilityplanblend.FertilizerID != Guid.Empty)
			{
				BlendTotal1.BlendID = fertilityplanblend.FertilizerID;
				IFertilizer fertilizer = fertilityplanblend.IFertilizer;
				BlendTotal1.BlendDescription = fertilizer.FertilizerName;
				BlendTotal1.FertilizerCount = 1;
				PricePerQuantity pricePerQuantity = IFertilityPlan_Manager.PricePerUnit(fertilizer, fp1.IFarm, fp1.CropYear, fertilityplanblend.ApplicationPeriod);
				BlendTotal1.BlendPrice1 = pricePerQuantity.Price.ToString("0.00");
				BlendTotal1.BlendPriceUnit1 = "$/" + pricePerQuantity.UnitPer;
				AddFertilizerToBlendAnalysisList(BlendTotal1, fertilityplanblend.IFertilizer, 100);
				this.BlendTotals.Add(BlendTotal1);
			}
		}

		/// <summary>
		/// Adds one planting's use of a blend to that blend's running total, keyed by BlendID. Only
		/// the blend path calls this, so straight-fertilizer entries keep their starting quantity.
		/// Pound rates become tonnes at 2,204 lb per tonne: 100 lbs/ac on 220.4 acres adds 10
		/// tonnes. For "lbs/ac Actual N" the rate counts pounds of N, so it is first scaled by 100
		/// over the blend's N percentage: 46 lb N on 100 acres of a 46% N blend is 10,000 lb of
		/// product, about 4.54 tonnes.
		/// </summary>
		void UpdateBlendTotal(IBlend blend, double rate, double acres)
		{
			CropFertilityPlanBlendTotal blendTotal = BlendTotals.FirstOrDefault(t => t.BlendID == blend.BlendID);
			// NOTE - ignore all other DefaultUnits
			if (blendTotal != null)
			{
				switch (blend.DefaultUnits)
				{
					case "lbs/ac":
						blendTotal.BlendQuantity = blendTotal.BlendQuantity + (rate * acres / 2204.0);
						blendTotal.BlendQuantityUnit = "tonnes";
						break;
					case "lbs/ac Actual N":
						NPKS_Percent npks = blend.NPKS_Total_Percent();
						blendTotal.BlendQuantity = blendTotal.BlendQuantity + ((100.0 / Convert.ToDouble(npks.N)) * (rate * acres) / 2204.0);
						blendTotal.BlendQuantityUnit = "tonnes";
						break;
					case "gal/ac IMP":
						blendTotal.BlendQuantity = blendTotal.BlendQuantity + (rate * acres);
						blendTotal.BlendQuantityUnit = "gal IMP";
						break;
					case "gal/ac US":
						blendTotal.BlendQuantity = blendTotal.BlendQuantity + (rate * acres);
						blendTotal.BlendQuantityUnit = "gal US";
						break;
				}
			}
		}

		/// <summary>
		/// Calculate the totals for each BlendAnalysis instance in the BlendTotal.
		/// </summary>
		void CalculateBlendTotals()
		{
			// Must run after all plantings, because it spreads each blend's final quantity over
			// its analyses: 10 tonnes with a 60% analysis gives 6 tonnes, in the blend's unit.
			foreach (CropFertilityPlanBlendTotal BlendTotal in BlendTotals)
			{
				foreach (BlendAnalysis BlendAnalysis1 in BlendTotal.BlendAnalysisList)
				{
					BlendAnalysis1.BlendAnalysisQuantityUnit = BlendTotal.BlendQuantityUnit;
					BlendAnalysis1.BlendAnalysisQuantity = BlendTotal.BlendQuantity * Convert.ToDouble(BlendAnalysis1.BlendAnalysisPercent) / 100.0;
				}
			}
		}

		/// <summary>
		/// Builds one report row per planting and feeds every running total from it. The row is
		/// added to the list before it is filled; the list holds the same object, so the later
		/// changes still reach the output.
		/// </summary>
		void AddFertilityPlanCropPlanting(IFertilityPlan fp1, IFertilityPlanCropPlanting fertilityplancropplanting)
		{
			CropFertilityPlanReportField cropFertilityPlanReportField = new CropFertilityPlanReportField();
			CropFertilityPlanReportFields.Add(cropFertilityPlanReportField);

			ICropPlanting cropplanting1 = fertilityplancropplanting.ICropPlanting;
			IField field1 = cropplanting1.IField;
			// A non-empty planting description is appended to the field name, which tells apart
			// several plantings on one field.
			cropFertilityPlanReportField.FieldName = cropplanting1.PlantingDescription != "" ? field1.FieldName + " - " + cropplanting1.PlantingDescription : field1.FieldName;
			cropFertilityPlanReportField.LandLocation = field1.LandLocation;
			cropFertilityPlanReportField.Acres = cropplanting1.Acres;
			TotalAcres += cropplanting1.Acres;
			cropFertilityPlanReportField.Crop = cropplanting1.CropsPlantedString().Replace("Summerfallow", "Summer fallow");
			// The previous crop is the field's crop for the year before the plan's crop year.
			cropFertilityPlanReportField.LastCrop = field1.ICropDescriptionForYear(fp1.CropYear - 1).Replace("Summerfallow", "Summer fallow");
			List<IFertilityPlanBlend> fertilityplanblends = fp1.IFertilityPlanBlends();
			List<IFertilityPlanCropPlantingBlend> fertilityplancropplantingblends = fertilityplancropplanting.IFertilityPlanCropPlantingBlends();
			// One report blend is created per plan blend, with a 1-based index, so every field row
			// has the same number of blend columns; where the planting does not use a blend, that
			// entry carries only its index.
			int blendIndex = 0;
			foreach (IFertilityPlanBlend fertilityplanblend in fertilityplanblends)
			{
				blendIndex++;
				CropFertilityPlanReportBlend cropfertilityplanreportblend = CreateCropFertilityPlanReportBlend(blendIndex, fertilityplanblend, fertilityplancropplantingblends,
					cropFertilityPlanReportField, cropplanting1, fp1);
				cropFertilityPlanReportField.Blends.Add(cropfertilityplanreportblend);
			}

			// add the acres to the AcreTotals for this plant group
			List<ICropPlanting> cropPlantings = new List<ICropPlanting> {
				cropplanting1
			};
			// Both group lookups receive a one-item list holding just this planting.
			string plantGroup = field1.PlantGroupForCropPlantings(cropPlantings);
			string cropGroup = field1.CropGroupForCropPlantings(cropPlantings);
			UpdatePlantGroupTotals(plantGroup, cropplanting1.Acres);
			// FieldTotalCost is read after the blend loop, so any per-acre costs the blend methods
			// added to the row are already in it.
			UpdateCropGroupTotals(cropGroup, cropFertilityPlanReportField.FieldTotalCost, cropplanting1.Acres);

			TotalFarmProjectedCost += cropFertilityPlanReportField.FieldTotalCost;
		}

		/// <summary>
		/// Matching is by substring of the seeded PlantGroup key, and the first match wins, so a
		/// group of "SMF" or "CF" lands in the "SMF,CF" row; a group found in none of the four keys
		/// adds no acres.
		/// </summary>
		void UpdatePlantGroupTotals(string plantGroup, double acres)
		{
			CropFertilityPlanAcresTotal acreTotal = AcreTotals.FirstOrDefault(t => t.PlantGroup.Contains(plantGroup));
			if (acreTotal != null)
			{
				acreTotal.TotalAcres = acreTotal.TotalAcres + acres;
			}
		}

		/// <summary>
		/// Crop totals are created as they are needed, unlike the seeded acre totals, and an empty
		/// group is filed as "Unknown". The lookup is a substring test against existing names, with
		/// the first match winning, so a group whose name is contained in an earlier one is added
		/// to that earlier total.
		/// </summary>
		void UpdateCropGroupTotals(string cropGroup, double fieldTotalCost, double acres)
		{
			string cropGroup2 = cropGroup == "" ? "Unknown" : cropGroup;
			CropFertilityPlanCropTotal cropTotal = CropTotals.FirstOrDefault(t => t.CropGroup.Contains(cropGroup2));
			if (cropTotal != null)
			{
				cropTotal.TotalCost = cropTotal.TotalCost + fieldTotalCost;
				cropTotal.TotalAcres = cropTotal.TotalAcres + acres;
			}
			else
			{
				CropFertilityPlanCropTotal newCropTotal = new CropFertilityPlanCropTotal(cropGroup2, fieldTotalCost, acres);
				CropTotals.Add(newCropTotal);
			}
		}

		/// <summary>
		/// Chooses by BlendID: a non-empty ID means a mixed blend, and anything else is treated as
		/// a straight fertilizer.
		/// </summary>
		CropFertilityPlanReportBlend CreateCropFertilityPlanReportBlend(int blendIndex, IFertilityPlanBlend fpBlend1,
			List<IFertilityPlanCropPlantingBlend> fertilityplancropplantingblends, CropFertilityPlanReportField cropFertilityPlanReportField, ICropPlanting cropplanting1, IFertilityPlan fp1)
		{
			if (fpBlend1.BlendID != Guid.Empty)
			{
				CropFertilityPlanReportBlend cropfertilityplanreportblend = CreateCropFertilityPlanReportBlend_FromBlend(blendIndex, fpBlend1, fertilityplancropplantingblends,
					cropFertilityPlanReportField, cropplanting1, fp1);
				return cropfertilityplanreportblend;
			}
			else
			{
				CropFertilityPlanReportBlend cropfertilityplanreportblend = CreateCropFertilityPlanReportBlend_FromFertilizer(blendIndex, fpBlend1, fertilityplancropplantingblends,
					cropFertilityPlanReportField, cropplanting1, fp1);
				return cropfertilityplanreportblend;
			}
		}

		/// <summary>
		/// The planting's matching entry is found by BlendID alone; if there is none, the result
		/// carries only its index and no total changes. Otherwise the field row gains this blend's
		/// NPKS, but only when the entry is the concrete FertilityPlanCropPlantingBlend type, and
		/// its cost per acre. The blend quantity for this planting is then computed and split
		/// across the blend's six fertilizer slots by percentage, and each part is added to the
		/// product totals.
		/// </summary>
		CropFertilityPlanReportBlend CreateCropFertilityPlanReportBlend_FromBlend(int blendIndex, IFertilityPlanBlend fpBlend1,
			List<IFertilityPlanCropPlantingBlend> fertilityplancropplantingblends, CropFertilityPlanReportField cropFertilityPlanReportField, ICropPlanting cropplanting1, IFertilityPlan fp1)
		{
			CropFertilityPlanReportBlend cropfertilityplanreportblend = new CropFertilityPlanReportBlend();
			cropfertilityplanreportblend.BlendIndex = blendIndex;
			IBlend blend = fpBlend1.IBlend;
			IFertilityPlanCropPlantingBlend fertilityplancropplantingblend = fertilityplancropplantingblends.FirstOrDefault(t => t.BlendID == fpBlend1.BlendID);
			if (fertilityplancropplantingblend != null)
			{
				cropfertilityplanreportblend.Quantity = fertilityplancropplantingblend.Rate.ToString();
				cropfertilityplanreportblend.Unit = blend.DefaultUnits;
				FertilityPlanCropPlantingBlend fertilityplancropplantingblend2 = fertilityplancropplantingblend as FertilityPlanCropPlantingBlend;
				if (fertilityplancropplantingblend2 != null)
				{
					NPKS_lbsPerAcre npks1 = fertilityplancropplantingblend2.fpcpb_npks_lbsPerAcre();
					cropFertilityPlanReportField.TotalNPKS = cropFertilityPlanReportField.TotalNPKS + npks1;
				}
				CostPerAcre fertilizerCost = IFertilityPlanCropPlantingBlend_Manager.FertilizerCostPerAcre(fertilityplancropplantingblend, fp1.CropYear, fp1.IFarm);
				cropFertilityPlanReportField.totalPricePerAcreForField += fertilizerCost;
				double blendProductQuantity = 0.0;
				string blendProductQuantityUnit = "";
				switch (blend.DefaultUnits)
				{
					case "lbs/ac":
						blendProductQuantity = fertilityplancropplantingblend.Rate * cropplanting1.Acres / 2204.0;
						blendProductQuantityUnit = "tonnes";
						break;
					case "lbs/ac Actual N":
						NPKS_Percent npks1 = blend.NPKS_Total_Percent();
						blendProductQuantity = ((100.0 / Convert.ToDouble(npks1.N)) * (fertilityplancropplantingblend.Rate * cropplanting1.Acres) / 2204.0);
						blendProductQuantityUnit = "tonnes";
						break;
					case "gal/ac IMP":
						blendProductQuantity = fertilityplancropplantingblend.Rate * cropplanting1.Acres;
						blendProductQuantityUnit = "gal IMP";
						break;
					case "gal/ac US":
						blendProductQuantity = fertilityplancropplantingblend.Rate * cropplanting1.Acres;
						blendProductQuantityUnit = "gal US";
						break;
					// Unlike UpdateBlendTotal, other units are still counted here, as rate times
					// acres in the blend's own unit, so the product totals receive them even
					// though the blend total does not.
					default:
						blendProductQuantity = fertilityplancropplantingblend.Rate * cropplanting1.Acres;
						blendProductQuantityUnit = blend.DefaultUnits;
						break;
				}
				// Each slot's share is its percentage of the blend quantity: 10 tonnes with slot 1
				// at 60% gives 6 tonnes of that fertilizer.
				double fertilizerProductQuantity = blend.FertilizerPct1 / 100.0 * blendProductQuantity;
				double fertilizerProductQuantity2 = blend.FertilizerPct2 / 100.0 * blendProductQuantity;
				double fertilizerProductQuantity3 = blend.FertilizerPct3 / 100.0 * blendProductQuantity;
				double fertilizerProductQuantity4 = blend.FertilizerPct4 / 100.0 * blendProductQuantity;
				double fertilizerProductQuantity5 = blend.FertilizerPct5 / 100.0 * blendProductQuantity;
				double fertilizerProductQuantity6 = blend.FertilizerPct6 / 100.0 * blendProductQuantity;
				// The season comes from the blend's application period; any value other than
				// "Spring" or "Fall" stays Unspecified, and the season's name becomes the period
				// key of the product total.
				Season season1 = Season.Unspecified;
				switch (blend.ApplicationPeriod)
				{
					case "Spring":
						season1 = Season.Spring;
						break;
					case "Fall":
						season1 = Season.Fall;
						break;
				}
				IFarm farm = fp1.IFarm;
				AddFertilizerToTotals(blend.IFertilizer1, fertilizerProductQuantity, blendProductQuantityUnit, farm, fp1.CropYear, season1);
				AddFertilizerToTotals(blend.IFertilizer2, fertilizerProductQuantity2, blendProductQuantityUnit, farm, fp1.CropYear, season1);
				AddFertilizerToTotals(blend.IFertilizer3, fertilizerProductQuantity3, blendProductQuantityUnit, farm, fp1.CropYear, season1);
				AddFertilizerToTotals(blend.IFertilizer4, fertilizerProductQuantity4, blendProductQuantityUnit, farm, fp1.CropYear, season1);
				AddFertilizerToTotals(blend.IFertilizer5, fertilizerProductQuantity5, blendProductQuantityUnit, farm, fp1.CropYear, season1);
				AddFertilizerToTotals(blend.IFertilizer6, fertilizerProductQuantity6, blendProductQuantityUnit, farm, fp1.CropYear, season1);
				UpdateBlendTotal(blend, fertilityplancropplantingblend.Rate, cropplanting1.Acres);
			}
			return cropfertilityplanreportblend;
		}
		
		/// <summary>
		/// Follows the same flow as the blend path for a straight fertilizer, but the planting's
		/// entry must match both FertilizerID and ApplicationPeriod, so the same fertilizer applied
		/// in spring and in fall resolves to different entries. The fertilizer's own analysis
		/// supplies N for the Actual N case, the whole quantity goes to a single product total, and
		/// no blend total is updated.
		/// </summary>
		CropFertilityPlanReportBlend CreateCropFertilityPlanReportBlend_FromFertilizer(int blendIndex, IFertilityPlanBlend fpBlend1,
			List<IFertilityPlanCropPlantingBlend> fertilityplancropplantingblends, CropFertilityPlanReportField cropFertilityPlanReportField, ICropPlanting cropplanting1, IFertilityPlan fp1)
		{
			CropFertilityPlanReportBlend cropfertilityplanreportblend = new CropFertilityPlanReportBlend();
			cropfertilityplanreportblend.BlendIndex = blendIndex;
			IFertilizer fertilizer = fpBlend1.IFertilizer;
			IFertilityPlanCropPlantingBlend fertilityplancropplantingblend = fertilityplancropplantingblends.FirstOrDefault(t => t.FertilizerID == fpBlend1.FertilizerID && t.ApplicationPeriod == fpBlend1.ApplicationPeriod);
			if (fertilityplancropplantingblend != null)
			{
				cropfertilityplanreportblend.Quantity = fertilityplancropplantingblend.Rate.ToString();
				cropfertilityplanreportblend.Unit = fertilizer.DefaultUnits;
				cropFertilityPlanReportField.TotalNPKS = cropFertilityPlanReportField.TotalNPKS + IFertilityPlanCropPlantingBlend_Manager.npks_lbsPerAcre(fertilityplancropplantingblend);
				CostPerAcre fertilizerCost = IFertilityPlanCropPlantingBlend_Manager.FertilizerCostPerAcre(fertilityplancropplantingblend, fp1.CropYear, fp1.IFarm);
				cropFertilityPlanReportField.totalPricePerAcreForField += fertilizerCost;
				double fertilizerProductQuantity = 0.0;
				string fertilizerProductQuantityUnit = "";
				switch (fertilizer.DefaultUnits)
				{
					case "lbs/ac":
						fertilizerProductQuantity = fertilityplancropplantingblend.Rate * cropplanting1.Acres / 2204.0;
						fertilizerProductQuantityUnit = "tonnes";
						break;
					case "lbs/ac Actual N":
						NPKS_Percent npks1 = fertilizer.npks;
						fertilizerProductQuantity = ((100.0 / Convert.ToDouble(npks1.N)) * (fertilityplancropplantingblend.Rate * cropplanting1.Acres) / 2204.0);
						fertilizerProductQuantityUnit = "tonnes";
						break;
					case "gal/ac IMP":
						fertilizerProductQuantity = fertilityplancropplantingblend.Rate * cropplanting1.Acres;
						fertilizerProductQuantityUnit = "gal IMP";
						break;
					case "gal/ac US":
						fertilizerProductQuantity = fertilityplancropplantingblend.Rate * cropplanting1.Acres;
						fertilizerProductQuantityUnit = "gal US";
						break;
					default:
						fertilizerProductQuantity = fertilityplancropplantingblend.Rate * cropplanting1.Acres;
						fertilizerProductQuantityUnit = fertilizer.DefaultUnits;
						break;
				}

				// Here the season comes from the plan blend rather than from a blend record.
				Season season1 = Season.Unspecified;
				switch (fpBlend1.ApplicationPeriod)
				{
					case "Spring":
						season1 = Season.Spring;
						break;
					case "Fall":
						season1 = Season.Fall;
						break;
				}
				IFarm farm = fp1.IFarm;
				AddFertilizerToTotals(fpBlend1.IFertilizer, fertilizerProductQuantity, fertilizerProductQuantityUnit, farm, fp1.CropYear, season1);
			}
			return cropfertilityplanreportblend;
		}

		/// <summary>
		/// Records one fertilizer's share of a blend and adds that fertilizer's analysis weighted
		/// by the share: 50% of a 46-0-0 product adds 23 to the blend's N. Zero or negative
		/// percentages add nothing, so the fertilizer is only read for slots in use.
		/// </summary>
		void AddFertilizerToBlendAnalysisList(CropFertilityPlanBlendTotal BlendTotal1, IFertilizer fertilizer, double fertilizerPercent)
		{
			if (fertilizerPercent > 0)
			{
				BlendAnalysis BlendAnalysis1 = new BlendAnalysis();
				BlendAnalysis1.BlendAnalysisDescription = fertilizer.npks.ToString();
				BlendAnalysis1.BlendAnalysisPercent = fertilizerPercent;
				BlendTotal1.BlendAnalysisList.Add(BlendAnalysis1);
				NPKS_Percent BlendAnalysisNPK = fertilizer.npks * (fertilizerPercent / 100.0);
				BlendTotal1.Nutrients = BlendTotal1.Nutrients + BlendAnalysisNPK;
			}
		}

		/// <summary>
		/// Product totals are keyed by fertilizer ID together with the season name, so one
		/// fertilizer can have separate spring, fall and unspecified rows. A null fertilizer or an
		/// empty ID adds nothing. An existing row gains the quantity and its tonnage, and its unit
		/// is replaced by the latest one. A new row also gets its price and per-nutrient costs,
		/// which are computed only once, when the row is created.
		/// </summary>
		void AddFertilizerToTotals(IFertilizer fertilizer, double ProductQuantity, string ProductQuantityUnit, IFarm farm1, int CropYear, Season season)
		{
			if (fertilizer != null)
			{
				if (fertilizer.FertilizerID != Guid.Empty)
				{
					// FertilizerID must match to total
					bool isFound = false;
					foreach (CropFertilityPlanProductTotal productTotal in ProductTotals)
					{
						if (productTotal.FertilizerID == fertilizer.FertilizerID)
						{
							if (String.Compare(productTotal.ApplicationPeriod, season.ToString()) == 0)
							{
								productTotal.ProductQuantity = productTotal.ProductQuantity + ProductQuantity;
								productTotal.ProductQuantityUnit = ProductQuantityUnit;
								// For tonnage, imperial gallons become US gallons at 1.201 each
								// before dividing by the fertilizer's US gallons per tonne; any
								// other unit adds no tonnage.
								switch (ProductQuantityUnit)
								{
									case "gal IMP":
										productTotal.ProductTonnes = productTotal.ProductTonnes + (ProductQuantity * 1.201 / fertilizer.GallonsUSPerTonne);
										break;
									case "gal US":
										productTotal.ProductTonnes = productTotal.ProductTonnes + (ProductQuantity / fertilizer.GallonsUSPerTonne);
										break;
									case "tonnes":
										productTotal.ProductTonnes = productTotal.ProductTonnes + (ProductQuantity);
										break;
								}
								isFound = true;
								break;
							}
						}
					}
					if (!isFound)
					{
						CropFertilityPlanProductTotal productTotal = new CropFertilityPlanProductTotal();
						productTotal.FertilizerID = fertilizer.FertilizerID;
						productTotal.ProductDescription = fertilizer.FertilizerName;
						productTotal.ProductQuantity = ProductQuantity;
						productTotal.ProductQuantityUnit = ProductQuantityUnit;
						switch (ProductQuantityUnit)
						{
							case "gal IMP":
								productTotal.ProductTonnes = ProductQuantity * 1.201 / fertilizer.GallonsUSPerTonne;
								break;
							case "gal US":
								productTotal.ProductTonnes = ProductQuantity / fertilizer.GallonsUSPerTonne;
								break;
							case "tonnes":
								productTotal.ProductTonnes = ProductQuantity;
								break;
							default:
								break;
						}
						productTotal.ApplicationPeriod = season.ToString();
						int CropYear2 = CropYear;
						// Fall prices are looked up one crop year earlier than the plan's crop
						// year.
						if (String.Compare(productTotal.ApplicationPeriod, "Fall") == 0)
						{
							CropYear2--;
						}
						IProductPrice productPrice = fertilizer.GetBestCurrentPriceForFarmAndSeason(farm1, CropYear2, season);
						NPKS_Percent npks1 = fertilizer.npks;
						double dollarsPerLb = 0.0;
						if (productPrice != null)
						{
							// Each listed price unit is turned into dollars per pound of product;
							// with no price or an unlisted unit the value stays zero. Example:
							// $882 per tonne gives 882 / 2204, about $0.40 per pound.
							switch (productPrice.PriceUnit)
							{
								case "$/lb":
									dollarsPerLb = productPrice.Price;
									break;
								case "$/tonne":
									dollarsPerLb = productPrice.Price / 2204.0;
									break;
								case "$/gal US":
									dollarsPerLb = productPrice.Price * 1.201 / fertilizer.LbsPerImperialGallon;
									break;
								case "$/gal IMP":
									dollarsPerLb = productPrice.Price / fertilizer.LbsPerImperialGallon;
									break;
							}
						}
						// All four per-nutrient costs start at zero, and only those that apply are
						// set below.
						productTotal.DollarsPerLbActualN = 0.0;
						productTotal.DollarsPerLbActualP = 0.0;
						productTotal.DollarsPerLbActualK = 0.0;
						productTotal.DollarsPerLbActualS = 0.0;
						if ((npks1.P == 0) && (npks1.K == 0) && (npks1.S == 0))
						{
							// this is a fertilizer which contains only N
							if (npks1.N > 0)
							{
								// Cost of one pound of actual N: $0.46 per pound of a 46% N
								// product gives 100 × 0.46 / 46 = $1.00.
								productTotal.DollarsPerLbActualN = (100.0 * dollarsPerLb) / Convert.ToDouble(npks1.N);
							}
						}
						else
						{
							// apportion the costs based on P, K, and S; any N is first costed at the farm's N price
							double dollarsPerLb2 = dollarsPerLb;
							// This lookup passes CropYear itself, not the adjusted CropYear2.
							IProductPrice ProductPrice1 = farm1.IGetNPriceForCropYear(CropYear, season);
							IFertilizer fertilizer1 = ProductPrice1.IFertilizer;
							if (fertilizer1 != null)
							{
								// there is an N price
								double NPricePerN = 100.0 * fertilizer1.ProductPricePerLb(ProductPrice1) / Convert.ToDouble(fertilizer1.npks.N);
								// A NaN N price skips the deduction, which leaves the full product
								// price for P, K and S.
								if (!Double.IsNaN(NPricePerN))
								{
									dollarsPerLb2 = dollarsPerLb2 - (NPricePerN * Convert.ToDouble(npks1.N) / 100.0);
								}
							}
							// Because the percentage cancels, each of P, K and S that is present
							// gets the same figure: 100 times the remaining dollars per pound,
							// divided by P+K+S. Example: 11-52-0-0 at $0.40/lb with N at $1.00/lb
							// leaves 0.40 − 0.11 = 0.29, so P costs 100 × 0.29 / 52, about $0.56
							// per pound.
							double total = Convert.ToDouble(npks1.P + npks1.K + npks1.S);
							if (npks1.P > 0)
							{
								productTotal.DollarsPerLbActualP = 100.0 * dollarsPerLb2 * (Convert.ToDouble(npks1.P) / total) / Convert.ToDouble(npks1.P);
							}
							if (npks1.K > 0)
							{
								productTotal.DollarsPerLbActualK = 100.0 * dollarsPerLb2 * (Convert.ToDouble(npks1.K) / total) / Convert.ToDouble(npks1.K);
							}
							if (npks1.S > 0)
							{
								productTotal.DollarsPerLbActualS = 100.0 * dollarsPerLb2 * (Convert.ToDouble(npks1.S) / total) / Convert.ToDouble(npks1.S);
							}

						}
						// When no price was found, the price text is just "$ " and the unit is
						// empty.
						productTotal.ProductPrice1 = "$ " + productPrice?.Price.ToString("0.00");
						productTotal.ProductPriceUnit1 = productPrice?.PriceUnit ?? "";

						ProductTotals.Add(productTotal);
					}
				}
			}
		}

		/// <summary>
		/// Builds the report XML by string concatenation in a fixed order: header, title, field
		/// rows, product totals, the optional blend section, acre totals, crop totals, plan totals
		/// and footer. Within this method only the title goes through CleanXML; each child element
		/// renders itself.
		/// </summary>
		public override string toXML()
		{
			string xml =
			"<?xml version=\"1.0\" encoding=\"utf-8\" ?>" + "\r" +
			"<Report>" + "\r";
			xml += Header.toXML();
			xml = xml + "<FertilityPlanTitle>" + ReportsHelper.CleanXML(FertilityPlanTitle) + "</FertilityPlanTitle>" + "\r";
			// field totals
			xml += "<Fields>" + "\r";
			foreach (CropFertilityPlanReportField cropfertilityplanreportfield in CropFertilityPlanReportFields)
			{
				xml += cropfertilityplanreportfield.toXML();
			}
			xml += "</Fields>" + "\r";
			// product totals
			xml += "<ProductTotals>" + "\r";
			foreach (CropFertilityPlanProductTotal producttotal in ProductTotals)
			{
				xml += producttotal.toXML();
			}
			xml += "</ProductTotals>" + "\r";
			// Counts the blends made of more than one fertilizer. Straight fertilizers and
			// one-fertilizer blends are never listed, and when none remain the whole BlendSections
			// wrapper is left out.
			int TotalFertilizerCount = 0;
			foreach (CropFertilityPlanBlendTotal blendtotal in BlendTotals)
			{
				if (blendtotal.FertilizerCount > 1)
				{
					TotalFertilizerCount++;
				}
			}
			if (TotalFertilizerCount > 0)
			{
				xml += "<BlendSections><BlendSection>" + "\r";
			}
			// blend totals
			if (TotalFertilizerCount > 0)
			{
				xml = xml + "<BlendTotals>" + "\r";
				foreach (CropFertilityPlanBlendTotal blendtotal in BlendTotals)
				{
					if (blendtotal.FertilizerCount > 1)
					{
						xml += blendtotal.toXML();
					}
				}
				xml = xml + "</BlendTotals>" + "\r";
			}
			if (TotalFertilizerCount > 0)
			{
				xml += "</BlendSection></BlendSections>" + "\r";
			}
			// acre totals
			xml += "<AcreTotals>" + "\r";
			foreach (CropFertilityPlanAcresTotal acrestotal in AcreTotals)
			{
				xml += acrestotal.toXML();
			}
			xml += "</AcreTotals>" + "\r";
			// crop totals
			xml = xml + "<CropTotals>" + "\r";
			// Crop totals are written in two passes, so the group named exactly "Other" comes
			// after every other group, whatever order the groups were created in.
			foreach (CropFertilityPlanCropTotal croptotal in CropTotals)
			{
				if (String.Compare(croptotal.CropGroup, "Other") != 0)
				{
					xml += croptotal.toXML();
				}
			}
			foreach (CropFertilityPlanCropTotal croptotal in CropTotals)
			{
				if (String.Compare(croptotal.CropGroup, "Other") == 0)
				{
					xml += croptotal.toXML();
				}
			}
			xml = xml + "</CropTotals>" + "\r";
			// plan totals
			xml = xml + "<TotalAcres>" + TotalAcres.ToString("0") + "</TotalAcres>";
			// The "0,0" format adds thousands separators and no decimals, so 12345.6 becomes
			// "12,346"; the average keeps two decimals.
			xml = xml + "<TotalFarmProjectedCost>$ " + String.Format("{0:0,0}", TotalFarmProjectedCost) + "</TotalFarmProjectedCost>";
			xml = xml + "<TotalFarmProjectedAvgCost>$ " + TotalFarmProjectedAvgCost.ToString("0.00") + "</TotalFarmProjectedAvgCost>";
			xml += Footer.toXML();
			xml += "</Report>" + "\r";
			return xml;
		}

		#region XSLFO

		/// <summary>
		/// Writes the stylesheet for the loaded plan into the temp directory, creating the
		/// directory if needed, and points xslFileName at it. It reads the plan saved by Load, so
		/// Load must run first.
		/// </summary>
		public void GenerateXSL(XSLFO_PageSize pageSize)
		{
			CropFertilityReportStyleSheet stylesheet1 = new CropFertilityReportStyleSheet();
			if (System.IO.Directory.Exists(TempDirectoryPath) == false)
			{
				System.IO.Directory.CreateDirectory(TempDirectoryPath);
			}
			this.xslFileName = System.IO.Path.Combine(TempDirectoryPath, "CropFertilityPlanReport.xsl");
			stylesheet1.SaveAs(this.xslFileName, fertilityPlan, pageSize);
		}

		#endregion

	}

	/// <summary>
	/// Header values are set by the report's Load method, and the footer reuses the header's date
	/// and consultant lines.
	/// </summary>
	public class CropFertilityPlanReportHeader
	{
		public string ConsultantLogo;
		public string FarmName;
		public string Date;
		public string ConsultantInfoLine1;
		public string ConsultantInfoLine2;

		public CropFertilityPlanReportHeader()
		{
		}

		/// <summary>
		/// The farm name and the consultant lines go through CleanXML, while the logo path and the
		/// date are inserted as they are.
		/// </summary>
		public string toXML()
		{
			string xml =
			"<ReportHeader>" + "\r" +
			"\t" + "<ConsultantLogo>" + this.ConsultantLogo + "</ConsultantLogo>" + "\r" +
			"\t" + "<FarmName>" + ReportsHelper.CleanXML(this.FarmName) + "</FarmName>" + "\r" +
			"\t" + "<Date>" + this.Date + "</Date>" + "\r" +
			"\t" + "<ConsultantInfoLine1>" + ReportsHelper.CleanXML(this.ConsultantInfoLine1) + "</ConsultantInfoLine1>" + "\r" +
			"\t" + "<ConsultantInfoLine2>" + ReportsHelper.CleanXML(this.ConsultantInfoLine2) + "</ConsultantInfoLine2>" + "\r" +
			"</ReportHeader>" + "\r";
			return xml;
		}
	}

}
