/*
 * Reads, saves and deletes blend rows in the current user's local SQLite database, reached through
 * Global.navigationState.userDatabase, and derives nutrient totals, application weights and prices
 * for blends. Save and Delete queue a JSON upload string with userDatabase.addUploadString on
 * every write so the change can go to the server. Save uses getBlend and DataIsTheSameAs to skip
 * the write when nothing changed. The nutrient helpers sum the six fertilizer slots, each weighted
 * by its percentage, and NPKS_lbsPerAcre_AtRate turns an application rate into pounds of product
 * per acre alongside that total. PricePerUnit adds up the season-priced cost of each blend
 * component.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelroVan.CoreModels;
using SQLite;


namespace BelroVan
{
    public static class BlendDB_Manager
    {
        /// <summary>
        /// Looks a blend up by its ID; when several rows match, the first row the query returns is
        /// used, and null means no row was found.
        /// </summary>
        public static BlendDB getBlend(string blendID)
        {
            // check in local database for blend
            List<BlendDB> blends = Global.navigationState.userDatabase.getCon().Query<BlendDB>("select * from BlendDB where blendID=?", blendID);
            if (blends.Count > 0)
            {
                return blends[0];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns only blends not marked obsolete for the farm, ordered by description; an unknown
        /// farm gives an empty list.
        /// </summary>
        public static List<BlendDB> getBlendsByFarm(string farmID)
        {
            // check in local database
            List<BlendDB> blends = Global.navigationState.userDatabase.getCon().Query<BlendDB>("select * from BlendDB where farmID=? and obsolete=0 order by description", farmID);
            return blends;
        }

        /// <summary>
        /// Null when the ID has no local row, so callers must handle a missing name.
        /// </summary>
        public static string getBlendName(string blendID)
        { 
            // Get the blend by its guid
            BlendDB blend = BlendDB_Manager.getBlend(blendID);
            if (blend != null)
            {
                return blend.description;
            }
            else
            {
                return null;
            }
        }


        /// <summary>
        /// Inserts the blend when its ID is new, or updates it when any compared field differs, and
        /// returns true only in those two cases. An unchanged blend is neither rewritten nor queued
        /// for upload, and its dateChanged is left as it was.
        /// </summary>
        public static bool Save(this BlendDB blendDB)
        {
            bool dataChanged = false;
            UserDatabase userDatabase = Global.navigationState.userDatabase;
            DatabaseWrapper dbconn = userDatabase.getCon();

            BlendDB blendDBInLocal = null;
            BlendDB blend = BlendDB_Manager.getBlend(blendDB.blendID);
            if (blend != null)
                blendDBInLocal = blend;


            // Both write branches queue the blend's JSON with the flag false under its ID and type
            // name, while Delete passes true.
            if (blendDBInLocal != null)     // RECORD exists locally
            {
                // The timestamp is set only after this comparison, and DataIsTheSameAs ignores
                // dateChanged, so the stamp never makes two otherwise equal blends differ.
                if (!(blendDB.DataIsTheSameAs(blendDBInLocal)))  // if NOT the same, then update
                {
                    // Update local DB
                    blendDB.dateChanged = DateTime.UtcNow.Ticks.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    dbconn.Update(blendDB);

                    // Add to upload list so other app's will get a new value from server
                    userDatabase.addUploadString(BlendDB_Sync.toJsonObject(blendDB, false), blendDB.blendID, typeof(BlendDB).ToString());
                    dataChanged = true;
                }
            }
            else    // RECORD does not exist locally
            {
                // Add it to the local database
                blendDB.dateChanged = DateTime.UtcNow.Ticks.ToString(System.Globalization.CultureInfo.InvariantCulture);
                dbconn.Insert(blendDB);

                // Add to upload list so other app's will get a new value from server
                userDatabase.addUploadString(BlendDB_Sync.toJsonObject(blendDB, false), blendDB.blendID, typeof(BlendDB).ToString());
                dataChanged = true;
            }

            return dataChanged;

        }

        /// <summary>
        /// Stamps dateChanged and queues the upload, flagged true, before removing the row, so the
        /// queued JSON carries the new timestamp; the row itself is removed by a SQL delete run
        /// through Query.
        /// </summary>
        public static void Delete(this BlendDB blendDB)
        {
            UserDatabase userDatabase = Global.navigationState.userDatabase;
            DatabaseWrapper dbconn = userDatabase.getCon();

            // Update local DB
            blendDB.dateChanged = DateTime.UtcNow.Ticks.ToString(System.Globalization.CultureInfo.InvariantCulture);

            // Add to upload list so other app's will get a new value from server
            userDatabase.addUploadString(BlendDB_Sync.toJsonObject(blendDB, true), blendDB.blendID, typeof(BlendDB).ToString());

            // Delete it
            dbconn.Query<BlendDB>("delete from BlendDB where blendID=?", blendDB.blendID);

        }

        /// <summary>
        /// Compares ID, farm, descriptions, units, period, all six fertilizer ID and percentage
        /// slots and the scale. dateChanged and previousDateChanged are not compared, so Save
        /// treats blends that differ only in timestamps as equal.
        /// </summary>
        public static bool DataIsTheSameAs(this BlendDB blend1, BlendDB blend2)
        {
            if (blend1.blendID != blend2.blendID)
                return false;
            if (blend1.farmID != blend2.farmID)
                return false;
            if (blend1.description != blend2.description)
                return false;
            if (blend1.colDescLine1 != blend2.colDescLine1)
                return false;
            if (blend1.colDescLine2 != blend2.colDescLine2)
                return false;
            if (blend1.defaultUnits != blend2.defaultUnits)
                return false;
            if (blend1.applicationPeriod != blend2.applicationPeriod)
                return false;
            if (blend1.fertilizerID1 != blend2.fertilizerID1)
                return false;
            if (blend1.fertilizerID2 != blend2.fertilizerID2)
                return false;
            if (blend1.fertilizerID3 != blend2.fertilizerID3)
                return false;
            if (blend1.fertilizerID4 != blend2.fertilizerID4)
                return false;
            if (blend1.fertilizerID5 != blend2.fertilizerID5)
                return false;
            if (blend1.fertilizerID6 != blend2.fertilizerID6)
                return false;
            if (blend1.fertilizerPct1 != blend2.fertilizerPct1)
                return false;
            if (blend1.fertilizerPct2 != blend2.fertilizerPct2)
                return false;
            if (blend1.fertilizerPct3 != blend2.fertilizerPct3)
                return false;
            if (blend1.fertilizerPct4 != blend2.fertilizerPct4)
                return false;
            if (blend1.fertilizerPct5 != blend2.fertilizerPct5)
                return false;
            if (blend1.fertilizerPct6 != blend2.fertilizerPct6)
                return false;
            if (blend1.fertilizerPctScale != blend2.fertilizerPctScale)
                return false;

            return true;
        }

        /// <summary>
        /// Builds a new BlendDB holding every field DataIsTheSameAs compares plus both timestamps,
        /// so a clone compares equal to its source.
        /// </summary>
        public static BlendDB Clone(this BlendDB source)
        {
            BlendDB newblendDB = new BlendDB
            { blendID = source.blendID, farmID = source.farmID, description = source.description, colDescLine1 = source.colDescLine1, colDescLine2 = source.colDescLine2, defaultUnits = source.defaultUnits, applicationPeriod = source.applicationPeriod, fertilizerID1 = source.fertilizerID1, fertilizerID2 = source.fertilizerID2, fertilizerID3 = source.fertilizerID3, fertilizerID4 = source.fertilizerID4, fertilizerID5 = source.fertilizerID5 , fertilizerID6 = source.fertilizerID6,
                fertilizerPct1 = source.fertilizerPct1, fertilizerPct2 = source.fertilizerPct2, fertilizerPct3 = source.fertilizerPct3, fertilizerPct4 = source.fertilizerPct4, fertilizerPct5 = source.fertilizerPct5, fertilizerPct6= source.fertilizerPct6, fertilizerPctScale = source.fertilizerPctScale, 
                previousDateChanged = source.previousDateChanged, dateChanged = source.dateChanged
            };
            return newblendDB;
        }

        /// <summary>
        /// Converts an application rate into pounds of product per acre and pairs it with the
        /// blend's total NPKS percentages. A blank rateUnit falls back to the blend's default
        /// units. A rate unit that differs from the default units, or default units not listed
        /// below, leaves the rate unchanged as pounds per acre.
        /// </summary>
        public static global::RenraTec.Models.NPKS_lbsPerAcre NPKS_lbsPerAcre_AtRate(global::RenraTec.Models.IBlend blend, double rate, string rateUnit)
        {
            if (rateUnit == "")
                rateUnit = blend.DefaultUnits;

            double poundsPerAcre = rate;
            switch (blend.DefaultUnits)
            {
                case "lbs/ac Actual N":
                    {
                        switch (rateUnit)
                        {
                            case "lbs/ac Actual N":
                                {
                                    global::RenraTec.Models.NPKS_Percent NPKS = global::RenraTec.Models.IBlend_Manager.NPKS_Total_Percent(blend);
                                    // The rate is pounds of N, so dividing by the N fraction gives
                                    // product weight: with N at 46 percent, a rate of 23 gives 100
                                    // * 23 / 46 = 50 lbs of product.
                                    poundsPerAcre = 100 * rate / Convert.ToDouble(NPKS.N);
                                    break;
                                }
                            default:
                                break;
                        }
                        break;
                    }
                case "gal/ac IMP":
                    {
                        switch (rateUnit)
                        {
                            case "gal/ac IMP":
                                {
                                    // Gallons times the blend's weight per imperial gallon; 10 gal
                                    // at 11 lbs/gal gives 110 lbs.
                                    poundsPerAcre = rate * blend.LbsPerImperialGallon();
                                    break;
                                }
                            default:
                                break;
                        }
                        break;
                    }
                case "gal/ac US":
                    {
                        switch (rateUnit)
                        {
                            case "gal/ac US":
                                {
                                    // US gallons use the same imperial weight scaled by 0.8327; 10
                                    // gal at 11 lbs/gal gives about 91.6 lbs.
                                    poundsPerAcre = rate * blend.LbsPerImperialGallon() * 0.8327;
                                    break;
                                }
                            default:
                                break;
                        }
                        break;
                    }
                default:
                    break;
            }

            return new global::RenraTec.Models.NPKS_lbsPerAcre(NPKS_Total_Percent(blend), poundsPerAcre);
        }


        /// <summary>
        /// Starts from an empty NPKS_Percent and adds the weighted contribution of each of the six
        /// fertilizer slots, so empty slots add nothing.
        /// </summary>
        public static global::RenraTec.Models.NPKS_Percent NPKS_Total_Percent(global::RenraTec.Models.IBlend blend)
        {
            global::RenraTec.Models.NPKS_Percent npks =
                // Sum the NPKS for each fertilizer in the blend
                new global::RenraTec.Models.NPKS_Percent() +
                    GetNPKSForFertilizer(blend.IFertilizer1, blend.FertilizerPct1) +
                    GetNPKSForFertilizer(blend.IFertilizer2, blend.FertilizerPct2) +
                    GetNPKSForFertilizer(blend.IFertilizer3, blend.FertilizerPct3) +
                    GetNPKSForFertilizer(blend.IFertilizer4, blend.FertilizerPct4) +
                    GetNPKSForFertilizer(blend.IFertilizer5, blend.FertilizerPct5)+
                    GetNPKSForFertilizer(blend.IFertilizer6, blend.FertilizerPct6);

            return npks;
        }

        /// <summary>
        /// Scales the fertilizer's NPKS by percent / 100, so 50 percent of a fertilizer with 46 N
        /// contributes 23 N. A null fertilizer yields the empty NPKS_Percent. The cast to object
        /// makes the null test a reference comparison.
        /// </summary>
        private static global::RenraTec.Models.NPKS_Percent GetNPKSForFertilizer(global::RenraTec.Models.IFertilizer fertilizer, double percent)
        {
            global::RenraTec.Models.NPKS_Percent npks = new global::RenraTec.Models.NPKS_Percent();
            Double multipier = percent / 100;
            if ((object)fertilizer != null)
            {
                npks = (npks + (fertilizer.npks * multipier));
            }
            return npks;
        }


        /// <summary>
        /// Prices one unit of blend as the sum of each component's share of its own unit price. The
        /// unit is lb for the two pound-based default units, gal US or gal IMP for the gallon
        /// units, and lb for anything else.
        /// </summary>
        public static global::RenraTec.PricePerQuantity PricePerUnit(this Blend blend, int cropYear, CRDataContext dataContext)
        {
            

            global::RenraTec.PricePerQuantity blendPrice = new global::RenraTec.PricePerQuantity
            {
                Price = 0,
                UnitPer = "lb"
            };

            if (blend.DefaultUnits == "lbs/ac")
                blendPrice.UnitPer = "lb";
            else if (blend.DefaultUnits == "lbs/ac Actual N")
                blendPrice.UnitPer = "lb";
            else if (blend.DefaultUnits == "gal/ac US")
                blendPrice.UnitPer = "gal US";
            else if (blend.DefaultUnits == "gal/ac IMP")
                blendPrice.UnitPer = "gal IMP";

            global::RenraTec.Models.Season season = (blend.ApplicationPeriod == "Fall" ? global::RenraTec.Models.Season.Fall : global::RenraTec.Models.Season.Spring);
            // Fall blends use the Fall season and the previous crop year's prices, so crop year N
            // looks up year N - 1. Any other period uses Spring and the given year.
            int priceCropYear = (blend.ApplicationPeriod == "Fall" ? cropYear - 1 : cropYear);

            blendPrice.LbsPerImperialGallon = blend.LbsPerImperialGallon();
            foreach (BelroVan.CoreModels.BlendFertilizer fert in blend.BlendFertilizers())
            {
                ProductPriceDB priceDB = FertilizerDB_Manager.GetBestCurrentPriceForFarmAndSeason(fert.Fertilizer, blend.FarmID.ToString(), priceCropYear, season);
                // Each component's best price for the farm, year and season becomes a price per
                // quantity, using that fertilizer's own weight per imperial gallon.
                global::RenraTec.PricePerQuantity fertilizerPrice = global::RenraTec.Models.IProductPrice_Manager.PricePerQuantity(new ProductPrice(dataContext, priceDB), fert.Fertilizer.LbsPerImperialGallon);

                global::RenraTec.QuantityWithUnits qty = new global::RenraTec.QuantityWithUnits
                {
                    // The component's share of one blend unit: a 25 percent component counts as
                    // 0.25 of a unit, which is then multiplied by the fertilizer price.
                    Quantity = fert.Percent / 100, // PERCENTAGE OF BLEND
                    Unit = blendPrice.UnitPer,
                    LbsPerImperialGallon = fert.Fertilizer.LbsPerImperialGallon
                };
                double costOfComponent = qty * fertilizerPrice;
                blendPrice.Price = blendPrice.Price + costOfComponent;
            }

            return blendPrice;
        }
    }
}
