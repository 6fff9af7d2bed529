/*
 * Converts between UTC and local time, either for a place given by coordinates or for a time zone
 * display name, and finds TimeZoneInfo objects by display name. The coordinate methods look up an
 * IANA zone name with GeoTimeZone and turn it into a Windows zone id when running on Windows.
 * TimeZoneInfo then does the conversion, daylight saving included. The display-name methods search
 * the system zone list on Windows. On Linux only local-to-UTC is supported, by reading the fixed
 * offset from a "(UTC±hh:mm)" prefix, and any method called on a platform it does not handle
 * throws.
 */
using System;
using GeoTimeZone;
using TimeZoneConverter;

namespace RenraTec.Helper
{
    public class TimeZone
    {
        public static string GetTimeZoneFromLatLon(double lat, double lon)
        {

            // Returns the IANA zone name for the point, taken from the lookup's Result.
            var result = TimeZoneLookup.GetTimeZone(lat, lon);
            return result.Result;

        }

        public static DateTime GetUTCTimeGivenLocalAndLatLon(DateTime localDT, double lat, double lon)
        {

            var OlsonResult = TimeZoneLookup.GetTimeZone(lat, lon);
            string ResultString = OlsonResult.Result;

            var timezone = string.Empty;

            // Windows works in a weird way
            if (OperatingSystem.IsWindows())
            {
                // Windows system zones are keyed by Windows ids, so the IANA name is converted
                // with TZConvert before FindSystemTimeZoneById; on other systems the IANA name is
                // used as is.
                timezone = TZConvert.IanaToWindows(ResultString);
            }
            else
            {
                timezone = ResultString;
            }


            var timezoneInfo = TimeZoneInfo.FindSystemTimeZoneById(timezone);

            // ConvertTimeToUtc reads an Unspecified localDT as a time in that zone and applies the
            // offset in force at that moment, daylight saving included.
            var utctime = TimeZoneInfo.ConvertTimeToUtc(localDT, timezoneInfo);

            return utctime;
        }

        public static DateTime GetLocalTimeGivenUTCAndLatLon(DateTime utcDT, double lat, double lon)
        {

            var OlsonResult = TimeZoneLookup.GetTimeZone(lat, lon);
            string ResultString = OlsonResult.Result;

            var timezone = string.Empty;

            // Windows works in a weird way
            if (OperatingSystem.IsWindows())
            {
                timezone = TZConvert.IanaToWindows(ResultString);
            }
            else
            {
                timezone = ResultString;
            }


            var timezoneInfo = TimeZoneInfo.FindSystemTimeZoneById(timezone);

            // The input is rebuilt with Kind Utc so that ConvertTimeFromUtc accepts it whatever
            // Kind it came with; ticks below one millisecond are dropped.
            var localtime = TimeZoneInfo.ConvertTimeFromUtc(new DateTime(utcDT.Year, utcDT.Month, utcDT.Day, utcDT.Hour, utcDT.Minute, utcDT.Second, utcDT.Millisecond, DateTimeKind.Utc), timezoneInfo);

            return localtime;
        }


        public static DateTime GetUTCTimeGivenLocalAndTimeZoneString(DateTime localDT, string DeclaredTimeZoneString)
        {


            if (OperatingSystem.IsWindows())
            {
                // Use the system time zone lookup instead and do the calc directly that way.
                var systemTimeZones = TimeZoneInfo.GetSystemTimeZones();
                foreach (var tzi in systemTimeZones)
                {
                    // This needs an exact, case-sensitive match on the full display name, and the
                    // first match wins.
                    if (tzi.DisplayName == DeclaredTimeZoneString)
                    {
                        return TimeZoneInfo.ConvertTimeToUtc(localDT, tzi);
                    }
                }
                throw new Exception("Didn't find time zone " + DeclaredTimeZoneString + " in this computers system time zone list.");
            }

            if (OperatingSystem.IsLinux())
            {
                // Sign, hours and minutes are read from a name such as "(UTC+05:30) …", so 12:00
                // local becomes 06:30 UTC, and "(UTC-06:00)" turns 12:00 into 18:00. Only this
                // fixed offset is applied, with no daylight saving rule.
                string PosOrNeg = SimpleRegex.firstGroupMatchJustLikeInPerl(DeclaredTimeZoneString, "\\(UTC([-+]).*");
                int HoursToAdd = Convert.ToInt32(SimpleRegex.firstGroupMatchJustLikeInPerl(DeclaredTimeZoneString, "\\(UTC[-+](\\d\\d).*"));
                int MinutesToAdd = Convert.ToInt32(SimpleRegex.firstGroupMatchJustLikeInPerl(DeclaredTimeZoneString, "\\(UTC[-+]\\d\\d\\:(\\d\\d).*"));

                DateTime UTCresult = DateTime.MinValue;


                if (PosOrNeg == "+")
                {
                    UTCresult = localDT.AddHours((-1) * HoursToAdd);
                    UTCresult = UTCresult.AddMinutes((-1) * MinutesToAdd);
                }
                else
                {
                    UTCresult = localDT.AddHours(HoursToAdd);
                    UTCresult = UTCresult.AddMinutes(MinutesToAdd);
                }

                if (DateTime.MinValue == UTCresult)
                {
                    throw new Exception(TimeStamped.StringMessage(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + ": Regex appears to have failed."));
                }

                TimeStamped.WriteLine(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + ": Calculated UTC time in Linux is " + UTCresult.ToString());

                return UTCresult;
            }

            throw new Exception("This function only runs on windows or linux at the moment.");
        }

        public static DateTime GetLocalTimeGivenUTCAndTimeZoneString(DateTime utcDT, string DisplayName)
        {
            if (OperatingSystem.IsWindows())
            {
                // Use the system time zone lookup instead and do the calc directly that way.
                var systemTimeZones = TimeZoneInfo.GetSystemTimeZones();
                foreach (var tzi in systemTimeZones)
                {
                    if (tzi.DisplayName == DisplayName)
                    {
                        TimeStamped.WriteLine(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + ": Original time is " + utcDT.ToString());

                        // Only BaseUtcOffset, the zone's standard offset, is added, so daylight
                        // saving is not applied and an offset of -06:00 turns 18:00 into 12:00.
                        // The result keeps utcDT's Kind.
                        DateTime convertedTime = utcDT.Add(tzi.BaseUtcOffset);

                        TimeStamped.WriteLine(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + ": Calculated time is " + convertedTime.ToString());

                        return convertedTime;
                    }
                }
                throw new Exception("Didn't find time zone " + DisplayName + " in this computers system time zone list.");
            }

            throw new Exception("This function only runs on windows at the moment.");
        }


        /// <summary>
        /// Reads fixed character positions: 0–3 year, 5–6 month, 8–9 day, 11–12 hour, 14–15 minute
        /// and 17–18 second. Fractional seconds and any trailing offset are never read, so the text
        /// is always taken as UTC.
        /// </summary>
        public static DateTime GetLocalTimeGivenUTCStringAndTimeZoneInfo(string timestring, TimeZoneInfo tzi)
        {
            if (OperatingSystem.IsWindows())
            {
                // "2020-12-08T21:00:00.000Z" or "2020-12-08T21:00:00.000-06:00"
                int year = Convert.ToInt16(timestring.Substring(0, 4));
                int month = Convert.ToInt16(timestring.Substring(5, 2));
                int day = Convert.ToInt16(timestring.Substring(8, 2));
                int hour = Convert.ToInt16(timestring.Substring(11, 2));
                int minute = Convert.ToInt16(timestring.Substring(14, 2));
                int second = Convert.ToInt16(timestring.Substring(17, 2));

                var utcTime= new DateTime(year, month, day, hour, minute, second, DateTimeKind.Utc);

                // Local time is the UTC value plus the standard offset only, without daylight
                // saving, and the result keeps Kind Utc.
                var localtime =utcTime.Add(tzi.BaseUtcOffset);

                return localtime;
            }
            throw new Exception("This function only runs on windows at the moment.");
        }


        /// <summary>
        /// Returns the first system zone whose display name matches exactly; this works only on
        /// Windows.
        /// </summary>
        public static TimeZoneInfo GetTimeZoneInfoFromTimeZoneString(string DisplayName)
        {
            if (OperatingSystem.IsWindows())
            {
                // Use the system time zone lookup instead and do the calc directly that way.
                var systemTimeZones = TimeZoneInfo.GetSystemTimeZones();
                foreach (var tzi in systemTimeZones)
                {
                    if (tzi.DisplayName == DisplayName)
                    {
                        return tzi;
                    }
                }
                throw new Exception(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + ": Didn't find time zone " + DisplayName + " in this computers system time zone list.");
            }

            throw new Exception(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + ": This function only runs on windows at the moment.");
        }
    }
}
