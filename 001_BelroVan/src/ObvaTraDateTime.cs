/*
 * Extension and helper methods that turn DateTime values into short English display strings for
 * single dates and date ranges. Some patterns use a new en-US CultureInfo and others use the
 * invariant culture; both give English month and weekday abbreviations.
 */
using System;
using System.Globalization;

namespace BelroVan
{
    public static class ObvaTraDateTime
    {
        /// <summary>
        /// The pattern ddd MMM dd gives an abbreviated weekday, an abbreviated month and a
        /// two-digit day, so day 5 prints as 05.
        /// </summary>
        public static string toObvaTraDateString(this DateTime dateTime)
        {
            // Uses the US culture. (EN-us)
            return dateTime.ToString("ddd MMM dd", new CultureInfo("en-US"));
        }

        /// <summary>
        /// The d specifier does not pad, so day 5 prints as 5. It is followed by a comma and a
        /// four-digit year.
        /// </summary>
        public static string toObvaTraDateStringWithYear(this DateTime dateTime)
        {
            return dateTime.ToString("MMM d, yyyy", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Drops repeated parts. The same month and year give one month name, a tight hyphen and a
        /// single year at the end. The same year with different months gives two month names joined
        /// by a spaced hyphen and one year. Different years print both full dates. Nothing checks
        /// the order of the two dates, so a start after the end is printed in that order.
        /// </summary>
        public static string toObvaTraDateRangeStringWithYear(DateTime startDate, DateTime endDate)
        {
            if (startDate.Year == endDate.Year)
            {
                if (startDate.Month == endDate.Month)
                {
                    return startDate.ToString("MMM d", CultureInfo.InvariantCulture) + "-" + endDate.ToString("d, yyyy", CultureInfo.InvariantCulture);
                }
                else
                {
                    return startDate.ToString("MMM d", CultureInfo.InvariantCulture) + " - " + endDate.ToString("MMM d, yyyy", CultureInfo.InvariantCulture);
                }
            }
            else
            {
                return startDate.ToString("MMM d, yyyy", CultureInfo.InvariantCulture) + " - " + endDate.ToString("MMM d, yyyy", CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Like the range above but never shows a year, and writes two-digit days straight after
        /// the month (MMMdd). When start and end share year, month and day, only the end date is
        /// printed, with its weekday. Different years use a spaced hyphen, but without a year the
        /// string cannot show which years they are.
        /// </summary>
        public static string toObvaTraDateRangeStringWithDayOfWeekNoYear(DateTime startDate, DateTime endDate)
        {
            // Uses the US culture. (EN-us)
            if (startDate.Year == endDate.Year)
            {
                if (startDate.Month == endDate.Month)
                {
                    if (startDate.Day == endDate.Day)
                    {
                        return endDate.ToString("ddd MMMdd", new CultureInfo("en-US"));
                    }
                    else
                    {
                        return startDate.ToString("MMMdd", new CultureInfo("en-US")) + "-" + endDate.ToString("dd", new CultureInfo("en-US"));
                    }
                }
                else
                {
                    return startDate.ToString("MMMdd", new CultureInfo("en-US")) + "-" + endDate.ToString("MMMdd", new CultureInfo("en-US"));
                }
            }
            else
            {
                return startDate.ToString("MMMdd", new CultureInfo("en-US")) + " - " + endDate.ToString("MMMdd", new CultureInfo("en-US"));
            }
            
        }
    }
}
