/*
 * Extension methods that convert times between UTC and a farm's time zone and parse the farm's UTM
 * zone number. Both time conversions return the input unchanged for DateTime.MinValue, a null farm
 * or any conversion failure, which is logged instead of thrown.
 */
using System;
using RenraTec.Helper;

namespace RenraTec.Models
{
    public static class IFarm_Manager
    {
        public static DateTime FarmLocalTimeToUtc(this DateTime dateTime, IFarm farm)
        {
            DateTime dateTimeUTC = dateTime;
            if (dateTime != DateTime.MinValue && farm != null)
            {
                string timeZone = farm.TimeZone;
                // An empty zone or "Saskatchewan" maps to the system ID "Canada Central Standard
                // Time"; any other value must already be a valid system time zone ID.
                if (timeZone == "Saskatchewan" || timeZone == "")
                {
                    timeZone = "Canada Central Standard Time";
                }
                try
                {
                    TimeZoneInfo destinationZoneInfo = TimeZoneInfo.FindSystemTimeZoneById(timeZone);
                    // The input's Kind matters: a Local or Utc value that does not belong to the
                    // farm's zone throws, lands in the catch and comes back unconverted.
                    dateTimeUTC = TimeZoneInfo.ConvertTimeToUtc(dateTime, destinationZoneInfo);
                }
                catch (Exception ex)
                {
                    NLog.LogManager.GetCurrentClassLogger().Error(ex.ToString);
                }

            }
            return dateTimeUTC;
        }
        public static DateTime ToFarmLocalTime(this DateTime dateTime, IFarm farm)
        {
            DateTime localTime = dateTime;
            if (dateTime != DateTime.MinValue && farm != null)
            {
                string timeZone = farm.TimeZone;
                if (timeZone == "Saskatchewan" || timeZone == "")
                {
                    timeZone = "Canada Central Standard Time";
                }
                try
                {
                    TimeZoneInfo destinationZoneInfo = TimeZoneInfo.FindSystemTimeZoneById(timeZone);
                    localTime = TimeZoneInfo.ConvertTime(dateTime, destinationZoneInfo);
                }
                catch (Exception ex)
                {
                    NLog.LogManager.GetCurrentClassLogger().Error(ex.ToString);
                }
            }
            return localTime;
        }

        public static int UtmZoneInt(this IFarm farm)
        {
            int ret = 0;
            // Removes "utm", "zone" and every letter S in either case before parsing, so "UTM Zone
            // 13S" gives 13, while a remainder such as "13N" fails to parse and leaves 0.
            string utmZoneStr = farm.UTMZone
                .Replace("utm", "", StringComparison.OrdinalIgnoreCase)
                .Replace("zone", "", StringComparison.OrdinalIgnoreCase)
                .Replace("S", "", StringComparison.OrdinalIgnoreCase)
                .Trim();
            int.TryParse(utmZoneStr, out ret);
            return ret;

        }
    }
}
