/*
 * Converts area values between acres and hectares and maps a unit name to display labels. Only the
 * exact lowercase strings "acres" and "hectares" are recognized, and the label methods treat any
 * other value as acres.
 */
using System;

namespace RenraTec.Helper
{
    public static class AcresConverter
    {
        public static double ConvertUnits(double acres, string acresUnitFrom, string acresUnitTo)
        {
            // Matching unit names return the value unchanged, even when the names are
            // unrecognized.
            if (acresUnitFrom == acresUnitTo)
            {
                return Convert.ToDouble(acres);
            }
            if ((acresUnitFrom == "acres") && (acresUnitTo == "hectares"))
            {
                // Example: 10 acres becomes 4.04686 hectares.
                return (Convert.ToDouble(acres) * 0.404686);
            }
            if ((acresUnitFrom == "hectares") && (acresUnitTo == "acres"))
            {
                return (Convert.ToDouble(acres) * 2.47105);  // 2.471054
            }
            // Any other pair of units returns this fixed value instead of throwing.
            return 100000000.00;
        }

        public static string AcresUnitHeading(string acresUnit)
        {
            if (acresUnit == "hectares")
            {
                return "Hectares";
            }
            return "Acres";
        }

        public static string AcresUnitHeadingShort(string acresUnit)
        {
            if (acresUnit == "hectares")
            {
                return "ha";
            }
            return "Acres";
        }

        public static string AcresUnitAbbreviation(string acresUnit)
        {
            if (acresUnit == "hectares")
            {
                return "ha";
            }
            return "ac";
        }

        public static string AcresUnitToYieldGoalUnits(string acresUnit)
        {
            // The yield unit follows the area unit: hectares gives kg/ha, and any other value
            // gives bu/ac.
            if (acresUnit == "hectares")
            {
                return "kg/ha";
            }
            return "bu/ac";
        }
    }
}
