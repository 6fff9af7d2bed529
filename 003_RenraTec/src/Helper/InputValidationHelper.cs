using System.Globalization;

namespace RenraTec.Helper
{
    /// <summary>
    /// Checks on text typed into entry fields.
    /// </summary>
    public static class InputValidationHelper
    {
        /// <summary>
        /// True when every comma-separated entry is a number (invariant culture) or blank, e.g.
        /// "10, 12,14" and "10,,12"; false for "10,a".
        /// </summary>
        public static bool IsListOfNumbers(string text)
        {
            if (text == null)
                return false;
            foreach (string entry in text.Split(','))
            {
                if (entry.Trim().Length > 0 && !double.TryParse(entry, NumberStyles.Any, CultureInfo.InvariantCulture, out _))
                    return false;
            }
            return true;
        }
    }
}
