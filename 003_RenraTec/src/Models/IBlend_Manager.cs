/*
 * Extension methods that derive a blend's nutrient content, price and density from six fertilizer
 * slots, each weighted by its percentage of the blend. NPKS_Total_Percent feeds
 * NPKS_lbsPerAcre_AtRate, which turns a rate in the blend's default units into pounds of product
 * per acre and pairs it with the nutrient percentages. Price and density totals follow the same
 * slot-by-slot weighted sum.
 */
using System;

namespace RenraTec.Models
{
    public static class IBlend_Manager
    {
        public static NPKS_lbsPerAcre NPKS_lbsPerAcre_AtRate(this IBlend blend, double rate, string rateUnit)
        {
            // An empty unit means the rate is already in the blend's default units.
            if (rateUnit == "")
            {
                rateUnit = blend.DefaultUnits;
            }

            // The rate is converted only when its unit equals the blend's default unit; any other
            // combination, and any default unit not listed, passes the rate through as pounds of
            // product per acre.
            double lbsPerAcre = rate;
            switch (blend.DefaultUnits)
            {
                case "lbs/ac Actual N":
                    if (rateUnit == "lbs/ac Actual N")
                    {
                        NPKS_Percent npks = NPKS_Total_Percent(blend);
                        // Converts pounds of actual N to pounds of product: 50 lbs N with a blend
                        // at 46% N gives 100 × 50 / 46 ≈ 108.7 lbs/ac.
                        lbsPerAcre = 100 * rate / Convert.ToDouble(npks.N);
                    }
                    break;
                case "gal/ac IMP":
                    if (rateUnit == "gal/ac IMP")
                    {
                        lbsPerAcre = rate * blend.LbsPerImperialGallon();
                    }
                    break;
                case "gal/ac US":
                    if (rateUnit == "gal/ac US")
                    {
                        // 0.8327 is the ratio of a US gallon to an imperial gallon, so 10 US
                        // gal/ac of a product weighing 11 lbs per imperial gallon gives 10 × 11 ×
                        // 0.8327 ≈ 91.6 lbs/ac.
                        lbsPerAcre = rate * blend.LbsPerImperialGallon() * 0.8327;
                    }
                    break;
                default:
                    break;
            }
            return new NPKS_lbsPerAcre(blend.NPKS_Total_Percent(), lbsPerAcre);
        }
        public static NPKS_Percent NPKS_Total_Percent(this IBlend blend)
        {
            // Adds all six slots; each contributes its fertilizer's npks scaled by its percent,
            // e.g. 60% of a 46-0-0 product adds 27.6 to N.
            NPKS_Percent ret = new NPKS_Percent()
                + GetNPKSForFertilizer(blend.IFertilizer1, blend.FertilizerPct1)
                + GetNPKSForFertilizer(blend.IFertilizer2, blend.FertilizerPct2)
                + GetNPKSForFertilizer(blend.IFertilizer3, blend.FertilizerPct3)
                + GetNPKSForFertilizer(blend.IFertilizer4, blend.FertilizerPct4)
                + GetNPKSForFertilizer(blend.IFertilizer5, blend.FertilizerPct5)
                + GetNPKSForFertilizer(blend.IFertilizer6, blend.FertilizerPct6);
            return ret;
        }
        private static NPKS_Percent GetNPKSForFertilizer(IFertilizer fertilizer, double percent)
        {
            NPKS_Percent ret = new NPKS_Percent();
            double x = percent / 100.0;
            ret = ret + fertilizer.npks * x;
            return ret;
        }

        public static double Price_Total(this IBlend blend, IFarm farm)
        {
            double ret = 0.0
                + GetPriceForFertilizer(farm, blend.IFertilizer1, blend.FertilizerPct1)
                + GetPriceForFertilizer(farm, blend.IFertilizer2, blend.FertilizerPct2)
                + GetPriceForFertilizer(farm, blend.IFertilizer3, blend.FertilizerPct3)
                + GetPriceForFertilizer(farm, blend.IFertilizer4, blend.FertilizerPct4)
                + GetPriceForFertilizer(farm, blend.IFertilizer5, blend.FertilizerPct5)
                + GetPriceForFertilizer(farm, blend.IFertilizer6, blend.FertilizerPct6);
            return ret;
        }
        private static double GetPriceForFertilizer(IFarm farm, IFertilizer fertilizer, double percent)
        {
            double ret = 0;
            // Slots with no share or an empty FertilizerID add nothing, and a slot whose
            // fertilizer has no current price adds zero, so the total covers only the priced
            // slots.
            if (percent > 0 && fertilizer.FertilizerID != Guid.Empty)
            {
                DateTime date = DateTime.UtcNow;
                IProductPrice productPrice = fertilizer.GetBestCurrentPriceForFarmAndDate(farm, date);
                double x = percent / 100.0;
                if (productPrice != null)
                {
                    ret = (fertilizer.ProductPricePerLb(productPrice) * x);
                }
                else
                {
                    ret = 0;
                }
            }
            return ret;
        }

        public static string Price_Unit(this IBlend blend, IFarm farm)
        {
            DateTime date = DateTime.UtcNow;
            string ret = "$/lb";

            // Only the first slot's price unit is consulted; "$/lb" is returned when it has no
            // current price.
            IProductPrice productPrice = blend.IFertilizer1.GetBestCurrentPriceForFarmAndDate(farm, date);
            if (productPrice != null)
            {
                ret = productPrice.PriceUnit;
            }

            return ret;
        }

        public static double LbsPerImperialGallon_Total(this IBlend blend)
        {
            double ret = 0.0
                + GetLbsPerImperialGallonForFertilizer(blend.IFertilizer1, blend.FertilizerPct1)
                + GetLbsPerImperialGallonForFertilizer(blend.IFertilizer2, blend.FertilizerPct2)
                + GetLbsPerImperialGallonForFertilizer(blend.IFertilizer3, blend.FertilizerPct3)
                + GetLbsPerImperialGallonForFertilizer(blend.IFertilizer4, blend.FertilizerPct4)
                + GetLbsPerImperialGallonForFertilizer(blend.IFertilizer5, blend.FertilizerPct5)
                + GetLbsPerImperialGallonForFertilizer(blend.IFertilizer6, blend.FertilizerPct6);
            return ret;
        }
        /// <summary>
        /// Weights the slot's density by its share, so 25% of a product at 12 lbs per imperial
        /// gallon adds 3.
        /// </summary>
        private static double GetLbsPerImperialGallonForFertilizer(IFertilizer fertilizer, double percent)
        {
            double x = percent / 100.0;
            return (fertilizer.LbsPerImperialGallon * x);
        }
    }

}
