/*
 * Rounds a double to significant digits. Example: 1234.5 with 2 digits uses a scale of 10^4,
 * 0.12345 rounds to 0.12, and the result is 1200.
 */
using System;

namespace RenraTec.Helper
{
    public static class NumericExtensions
    {
        public static double RoundToSignificantDigits(this double value, int digits)
        {
            if (value == 0.0) return 0.0;

            var scale = Math.Pow(10, Math.Floor(Math.Log10(Math.Abs(value))) + 1);
            return scale * Math.Round(value / scale, digits);
        }
    }
}
