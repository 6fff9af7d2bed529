using System.Globalization;

namespace RenraTec.Helper
{
    public static class ConvertNumbers
    {
        /// <summary>
        /// True for text that reads as a number greater than zero; blank or other text gives false.
        /// </summary>
        public static bool IsPositiveDecimal(string value)
        {
            return decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal number) && number > 0;
        }
    }
}
