/*
 * Serialises a crop fertility plan report into XML text, one class per report section: each field,
 * the blend quantities applied to it, blend and product totals, acreage per plant group and cost
 * per crop group. Each class is a plain data holder that the caller fills, and its toXML method
 * builds the fragment by string concatenation, ending most elements with "\r". A field's fragment
 * contains one child fragment for each of its blends, and a blend total contains its analysis
 * entries. Free-text values go through ReportsHelper.CleanXML, and zero or empty amounts mostly
 * become empty elements rather than being dropped.
 */
using System;
using System.Collections.Generic;

using RenraTec;
using RenraTec.Reports;
using RenraTec.Models;

namespace CyvaVan.Reports
{
	public class CropFertilityPlanReportField
	{
		public double Acres;
		public CostPerAcre totalPricePerAcreForField = new CostPerAcre();
		public string FieldName = "";
		public string LandLocation = "";
		public string Crop = "";
		public string LastCrop = ""; 
		/// <summary>
		/// Written as text by toXML; an all-zero result prints as "0-0-0-0", which the method
		/// replaces with an empty element.
		/// </summary>
		public NPKS_lbsPerAcre TotalNPKS = new NPKS_lbsPerAcre();
		/// <summary>
		/// Each blend is written inside this field's element, in list order.
		/// </summary>
		public List<CropFertilityPlanReportBlend> Blends = new List<CropFertilityPlanReportBlend>();

		/// <summary>
		/// Blank when the per-acre price is exactly 0; otherwise two decimals plus the unit, e.g.
		/// 12.5 becomes "12.50 $/ac".
		/// </summary>
		public string TotalCostPerAcre 
		{
			get
			{
				if (totalPricePerAcreForField.Value == 0)
					return "";

				return totalPricePerAcreForField.Value.ToString("0.00") + " $/ac";
			}
		}
		/// <summary>
		/// Per-acre price times acres, e.g. 12.50 $/ac on 160 acres gives 2000.
		/// </summary>
		public double FieldTotalCost 
		{
			get 
			{
				return totalPricePerAcreForField.Value * Acres;
			}
		}

		public CropFertilityPlanReportField ()
		{
		}
		public string toXML()
		{
			var xml = "<Field>";
			xml += "\r";
			xml += "\t<FieldName>" + ReportsHelper.CleanXML(FieldName) + "</FieldName>\r";
			xml += "\t<LandLocation>" + ReportsHelper.CleanXML(LandLocation) + "</LandLocation>\r";
			xml += "\t<Crop>" + ReportsHelper.CleanXML(Crop) + "</Crop>\r";
			xml += "\t<LastCrop>" + ReportsHelper.CleanXML(LastCrop) + "</LastCrop>\r";
			// Uses the default double ToString, so no grouping or fixed decimals are applied.
			xml += "\t<Acres>" + Acres.ToString () + "</Acres>\r";

			var npkString = TotalNPKS.ToString ();
			if (String.Compare (npkString, "0-0-0-0") == 0) 
				npkString = "";

			xml += "\t<NPKS>" + npkString + "</NPKS>\r";
			xml += "\t<TotalCostPerAcre>" + TotalCostPerAcre + "</TotalCostPerAcre>\r";

			// Only a positive total is printed, grouped with no decimals, e.g. 2000 becomes "$
			// 2,000"; zero or a negative total gives an empty element.
			var fieldTotalCostString = FieldTotalCost > 0 ? String.Format("$ {0:#,0}", FieldTotalCost) : "";
			xml += "\t<FieldTotalCost>" + fieldTotalCostString + "</FieldTotalCost>\r";

			foreach (var blend in Blends) 
				xml += blend.toXML ();

			xml += "</Field>\r";
			return xml;
		}

	}


	public class CropFertilityPlanReportBlend
	{
		public int BlendIndex;
		public string Quantity = "";
		public string Unit = "";

		/// <summary>
		/// The element name carries the index, e.g. BlendIndex 3 gives
		/// &lt;Blend3&gt;...&lt;/Blend3&gt;, so each blend column of a field has its own tag.
		/// </summary>
		public string toXML()
		{
			var xml = "<Blend" + BlendIndex.ToString () + ">";

			// Only the exact text "0" leaves the element empty; any other text, even "0.0" or "",
			// is written as the quantity, a space and the unit.
			if (String.Compare (Quantity, "0") != 0) 
				xml += Quantity + " " + Unit;

			xml += "</Blend" + BlendIndex.ToString () + ">";
			return xml;
		}

	}


	public class CropFertilityPlanBlendTotal
	{
		public Guid BlendID = Guid.Empty;
		public string BlendDescription = "";
		public double BlendQuantity;
		public string BlendQuantityUnit = "";
		public string BlendPrice1 = "";
		public string BlendPriceUnit1 = "";
		public int FertilizerCount;
		public NPKS_Percent Nutrients { get; set; } = new NPKS_Percent() ;
		public string NutrientsDescription { get; set; } = String.Empty;
		public List<BlendAnalysis> BlendAnalysisList = new List<BlendAnalysis>();

		public string toXML()
		{
			var xml = "<BlendTotal>";
			xml += "\t<BlendDescription>" + ReportsHelper.CleanXML(BlendDescription) + "</BlendDescription>\r";
			// One decimal with grouping, e.g. 1234.56 becomes "1,234.6".
			xml += "\t<BlendQuantity>" + String.Format("{0:#,##0.0}", BlendQuantity) + "</BlendQuantity>\r";
			xml += "\t<BlendQuantityUnit>" + ReportsHelper.CleanXML(BlendQuantityUnit) + "</BlendQuantityUnit>\r";
			xml += "\t<BlendPrice1>" + ReportsHelper.CleanXML(BlendPrice1) + "</BlendPrice1>\r";
			xml += "\t<BlendPriceUnit1>" + BlendPriceUnit1 + "</BlendPriceUnit1>\r";

			// Each analysis entry becomes a nested BlendAnalysis element inside this wrapper, in
			// list order.
			xml += "\t<BlendAnalysisList>";
			foreach (var blendAnalysis in BlendAnalysisList) {
				xml += blendAnalysis.toXML ();
			} 
			xml += "\t</BlendAnalysisList>";

			xml += "</BlendTotal>";

			return xml;
		}
	}

	public class CropFertilityPlanAcresTotal
	{
		public string PlantGroup = "";
		public string PlantGroupDescription = "";
		public double TotalAcres;

		public CropFertilityPlanAcresTotal ()
		{
		}
		public CropFertilityPlanAcresTotal (string PlantGroup, string PlantGroupDescription, double TotalAcres)
		{
			this.PlantGroup = PlantGroup;
			this.PlantGroupDescription = PlantGroupDescription;
			this.TotalAcres = TotalAcres;
		}
		public string toXML()
		{
			var xml = "<AcresTotal>";
			// The PlantGroup element holds the description text.
			xml += "\t<PlantGroup>" + ReportsHelper.CleanXML(PlantGroupDescription) + "</PlantGroup>\r";
			// Plain "{0}" formatting, so 1234.5 is written as "1234.5" with no grouping.
			xml += "\t<TotalAcres>" + String.Format("{0}", TotalAcres) + "</TotalAcres>\r";
			xml += "</AcresTotal>";
			return xml;
		}
	}

	public class CropFertilityPlanCropTotal
	{
		public string CropGroup = "";
		public double TotalCost;
		public double TotalAcres;

		public CropFertilityPlanCropTotal ()
		{
		}

		public CropFertilityPlanCropTotal (string CropGroup, double TotalCost, double TotalAcres)
		{
			this.CropGroup = CropGroup;
			this.TotalCost = TotalCost;
			this.TotalAcres = TotalAcres;
		}

		public string toXML()
		{
			var xml = "<CropTotal>";
			xml += "\t<CropGroup>" + ReportsHelper.CleanXML(CropGroup) + "</CropGroup>\r";
			xml += "\t<TotalCost>$ " + String.Format("{0:#,0}", TotalCost) + "</TotalCost>\r";
			xml += "\t<TotalAcres>" + String.Format("{0:#,0}", TotalAcres) + "</TotalAcres>\r";

			// Cost per acre is derived here rather than stored, e.g. a total cost of 20000 over
			// 160 acres gives "$ 125.00", next to "$ 20,000" and "160".
			var costPerAcre = TotalCost / TotalAcres;
			xml += "\t<CostPerAcre>$ " + String.Format("{0:0.00}", costPerAcre) + "</CostPerAcre>\r";
			xml += "</CropTotal>";
			return xml;
		}
	}

	public class BlendAnalysis
	{
		public string BlendID = "";
		public string BlendAnalysisDescription = "";
		public double BlendAnalysisQuantity;
		public string BlendAnalysisQuantityUnit = "";
		public double BlendAnalysisPercent;

		public string toXML()
		{
			var xml = "<BlendAnalysis>";
			xml += "\t<BlendAnalysisDescription>" + ReportsHelper.CleanXML(BlendAnalysisDescription) + "</BlendAnalysisDescription>\r";
			xml += "\t<BlendAnalysisQuantity>" + String.Format("{0:#,0.0}", BlendAnalysisQuantity) + "</BlendAnalysisQuantity>\r";
			xml += "\t<BlendAnalysisQuantityUnit>" + ReportsHelper.CleanXML(BlendAnalysisQuantityUnit) + "</BlendAnalysisQuantityUnit>\r";
			// Up to three decimals with trailing zeros dropped, e.g. 12.5 gives "12.5 %", 46 gives
			// "46 %" and 33.33333 gives "33.333 %".
			xml += "\t<BlendAnalysisPercent>" + BlendAnalysisPercent.ToString("0.###") + " %</BlendAnalysisPercent>\r";
			xml += "</BlendAnalysis>";
			return xml;
		}
	}

	public class CropFertilityPlanProductTotal
	{
		public Guid FertilizerID = Guid.Empty;
		public string ProductDescription = "";
		public double ProductQuantity;
		public string ProductQuantityUnit = "";
		public double ProductTonnes;
		public string ProductPrice1 = "";
		public string ProductPriceUnit1 = "";
		public string ApplicationPeriod = "";

		/// <summary>
		/// Each price-per-pound value gets its value and unit elements written only when it is
		/// positive; otherwise both stay empty.
		/// </summary>
		public double DollarsPerLbActualN;
		public double DollarsPerLbActualP;
		public double DollarsPerLbActualK;
		public double DollarsPerLbActualS;

		public string toXML()
		{
			var xml = "<ProductTotal>";
			xml += "\t<ProductDescription>" + ReportsHelper.CleanXML(ProductDescription) + "</ProductDescription>\r";

			// When the unit is exactly "tonnes", the quantity and unit elements are left out and
			// the amount appears only through ProductTonnes.
			if (String.Compare (ProductQuantityUnit, "tonnes") != 0) {
				xml += "\t<ProductQuantity>" + String.Format("{0:#,##0.0}", ProductQuantity) + "</ProductQuantity>\r";
				xml += "\t<ProductQuantityUnit>" + ReportsHelper.CleanXML (ProductQuantityUnit) + "</ProductQuantityUnit>\r";
			}

			// An infinite tonnage leaves the element out entirely.
			if(!Double.IsInfinity(ProductTonnes))
				xml += "\t<ProductTonnes>" + String.Format("{0:#,0.0##}", ProductTonnes) + "</ProductTonnes>\r";
			
			xml += "\t<ProductPrice1>" + ReportsHelper.CleanXML(ProductPrice1) + "</ProductPrice1>\r";
			xml += "\t<ProductPriceUnit1>" + ReportsHelper.CleanXML(ProductPriceUnit1) + "</ProductPriceUnit1>\r";
			xml += "\t<ApplicationPeriod>" + ReportsHelper.CleanXML(ApplicationPeriod) + "</ApplicationPeriod>\r";

			string dollarsPerLbActualN = "";
			string dollarsPerLbActualNUnit = "";
			// A positive value such as 0.618 gives "0.62" with the unit "$/lb Actual N"; a value
			// of zero or less gives two empty elements. The P, K and S blocks below follow the
			// same pattern.
			if (DollarsPerLbActualN > 0) {
				dollarsPerLbActualN = String.Format ("{0:#,##0.00}", DollarsPerLbActualN);
				dollarsPerLbActualNUnit = "$/lb Actual N";
			}
			xml += "\t<DollarsPerLbActualN>" + dollarsPerLbActualN + "</DollarsPerLbActualN>\r";
			xml += "\t<DollarsPerLbActualNUnit>" + dollarsPerLbActualNUnit + "</DollarsPerLbActualNUnit>\r";

			string dollarsPerLbActualP = "";
			string dollarsPerLbActualPUnit = "";
			if (DollarsPerLbActualP > 0) {
				dollarsPerLbActualP = String.Format ("{0:#,##0.00}", DollarsPerLbActualP);
				dollarsPerLbActualPUnit = "$/lb Actual P";
			}
			xml += "\t<DollarsPerLbActualP>" + dollarsPerLbActualP + "</DollarsPerLbActualP>\r";
			xml += "\t<DollarsPerLbActualPUnit>" + dollarsPerLbActualPUnit + "</DollarsPerLbActualPUnit>\r";

			string dollarsPerLbActualK = "";
			string dollarsPerLbActualKUnit = "";
			if (DollarsPerLbActualK > 0) {
				dollarsPerLbActualK = String.Format ("{0:#,##0.00}", DollarsPerLbActualK);
				dollarsPerLbActualKUnit = "$/lb Actual K";
			}
			xml += "\t<DollarsPerLbActualK>" + dollarsPerLbActualK + "</DollarsPerLbActualK>\r";
			xml += "\t<DollarsPerLbActualKUnit>" + dollarsPerLbActualKUnit + "</DollarsPerLbActualKUnit>\r";

			string dollarsPerLbActualS = "";
			string dollarsPerLbActualSUnit = "";
			if (DollarsPerLbActualS > 0) {
				dollarsPerLbActualS = String.Format ("{0:#,##0.00}", DollarsPerLbActualS);
				dollarsPerLbActualSUnit = "$/lb Actual S";
			}
			xml += "\t<DollarsPerLbActualS>" + dollarsPerLbActualS + "</DollarsPerLbActualS>\r";
			xml += "\t<DollarsPerLbActualSUnit>" + dollarsPerLbActualSUnit + "</DollarsPerLbActualSUnit>\r";

			xml += "</ProductTotal>";
			return xml;
		}
	}
}
