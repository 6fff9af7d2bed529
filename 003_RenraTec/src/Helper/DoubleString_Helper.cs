using System.Globalization;

namespace RenraTec.Helper
{
    /// <summary>
    /// Formats numbers kept as text. Text that is not a number comes back unchanged.
    /// </summary>
    public static class DoubleString_Helper
    {
        /// <summary>
        /// Always shows the given number of decimals: "2.5" with 2 gives "2.50".
        /// </summary>
        public static string ExactDecimals(string value, int decimals)
        {
            if (!double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out double number))
                return value;
            return number.ToString("F" + decimals, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Rounds to at most the given number of decimals and drops trailing zeros: "2.50" with 2
        /// gives "2.5", "12.345" with 0 gives "12".
        /// </summary>
        public static string LimitDecimals(string value, int decimals)
        {
            if (!double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out double number))
                return value;
            return number.ToString("0." + new string('#', decimals), CultureInfo.InvariantCulture);
        }
    }
}
