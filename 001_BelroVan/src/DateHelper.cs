/*
 * Treats any date in year 1900 or earlier as a minimum placeholder, and any date in year 9999 as a
 * maximum one.
 */
using System;

namespace BelroVan
{
    public static class DateHelper
    {
        public static bool IsMinDate(DateTime date)
        {
            if (date.Year <= 1900)
            {
                return true;
            }
            return false;
        }

        public static bool IsMaxDate(DateTime date)
        {
            if (date.Year == 9999)
            {
                return true;
            }
            return false;
        }
    }
}
