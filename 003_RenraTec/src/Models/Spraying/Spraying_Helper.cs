/*
 * Converts between a per-acre application rate and the total product needed for a field, and back
 * again. GetTotalProduct matches the rate's unit string against fixed spellings. For
 * acres-per-package units it divides acres by rate; for amount-per-acre units it multiplies rate
 * by acres; for bare totals it passes the rate through. It then rounds to four places.
 * GetActualRate goes the other way, from a total and its unit, choosing acres-per-unit or
 * unit-per-acre wording. RateAndTotal, RateTotal and StandardRateStub are the value holders these
 * methods fill.
 */
using System;

namespace RenraTec.Models.Spraying
{
    /// <summary>
    /// Pairs a rate with its computed total. Both fields are created on construction, so a new
    /// instance never holds null for either.
    /// </summary>
    public class RateAndTotal
    {
        public StandardRateStub Rate = new StandardRateStub();
        public RateTotal Total = new RateTotal();
    }
    /// <summary>
    /// Result of GetTotalProduct. It stays at 0 with an empty unit when the rate unit is not
    /// recognized or the case's guard fails.
    /// </summary>
    public class RateTotal
    {
        public double TotalQuantityOfProduct = 0;
        public string TotalQuantityUnit = "";
    }
    /// <summary>
    /// Result of GetActualRate. It stays at 0 with an empty unit when the total unit matches no
    /// case.
    /// </summary>
    public class StandardRateStub
    {
        public double Rate = 0;
        public string RateUnit = "";
    }
    public static class Spraying_Helper
    {
        /// <summary>
        /// Rate is in the units named by RateUnit, and Acres is the field size. Matching is exact
        /// and case-sensitive, so each spacing and casing variant has its own case label. Example:
        /// Rate 40 with "acres/case" over 100 acres gives 2.5 cases; Rate 0.5 with "L/ac" over 100
        /// acres gives 50 L.
        /// </summary>
        public static RateTotal GetTotalProduct(double Rate, string RateUnit, double Acres)
        {
            RateTotal newRateTotal = new RateTotal();

            switch (RateUnit)
            {
                case "ac/case":
                case "acres / case":
                case "acres/case":

                    // Guards the division. A zero or negative acres-per-case rate leaves the total
                    // at 0 with no unit, instead of producing infinity or a negative count.
                    if (Rate > 0)
                    {
                        newRateTotal.TotalQuantityUnit = "cases";
                        newRateTotal.TotalQuantityOfProduct = Acres / Rate;
                    }
                    break;
                case "ac/jug":
                case "acres / jug":
                case "acres/jug":
                    if (Rate > 0)
                    {
                        newRateTotal.TotalQuantityOfProduct = Acres / Rate;
                        newRateTotal.TotalQuantityUnit = "jugs";
                    }
                    break;
                case "ac/bag":
                case "ac / bag":
                case "acres / bag":
                case "acres/ bag":
                case "acres /bag":
                case "acres/bag":
                    if (Rate > 0)
                    {
                        newRateTotal.TotalQuantityUnit = "bags";
                        newRateTotal.TotalQuantityOfProduct = Acres / Rate;
                    }
                    break;
                // Kept apart from the plain bag spellings so the result keeps the 117g size in its
                // unit label.
                case "acres/117g bag":
                case "acres / 117g bag":
                case "ac / 117g bag":
                    if (Rate > 0)
                    {
                        newRateTotal.TotalQuantityOfProduct = Acres / Rate;
                        newRateTotal.TotalQuantityUnit = "117g bags";
                    }
                    break;
                case "acres/bottle":
                case "acres / bottle":
                    if (Rate > 0)
                    {
                        newRateTotal.TotalQuantityOfProduct = Acres / Rate;
                        newRateTotal.TotalQuantityUnit = "bottles";
                    }
                    break;
                case "acres / box":
                    if (Rate > 0)
                    {
                        newRateTotal.TotalQuantityOfProduct = Acres / Rate;
                        newRateTotal.TotalQuantityUnit = "boxes";
                    }
                    break;
                case "acres / container":
                    if (Rate > 0)
                    {
                        newRateTotal.TotalQuantityOfProduct = Acres / Rate;
                        newRateTotal.TotalQuantityUnit = "containers";
                    }
                    break;
                case "acres / package":
                    if (Rate > 0)
                    {
                        newRateTotal.TotalQuantityOfProduct = Acres / Rate;
                        newRateTotal.TotalQuantityUnit = "packages";
                    }
                    break;
                case "acres / pouch":
                case "acres/pouch":
                    if (Rate > 0)
                    {
                        newRateTotal.TotalQuantityOfProduct = Acres / Rate;
                        newRateTotal.TotalQuantityUnit = "pouches";
                    }
                    break;
                // Per-acre amounts multiply by area. The Acres > 0 guard makes zero or negative
                // acreage yield 0 and no unit, while a zero or negative Rate still passes through.
                case "grams / acre":
                    if (Acres > 0)
                    {
                        newRateTotal.TotalQuantityOfProduct = (Rate * Acres);
                        newRateTotal.TotalQuantityUnit = "grams";
                    }
                    break;
                case "kg/ac":
                    if (Acres > 0)
                    {
                        newRateTotal.TotalQuantityOfProduct = (Rate * Acres);
                        newRateTotal.TotalQuantityUnit = "kg";
                    }
                    break;
                case "L/ac":
                    if (Acres > 0)
                    {
                        newRateTotal.TotalQuantityOfProduct = (Rate * Acres);
                        newRateTotal.TotalQuantityUnit = "L";
                    }
                    break;
                case "lb/ac":
                case "lbs/ac":
                case "lbs / acre":
                case "lbs / ac":
                case "lbs/acre":
                case "lb/acre":
                    if (Acres > 0)
                    {
                        newRateTotal.TotalQuantityOfProduct = (Rate * Acres);
                        newRateTotal.TotalQuantityUnit = "lbs";
                    }
                    break;
                case "litre / acre":
                case "litres/acre":
                case "litres / acre":
                case "litres / Acre":
                    if (Acres > 0)
                    {
                        newRateTotal.TotalQuantityOfProduct = (Rate * Acres);
                        newRateTotal.TotalQuantityUnit = "litres";
                    }
                    break;
                case "mL / acre":
                case "mL/ acre":
                case "mL /acre":
                case "ml / acre":
                case "ml/ acre":
                case "ml /acre":
                // These mL spellings differ in case, spacing and "ac" versus "acre"; every one of
                // them produces a total in mL.
                case "ml/acre":

                case "ml / ac":
                case "ml/ ac":
                case "ml /ac":
                case "ml/ac":

                case "mL / ac":
                case "mL/ ac":
                case "mL /ac":
                case "mL/ac":
                    if (Acres > 0)
                    {
                        newRateTotal.TotalQuantityOfProduct = (Rate * Acres);
                        newRateTotal.TotalQuantityUnit = "mL";
                    }
                    break;
                // A bare volume or count is already a total, so Rate is copied as is and Acres is
                // ignored, with no guard on either.
                case "litres":
                case "L":
                    newRateTotal.TotalQuantityOfProduct = Rate;
                    newRateTotal.TotalQuantityUnit = "litres";
                    break;
                case "jugs":
                case "jug":
                    newRateTotal.TotalQuantityOfProduct = Rate;
                    newRateTotal.TotalQuantityUnit = "jugs";
                    break;
                case "pouches":
                    newRateTotal.TotalQuantityOfProduct = Rate;
                    newRateTotal.TotalQuantityUnit = "Pouches";
                    break;
            }

            // Rounds to four decimals, with halves rounded away from zero. So 100 acres at 3
            // acres/case gives 33.3333 cases. An unmatched unit still rounds the default 0.
            newRateTotal.TotalQuantityOfProduct = Math.Round(newRateTotal.TotalQuantityOfProduct, 4, MidpointRounding.AwayFromZero);

            return newRateTotal;
        }

        /// <summary>
        /// Derives a rate from a total used over Acres, the reverse of GetTotalProduct for the
        /// units listed here. Count-style totals give acres per unit, flipped to units per acre
        /// when that value falls strictly between 0 and 1. Volume and weight totals give amount per
        /// acre. No rounding is applied. A unit not listed, such as "kg" or "bags", leaves Rate 0
        /// and RateUnit empty.
        /// </summary>
        public static StandardRateStub GetActualRate(double TotalQuantity, string TotalUnit, double Acres)
        {
            StandardRateStub newRateStub = new StandardRateStub();

            switch (TotalUnit)
            {
                case "cases":
                    // Example: 50 acres and 100 cases give 0.5 acres/case, which flips to 2
                    // cases/acre, while 100 acres and 40 cases stay at 2.5 acres/case. A
                    // TotalQuantity of 0 with positive acres gives positive infinity, which fails
                    // the < 1 test and keeps the acres/case label.
                    newRateStub.Rate = Acres / TotalQuantity;
                    newRateStub.RateUnit = "acres/case";
                    if (newRateStub.Rate < 1 && newRateStub.Rate > 0)
                    {
                        newRateStub.Rate = 1 / newRateStub.Rate;
                        newRateStub.RateUnit = "cases/acre";
                    }
                    break;
                case "jugs":
                    newRateStub.Rate = Acres / TotalQuantity;
                    newRateStub.RateUnit = "acres/jug";
                    if (newRateStub.Rate < 1 && newRateStub.Rate > 0)
                    {
                        newRateStub.Rate = 1 / newRateStub.Rate;
                        newRateStub.RateUnit = "jugs/acre";
                    }
                    break;
                // Unlike the other count units, 117g bags are never flipped, so a small
                // acres-per-bag value is returned as it is.
                case "117g bags":
                    newRateStub.Rate = Acres / TotalQuantity;
                    newRateStub.RateUnit = "acres/117g bag";
                    break;
                case "bottles":
                    newRateStub.Rate = Acres / TotalQuantity;
                    newRateStub.RateUnit = "acres/bottle";
                    if (newRateStub.Rate < 1 && newRateStub.Rate > 0)
                    {
                        newRateStub.Rate = 1 / newRateStub.Rate;
                        newRateStub.RateUnit = "bottles/acre";
                    }
                    break;
                // Gives acres per box, or boxes per acre when each box covers less than one acre.
                case "box":
                    newRateStub.Rate = Acres / TotalQuantity;
                    newRateStub.RateUnit = "acres/box";
                    if (newRateStub.Rate < 1 && newRateStub.Rate > 0)
                    {
                        newRateStub.Rate = 1 / newRateStub.Rate;
                        newRateStub.RateUnit = "boxes/acre";
                    }
                    break;
                case "container":
                    newRateStub.Rate = Acres / TotalQuantity;
                    newRateStub.RateUnit = "acres/container";
                    if (newRateStub.Rate < 1 && newRateStub.Rate > 0)
                    {
                        newRateStub.Rate = 1 / newRateStub.Rate;
                        newRateStub.RateUnit = "containers/acre";
                    }
                    break;
                case "package":
                    newRateStub.Rate = Acres / TotalQuantity;
                    newRateStub.RateUnit = "acres/package";
                    if (newRateStub.Rate < 1 && newRateStub.Rate > 0)
                    {
                        newRateStub.Rate = 1 / newRateStub.Rate;
                        newRateStub.RateUnit = "packages/acre";
                    }
                    break;
                case "pouches":
                    newRateStub.Rate = Acres / TotalQuantity;
                    newRateStub.RateUnit = "acres/pouch";
                    if (newRateStub.Rate < 1 && newRateStub.Rate > 0)
                    {
                        newRateStub.Rate = 1 / newRateStub.Rate;
                        newRateStub.RateUnit = "pouches/acre";
                    }
                    break;
                // Grams follow the count pattern: 10 acres with 500 grams give 0.02 acres/gram,
                // which flips to 50 grams/acre.
                case "grams":
                    newRateStub.Rate = Acres / TotalQuantity;
                    newRateStub.RateUnit = "acres/gram";
                    if (newRateStub.Rate < 1 && newRateStub.Rate > 0)
                    {
                        newRateStub.Rate = 1 / newRateStub.Rate;
                        newRateStub.RateUnit = "grams/acre";
                    }
                    break;
                // Volume and weight totals divide the other way, total over acres: 100 litres over
                // 40 acres gives 2.5 litres per acre. An Acres of 0 gives infinity, or NaN when
                // the total is also 0.
                case "litres":
                    newRateStub.Rate = TotalQuantity / Acres;
                    newRateStub.RateUnit = "litres / Acre";
                    break;
                // The output label follows the total's spelling. "litres" yields "litres / Acre"
                // and "L" yields "L/ac", each a rate unit that GetTotalProduct accepts.
                case "L":
                    newRateStub.Rate = TotalQuantity / Acres;
                    newRateStub.RateUnit = "L/ac";
                    break;
                case "mL":
                    newRateStub.Rate = TotalQuantity / Acres;
                    newRateStub.RateUnit = "mL/ac";
                    break;
                // Both spellings map to "lbs/ac", one of the lb rate units that GetTotalProduct
                // accepts.
                case "lb":
                case "lbs":
                    newRateStub.Rate = TotalQuantity / Acres;
                    newRateStub.RateUnit = "lbs/ac";
                    break;

            }
            return newRateStub;

        }
    }
}
