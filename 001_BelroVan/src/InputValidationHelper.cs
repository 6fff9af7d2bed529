using System.Globalization;

namespace BelroVan
{
    /// <summary>
    /// Checks on text the user typed before it is used in a calculation.
    /// </summary>
    public static class InputValidationHelper
    {
        /// <summary>
        /// True when every comma-separated item is a number, e.g. "12, 14.5,9".
        /// </summary>
        public static bool IsListOfNumbers(string text)
        {
            foreach (string item in text.Split(','))
            {
                if (!double.TryParse(item.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out _))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
