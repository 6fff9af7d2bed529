/*
 * Holds one farm's invoice: header text, its fields, per-acre prices for new and annual services,
 * and the totals that Recalculate derives from them. Recalculate zeroes every total, sums acres
 * over Fields, and multiplies each service's acres by its price. It then looks up a volume
 * discount tier by total GPS acres in the given price list and applies that percentage to every
 * service cost except the tech fees. The price properties must be set before calling Recalculate,
 * because it reads only the discount tiers from the price list.
 */
using System.Collections.Generic;

using System.Linq;

using RenraTec.Sync;

namespace RenraTec.Models.Invoicing.CompanyInvoice
{
    public class CompanyInvoiceData_Farm
    {
        public string Attn { get; set; } = "";
        public string FarmName { get; set; } = "";
        public string Address { get; set; } = "";

        /// <summary>
        /// Recalculate sums these entries; an empty list leaves every acre and cost total at zero.
        /// </summary>
        public List<CompanyInvoiceData_Farm_Field> Fields { get; set; } = new List<CompanyInvoiceData_Farm_Field>();

        /// <summary>
        /// Per-acre prices for work on new acres; Recalculate multiplies each one by the matching
        /// summed acre total.
        /// </summary>
        public double NewAcres_FDC_Price { get; set; }
        public double NewAcres_ZoneCreate_Price { get; set; }
        public double NewAcres_GT_Price { get; set; }
        public double NewAcres_TechFee_Price { get; set; }
        public double NewAcres_Sampling_Price { get; set; }
        public double NewAcres_SoilTest_Price { get; set; }
        public double NewAcres_FertilityPlan_Price { get; set; }

        /// <summary>
        /// Per-acre prices for annual work, used the same way as the new-acre prices.
        /// </summary>
        public double AnnualAcres_Sampling_Price { get; set; }
        public double AnnualAcres_SoilTest_Price { get; set; }
        public double AnnualAcres_FertPlan_Price { get; set; }
        public double AnnualAcres_TechFee_Price { get; set; }

        /// <summary>
        /// Sum of every field's AcresGPS. The volume discount tier is chosen by this value, not by
        /// any service acre total.
        /// </summary>
        public double TotalSybebexMapAcres { get; set; }

        /// <summary>
        /// Acre totals per service, summed from the matching properties of each field.
        /// </summary>
        public double TotalNewAcres_FDC { get; set; }
        public double TotalNewAcres_ZoneCreate { get; set; }
        public double TotalNewAcres_GT { get; set; }
        public double TotalNewAcres_TechFee { get; set; }
        public double TotalNewAcres_Sampling { get; set; }
        public double TotalNewAcres_SoilTest { get; set; }
        public double TotalNewAcres_FertilityPlan { get; set; }

        public double TotalAnnualAcres_Sampling { get; set; }
        public double TotalAnnualAcres_SoilTest { get; set; }
        public double TotalAnnualAcres_FertPlan { get; set; }
        public double TotalAnnualAcres_TechFee { get; set; }

        /// <summary>
        /// Acre total times per-acre price for each service, before any discount.
        /// </summary>
        public double TotalNewAcresCost_FDC { get; set; }
        public double TotalNewAcresCost_ZoneCreate { get; set; }
        public double TotalNewAcresCost_GT { get; set; }
        public double TotalNewAcresCost_TechFee { get; set; }
        public double TotalNewAcresCost_Sampling { get; set; }
        public double TotalNewAcresCost_SoilTest { get; set; }
        public double TotalNewAcresCost_FertilityPlan { get; set; }

        public double TotalAnnualAcresCost_Sampling { get; set; }
        public double TotalAnnualAcresCost_SoilTest { get; set; }
        public double TotalAnnualAcresCost_FertPlan { get; set; }
        public double TotalAnnualAcresCost_TechFee { get; set; }

        /// <summary>
        /// Discount amount per service; the two tech fee entries are always zero after Recalculate.
        /// </summary>
        public double TotalNewAcresDiscount_FDC { get; set; }
        public double TotalNewAcresDiscount_ZoneCreate { get; set; }
        public double TotalNewAcresDiscount_GT { get; set; }
        public double TotalNewAcresDiscount_TechFee { get; set; }
        public double TotalNewAcresDiscount_Sampling { get; set; }
        public double TotalNewAcresDiscount_SoilTest { get; set; }
        public double TotalNewAcresDiscount_FertilityPlan { get; set; }

        public double TotalAnnualAcresDiscount_Sampling { get; set; }
        public double TotalAnnualAcresDiscount_SoilTest { get; set; }
        public double TotalAnnualAcresDiscount_FertPlan { get; set; }
        public double TotalAnnualAcresDiscount_TechFee { get; set; }

        /// <summary>
        /// Cost less discount per service; the tech fee entries equal their full cost.
        /// </summary>
        public double TotalNewAcresDiscountedCost_FDC { get; set; }
        public double TotalNewAcresDiscountedCost_ZoneCreate { get; set; }
        public double TotalNewAcresDiscountedCost_GT { get; set; }
        public double TotalNewAcresDiscountedCost_TechFee { get; set; }
        public double TotalNewAcresDiscountedCost_Sampling { get; set; }
        public double TotalNewAcresDiscountedCost_SoilTest { get; set; }
        public double TotalNewAcresDiscountedCost_FertilityPlan { get; set; }

        public double TotalAnnualAcresDiscountedCost_Sampling { get; set; }
        public double TotalAnnualAcresDiscountedCost_SoilTest { get; set; }
        public double TotalAnnualAcresDiscountedCost_FertPlan { get; set; }
        public double TotalAnnualAcresDiscountedCost_TechFee { get; set; }

        /// <summary>
        /// Percentage from the matched tier, e.g. 10 means ten percent; zero when no tier matches.
        /// </summary>
        public double VolumeDiscount { get; set; }
        public double TotalCost { get; set; }
        public double TotalDiscount { get; set; }
        /// <summary>
        /// Bounds of the matched tier as given in the price list; both are zero when no tier
        /// matches.
        /// </summary>
        public double VolumeDiscountMinAcres { get; set; }
        public double VolumeDiscountMaxAcres { get; set; }
        public double TotalDiscountedCost { get; set; }



        /// <summary>
        /// Recomputes all totals from Fields, the price properties and priceList's volume discount
        /// tiers. Worked example: two fields of 300 and 400 GPS acres, each with NewAcres_FDC and
        /// AnnualAcres_TechFee equal to its GPS acres, an FDC price of 2.5 and an annual tech fee
        /// price of 1. The totals come to 700 map acres, FDC cost 1750, tech fee cost 700 and
        /// TotalCost 2450. A tier with MinAcres 500, MaxAcres 1000 and Discount 10 matches, giving
        /// an FDC discount of 175, a tech fee discount of 0, TotalDiscount 175 and
        /// TotalDiscountedCost 2275.
        /// </summary>
        public void Recalculate(ServerSync_GetCompanyInvoicingPriceListsResult_V1 priceList)
        {
            // Zeroing first makes repeated calls start fresh instead of adding onto the previous
            // run's sums.
            TotalSybebexMapAcres = 0;

            TotalNewAcres_FDC = 0;
            TotalNewAcres_ZoneCreate = 0;
            TotalNewAcres_GT = 0;
            TotalNewAcres_TechFee = 0;
            TotalNewAcres_Sampling = 0;
            TotalNewAcres_SoilTest = 0;
            TotalNewAcres_FertilityPlan = 0;

            TotalAnnualAcres_Sampling = 0;
            TotalAnnualAcres_SoilTest = 0;
            TotalAnnualAcres_FertPlan = 0;
            TotalAnnualAcres_TechFee = 0;


            TotalNewAcresCost_FDC = 0;
            TotalNewAcresCost_ZoneCreate = 0;
            TotalNewAcresCost_GT = 0;
            TotalNewAcresCost_TechFee = 0;
            TotalNewAcresCost_Sampling = 0;
            TotalNewAcresCost_SoilTest = 0;
            TotalNewAcresCost_FertilityPlan = 0;

            TotalAnnualAcresCost_Sampling = 0;
            TotalAnnualAcresCost_SoilTest = 0;
            TotalAnnualAcresCost_FertPlan = 0;
            TotalAnnualAcresCost_TechFee = 0;

            TotalNewAcresDiscount_FDC = 0;
            TotalNewAcresDiscount_ZoneCreate = 0;
            TotalNewAcresDiscount_GT = 0;
            TotalNewAcresDiscount_TechFee = 0;
            TotalNewAcresDiscount_Sampling = 0;
            TotalNewAcresDiscount_SoilTest = 0;
            TotalNewAcresDiscount_FertilityPlan = 0;

            TotalAnnualAcresDiscount_Sampling = 0;
            TotalAnnualAcresDiscount_SoilTest = 0;
            TotalAnnualAcresDiscount_FertPlan = 0;
            TotalAnnualAcresDiscount_TechFee = 0;

            TotalNewAcresDiscountedCost_FDC = 0;
            TotalNewAcresDiscountedCost_ZoneCreate = 0;
            TotalNewAcresDiscountedCost_GT = 0;
            TotalNewAcresDiscountedCost_TechFee = 0;
            TotalNewAcresDiscountedCost_Sampling = 0;
            TotalNewAcresDiscountedCost_SoilTest = 0;
            TotalNewAcresDiscountedCost_FertilityPlan = 0;

            TotalAnnualAcresDiscountedCost_Sampling = 0;
            TotalAnnualAcresDiscountedCost_SoilTest = 0;
            TotalAnnualAcresDiscountedCost_FertPlan = 0;
            TotalAnnualAcresDiscountedCost_TechFee = 0;

            // Accumulates GPS acres and each service's acres across all fields; the fields' own
            // fee totals are not read.
            foreach (var field in Fields)
            {
                TotalSybebexMapAcres += field.AcresGPS;

                TotalNewAcres_FDC += field.NewAcres_FDC;
                TotalNewAcres_ZoneCreate += field.NewAcres_ZoneCreate;
                TotalNewAcres_GT += field.NewAcres_GT;
                TotalNewAcres_TechFee += field.NewAcres_TechFee;
                TotalNewAcres_Sampling += field.NewAcres_Sampling;
                TotalNewAcres_SoilTest += field.NewAcres_SoilTest;
                TotalNewAcres_FertilityPlan += field.NewAcres_FertilityPlan;

                TotalAnnualAcres_Sampling += field.AnnualAcres_Sampling;
                TotalAnnualAcres_SoilTest += field.AnnualAcres_SoilTest;
                TotalAnnualAcres_FertPlan += field.AnnualAcres_FertPlan;
                TotalAnnualAcres_TechFee += field.AnnualAcres_TechFee;
            }

            // Costs come from this object's price properties, not from priceList.
            TotalNewAcresCost_FDC = TotalNewAcres_FDC * NewAcres_FDC_Price;
            TotalNewAcresCost_ZoneCreate = TotalNewAcres_ZoneCreate * NewAcres_ZoneCreate_Price;
            TotalNewAcresCost_GT = TotalNewAcres_GT * NewAcres_GT_Price;
            TotalNewAcresCost_TechFee = TotalNewAcres_TechFee * NewAcres_TechFee_Price;
            TotalNewAcresCost_Sampling = TotalNewAcres_Sampling * NewAcres_Sampling_Price;
            TotalNewAcresCost_SoilTest = TotalNewAcres_SoilTest * NewAcres_SoilTest_Price;
            TotalNewAcresCost_FertilityPlan = TotalNewAcres_FertilityPlan * NewAcres_FertilityPlan_Price;

            // Annual costs use the annual prices; e.g. 700 tech fee acres at 1 give 700.
            TotalAnnualAcresCost_Sampling = TotalAnnualAcres_Sampling * AnnualAcres_Sampling_Price;
            TotalAnnualAcresCost_SoilTest = TotalAnnualAcres_SoilTest * AnnualAcres_SoilTest_Price;
            TotalAnnualAcresCost_FertPlan = TotalAnnualAcres_FertPlan * AnnualAcres_FertPlan_Price;
            TotalAnnualAcresCost_TechFee = TotalAnnualAcres_TechFee * AnnualAcres_TechFee_Price;

            // Undiscounted total of all eleven service costs, tech fees included.
            TotalCost = TotalNewAcresCost_FDC +
                        TotalNewAcresCost_ZoneCreate +
                        TotalNewAcresCost_GT +
                        TotalNewAcresCost_TechFee +
                        TotalNewAcresCost_Sampling +
                        TotalNewAcresCost_SoilTest +
                        TotalNewAcresCost_FertilityPlan +

                        TotalAnnualAcresCost_Sampling +
                        TotalAnnualAcresCost_SoilTest +
                        TotalAnnualAcresCost_FertPlan +
                        TotalAnnualAcresCost_TechFee;

            // Picks the first tier in list order where MinAcres < total ≤ MaxAcres, so the lower
            // bound is exclusive and the upper bound inclusive. With tiers 0–500 and 500–1000, 500
            // acres falls in the first tier and 500.5 in the second. A total of 0 acres matches
            // neither, so a farm with no acres gets no discount. Overlapping tiers resolve to
            // whichever comes first.
            var volumeDiscount =
                priceList.VolumeDiscounts
                    .FirstOrDefault(t => t.MinAcres < TotalSybebexMapAcres && t.MaxAcres >= TotalSybebexMapAcres);
            // A matched tier copies its percentage and bounds onto this object.
            if (volumeDiscount != null)
            {
                VolumeDiscount = volumeDiscount.Discount;
                VolumeDiscountMinAcres = volumeDiscount.MinAcres;
                VolumeDiscountMaxAcres = volumeDiscount.MaxAcres;
            }
            else
            {
                // With no tier, the discount and bounds are reset to zero so values from an
                // earlier call do not linger.
                VolumeDiscount = 0;
                VolumeDiscountMinAcres = 0;
                VolumeDiscountMaxAcres = 0;
            }

            // Turns the percentage into a fraction, e.g. 10 becomes 0.1; both operands are double,
            // so nothing is truncated.
            var totalDiscount = VolumeDiscount / 100;

            TotalNewAcresDiscount_FDC = TotalNewAcresCost_FDC * totalDiscount;
            TotalNewAcresDiscount_ZoneCreate = TotalNewAcresCost_ZoneCreate * totalDiscount;
            TotalNewAcresDiscount_GT = TotalNewAcresCost_GT * totalDiscount;
            // Tech fees are never discounted, whether new or annual.
            TotalNewAcresDiscount_TechFee = 0;
            TotalNewAcresDiscount_Sampling = TotalNewAcresCost_Sampling * totalDiscount;
            TotalNewAcresDiscount_SoilTest = TotalNewAcresCost_SoilTest * totalDiscount;
            TotalNewAcresDiscount_FertilityPlan = TotalNewAcresCost_FertilityPlan * totalDiscount;

            TotalAnnualAcresDiscount_Sampling = TotalAnnualAcresCost_Sampling * totalDiscount;
            TotalAnnualAcresDiscount_SoilTest = TotalAnnualAcresCost_SoilTest * totalDiscount;
            TotalAnnualAcresDiscount_FertPlan = TotalAnnualAcresCost_FertPlan * totalDiscount;
            TotalAnnualAcresDiscount_TechFee = 0;

            // Sum of all per-service discounts; the two tech fee terms add nothing.
            TotalDiscount = TotalNewAcresDiscount_FDC +
                             TotalNewAcresDiscount_ZoneCreate +
                             TotalNewAcresDiscount_GT +
                             TotalNewAcresDiscount_TechFee +
                             TotalNewAcresDiscount_Sampling +
                             TotalNewAcresDiscount_SoilTest +
                             TotalNewAcresDiscount_FertilityPlan +

                             TotalAnnualAcresDiscount_Sampling +
                             TotalAnnualAcresDiscount_SoilTest +
                             TotalAnnualAcresDiscount_FertPlan +
                             TotalAnnualAcresDiscount_TechFee;

            // Discounted cost per service is cost minus that service's discount, e.g. 1750 − 175 =
            // 1575 for FDC in the example above.
            TotalNewAcresDiscountedCost_FDC = TotalNewAcresCost_FDC - TotalNewAcresDiscount_FDC;
            TotalNewAcresDiscountedCost_ZoneCreate = TotalNewAcresCost_ZoneCreate - TotalNewAcresDiscount_ZoneCreate;
            TotalNewAcresDiscountedCost_GT = TotalNewAcresCost_GT - TotalNewAcresDiscount_GT;
            // The tech fee discounted cost is the full cost, matching its zero discount.
            TotalNewAcresDiscountedCost_TechFee = TotalNewAcresCost_TechFee;
            TotalNewAcresDiscountedCost_Sampling =
                TotalNewAcresCost_Sampling - TotalNewAcresDiscount_Sampling;
            TotalNewAcresDiscountedCost_SoilTest =
                TotalNewAcresCost_SoilTest - TotalNewAcresDiscount_SoilTest;
            TotalNewAcresDiscountedCost_FertilityPlan =
                TotalNewAcresCost_FertilityPlan - TotalNewAcresDiscount_FertilityPlan;

            TotalAnnualAcresDiscountedCost_Sampling
                = TotalAnnualAcresCost_Sampling - TotalAnnualAcresDiscount_Sampling;
            TotalAnnualAcresDiscountedCost_SoilTest
                = TotalAnnualAcresCost_SoilTest - TotalAnnualAcresDiscount_SoilTest;
            TotalAnnualAcresDiscountedCost_FertPlan
                = TotalAnnualAcresCost_FertPlan - TotalAnnualAcresDiscount_FertPlan;
            TotalAnnualAcresDiscountedCost_TechFee = TotalAnnualAcresCost_TechFee;

            // Sum of discounted costs, equal to TotalCost minus TotalDiscount up to floating-point
            // rounding.
            TotalDiscountedCost = TotalNewAcresDiscountedCost_FDC +
                                   TotalNewAcresDiscountedCost_ZoneCreate +
                                   TotalNewAcresDiscountedCost_GT +
                                   TotalNewAcresDiscountedCost_TechFee +
                                   TotalNewAcresDiscountedCost_Sampling +
                                   TotalNewAcresDiscountedCost_SoilTest +
                                   TotalNewAcresDiscountedCost_FertilityPlan +

                                   TotalAnnualAcresDiscountedCost_Sampling +
                                   TotalAnnualAcresDiscountedCost_SoilTest +
                                   TotalAnnualAcresDiscountedCost_FertPlan +
                                   TotalAnnualAcresDiscountedCost_TechFee;

        }
    }

    /// <summary>
    /// One field's invoice line: status flags, GPS acres and acres billed per service. Recalculate
    /// reads only AcresGPS and the NewAcres_ and AnnualAcres_ values.
    /// </summary>
    public class CompanyInvoiceData_Farm_Field
    {
        /// <summary>
        /// Added into TotalSybebexMapAcres, so this value alone decides the farm's volume discount
        /// tier.
        /// </summary>
        public double AcresGPS { get; set; }
        public bool FirstYearVR { get; set; }
        public bool NeedsWelsaRexCreated { get; set; }
        public bool WelsaRexCreated { get; set; }
        public bool NeedsMapped { get; set; }
        public bool Mapped { get; set; }
        public bool MappedWithSybebexBoxOnFarmersEquipment { get; set; }
        public bool NeedsSampled { get; set; }
        public bool Sampled { get; set; }
        public bool VRAndFertilityPlans { get; set; }
        public string FieldName { get; set; } = "";

        /// <summary>
        /// New-acre counts per service for this field; each one adds into the farm's matching
        /// TotalNewAcres_ value.
        /// </summary>
        public double NewAcres_FDC { get; set; }
        public double NewAcres_ZoneCreate { get; set; }
        public double NewAcres_GT { get; set; }
        public double NewAcres_TechFee { get; set; }
        public double NewAcres_Sampling { get; set; }
        public double NewAcres_SoilTest { get; set; }
        public double NewAcres_FertilityPlan { get; set; }

        /// <summary>
        /// Annual-service acres for this field, summed into the farm's TotalAnnualAcres_ values.
        /// </summary>
        public double AnnualAcres_Sampling { get; set; }
        public double AnnualAcres_SoilTest { get; set; }
        public double AnnualAcres_FertPlan { get; set; }
        public double AnnualAcres_TechFee { get; set; }

        public double TotalNewFees { get; set; }
        public double TotalAnnualFees { get; set; }
        public double TotalAdditionalFees { get; set; }
        public double TotalFees { get; set; }
        public System.Guid FieldID { get; set; } = System.Guid.Empty;
    }
}
