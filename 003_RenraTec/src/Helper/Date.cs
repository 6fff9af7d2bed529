using System;
using System.Globalization;

namespace RenraTec.Helper
{
    public static class Date
    {
        /// <summary>
        /// For example 20240131_235959.
        /// </summary>
        public static string YYYYMMDD_HHMMSS(DateTime dateTime)
        {
            return dateTime.ToString("yyyyMMdd_HHmmss", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Reads the text YYYYMMDD_HHMMSS writes; anything else throws FormatException.
        /// </summary>
        public static DateTime ParseYYYYMMDD_HHMMSSString(string text)
        {
            return DateTime.ParseExact(text, "yyyyMMdd_HHmmss", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Midnight of the day on or before dateTime that falls on startOfWeek.
        /// </summary>
        public static DateTime StartOfWeek(DateTime dateTime, DayOfWeek startOfWeek)
        {
            int diff = (7 + (dateTime.DayOfWeek - startOfWeek)) % 7;
            return dateTime.Date.AddDays(-diff);
        }
    }
}
