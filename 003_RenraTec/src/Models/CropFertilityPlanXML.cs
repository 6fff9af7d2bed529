/*
 * Builds XML fragments for a crop fertility plan report by string concatenation. Each class holds
 * public fields that callers fill in, and its toXML returns one element with those values. Most
 * text values pass through ReportsHelper.CleanXML before they are inserted. Numbers are formatted
 * with String.Format or ToString without a format provider, so separators follow the current
 * culture. CropFertilityPlanBlendTotal nests the fragments of its BlendAnalysis items. No class
 * writes a declaration or root element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenraTec.Reports;

/*
 		Fertility Plan XML port from html, includes methods to generate xml from objects.

 	*/
namespace RenraTec.Models
{
    /// <summary>
    /// Quantity for one blend, written as an element whose tag name carries BlendIndex.
    /// </summary>
    public class CropFertilityPlanReportBlend
    {
        public int BlendIndex = 0;
        public string Quantity = "";
        public string Unit = "";

        public string toXML()
        {
            // With BlendIndex 2, Quantity "15" and Unit "lb", the result is <Blend2>15
            // lb</Blend2>.
            string xml = "<Blend" + BlendIndex.ToString() + ">";
            // Only the exact string "0" is suppressed, leaving an empty element. Values such as
            // "0.0" or "" are still written; an empty Quantity yields just the space and Unit.
            if (System.String.Compare(Quantity, "0") != 0)
            {
                xml = xml + Quantity + " " + Unit;
            }
            xml = xml + "</Blend" + BlendIndex.ToString() + ">";

            return xml;
        }
    }


    /// <summary>
    /// Totals for one blend. toXML writes only the description, quantity, prices and the analysis
    /// list; BlendID, FertilizerCount, Nutrients and NutrientsDescription are not written.
    /// </summary>
    public class CropFertilityPlanBlendTotal
    {
        public Guid BlendID = System.Guid.Empty;
        public string BlendDescription = "";
        public double BlendQuantity = 0;
        public string BlendQuantityUnit = "";
        public string BlendPrice1 = "";
        public string BlendPriceUnit1 = "";
        public int FertilizerCount = 0;
        public NPKS_Percent Nutrients { get; set; } = new NPKS_Percent();
        public string NutrientsDescription { get; set; } = String.Empty;
        public List<BlendAnalysis> BlendAnalysisList = new List<BlendAnalysis>();

        public string toXML()
        {
            string xml = "<BlendTotal>";
            xml += ("\t<BlendDescription>" + ReportsHelper.CleanXML(BlendDescription) + "</BlendDescription>" + '\r');
            // Rounds to one decimal with grouping, so 1234.56 becomes "1,234.6".
            xml += ("\t<BlendQuantity>" + System.String.Format("{0:#,##0.0}", BlendQuantity) + "</BlendQuantity>" + '\r');
            xml += ("\t<BlendQuantityUnit>" + ReportsHelper.CleanXML(BlendQuantityUnit) + "</BlendQuantityUnit>" + '\r');
            xml += ("\t<BlendPrice1>" + ReportsHelper.CleanXML(BlendPrice1) + "</BlendPrice1>" + '\r');
            xml += ("\t<BlendPriceUnit1>" + BlendPriceUnit1 + "</BlendPriceUnit1>" + '\r');
            // The wrapper is written even when the list is empty. Each child contributes its own
            // BlendAnalysis element, in list order.
            xml += ("\t<BlendAnalysisList>");
            foreach (BlendAnalysis blendAnalysis in this.BlendAnalysisList)
            {
                xml += blendAnalysis.toXML();
            }
            xml += ("\t</BlendAnalysisList>");
            xml += "</BlendTotal>";
            return xml;
        }
    }


    /// <summary>
    /// Acre total for one plant group. PlantGroup is set by the constructor but not written by
    /// toXML.
    /// </summary>
    public class CropFertilityPlanAcresTotal
    {
        public string PlantGroup = "";
        public string PlantGroupDescription = "";
        public double TotalAcres = 0;
        public CropFertilityPlanAcresTotal()
        {
        }
        public CropFertilityPlanAcresTotal(string PlantGroup, string PlantGroupDescription, double TotalAcres = 0)
        {
            this.PlantGroup = PlantGroup;
            this.PlantGroupDescription = PlantGroupDescription;
            this.TotalAcres = TotalAcres;
        }

        public string toXML()
        {
            string xml = "<AcresTotal>";
            // The PlantGroup element is filled from PlantGroupDescription, not from the PlantGroup
            // field.
            xml += ("\t<PlantGroup>" + ReportsHelper.CleanXML(PlantGroupDescription) + "</PlantGroup>" + '\r');
            // The "{0}" format writes the double in its default form, e.g. 42.5 stays "42.5".
            xml += ("\t<TotalAcres>" + System.String.Format("{0}", TotalAcres) + "</TotalAcres>" + '\r');
            xml += "</AcresTotal>";

            return xml;
        }
    }

    /// <summary>
    /// Cost and acre totals for one crop group. The cost per acre is derived inside toXML rather
    /// than stored.
    /// </summary>
    public class CropFertilityPlanCropTotal
    {
        public string CropGroup = "";
        public double TotalCost = 0;
        public double TotalAcres = 0;

        public CropFertilityPlanCropTotal()
        {
        }
        public CropFertilityPlanCropTotal(string CropGroup, double TotalCost, double TotalAcres)
        {
            this.CropGroup = CropGroup;
            this.TotalCost = TotalCost;
            this.TotalAcres = TotalAcres;
        }

        public string toXML()
        {
            string xml = "<CropTotal>";
            xml += ("\t<CropGroup>" + ReportsHelper.CleanXML(CropGroup) + "</CropGroup>" + '\r');
            // "#,0" rounds to a whole number with grouping, so 1234.6 becomes "$ 1,235".
            xml += ("\t<TotalCost>$ " + System.String.Format("{0:#,0}", TotalCost) + "</TotalCost>" + '\r');
            xml += ("\t<TotalAcres>" + System.String.Format("{0:#,0}", TotalAcres) + "</TotalAcres>" + '\r');

            // For example, TotalCost 1500 and TotalAcres 120 give 12.5, written as "$ 12.50".
            double CostPerAcre = TotalCost / TotalAcres;
            xml += ("\t<CostPerAcre>$ " + System.String.Format("{0:0.00}", CostPerAcre) + "</CostPerAcre>" + '\r');

            xml += "</CropTotal>";

            return xml;
        }
    }

    /// <summary>
    /// One nutrient line of a blend, nested inside CropFertilityPlanBlendTotal's list. BlendID is
    /// not written by toXML.
    /// </summary>
    public class BlendAnalysis
    {
        public string BlendID = "";
        public string BlendAnalysisDescription = "";
        public double BlendAnalysisQuantity = 0;
        public string BlendAnalysisQuantityUnit = "";
        public double BlendAnalysisPercent = 0;
        public string toXML()
        {
            string xml = "<BlendAnalysis>";
            xml += ("\t<BlendAnalysisDescription>" + ReportsHelper.CleanXML(BlendAnalysisDescription) + "</BlendAnalysisDescription>" + '\r');
            xml += ("\t<BlendAnalysisQuantity>" + System.String.Format("{0:#,0.0}", BlendAnalysisQuantity) + "</BlendAnalysisQuantity>" + '\r');
            xml += ("\t<BlendAnalysisQuantityUnit>" + ReportsHelper.CleanXML(BlendAnalysisQuantityUnit) + "</BlendAnalysisQuantityUnit>" + '\r');
            // "0.###" keeps up to three decimals and drops trailing zeros, so 12.5 gives "12.5 %"
            // and 10 gives "10 %".
            xml += ("\t<BlendAnalysisPercent>" + BlendAnalysisPercent.ToString("0.###") + " %</BlendAnalysisPercent>" + '\r');
            xml += "</BlendAnalysis>";

            return xml;
        }
    }

    /// <summary>
    /// Totals for one fertilizer product, including cost per pound of each actual nutrient.
    /// </summary>
    public class CropFertilityPlanProductTotal
    {
        public Guid FertilizerID = System.Guid.Empty;
        public string ProductDescription = "";
        public double ProductQuantity = 0;
        public string ProductQuantityUnit = "";
        public double ProductTonnes = 0;
        public string ProductPrice1 = "";
        public string ProductPriceUnit1 = "";
        public string ApplicationPeriod = "";
        public double DollarsPerLbActualN = 0;
        public double DollarsPerLbActualP = 0;
        public double DollarsPerLbActualK = 0;
        public double DollarsPerLbActualS = 0;

        public string toXML()
        {
            string xml = "<ProductTotal>";
            xml += ("\t<ProductDescription>" + ReportsHelper.CleanXML(ProductDescription) + "</ProductDescription>" + '\r');
            // The comparison is case-sensitive, so only the exact unit "tonnes" omits both
            // quantity elements. In that case the amount appears only in ProductTonnes.
            if (System.String.Compare(ProductQuantityUnit, "tonnes") != 0)
            {
                xml += ("\t<ProductQuantity>" + System.String.Format("{0:#,##0.0}", ProductQuantity) + "</ProductQuantity>" + '\r');
                xml += ("\t<ProductQuantityUnit>" + ReportsHelper.CleanXML(ProductQuantityUnit) + "</ProductQuantityUnit>" + '\r');
            }
            // An infinite tonnage omits the element entirely. Other values are written with one to
            // three decimals, e.g. 3 gives "3.0" and 1.23456 gives "1.235".
            if (!Double.IsInfinity(ProductTonnes))
            {
                xml += ("\t<ProductTonnes>" + System.String.Format("{0:#,0.0##}", ProductTonnes) + "</ProductTonnes>" + '\r');
            }
            xml += ("\t<ProductPrice1>" + ReportsHelper.CleanXML(ProductPrice1) + "</ProductPrice1>" + '\r');
            xml += ("\t<ProductPriceUnit1>" + ReportsHelper.CleanXML(ProductPriceUnit1) + "</ProductPriceUnit1>" + '\r');
            xml += ("\t<ApplicationPeriod>" + ReportsHelper.CleanXML(ApplicationPeriod) + "</ApplicationPeriod>" + '\r');

            string FormattedDollarsPerLbActualN = "";
            string FormattedDollarsPerLbActualNUnit = "";
            // The value and unit elements are always written but stay empty unless the cost is
            // positive. For example, 0.85 gives "0.85" and "$/lb Actual N". The P, K and S blocks
            // below follow the same rule.
            if (DollarsPerLbActualN > 0)
            {
                FormattedDollarsPerLbActualN = System.String.Format("{0:#,##0.00}", DollarsPerLbActualN);
                FormattedDollarsPerLbActualNUnit = "$/lb Actual N";
            }
            xml += ("\t<DollarsPerLbActualN>" + FormattedDollarsPerLbActualN + "</DollarsPerLbActualN>" + '\r');
            xml += ("\t<DollarsPerLbActualNUnit>" + FormattedDollarsPerLbActualNUnit + "</DollarsPerLbActualNUnit>" + '\r');


            string FormattedDollarsPerLbActualP = "";
            string FormattedDollarsPerLbActualPUnit = "";
            if (DollarsPerLbActualP > 0)
            {
                FormattedDollarsPerLbActualP = System.String.Format("{0:#,##0.00}", DollarsPerLbActualP);
                FormattedDollarsPerLbActualPUnit = "$/lb Actual P";
            }
            xml += ("\t<DollarsPerLbActualP>" + FormattedDollarsPerLbActualP + "</DollarsPerLbActualP>" + '\r');
            xml += ("\t<DollarsPerLbActualPUnit>" + FormattedDollarsPerLbActualPUnit + "</DollarsPerLbActualPUnit>" + '\r');


            string FormattedDollarsPerLbActualK = "";
            string FormattedDollarsPerLbActualKUnit = "";
            if (DollarsPerLbActualK > 0)
            {
                FormattedDollarsPerLbActualK = System.String.Format("{0:#,##0.00}", DollarsPerLbActualK);
                FormattedDollarsPerLbActualKUnit = "$/lb Actual K";
            }
            xml += ("\t<DollarsPerLbActualK>" + FormattedDollarsPerLbActualK + "</DollarsPerLbActualK>" + '\r');
            xml += ("\t<DollarsPerLbActualKUnit>" + FormattedDollarsPerLbActualKUnit + "</DollarsPerLbActualKUnit>" + '\r');

            string FormattedDollarsPerLbActualS = "";
            string FormattedDollarsPerLbActualSUnit = "";
            if (DollarsPerLbActualS > 0)
            {
                FormattedDollarsPerLbActualS = System.String.Format("{0:#,##0.00}", DollarsPerLbActualS);
                FormattedDollarsPerLbActualSUnit = "$/lb Actual S";
            }
            xml += ("\t<DollarsPerLbActualS>" + FormattedDollarsPerLbActualS + "</DollarsPerLbActualS>" + '\r');
            xml += ("\t<DollarsPerLbActualSUnit>" + FormattedDollarsPerLbActualSUnit + "</DollarsPerLbActualSUnit>" + '\r');

            xml += "</ProductTotal>";
            return xml;
        }
    }



}
