using System;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace RenraTec.Helper
{
    public static class UnicodeStringExtensions
    {
        /// <summary>
        /// Encodes non-ascii characters in a string.
        /// </summary>
        /// <param name="value">A string to encode.</param>
        /// <returns>A string with encoded non-ascii characters.</returns>
        public static string EncodeNonAsciiCharacters(this string value)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in value)
            {
                if (c > 127)
                {
                    // This character is too big for ASCII
                    string encodedValue = "\\u" + ((int)c).ToString("x4");
                    sb.Append(encodedValue);
                }
                else
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Decodes encoded non-ascii characters in a string.
        /// </summary>
        /// <param name="value">A string to decode.</param>
        /// <returns>A string with decoded non-ascii characters.</returns>
        public static string DecodeEncodedNonAsciiCharacters(this string value)
        {
            return Regex.Replace(
                value,
                @"\\u(?<Value>[a-zA-Z0-9]{4})",
                m =>
                {
                    return ((char)int.Parse(m.Groups["Value"].Value, NumberStyles.HexNumber)).ToString();
                });
        }
    }
}
