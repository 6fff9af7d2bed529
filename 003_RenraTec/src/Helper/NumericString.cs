/*
 * Reformats a string with a numeric format if it parses as a double under the current culture.
 * Otherwise it returns the original string unchanged.
 */
namespace RenraTec.Helper
{
    public static class NumericString
    {
        public static string NumericStringFormat(this string value, string format)
        {
            double result = 0.0;
            if (double.TryParse(value, out result))
            {
                return result.ToString(format);
            }
            else
            {
                return value;
            }
        }
    }
}
