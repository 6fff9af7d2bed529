// Stand-in for CoordinateSharp (CelestialInfo): sunrise and sunset in UTC from the NOAA solar equations.
using System;

namespace CoordinateSharp
{
    public class CelestialInfo
    {
        /// <summary>UTC sunrise on the coordinate's date; null when the sun does not rise or set that day.</summary>
        public DateTime? SunRise { get; }
        public DateTime? SunSet { get; }

        internal CelestialInfo(double lat, double longi, DateTime date)
        {
            var day = date.Date;
            SunRise = SunEvent(lat, longi, day, true);
            SunSet = SunEvent(lat, longi, day, false);
        }

        static DateTime? SunEvent(double lat, double longi, DateTime day, bool rise)
        {
            double rad = Math.PI / 180;
            // fractional year (radians) at noon
            double g = 2 * Math.PI / (DateTime.IsLeapYear(day.Year) ? 366 : 365) * (day.DayOfYear - 1);
            double eqTime = 229.18 * (0.000075 + 0.001868 * Math.Cos(g) - 0.032077 * Math.Sin(g) - 0.014615 * Math.Cos(2 * g) - 0.040849 * Math.Sin(2 * g));
            double decl = 0.006918 - 0.399912 * Math.Cos(g) + 0.070257 * Math.Sin(g) - 0.006758 * Math.Cos(2 * g) + 0.000907 * Math.Sin(2 * g)
                          - 0.002697 * Math.Cos(3 * g) + 0.00148 * Math.Sin(3 * g);
            double cosHa = Math.Cos(90.833 * rad) / (Math.Cos(lat * rad) * Math.Cos(decl)) - Math.Tan(lat * rad) * Math.Tan(decl);
            if (cosHa < -1 || cosHa > 1) return null;
            double ha = Math.Acos(cosHa) / rad;
            double minutes = 720 - 4 * (longi + (rise ? ha : -ha)) - eqTime;
            return DateTime.SpecifyKind(day, DateTimeKind.Utc).AddMinutes(minutes);
        }
    }
}
