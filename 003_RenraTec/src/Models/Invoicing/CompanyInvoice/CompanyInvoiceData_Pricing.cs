/*
 * Carries only settable numbers and no logic of its own. Discounts starts as an empty list, so
 * tiers can be added without a null check. It covers more services than CompanyInvoiceData_Farm
 * prices: FT1, FT2 and Rx appear only here.
 */
using System.Collections.Generic;

namespace RenraTec.Models.Invoicing.CompanyInvoice
{
    /// <summary>
    /// A company's price sheet: per-acre rates for new, annual, TEC and SybebexBox work, scouting
    /// rates, and volume discount tiers.
    /// </summary>
    public class CompanyInvoiceData_Pricing
    {
        public List<CompanyInvoiceData_Pricing_Discount> Discounts { get; set; } =  new List<CompanyInvoiceData_Pricing_Discount>();

        /// <summary>
        /// Rates for new acres, one per service.
        /// </summary>
        public double NewAcres_FDC { get; set; }
        public double NewAcres_FertPlan { get; set; }
        public double NewAcres_FT1 { get; set; }
        public double NewAcres_FT2 { get; set; }
        public double NewAcres_GT { get; set; }
        public double NewAcres_Rx { get; set; }
        public double NewAcres_Sampling { get; set; }
        public double NewAcres_SoilTest { get; set; }
        public double NewAcres_TechFee { get; set; }
        public double NewAcres_ZoneCreate { get; set; }

        /// <summary>
        /// Rates for annual work; this set has no FDC, GT or ZoneCreate entries.
        /// </summary>
        public double AnnualAcres_FertPlan { get; set; }
        public double AnnualAcres_FT1 { get; set; }
        public double AnnualAcres_FT2 { get; set; }
        public double AnnualAcres_Rx { get; set; }
        public double AnnualAcres_Sampling { get; set; }
        public double AnnualAcres_SoilTest { get; set; }
        public double AnnualAcres_TechFee { get; set; }

        /// <summary>
        /// Scouting rates, one for spring and one for fall.
        /// </summary>
        public double ScoutingAcres_Spring { get; set; }
        public double ScoutingAcres_Fall { get; set; }

        /// <summary>
        /// Alternative new-acre rate set under the TEC label, covering the same ten services as the
        /// plain new-acre set.
        /// </summary>
        public double NewAcres_TEC_FDC { get; set; }
        public double NewAcres_TEC_FertPlan { get; set; }
        public double NewAcres_TEC_FT1 { get; set; }
        public double NewAcres_TEC_FT2 { get; set; }
        public double NewAcres_TEC_GT { get; set; }
        public double NewAcres_TEC_Rx { get; set; }
        public double NewAcres_TEC_Sampling { get; set; }
        public double NewAcres_TEC_SoilTest { get; set; }
        public double NewAcres_TEC_TechFee { get; set; }
        public double NewAcres_TEC_ZoneCreate { get; set; }

        /// <summary>
        /// Rate set under the SybebexBox label, covering the same ten services.
        /// </summary>
        public double SybebexBoxAcres_FDC { get; set; }
        public double SybebexBoxAcres_FertPlan { get; set; }
        public double SybebexBoxAcres_FT1 { get; set; }
        public double SybebexBoxAcres_FT2 { get; set; }
        public double SybebexBoxAcres_GT { get; set; }
        public double SybebexBoxAcres_Rx { get; set; }
        public double SybebexBoxAcres_Sampling { get; set; }
        public double SybebexBoxAcres_SoilTest { get; set; }
        public double SybebexBoxAcres_TechFee { get; set; }
        public double SybebexBoxAcres_ZoneCreate { get; set; }

        public double ExtraRx { get; set; }
    }

    /// <summary>
    /// One discount tier. CompanyInvoiceData_Farm.Recalculate reads tiers with these same three
    /// property names from its price list and matches them as MinAcres &lt; acres ≤ MaxAcres.
    /// </summary>
    public class CompanyInvoiceData_Pricing_Discount
    {
        public double MinAcres { get; set; }
        public double MaxAcres { get; set; }
        public double Discount { get; set; }
    }
}
