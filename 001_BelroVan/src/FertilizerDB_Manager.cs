/*
 * Looks up fertilizers, converts an application rate to pounds of product per acre, and picks
 * prices. Price selection runs in layers. GetPricesForFarm and GetDefaultPrices query non-default
 * and default price lists the farm may use. The Best…ForDate methods scan those rows for the
 * lowest price whose date range covers a date. The ForSeason methods fix that date from a year and
 * season. PricePerUnit sits on top: it maps an application period to a crop year and season, gets
 * the best price, and turns the price unit into a quantity label.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenraTec;
using RenraTec.Models;

namespace BelroVan
{
    public static class FertilizerDB_Manager
    {
        public static FertilizerDB getFertilizer(string fertilizerID)
        {
            List<FertilizerDB> list = Global.navigationState.userDatabase.getCon().Query<FertilizerDB>("select * from FertilizerDB where fertilizerID=?", fertilizerID);
            // Returns the first match when several rows share the ID, and null when none does.
            if (list.Count > 0)
            {
                return list[0];
            }
            return null;
        }

        public static string getFertilizerName(string fertilizerID)
        {
            FertilizerDB fertilizerDB = getFertilizer(fertilizerID);
            if (fertilizerDB != null)
            {
                return fertilizerDB.fertilizerName;
            } 
            // Null both when the ID is unknown and, through the caller, when the stored name is
            // null.
            return null;
        }

        public static List<FertilizerDB> getFertilizerList()
        {

            // Obsolete fertilizers are left out, and the list is sorted by fertilizerName.
            List<FertilizerDB> retList = Global.navigationState.userDatabase.getCon().Query<FertilizerDB>("select * from FertilizerDB WHERE obsolete=0 order by fertilizerName");

            return retList;
        }

        /// <summary>
        /// NPKS calculations are done locally on the device by exchanging a IFertilizer and a rate
        /// this method returns an NPKS value of that fertilizer and rate in lbs / acre
        /// </summary>
        /// <param name="fertilizer"></param>
        /// <param name="rate"></param>
        /// <returns></returns>
        public static NPKS_lbsPerAcre NPKS_lbsPerAcre_AtRate(IFertilizer fertilizer, double rate)
        {
            // Starts as the rate given; any unit string not matched below is taken to be pounds of
            // product per acre already and passes through unchanged.
            double LocalRate = rate;

            switch (fertilizer.DefaultUnits)
            {
                case "lbs/ac Actual N":
                    NPKS_Percent npks = fertilizer.npks;
                    // A rate of actual N is turned into pounds of product by dividing by the N
                    // percentage: 50 lbs/ac of N at 46% N gives 100*50/46 ≈ 108.7 lbs/ac of
                    // product. An N of zero makes this infinite, or NaN when the rate is also
                    // zero.
                    LocalRate = 100 * LocalRate / Convert.ToDouble(npks.N);
                    break;
                case "gal/ac IMP":
                    LocalRate = LocalRate * fertilizer.LbsPerImperialGallon; 
                    break;
                case "gal/ac US":
                    // A US gallon is about 0.8327 imperial gallons, so 10 gal/ac US of a product
                    // weighing 11 lbs per imperial gallon gives 10*11*0.8327 ≈ 91.6 lbs/ac.
                    LocalRate = LocalRate * fertilizer.LbsPerImperialGallon * 0.8327;
                    break;
            }

            return new NPKS_lbsPerAcre(fertilizer.npks, LocalRate);
        }

        #region Price Calculation
        /// <summary>
        /// Fertilizer Prices are stored seperately so that there can be price ranges which vary by farm and other considerations
        /// To get a value we have to search for the best(lowest) price for the fertilizer
        /// the result will return a price and will indicate if this was the price for a particular date range or if the price was only for default purchasing dates.
        /// after this method we use the unit of the returned price to figure out the conversion that we should be showing to the user 
        /// </summary>
        /// <param name="fertilizer"></param>
        /// <param name="FarmID"></param>
        /// <returns>List of ProductPriceDB, empty when none</returns>
        public static List<ProductPriceDB> GetPricesForFarm(this CoreModels.Fertilizer fertilizer, Guid FarmID)
        {
            DatabaseWrapper db = Global.navigationState.userDatabase.getCon();

            // An empty farm or fertilizer ID skips the query and returns an empty list, so the
            // date scan then falls back to default prices.
            if ( FarmID != Guid.Empty && fertilizer.FertilizerID != Guid.Empty  )
            {
                // Keeps only non-default price lists (defaultpricelist=0) that are active and not
                // deleted and that the farm holds an active, not-deleted permission for. The rows
                // come back in no set order.
                return db.Query<ProductPriceDB>("SELECT pp.* FROM PriceListPermissionDB as plp INNER JOIN PriceListDB as pl ON plp.pricelistid = pl.pricelistid INNER JOIN ProductPriceDB as pp ON pl.pricelistid = pp.pricelistid WHERE (plp.deleted = 0) AND (plp.active=1) AND (plp.partyid=?) AND (pl.deleted=0) AND (pl.active=1) AND (pl.defaultpricelist=0) AND (pp.deleted=0) AND (pp.productid=?) "
                    , FarmID.ToString(), fertilizer.FertilizerID );
            }

            return new List<ProductPriceDB>();

        }

        public static ProductPriceDB GetBestCurrentPriceForFarmAndDate(this CoreModels.Fertilizer fertilizer, string FarmID, DateTime PriceDate)
        {
            // new Guid throws when FarmID is null or not in GUID format.
            List<ProductPriceDB> prices = GetPricesForFarm(fertilizer, new Guid(FarmID));

            ProductPriceDB retProductPrice = new ProductPriceDB();
            bool FoundInRange = false;
            // Only a price below this ceiling can be picked.
            double lowestPrice = 1000000;

            foreach (ProductPriceDB price in prices)
            {
                // Both ends of the date range are inclusive. When two prices tie, the first one
                // seen is kept, because the test below is strict.
                if (price.dateFrom <= PriceDate && price.dateTo >= PriceDate)
                {
                    if (price.price < lowestPrice)
                    {
                        lowestPrice = price.price;
                        retProductPrice = price;
                    }
                    FoundInRange = true;
                }
            }
            // Default price lists are consulted only when no farm-specific price covered the date
            // at all.
            if (!FoundInRange)
            {
                retProductPrice = fertilizer.GetBestDefaultPriceForDate(PriceDate, FarmID);
            }

            return retProductPrice;
        }

        public static ProductPriceDB GetBestCurrentPriceForFarmAndSeason(this CoreModels.Fertilizer fertilizer, string FarmID, int Year, Season season)
        {
            // Spring prices are taken as of May 15 and any other season as of September 15 of the
            // given year. new DateTime throws for a year outside 1 to 9999.
            DateTime PriceDate = new DateTime();
            if (season == Season.Spring)
            {
                PriceDate = new DateTime(Year, 5, 15);

            }
            else
            {
                PriceDate = new DateTime(Year, 9, 15);
            }

            return fertilizer.GetBestCurrentPriceForFarmAndDate(FarmID, PriceDate);

        }

        public static PricePerQuantity PricePerUnit(this CoreModels.Fertilizer fertilizer, int CropYear, string applicationPeriod, string farmID)
        {

            PricePerQuantity ReturnValue = new PricePerQuantity();
            ReturnValue.Price = 10;
            ReturnValue.UnitPer = "lb";

            // A fall application is priced in the year before the crop year: crop year N with
            // "Fall" looks up prices as of September 15 of N−1.
            if (String.Compare(applicationPeriod, "Fall") == 0)
            {
                CropYear--;
            }

            Season thisSeason = Season.Spring;

            // The match is case-sensitive, and any period other than "Fall" prices as spring.
            if (applicationPeriod == "Fall")
            {
                thisSeason = Season.Fall;
            }
            else if (applicationPeriod == "Spring")
            {
                thisSeason = Season.Spring;
            }
            ProductPriceDB productPriceDB = (fertilizer.GetBestCurrentPriceForFarmAndSeason(farmID, CropYear, thisSeason));
            ReturnValue.LbsPerImperialGallon = fertilizer.LbsPerImperialGallon;
            // The price is always taken from the looked-up row, including the blank ProductPriceDB
            // returned when nothing matched.
            ReturnValue.Price = productPriceDB.price;
            // Strips the "$/" prefix from the four known price units; any other unit leaves
            // UnitPer at "lb".
            switch (productPriceDB.priceUnit)
            {
                case "$/lb": 
                    ReturnValue.UnitPer = "lb"; 
                    break;
                case "$/gal IMP": 
                    ReturnValue.UnitPer = "gal IMP"; 
                    break;
                case "$/gal US": 
                    ReturnValue.UnitPer = "gal US"; 
                    break;
                case "$/tonne": 
                    ReturnValue.UnitPer = "tonne"; 
                    break;
            }

            return ReturnValue;
        }


        public static ProductPriceDB GetBestDefaultPriceForDate(this CoreModels.Fertilizer fertilizer, DateTime PriceDate, string farmID)
        {
        
            // Unlike the farm-specific scan, this one has no fallback. When no default price
            // covers the date, the result is a new, empty ProductPriceDB rather than null.
            List<ProductPriceDB> prices = fertilizer.GetDefaultPrices(farmID);

            ProductPriceDB retProductPrice = new ProductPriceDB();
            double lowestPrice = 1000000;

            foreach (ProductPriceDB price in prices)
            {
                if (price.dateFrom <= PriceDate && price.dateTo >= PriceDate )
                {
                    if (price.price < lowestPrice)
                    {
                        lowestPrice = price.price;
                        retProductPrice = price;
                    }
                }
            }
         
            return retProductPrice;
        }

        public static ProductPriceDB GetBestDefaultPriceForSeason(this CoreModels.Fertilizer fertilizer, int Year, Season season, string farmID)
        {
            // Uses the same May 15 and September 15 dates as GetBestCurrentPriceForFarmAndSeason,
            // so the two agree on which date a season means.
            DateTime PriceDate = new DateTime();
            if (season == Season.Spring)
            {
                PriceDate = new DateTime(Year, 5, 15);

            }
            else
            {
                PriceDate = new DateTime(Year, 9, 15);
            }

            return fertilizer.GetBestDefaultPriceForDate(PriceDate, farmID);

        }

        ///
        /// Default Product Prices
        /// 

        public static List<ProductPriceDB> GetDefaultPrices(this CoreModels.Fertilizer fertilizer, string farmID)
        {
            // Returns rows only from default price lists (defaultPriceList=1) the farm may use,
            // ordered by permission priority. Because the scan keeps the first of equal prices,
            // priority settles ties. Only the fertilizer ID is checked for empty; the farm ID is
            // not.
            DatabaseWrapper db = Global.navigationState.userDatabase.getCon();

            List<ProductPriceDB> retrList = new List<ProductPriceDB>();

            if (fertilizer.FertilizerID != Guid.Empty)
            {
                return db.Query<ProductPriceDB>("SELECT pp.* FROM PriceListPermissionDB as plp INNER JOIN PriceListDB as pl on pl.priceListID = plp.priceListID INNER JOIN ProductPriceDB as pp ON pl.priceListID = pp.priceListID WHERE (plp.deleted=0) AND (plp.active = 1) AND (pl.deleted=0) and (pl.active=1) AND (pp.deleted=0) AND pp.productID=? AND plp.partyID=? AND pl.defaultPriceList=1 ORDER BY plp.priority"
                , fertilizer.FertilizerID, farmID);
            }

            return retrList;

        }
        #endregion
    }
}
