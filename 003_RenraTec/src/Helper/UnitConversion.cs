/*
 * Converts numeric values between named units and works out soil nutrient amounts in pounds.
 * ConvertUnits lower-cases both unit names and first handles zero, missing and identical units. It
 * then tries a fixed list of from/to pairs, returns on the first match, and throws when none
 * matches. The nutrient methods choose or compute a pounds figure from text, converting a
 * parts-per-million reading with the sample's depth range in inches.
 */
using System;

namespace RenraTec.Helper
{
    public class UnitConversion
    {
        /// <summary>
        /// Multiplying US gallons by this gives imperial gallons.
        /// </summary>
        public const Double ImperialGallonsPerUSGallon = .8326741881485;
        /// <summary>
        /// Pound-to-kilogram factor: ConvertUnits multiplies by it for lb to kg and divides by it
        /// for kg to lb, so 1 kg gives about 2.2046 lb.
        /// </summary>
        public const Double KilogramsPerPound = 0.453592;

        // suppliedFromUnit is the unit were trying to convert FROM i.e. rtSoilSamples.Sample_Top_Unit

        public static double ConvertUnits(double value, String suppliedFromUnit, String suppliedToUnit)
        {
            // The ?. keeps a null unit null instead of throwing, so the checks below can report
            // it; lower-casing makes every match case-insensitive, so "HA" matches "ha".
            var from = suppliedFromUnit?.ToLower();
            var to = suppliedToUnit?.ToLower();

            // Zero returns at once, before any unit check, so a zero value never throws, even for
            // unknown or missing units.
            if (value == 0.0) { return 0.0; }
            if (String.IsNullOrEmpty(from))
            {
                if (to == "nounit") { return value; }
                // With no from unit, a value from 0 to 1 is read as a fraction, so 0.25 to
                // "percent" gives 25; any other target, or a value outside that range, throws.
                if (value >= 0 && value <= 1.0 && to == "percent") { return value * 100.0; }
                throw new Exception("From units are not defined in ConvertUnits. i.e from is NULL. Value = " + value.ToString() + " and to unit is " + to);
            }
            if (String.IsNullOrEmpty(to)) { throw new Exception("To units are not defined in ConvertUnits. i.e. to is NULL. Value = " + value.ToString() + " and from unit is " + from); }
            // Identical units return the value unchanged, so "cm" to "cm" needs no entry in the
            // list below.
            if (from.ToLower() == to.ToLower()) { return value; }
            // We only want to return different if the two units are different.
            if ((from == "ac") && (to == "ha")) { return (value * 0.404686); }
            if ((from == "ac") && (to.ToLower() == "m^2")) { return (value / 0.00024710538146717); }
            if ((from == "acre") && (to == "hectare")) { return (value * 0.404686); }
            if ((from == "acre") && (to == "hectares")) { return (value * 0.404686); }
            if ((from == "acres") && (to == "hectare")) { return (value * 0.404686); }
            if ((from == "acres") && (to == "hectares")) { return (value * 0.404686); }
            if ((from == "bu") && (to == "bu1ac-1")) { return value; }
            if ((from == "c") && (to == "degc")) { return value; }
            // Example: 20 c to degf gives 20 × 1.8 + 32 = 68.
            if ((from == "c") && (to == "degf")) { return ((value * 1.8) + 32); }
            if ((from == "cm") && (to == "m")) { return value / 100; }
            // Ratio values scale by the target's denominator: 0.1 cm/cm gives 1.2 in/ft, or 10
            // mm/100mm.
            if ((from == "cm/cm") && (to == "in/ft")) { return value * 12.0; }
            if ((from == "cm/cm") && (to == "mm/100mm")) { return value * 100; }
            if ((from == "cm/cm") && (to == "mm/120mm")) { return value * 120; }
            if ((from == "cm/cm") && (to == "mm/120cm")) { return value * 1200; }
            if ((from == "cm/cm") && (to == "mm/30cm")) { return value * 300; }
            if ((from == "cm/cm") && (to == "%")) { return value * 100.0; }
            if ((from == "deg") && (to == "degrees")) { return value; }
            // Example: 212 f to degc gives (212 − 32) × 5 / 9 = 100.
            if ((from == "f") && (to == "degc")) { return ((value - 32) * 5 / 9); }
            if ((from == "f") && (to == "degf")) { return value; }
            if ((from == "feet") && (to == "m")) { return (value / 3.2808); }
            if ((from == "ft") && (to == "m")) { return (value / 3.2808); }
            if ((from == "m") && (to == "feet")) { return (value * 3.2808); }
            if ((from == "m") && (to == "ft")) { return (value * 3.2808); }
            if ((from == "g1ha-1") && (to == "g/ha")) { return value; }
            if ((from == "gal1ac-1") && (to == "ml/ha")) { return (value * 9353.924438998381); }
            // For g/ha only lb1ac-1 and lb/ac are handled; any other target falls through to the
            // later checks and ends in the exception.
            if ((from == "g/ha")) {
                if ((to == "lb1ac-1") || (to == "lb/ac")) { return (value / 1120.8512); }
            }
            if ((from == "h") && (to == "nounit")) { return value; }
            if ((from == "ha") && (to == "ac")) { return (value * 2.471052); }
            if ((from == "ha") && (to == "acre")) { return (value * 2.471052); }
            if ((from == "hectare") && (to == "acre")) { return (value * 2.471052); }
            if ((from == "hectare") && (to == "acres")) { return (value * 2.471052); }
            if ((from == "hectares") && (to == "acre")) { return (value * 2.471052); }
            if ((from == "hectares") && (to == "acres")) { return (value * 2.471052); }
            if ((from == "in") && (to == "cm")) { return value * 2.54; }
            if ((from == "in") && (to == "m")) { return value * 0.0254; }
            if ((from == "in") && (to == "mm")) { return value * 25.4; }
            if ((from == "kg") && (to == "lb")) { return value / KilogramsPerPound; }
            if ((from == "kg") && (to == "tonne")) { return value * 0.001; }
            if ((from == "kg") && (to == "tonnes")) { return value * 0.001; }
            if ((from == "kgs") && (to == "tonne")) { return value * 0.001; }
            if ((from == "kgs") && (to == "tonnes")) { return value * 0.001; }
            if ((from == "km/h") && (to == "m/s")) { return value / 3.6; }
            if ((from == "km1hr-1") && (to == "km1hr-1")) { return value; }
            if ((from == "km1hr-1") && (to == "km/h")) { return value; }
            if ((from == "lb") && (to == "kg")) { return value * KilogramsPerPound; }
            if ((from == "liter") && (to == "ml")) { return value * 1000; }
            if ((from == "litre") && (to == "ml")) { return value * 1000; }
            if ((from == "lb1ac-1") && (to == "g/ha")) { return (value * 1120.8512); }
            if ((from == "m") && (to == "in")) { return (value / 0.0254); }
            if ((from == "m") && (to == "mm")) { return (value * 1000.0); }
            if ((from == "manat_per_mm") && (to == "manat_per_cm")) { return (value * 10.0); }
            if ((from == "mbar") && (to == "kpa")) { return (value * 0.1); }
            if ((from == "mi1hr-1") && (to == "km/h")) { return value * 1.609344; }
            if ((from == "min") && (to == "nounit")) { return value; }
            if ((from == "mg") && (to == "kg")) { return value / 1000000; }
            if ((from == "ml") && (to == "liter")) { return value * 0.001; }
            if ((from == "ml") && (to == "litre")) { return value * 0.001; }
            if ((from == "ml1ha-1") && (to == "ml/ha")) { return value; }
            if ((from == "mm") && (to == "m")) { return value / 1000.0; }
            if ((from == "mm1sec-1") && (to == "km/h")) { return (value * 0.0036); }
            if ((from == "mm/hr") && (to == "mm/s")) { return value / 3600.0; }
            if ((from == "mm/100mm") && (to == "%")) { return (value); }
            if ((from == "m/s") && (to == "km/h")) { return value * 3.6; }
            if ((from == "m^2") && (to.ToLower() == "acre")) { return (0.00024710538146717 * value); }
            if ((from == "m^2") && (to.ToLower() == "acres")) { return (0.00024710538146717 * value); }
            if ((from == "nounit") && (to == "unitless")) { return value; }
            if ((from == "nounits") && (to == "unitless")) { return value; }
            if ((from == "percent") && (to == "%")) { return (value); }
            if ((from == "percent") && (to == "%age")) { return (value); }
            if ((from == "percentage") && (to == "%")) { return (value); }
            if ((from == "percentage") && (to == "%age")) { return (value); }
            // Example: 5000 ppm to % gives 5000 / 10000 = 0.5.
            if ((from == "ppm") && (to == "%")) { return (value / 10000.0); }
            if ((from == "prcnt") && (to == "%")) { return (value); }
            if ((from == "seeds1ac-1") && (to == "seeds/acre")) { return (value); }
            if ((from == "seeds1ha-1") && (to == "seeds/acre")) { return (value * 0.40468564223999853); }
            // Because of the earlier lower-casing, an input of "°C" reaches this check as "°c".
            if ((from == "°c") && (to == "degc")) { return (value); }
            if ((from == "°c") && (to == "degf")) { return ((value * 1.8) + 32); }
            if ((from == "°f") && (to == "degc")) { return ((value - 32) * 5 / 9); }
            if ((from == "°f") && (to == "degf")) { return value; }
            if ((from == "%") && (to == "percent")) { return value; }
            if ((from == "%age") && (to == "percent")) { return value; }

            // Reached by every pair not listed above; the message shows both lower-cased units and
            // the value.
            throw new Exception("You need to add a conversion for '" + from + "' to '" + to + "' in convertUnits. It is not defined currently. Was trying to convert the value "+value.ToString()+".");

        }

        

        /// <summary>
        /// A blank unit returns the nutrient text unchanged, and any other unit text is not looked
        /// at further. The nutrient is converted from ppm only when
        /// ConvertNumbers.IsPositiveDecimal accepts it; otherwise the result is an empty string.
        /// Example: 20 over 0–6 inches gives 6 × 0.3 × 20 = 36.
        /// </summary>
        public static String ConvertNutrientToPounds(String nutrient, String unit, double sampleStartInInches, double sampleEndInInches)
        {

            String ResultString = String.Empty;

            if (String.IsNullOrWhiteSpace(unit))
            {
                ResultString = nutrient;
            }
            else
            {
                if (ConvertNumbers.IsPositiveDecimal(nutrient))
                {
                    ResultString = ConvertPPMNutrientToPounds(sampleEndInInches - sampleStartInInches, Double.Parse(nutrient)).ToString();
                }
            }

            return ResultString;
            
        }


        /// <summary>
        /// Prefers the pounds text when IsPositiveDecimal accepts it, otherwise converts the ppm
        /// text over the sample depth range, and returns an empty string when neither is accepted.
        /// </summary>
        public static String GetNutrientInPounds(String nutrientInLbs, String nutrientInPPM, double sampleStartInInches, double sampleEndInInches)
        {
            String ResultString = String.Empty;

            if (ConvertNumbers.IsPositiveDecimal(nutrientInLbs))
            {
                ResultString = nutrientInLbs;
            }
            else
            {
                if (ConvertNumbers.IsPositiveDecimal(nutrientInPPM))
                {
                    ResultString = ConvertPPMNutrientToPounds(sampleEndInInches - sampleStartInInches, Double.Parse(nutrientInPPM)).ToString();
                }
            }
            return ResultString;

        }


        /// <summary>
        /// Multiplies the depth span by 0.3 and by the ppm value, so a sample from 6 to 12 inches
        /// at 10 ppm gives 6 × 0.3 × 10 = 18.
        /// </summary>
        private static Double ConvertPPMNutrientToPounds(Double depth, Double nutrientInPPM)
        {

            return (depth * .3 * nutrientInPPM);
        }


    }
}
