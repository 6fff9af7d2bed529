// Stand-in for GeoTimeZone (TimeZoneLookup): no time-zone boundary data here, so the answer is the
// nautical zone of the longitude as an IANA id ("Etc/GMT+7" for 105 degrees west).
using System;

namespace GeoTimeZone
{
    public class TimeZoneResult
    {
        public string Result { get; internal set; }
    }

    public static class TimeZoneLookup
    {
        public static TimeZoneResult GetTimeZone(double latitude, double longitude)
        {
            int offset = (int)Math.Round(longitude / 15);
            return new TimeZoneResult { Result = offset == 0 ? "Etc/GMT" : "Etc/GMT" + (offset < 0 ? "+" : "-") + Math.Abs(offset) };
        }
    }
}
