
/*
 * Builds and inspects WKT polygon strings with plain string handling and a regular expression.
 * Coordinates are written longitude first, then latitude. Numbers are formatted and parsed with
 * the current culture.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace RenraTec.Helper
{
    public class SimpleWKT
    {
        /// <summary>
        /// Turns a single-parenthesis polygon into the double form, e.g. "POLYGON(1 2, 3 4, 1 2)"
        /// becomes "POLYGON((1 2, 3 4, 1 2))". The already-wrapped check ignores case, but the
        /// Replace matches only the uppercase prefix.
        /// </summary>
        public static string DoubleWrapThisWKTPolygon(string wkt)
        {
            if (wkt.ToLower().StartsWith("polygon((") && wkt.ToLower().EndsWith("))"))
            {
                return wkt;
            }

            wkt = wkt.Replace("POLYGON(", "POLYGON((");
            wkt = wkt + ")";
            return wkt;
        }

        /// <summary>
        /// Emits a closed four-corner ring that starts and ends at (maxLon, maxLat), in
        /// single-parenthesis form. Example: minLat 1, minLon 2, maxLat 3, maxLon 4 gives
        /// "POLYGON(4 3, 2 3, 2 1, 4 1, 4 3)".
        /// </summary>
        public static String WKTSquare(double minLat, double minLon, double maxLat, double maxLon)
        {
            string retr = "POLYGON(";
            retr = retr + maxLon + " " + maxLat + ", ";
            retr = retr + minLon + " " + maxLat + ", ";
            retr = retr + minLon + " " + minLat + ", ";
            retr = retr + maxLon + " " + minLat + ", ";
            retr = retr + maxLon + " " + maxLat;
            retr = retr + ")";
            return retr;
        }

        public static (double minLat, double maxLat, double minLon, double maxLon) WKTBounds(string WKT)
        {
            // regular expression pattern for digits
            string pattern = @"([\-\.\d]+)[ ]+([\-\.\d]+)";

            // Each match is a pair of number-like tokens separated by spaces. The first token is
            // read as longitude, the second as latitude.
            MatchCollection matches = Regex.Matches(WKT, pattern);

            // bottom and left keep the largest latitude and longitude seen; top and right keep the
            // smallest. For "POLYGON((1 5, 3 7))" the result is (7, 5, 3, 1), in the order minLat,
            // maxLat, minLon, maxLon. With no matches, the initial extremes are returned
            // unchanged.
            double bottom = double.MinValue;
            double top = double.MaxValue;
            double left = double.MinValue;
            double right = double.MaxValue;

            foreach (Match match in matches)
            {
                double lon = Convert.ToDouble(match.Groups[1].Value);
                double lat = Convert.ToDouble(match.Groups[2].Value);

                if (lon > left)
                    left = lon;
                if (lon < right)
                    right = lon;

                if (lat > bottom)
                    bottom = lat;
                if (lat < top)
                    top = lat;
            }

            return (bottom, top, left, right);
        }

        /// <summary>
        /// Only the first ring of the polygon is written. Null, ring-less or empty-ring input all
        /// give "POLYGON(())". Points are emitted as stored, with no closing point added.
        /// </summary>
        public static String GetWKT(GeoLibrary.Model.Polygon polygon)
        {
            if (polygon == null)
            {
                return "POLYGON(())";
            }
            else
            {
                if (polygon.LineStrings == null)
                {
                    return "POLYGON(())";
                }
                else if (polygon.LineStrings.Count < 1)
                {
                    return "POLYGON(())";
                }
                else if (polygon.LineStrings[0].Count < 1)
                {
                    return "POLYGON(())";
                }
                else
                {
                    string retr = "POLYGON((" + polygon.LineStrings[0][0].Longitude + " " + polygon.LineStrings[0][0].Latitude;
                    for (int c_n = 1; c_n < polygon.LineStrings[0].Count; c_n++)
                    {
                        retr = retr + ", " + polygon.LineStrings[0][c_n].Longitude + " " + polygon.LineStrings[0][c_n].Latitude;
                    }
                    retr = retr + "))";
                    return retr;
                }
            }
        }
    }
}
