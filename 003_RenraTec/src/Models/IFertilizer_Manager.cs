/*
 * Picks a fertilizer's lowest applicable price, converts a price to dollars per pound, and turns
 * an application rate into pounds per acre of each nutrient. NPKS_Percent holds a product's
 * analysis and NPKS_lbsPerAcre the amounts applied. Both print as N-P-K-S text with an optional
 * micronutrient list built from MicroNutrient entries, largest first. SolverNutrients carries the
 * same nutrients plus a price as doubles, with arithmetic, conversions back to the two
 * integer-based types, and equality and ordering over every component. Farm-specific prices are
 * tried before default prices.
 */
using System;
using System.Collections.Generic;
using RenraTec.Helper;

namespace RenraTec.Models {
    public static class IFertilizer_Manager {
        /// <summary>
        /// Scans the default prices for the farm and returns the cheapest one whose DateFrom to
        /// DateTo range covers PriceDate, with both ends inclusive. Returns null when no price
        /// covers the date.
        /// </summary>
        public static IProductPrice GetBestDefaultPriceForDate(this IFertilizer fertilizer, DateTime PriceDate, IFarm farm) {
            List<IProductPrice> Prices = fertilizer.IGetDefaultPrices(farm);
            IProductPrice selected = null;
            // Starting bound of 1,000,000: a covering price at or above it is never chosen.
            double selectedPrice = 1000 * 1000;
            foreach (IProductPrice sPrice in Prices) {
                // The single & evaluates both comparisons, but the result is the same as with &&.
                if (sPrice.DateFrom <= PriceDate & sPrice.DateTo >= PriceDate) {
                    // Strict less-than keeps the first of several equal lowest prices, in list
                    // order.
                    if (sPrice.Price < selectedPrice) {
                        selectedPrice = sPrice.Price;
                        selected = sPrice;
                    }
                }
            }
            return selected;
        }
        /// <summary>
        /// Tries the farm's own prices first and falls back to the default prices only when none of
        /// the farm prices covers PriceDate.
        /// </summary>
        public static IProductPrice GetBestCurrentPriceForFarmAndDate(this IFertilizer fertilizer, IFarm farm, DateTime PriceDate) {
            List<IProductPrice> Prices = fertilizer.IGetPricesForFarm(farm.FarmID);
            IProductPrice selected = null;
            bool HasCustomPrice = false;
            double selectedPrice = 1000 * 1000;
            foreach (IProductPrice sPrice in Prices) {
                if (sPrice.DateFrom <= PriceDate & sPrice.DateTo >= PriceDate) {
                    if (sPrice.Price < selectedPrice) {
                        selectedPrice = sPrice.Price;
                        selected = sPrice;
                    }
                    // Set for any covering farm price, even one that is not cheaper. A covering
                    // farm price at or above the 1,000,000 bound therefore still blocks the
                    // fallback and leaves selected null.
                    HasCustomPrice = true;
                }
            }
            if (HasCustomPrice == false) {
                selected = fertilizer.GetBestDefaultPriceForDate(PriceDate, farm);
            }
            return selected;
        }

        /// <summary>
        /// Turns a season into a fixed pricing date in the given year: Spring uses May 15 and any
        /// other season uses September 15.
        /// </summary>
        public static IProductPrice GetBestCurrentPriceForFarmAndSeason(this IFertilizer fertilizer, IFarm farm, int Year, Season season) {
            DateTime PriceDate = new DateTime();
            if (season == Season.Spring) {
                PriceDate = new DateTime(Year, 5, 15);
            }
            else {
                PriceDate = new DateTime(Year, 9, 15);
            }
            return GetBestCurrentPriceForFarmAndDate(fertilizer, farm, PriceDate);
        }

        /// <summary>
        /// Converts a price to dollars per pound according to its unit text. A unit not listed here
        /// leaves the result at 0.
        /// </summary>
        public static double ProductPricePerLb(this IFertilizer fertilizer, IProductPrice price) {
            double CurrentPricePerLb = 0;
            switch (price.PriceUnit) {
                case "$/lb":
                    CurrentPricePerLb = price.Price;
                    break;
                case "$/tonne":
                    // Divides by about 2204 pounds per tonne, so 1102 $/tonne gives 0.5 $/lb.
                    CurrentPricePerLb = (price.Price / 2204);
                    break;
                case "$/gal US":
                    // Multiplying by 1.201 US gallons per imperial gallon gives a price per
                    // imperial gallon, which is then divided by the product's pounds per imperial
                    // gallon. For example, 12 $/gal US at 10 lbs/gal IMP gives 12 × 1.201 / 10 =
                    // 1.4412 $/lb.
                    CurrentPricePerLb = ((price.Price * 1.201) / fertilizer.LbsPerImperialGallon);
                    break;
                case "$/gal IMP":
                    CurrentPricePerLb = (price.Price / fertilizer.LbsPerImperialGallon);
                    break;
            }
            return CurrentPricePerLb;
        }

        /// <summary>
        /// Converts a rate in the fertilizer's default units into pounds of product per acre, then
        /// into pounds per acre of each nutrient via the NPKS_lbsPerAcre constructor. Units not
        /// listed here are taken as product pounds per acre already.
        /// </summary>
        public static NPKS_lbsPerAcre NPKS_lbsPerAcre_AtRate(this IFertilizer fertilizer, double rate) {
            double lbsPerAcre = rate;

            switch (fertilizer.DefaultUnits) {
                case ("lbs/ac Actual N"):
                    NPKS_Percent npks = fertilizer.npks;
                    // A rate in pounds of actual N is divided by N's share of the product, so 46
                    // lbs N of a 46% N product gives 100 lbs of product. An N of 0 gives infinity
                    // or NaN, which the constructor turns into all zeros.
                    lbsPerAcre = 100 * lbsPerAcre / Convert.ToDouble(npks.N);
                    break;
                case ("gal/ac IMP"):
                    lbsPerAcre = lbsPerAcre * fertilizer.LbsPerImperialGallon;
                    break;
                case ("gal/ac US"):
                    // US gallons are first converted to imperial gallons at about 0.8327 imperial
                    // gallons per US gallon, then multiplied by the product's pounds per imperial
                    // gallon.
                    lbsPerAcre = lbsPerAcre *
                                    (fertilizer.LbsPerImperialGallon) *
                                    (0.8327);
                    break;
            }
            NPKS_lbsPerAcre ret = new NPKS_lbsPerAcre(fertilizer.npks, lbsPerAcre);
            return ret;
        }

    }

    /// <summary>
    /// Pairs a micronutrient amount with its two display labels. Its comparison sorts larger
    /// amounts first.
    /// </summary>
    class MicroNutrient : IComparable<MicroNutrient> {
        internal double Percent { get; set; }
        internal string LongName { get; set; } = "";
        internal string ShortName { get; set; } = "";

        public MicroNutrient(double percent, string longName, string shortName) {
            this.Percent = percent;
            this.LongName = longName;
            this.ShortName = shortName;
        }

        int IComparable<MicroNutrient>.CompareTo(MicroNutrient other) {
            // The operands are swapped, so List.Sort orders by descending Percent.
            return other.Percent.CompareTo(this.Percent);
        }

        /// <summary>
        /// Both labels show the amount with at most one decimal. The long label has a space and the
        /// short one does not: B at 1.5 gives "1.5 Boron" and "1.5B", and 2.0 prints as "2".
        /// </summary>
        internal static MicroNutrient GetMicroNutrient(double nutrientPct, string shortAbbrev, string longAbbrev) {
            MicroNutrient ret = new MicroNutrient(
                                    nutrientPct,
                                    string.Format("{0} {1}", nutrientPct.ToString("0.#"), longAbbrev),
                                    string.Format("{0}{1}", nutrientPct.ToString("0.#"), shortAbbrev)
                                );
            return ret;
        }
    }

    /// <summary>
    /// Pounds per acre of each nutrient applied. N, P, K and S are whole numbers; the
    /// micronutrients keep fractions.
    /// </summary>
    public class NPKS_lbsPerAcre {
        public int N;
        public int P;
        public int K;
        public int S;
        public double Cu;
        public double B;
        public double Zn;
        public double Mn;
        public double Fe;
        public double Mg;
        public double Ca;

        /// <summary>
        /// Returns only the short micronutrient list prefixed with "+ ", or an empty string when
        /// every micronutrient is zero.
        /// </summary>
        public string GetMicroNutrientString() {
            string shortMicroNutrientsString;
            string longMicroNutrientsString;
            GetMicroNutrientString(out shortMicroNutrientsString, out longMicroNutrientsString);

            if (!string.IsNullOrWhiteSpace(shortMicroNutrientsString)) {
                shortMicroNutrientsString = "+ " + shortMicroNutrientsString;
            }

            return shortMicroNutrientsString;
        }
        /// <summary>
        /// Formats as N-P-K-S and appends the short micronutrient list after " + ". When all four
        /// main values are zero, it shows the long list on its own instead.
        /// </summary>
        public override string ToString() {
            string NPKS = string.Format("{0}-{1}-{2}-{3}", N, P, K, S);

            // Returns early when the micronutrient values add up to exactly zero, which for
            // non-negative amounts means none are present.
            if ((Cu + B + Zn + Mn + Fe + Mg + Ca) == 0) {
                return NPKS;
            }
            string shortMicroNutrientsString;
            string longMicroNutrientsString;
            GetMicroNutrientString(out shortMicroNutrientsString, out longMicroNutrientsString);

            // Example: all main values zero with B at 1.5 gives "1.5 Boron", while 11-52-0-0 with
            // Zn at 1 gives "11-52-0-0 + 1Zn".
            if (NPKS == "0-0-0-0") {
                return longMicroNutrientsString != "" ? longMicroNutrientsString : NPKS;
            }
            else {
                return string.Format("{0} + {1}", NPKS, shortMicroNutrientsString);
            }
        }

        /// <summary>
        /// Builds both label lists from each nonzero micronutrient, sorts them largest first and
        /// joins them with ", ". Mg and Ca are rounded to whole pounds before labelling. The
        /// nonzero test uses the unrounded value, so an Mg of 0.4 still appears, as "0Mg".
        /// </summary>
        private void GetMicroNutrientString(out string shortMicroNutrientsString, out string longMicroNutrientsString) {
            List<MicroNutrient> Nutrients = new List<MicroNutrient>();
            if (Cu != 0) {
                Nutrients.Add(MicroNutrient.GetMicroNutrient(Cu, "Cu", "Cu"));
            }

            if (B != 0) {
                Nutrients.Add(MicroNutrient.GetMicroNutrient(B, "B", "Boron"));
            }

            if (Zn != 0) {
                Nutrients.Add(MicroNutrient.GetMicroNutrient(Zn, "Zn", "Zn"));
            }

            if (Mn != 0) {
                Nutrients.Add(MicroNutrient.GetMicroNutrient(Mn, "Mn", "Mn"));
            }

            if (Fe != 0) {
                Nutrients.Add(MicroNutrient.GetMicroNutrient(Fe, "Fe", "Fe"));
            }

            if (Mg != 0) {
                Nutrients.Add(MicroNutrient.GetMicroNutrient(Math.Round(Mg), "Mg", "Mg"));
            }

            if (Ca != 0) {
                Nutrients.Add(MicroNutrient.GetMicroNutrient(Math.Round(Ca), "Ca", "Ca"));
            }
            // Uses MicroNutrient's descending comparison. List.Sort is not stable, so equal
            // amounts may come out in any order.
            Nutrients.Sort();
            shortMicroNutrientsString = "";
            longMicroNutrientsString = "";
            foreach (MicroNutrient nutrient in Nutrients) {
                if (shortMicroNutrientsString != "") {
                    shortMicroNutrientsString += ", ";
                }
                shortMicroNutrientsString += nutrient.ShortName;

                if (longMicroNutrientsString != "") {
                    longMicroNutrientsString += ", ";
                }
                longMicroNutrientsString += nutrient.LongName;
            }
        }

        //Constructors
        public NPKS_lbsPerAcre() { }

        /// <summary>
        /// Scales a percent analysis by pounds of product per acre, so 100 lbs of 46-0-0-0 gives N
        /// = 46. A NaN or infinite rate, such as one from a zero-N analysis, gives all zeros.
        /// </summary>
        public NPKS_lbsPerAcre(NPKS_Percent npks_percent, double lbsPerAcre) {
            if (double.IsNaN(lbsPerAcre)) {
                this.N = 0;
                this.P = 0;
                this.K = 0;
                this.S = 0;
                this.Cu = 0;
                this.B = 0;
                this.Zn = 0;
                this.Mn = 0;
                this.Fe = 0;
                this.Mg = 0;
                this.Ca = 0;
            }
            else if (double.IsInfinity(lbsPerAcre)) {
                this.N = 0;
                this.P = 0;
                this.K = 0;
                this.S = 0;
                this.Cu = 0;
                this.B = 0;
                this.Zn = 0;
                this.Mn = 0;
                this.Fe = 0;
                this.Mg = 0;
                this.Ca = 0;
            }
            else {
                // Convert.ToInt32 rounds half to even, so 12.5 becomes 12 and 13.5 becomes 14. A
                // result beyond the int range throws OverflowException.
                this.N = Convert.ToInt32(Convert.ToDouble(npks_percent.N) * lbsPerAcre / 100);
                this.P = Convert.ToInt32(Convert.ToDouble(npks_percent.P) * lbsPerAcre / 100);
                this.K = Convert.ToInt32(Convert.ToDouble(npks_percent.K) * lbsPerAcre / 100);
                this.S = Convert.ToInt32(Convert.ToDouble(npks_percent.S) * lbsPerAcre / 100);
                this.Cu = npks_percent.Cu * lbsPerAcre / 100;
                this.B = npks_percent.B * lbsPerAcre / 100;
                this.Zn = npks_percent.Zn * lbsPerAcre / 100;
                this.Mn = npks_percent.Mn * lbsPerAcre / 100;
                this.Fe = npks_percent.Fe * lbsPerAcre / 100;
                this.Mg = npks_percent.Mg * lbsPerAcre / 100;
                this.Ca = npks_percent.Ca * lbsPerAcre / 100;
            }
        }

        /// <summary>
        /// Adds component by component into a new object and leaves both operands unchanged.
        /// </summary>
        static public NPKS_lbsPerAcre operator +(NPKS_lbsPerAcre npks1, NPKS_lbsPerAcre npks2) {
            NPKS_lbsPerAcre ret = new NPKS_lbsPerAcre();
            ret.N = npks1.N + npks2.N;
            ret.P = npks1.P + npks2.P;
            ret.K = npks1.K + npks2.K;
            ret.S = npks1.S + npks2.S;
            ret.Cu = npks1.Cu + npks2.Cu;
            ret.B = npks1.B + npks2.B;
            ret.Zn = npks1.Zn + npks2.Zn;
            ret.Mn = npks1.Mn + npks2.Mn;
            ret.Fe = npks1.Fe + npks2.Fe;
            ret.Mg = npks1.Mg + npks2.Mg;
            ret.Ca = npks1.Ca + npks2.Ca;
            return ret;
        }
    }

    /// <summary>
    /// A product's nutrient analysis in percent: whole numbers for N, P, K and S, and fractions for
    /// the micronutrients.
    /// </summary>
    public class NPKS_Percent {
        public int N;
        public int P;
        public int K;
        public int S;
        public double Cu;
        public double B;
        public double Zn;
        public double Mn;
        public double Fe;
        public double Mg;
        public double Ca;
        /// <summary>
        /// Same layout as NPKS_lbsPerAcre.ToString, but Mg and Ca are labelled without rounding.
        /// </summary>
        public override string ToString() {
            string NPKS = string.Format("{0}-{1}-{2}-{3}", N, P, K, S);
            if ((Cu + B + Zn + Mn + Fe + Mg + Ca) == 0) {
                return NPKS;
            }
            List<MicroNutrient> Nutrients = new List<MicroNutrient>();
            if (Cu != 0) {
                Nutrients.Add(MicroNutrient.GetMicroNutrient(Cu, "Cu", "Cu"));
            }
            if (B != 0) {
                Nutrients.Add(MicroNutrient.GetMicroNutrient(B, "B", "Boron"));
            }
            if (Zn != 0) {
                Nutrients.Add(MicroNutrient.GetMicroNutrient(Zn, "Zn", "Zn"));
            }
            if (Mn != 0) {
                Nutrients.Add(MicroNutrient.GetMicroNutrient(Mn, "Mn", "Mn"));
            }
            if (Fe != 0) {
                Nutrients.Add(MicroNutrient.GetMicroNutrient(Fe, "Fe", "Fe"));
            }
            if (Mg != 0) {
                Nutrients.Add(MicroNutrient.GetMicroNutrient(Mg, "Mg", "Mg"));
            }
            if (Ca != 0) {
                Nutrients.Add(MicroNutrient.GetMicroNutrient(Ca, "Ca", "Ca"));
            }

            Nutrients.Sort();
            string shortMicroNutrientsString = "";
            string longMicroNutrientsString = "";
            foreach (MicroNutrient nutrient in Nutrients) {
                if (shortMicroNutrientsString != "") {
                    shortMicroNutrientsString += ", ";
                }
                shortMicroNutrientsString += nutrient.ShortName;

                if (longMicroNutrientsString != "") {
                    longMicroNutrientsString += ", ";
                }
                longMicroNutrientsString += nutrient.LongName;
            }

            if (NPKS == "0-0-0-0") {
                return longMicroNutrientsString != "" ? longMicroNutrientsString : NPKS;
            }
            else {
                return string.Format("{0} + {1}", NPKS, shortMicroNutrientsString);
            }
        }

        static public NPKS_Percent operator +(NPKS_Percent npks1, NPKS_Percent npks2) {
            NPKS_Percent ret = new NPKS_Percent();
            ret.N = npks1.N + npks2.N;
            ret.P = npks1.P + npks2.P;
            ret.K = npks1.K + npks2.K;
            ret.S = npks1.S + npks2.S;
            ret.Cu = npks1.Cu + npks2.Cu;
            ret.B = npks1.B + npks2.B;
            ret.Zn = npks1.Zn + npks2.Zn;
            ret.Mn = npks1.Mn + npks2.Mn;
            ret.Fe = npks1.Fe + npks2.Fe;
            ret.Mg = npks1.Mg + npks2.Mg;
            ret.Ca = npks1.Ca + npks2.Ca;
            return ret;
        }
        /// <summary>
        /// Scales every component. N, P, K and S are rounded back to whole numbers half to even, so
        /// 11 × 0.5 = 5.5 becomes 6 and 13 × 0.5 = 6.5 becomes 6.
        /// </summary>
        static public NPKS_Percent operator *(NPKS_Percent npks, double scale) {
            NPKS_Percent ret = new NPKS_Percent();
            ret.N = Convert.ToInt32(Convert.ToDouble(npks.N) * scale);
            ret.P = Convert.ToInt32(Convert.ToDouble(npks.P) * scale);
            ret.K = Convert.ToInt32(Convert.ToDouble(npks.K) * scale);
            ret.S = Convert.ToInt32(Convert.ToDouble(npks.S) * scale);
            ret.Cu = npks.Cu * scale;
            ret.B = npks.B * scale;
            ret.Zn = npks.Zn * scale;
            ret.Mn = npks.Mn * scale;
            ret.Fe = npks.Fe * scale;
            ret.Mg = npks.Mg * scale;
            ret.Ca = npks.Ca * scale;
            return ret;
        }
    }

    /// <summary>
    /// Nutrient amounts plus a price, all as doubles, so values can be added, subtracted, scaled
    /// and compared without rounding. Equality and ordering look at all twelve values together.
    /// </summary>
    public class SolverNutrients : IComparable<SolverNutrients> {
        public const string PriceProperty = "Price";

        public double Price { get; set; }
        public double N { get; set; }
        public double P { get; set; }
        public double K { get; set; }
        public double S { get; set; }
        public double Ca { get; set; }
        public double Mg { get; set; }
        public double Zn { get; set; }
        public double Cu { get; set; }
        public double B { get; set; }
        public double Mn { get; set; }
        public double Fe { get; set; }

        /// <summary>
        /// Reads the amounts as fractions and multiplies them by 100, so an N of 0.46 prints as 46.
        /// </summary>
        public string StandardDescription {
            get {
                return string.Format("{0}-{1}-{2}-{3}",
                                     (int)Math.Round((this.N * 100)), (int)Math.Round((this.P * 100)), (int)Math.Round((this.K * 100)), (int)Math.Round((this.S * 100)));
            }
        }

        /// <summary>
        /// Rounds the amounts as they are, so an N of 45.6 prints as 46.
        /// </summary>
        public string SumDescription {
            get {
                return string.Format("{0}-{1}-{2}-{3}", (int)Math.Round(this.N), (int)Math.Round(this.P), (int)Math.Round(this.K), (int)Math.Round(this.S));
            }
        }
        public string FullSumDescription {
            get {
                return this.SumDescription + " " + this.MicroNutrientsDescription;
            }
        }
        /// <summary>
        /// Lists only the nonzero micronutrients, in a fixed order with one decimal each. For
        /// example, " Zn: 1.0 B: 0.5" is trimmed to "Zn: 1.0 B: 0.5".
        /// </summary>
        public string MicroNutrientsDescription {
            get {
                return (string.Empty
                   + (this.Ca == 0 ? string.Empty : (" Ca: " + this.Ca.ToString("0.0")))
                   + (this.Mg == 0 ? string.Empty : (" Mg: " + this.Mg.ToString("0.0")))
                   + (this.Zn == 0 ? string.Empty : (" Zn: " + this.Zn.ToString("0.0")))
                   + (this.Cu == 0 ? string.Empty : (" Cu: " + this.Cu.ToString("0.0")))
                   + (this.B == 0 ? string.Empty : (" B: " + this.B.ToString("0.0")))
                   + (this.Mn == 0 ? string.Empty : (" Mn: " + this.Mn.ToString("0.0")))
                   + (this.Fe == 0 ? string.Empty : (" Fe: " + this.Fe.ToString("0.0")))
                   ).Trim();
            }
        }

        public SolverNutrients() { }
        /// <summary>
        /// Copies the analysis values unchanged, without dividing by 100, and sets Price to 0.
        /// </summary>
        public SolverNutrients(NPKS_Percent npks) {
            this.Price = 0;
            this.N = npks.N;
            this.P = npks.P;
            this.K = npks.K;
            this.S = npks.S;
            this.Ca = npks.Ca;
            this.Mg = npks.Mg;
            this.Zn = npks.Zn;
            this.Cu = npks.Cu;
            this.B = npks.B;
            this.Mn = npks.Mn;
            this.Fe = npks.Fe;
        }

        public SolverNutrients(NPKS_lbsPerAcre npks) {
            this.Price = 0;
            this.N = npks.N;
            this.P = npks.P;
            this.K = npks.K;
            this.S = npks.S;
            this.Ca = npks.Ca;
            this.Mg = npks.Mg;
            this.Zn = npks.Zn;
            this.Cu = npks.Cu;
            this.B = npks.B;
            this.Mn = npks.Mn;
            this.Fe = npks.Fe;
        }

        /// <summary>
        /// Two nulls are equal and a single null is unequal. Otherwise every component, Price
        /// included, must differ by less than Double.Epsilon, which only an exact zero difference
        /// satisfies.
        /// </summary>
        public static bool operator ==(SolverNutrients npks1, SolverNutrients npks2) {
            if (Object.ReferenceEquals(npks1, npks2)) {
                return true;
            }
            if (((object)npks1 == null) || ((object)npks2 == null)) {
                return false;
            }

            return SolverNutrients.AreEqualUsingEpsilon(npks1, npks2, Double.Epsilon);
        }

        public static bool operator !=(SolverNutrients npks1, SolverNutrients npks2) {
            if (Object.ReferenceEquals(npks1, npks2)) {
                return false;
            }
            if (((object)npks1 == null) || ((object)npks2 == null)) {
                return true;
            }

            return !SolverNutrients.AreEqualUsingEpsilon(npks1, npks2, Double.Epsilon);
        }

        static public SolverNutrients operator +(SolverNutrients npks1, SolverNutrients npks2) {
            SolverNutrients ret = new SolverNutrients();
            ret.Price = npks1.Price + npks2.Price;
            ret.N = npks1.N + npks2.N;
            ret.P = npks1.P + npks2.P;
            ret.K = npks1.K + npks2.K;
            ret.S = npks1.S + npks2.S;
            ret.Cu = npks1.Cu + npks2.Cu;
            ret.B = npks1.B + npks2.B;
            ret.Zn = npks1.Zn + npks2.Zn;
            ret.Mn = npks1.Mn + npks2.Mn;
            ret.Fe = npks1.Fe + npks2.Fe;
            ret.Mg = npks1.Mg + npks2.Mg;
            ret.Ca = npks1.Ca + npks2.Ca;
            return ret;
        }
        static public SolverNutrients operator -(SolverNutrients npks1, SolverNutrients npks2) {
            SolverNutrients ret = new SolverNutrients();
            ret.Price = npks1.Price - npks2.Price;
            ret.N = npks1.N - npks2.N;
            ret.P = npks1.P - npks2.P;
            ret.K = npks1.K - npks2.K;
            ret.S = npks1.S - npks2.S;
            ret.Cu = npks1.Cu - npks2.Cu;
            ret.B = npks1.B - npks2.B;
            ret.Zn = npks1.Zn - npks2.Zn;
            ret.Mn = npks1.Mn - npks2.Mn;
            ret.Fe = npks1.Fe - npks2.Fe;
            ret.Mg = npks1.Mg - npks2.Mg;
            ret.Ca = npks1.Ca - npks2.Ca;
            return ret;
        }
        static public SolverNutrients operator *(SolverNutrients npks, double scale) {
            SolverNutrients ret = new SolverNutrients();
            ret.Price = npks.Price * scale;
            ret.N = npks.N * scale;
            ret.P = npks.P * scale;
            ret.K = npks.K * scale;
            ret.S = npks.S * scale;
            ret.Cu = npks.Cu * scale;
            ret.B = npks.B * scale;
            ret.Zn = npks.Zn * scale;
            ret.Mn = npks.Mn * scale;
            ret.Fe = npks.Fe * scale;
            ret.Mg = npks.Mg * scale;
            ret.Ca = npks.Ca * scale;
            return ret;
        }
        /// <summary>
        /// These are doubles, so a divisor of zero gives infinities or NaN rather than an
        /// exception.
        /// </summary>
        static public SolverNutrients operator /(SolverNutrients npks, double divisor) {
            SolverNutrients ret = new SolverNutrients();
            ret.Price = npks.Price / divisor;
            ret.N = npks.N / divisor;
            ret.P = npks.P / divisor;
            ret.K = npks.K / divisor;
            ret.S = npks.S / divisor;
            ret.Cu = npks.Cu / divisor;
            ret.B = npks.B / divisor;
            ret.Zn = npks.Zn / divisor;
            ret.Mn = npks.Mn / divisor;
            ret.Fe = npks.Fe / divisor;
            ret.Mg = npks.Mg / divisor;
            ret.Ca = npks.Ca / divisor;
            return ret;
        }

        /// <summary>
        /// Per-nutrient tolerances: 1 for N, P, K and S and 0.1 for each micronutrient. Price is
        /// left at 0.
        /// </summary>
        public static SolverNutrients GetDefaultVariance() {
            SolverNutrients ret = new SolverNutrients();
            ret.N = 1;
            ret.P = 1;
            ret.K = 1;
            ret.S = 1;
            ret.Cu = .1;
            ret.B = .1;
            ret.Zn = .1;
            ret.Mn = .1;
            ret.Fe = .1;
            ret.Mg = .1;
            ret.Ca = .1;
            return ret;
        }

        /// <summary>
        /// Subtracts and then requires every absolute difference, Price included, to be strictly
        /// below epsilon. A NaN in any component makes the result false.
        /// </summary>
        public static bool AreEqualUsingEpsilon(SolverNutrients objA, SolverNutrients objB, double epsilon) {
            bool retVal = false;
            SolverNutrients diff = objA - objB;
            if ((Math.Abs(diff.Price) < epsilon)
                && (Math.Abs(diff.N) < epsilon)
                && (Math.Abs(diff.P) < epsilon)
                && (Math.Abs(diff.K) < epsilon)
                && (Math.Abs(diff.S) < epsilon)
                && (Math.Abs(diff.Cu) < epsilon)
                && (Math.Abs(diff.B) < epsilon)
                && (Math.Abs(diff.Zn) < epsilon)
                && (Math.Abs(diff.Mn) < epsilon)
                && (Math.Abs(diff.Fe) < epsilon)
                && (Math.Abs(diff.Mg) < epsilon)
                && (Math.Abs(diff.Ca) < epsilon)) {
                retVal = true;
            }
            return retVal;
        }

        /// <summary>
        /// Every property is a double, so MemberwiseClone gives a copy that shares nothing with the
        /// original.
        /// </summary>
        public SolverNutrients GetShallowCopy() {
            return (SolverNutrients)this.MemberwiseClone();
        }

        /// <summary>
        /// Rounds N, P, K and S with Math.Round's default half-to-even rule, so 2.5 becomes 2, and
        /// copies the micronutrients unchanged. Price is not carried over.
        /// </summary>
        public NPKS_Percent ToNPKS_Percent() {
            NPKS_Percent temp = new NPKS_Percent(); ;
            temp.N = (int)Math.Round(this.N);
            temp.P = (int)Math.Round(this.P);
            temp.K = (int)Math.Round(this.K);
            temp.S = (int)Math.Round(this.S);
            temp.Ca = this.Ca;
            temp.Mg = this.Mg;
            temp.Zn = this.Zn;
            temp.Cu = this.Cu;
            temp.B = this.B;
            temp.Mn = this.Mn;
            temp.Fe = this.Fe;

            return temp;
        }

        /// <summary>
        /// Same rounding and copying as ToNPKS_Percent, into the pounds-per-acre type.
        /// </summary>
        public NPKS_lbsPerAcre ToNPKS_lbsPerAcre() {
            NPKS_lbsPerAcre temp = new NPKS_lbsPerAcre(); ;
            temp.N = (int)Math.Round(this.N);
            temp.P = (int)Math.Round(this.P);
            temp.K = (int)Math.Round(this.K);
            temp.S = (int)Math.Round(this.S);
            temp.Ca = this.Ca;
            temp.Mg = this.Mg;
            temp.Zn = this.Zn;
            temp.Cu = this.Cu;
            temp.B = this.B;
            temp.Mn = this.Mn;
            temp.Fe = this.Fe;

            return temp;
        }

        /// <summary>
        /// Returns 0 only for exact equality and 1 only when every component, Price included, is
        /// strictly larger. Every other case, including mixed ones, gives -1, so a.CompareTo(b) and
        /// b.CompareTo(a) can both be -1.
        /// </summary>
        public int CompareTo(SolverNutrients other) {
            int comp;
            if (SolverNutrients.AreEqualUsingEpsilon(this, other, Double.Epsilon)) { comp = 0; }
            else if (SolverNutrients.GreaterThan(this, other, Double.Epsilon)) { comp = 1; }
            else { comp = -1; }

            return comp;
        }

        /// <summary>
        /// True only when all twelve differences exceed epsilon. One component that is equal or
        /// smaller makes the result false.
        /// </summary>
        static private bool GreaterThan(SolverNutrients objA, SolverNutrients objB, double epsilon) {
            bool retVal = false;
            SolverNutrients diff = objA - objB;
            if ((diff.Price > epsilon)
                && (diff.N > epsilon)
                && (diff.P > epsilon)
                && (diff.K > epsilon)
                && (diff.S > epsilon)
                && (diff.Cu > epsilon)
                && (diff.B > epsilon)
                && (diff.Zn > epsilon)
                && (diff.Mn > epsilon)
                && (diff.Fe > epsilon)
                && (diff.Mg > epsilon)
                && (diff.Ca > epsilon)) {
                retVal = true;
            }
            return retVal;
        }

        static private bool LessThan(SolverNutrients objA, SolverNutrients objB, double epsilon) {
            // Swaps the operands, so "A less than B" means every component of B is strictly
            // larger.
            return GreaterThan(objB, objA, epsilon);
        }

        /// <summary>
        /// Combines ten components with the multiply-by-23 pattern, starting from 17. Price and Mn
        /// are not included.
        /// </summary>
        public override int GetHashCode() {
            unchecked {
                int hash = 17;
                hash = hash * 23 + this.N.GetHashCode();
                hash = hash * 23 + this.P.GetHashCode();
                hash = hash * 23 + this.K.GetHashCode();
                hash = hash * 23 + this.S.GetHashCode();
                hash = hash * 23 + this.Cu.GetHashCode();
                hash = hash * 23 + this.B.GetHashCode();
                hash = hash * 23 + this.Zn.GetHashCode();
                hash = hash * 23 + this.Fe.GetHashCode();
                hash = hash * 23 + this.Mg.GetHashCode();
                hash = hash * 23 + this.Ca.GetHashCode();
                return hash;
            }
        }

        public static bool operator <(SolverNutrients left, SolverNutrients right) {
            // A null left side gives true exactly when right is non-null. A non-null left side
            // needs a non-null right, because the subtraction reads its fields.
            return left is object ? (SolverNutrients.LessThan(left, right, Double.Epsilon)) : !(right is null);
        }

        public static bool operator <=(SolverNutrients left, SolverNutrients right) {
            // A null left side always gives true. Otherwise the result is strictly less, or equal
            // by Equals.
            return left is null || SolverNutrients.LessThan(left, right, Double.Epsilon) || object.Equals(left, right);
        }

        public static bool operator >(SolverNutrients left, SolverNutrients right) {
            // A null left side always gives false.
            return left is object && (SolverNutrients.GreaterThan(left, right, Double.Epsilon));
        }

        public static bool operator >=(SolverNutrients left, SolverNutrients right) {
            // A null left side gives true only when right is null too.
            return left is object ? (SolverNutrients.GreaterThan(left, right, Double.Epsilon) || object.Equals(left, right)) : (right is null);
        }

        /// <summary>
        /// obj must be a SolverNutrients, since the cast throws InvalidCastException for any other
        /// type.
        /// </summary>
        public override bool Equals(object obj) {
            if (Object.ReferenceEquals(this, obj)) {
                return true;
            }
            if ((object)obj == null) {
                return false;
            }
            return SolverNutrients.AreEqualUsingEpsilon(this, (SolverNutrients)obj, Double.Epsilon);
        }
    }
}
