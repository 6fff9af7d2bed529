/*
 * Looks up a fertilizer's seasonal price for a farm and crop year and reports it with a unit that
 * matches an application quantity.
 */
using System.Dynamic;

namespace RenraTec.Models
{
    public static class IFertilityPlan_Manager
    {
        public static PricePerQuantity PricePerUnit(this IFertilizer fertilizer, IFarm farm, int CropYear, string applicationPeriod)
        {
            PricePerQuantity ret = new PricePerQuantity();
            ret.Price = 0.0;
            ret.UnitPer = "lb";

            // A fall application is priced in the year before the crop year, so crop year N looks
            // up N − 1; the match is case-sensitive, so "fall" is priced as spring of year N.
            if (string.Compare(applicationPeriod, "Fall") == 0)
            {
                CropYear--;
            }

            Season season = Season.Spring;
            if (applicationPeriod == "Fall")
            {
                season = Season.Fall;
            }
            else if (applicationPeriod == "Spring")
            {
                season = Season.Spring;
            }
            IProductPrice productPrice = fertilizer.GetBestCurrentPriceForFarmAndSeason(farm, CropYear, season);
            if (productPrice != null)
            {
                ret.LbsPerImperialGallon = fertilizer.LbsPerImperialGallon;

                ret.Price = productPrice.Price;
                // Unknown price units keep the default "lb"; with no price the result stays 0 per
                // lb and LbsPerImperialGallon is left unset.
                switch (productPrice.PriceUnit)
                {
                    case "$/lb": ret.UnitPer = "lb"; break;
                    case "$/gal IMP": ret.UnitPer = "gal IMP"; break;
                    case "$/gal US": ret.UnitPer = "gal US"; break;
                    case "$/tonne": ret.UnitPer = "tonne"; break;
                    default: break;
                }
            }
            return ret;
        }
    }
}
