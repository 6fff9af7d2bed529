/*
 * Parses well-known text (WKT) into point, polygon, multipolygon and geometry-collection objects,
 * writes them back as WKT, and tests whether a latitude and longitude fall inside them. The
 * polygon parsers strip the keyword and outer parentheses and read each coordinate pair as
 * longitude then latitude. They record the extremes in the inherited bounding box. Exceptions in
 * the polygon, multipolygon and collection parsers are caught and dropped, keeping whatever had
 * been built. Containment checks the bounding box, then counts the rings holding the point, where
 * odd means inside; each ring test counts edge crossings on a segment to a far point.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace RenraTec.GIS.WKT
{
    /// <summary>
    /// Holds mixed geometries; a point is contained when any member contains it.
    /// </summary>
    public class CRWKT_GeometryCollection: CRWKT
    {
        public List<CRWKT> Geometries { get; set; } = new List<CRWKT>();

        public CRWKT_GeometryCollection()
        {
            this.GeometryType = CRWKT_GeometryType.GeometryCollection;
        }

        public CRWKT_GeometryCollection(string wkt)
        {
            this.GeometryType = CRWKT_GeometryType.GeometryCollection;
            // Any exception during parsing is swallowed, so a malformed string yields a collection
            // holding only the geometries added before the failure.
            try
            {
                CRWKT_BoundingBox boundingBox = new CRWKT_BoundingBox(180, -180, 180, -180);

                // The empty-collection match is exact and case-sensitive, whereas the keyword
                // check ignores case.
                if (wkt != "GEOMETRYCOLLECTION ()" && wkt.StartsWith("GEOMETRYCOLLECTION", StringComparison.OrdinalIgnoreCase))
                {
                    string coordinatesString = wkt.Substring(12, wkt.Length - 12).Trim();
                    coordinatesString = coordinatesString.Substring(1, coordinatesString.Length - 2);
                    List<string> geometryBlocks = Helper.String_Helper.SplitByCommasButNotInBrackets(coordinatesString);
                    foreach (string geometryText in geometryBlocks)
                    {
                        // Blocks are matched by their case-sensitive keyword. Any other kind of
                        // block is skipped silently.
                        if (geometryText.StartsWith("MULTIPOLYGON"))
                        {
                            CRWKT_MultiPolygon multiPolygon = new CRWKT_MultiPolygon(geometryText);
                            boundingBox.Add(multiPolygon.BoundingBox);
                            this.Geometries.Add(multiPolygon);
                            continue;
                        }

                        if (geometryText.StartsWith("POINT"))
                        {
                            CRWKT_Point point = new CRWKT_Point(geometryText);
                            boundingBox.Add(point.BoundingBox);
                            this.Geometries.Add(point);
                            continue;
                        }

                        if (geometryText.StartsWith("POLYGON"))
                        {
                            CRWKT_Polygon polygon = new CRWKT_Polygon(geometryText);
                            boundingBox.Add(polygon.BoundingBox);
                            this.Geometries.Add(polygon);
                            continue;
                        }

                    }
                }

            }
            catch (Exception)
            {
            }
        }

        public override string ToString()
        {
            List<string> geometryBlocks = new List<string>();
            foreach (CRWKT geometry in this.Geometries)
            {
                geometryBlocks.Add(geometry.ToString());
            }

            return String.Format("GEOMETRYCOLLECTION ({0})", String.Join(",", geometryBlocks));
        }

        public override bool ContainsPoint(double lat, double lon)
        {
            // Members are tested one by one only when the bounding box check passes.
            if (this.BoundingBox.ContainsPoint(lat, lon))
            {
                foreach (CRWKT geometry in this.Geometries)
                {
                    if (geometry.ContainsPoint(lat, lon))
                    {
                        return true;
                    }
                }

                return false;
            }

            return false;
        }

    }
    public static class CRWKT_Manager
    {
        /// <summary>
        /// Extension method that keeps the geometries for which BoundingBoxIntersects reports true
        /// against the rectangle built from the four bounds. It does not test member shapes in
        /// detail.
        /// </summary>
        public static List<CRWKT> FilterByBoundingBox(this List<CRWKT> wkts, double minLongitude, double maxLongitude, double minLatitude, double maxLatitude)
        {
            // Example: longitudes 150 to 151 and latitudes -34 to -33 give POLYGON ((151 -34, 151
            // -33, 150 -33, 150 -34)), with longitude written first.
            string wktPolygonString = $"POLYGON (({maxLongitude} {minLatitude}, {maxLongitude} {maxLatitude}, {minLongitude} {maxLatitude}, {minLongitude} {minLatitude}))";
            CRWKT rect = CRWKT.GetWKT(wktPolygonString);

            return wkts.Where(t => t.BoundingBoxIntersects(rect)).ToList();
        }



    }

    /// <summary>
    /// Each member polygon is a list of rings, kept in parse order in both Polygons and the
    /// ToString output.
    /// </summary>
    public class CRWKT_MultiPolygon : CRWKT
    {
        public List<WKT_MultiPolygon_Polygon> Polygons { get; set; } = new List<WKT_MultiPolygon_Polygon>();


        public CRWKT_MultiPolygon()
        {
            this.GeometryType = CRWKT_GeometryType.MultiPolygon;
        }
        public CRWKT_MultiPolygon(string wkt)
        {
            this.GeometryType = CRWKT_GeometryType.MultiPolygon;
            try
            {
                // The starting values sit at opposite ends, so the first parsed point sets both
                // the minimum and the maximum. If no pair is parsed, the box ends up inverted,
                // with minimum 180 and maximum -180.
                double minLatitude = 180;
                double maxLatitude = -180;
                double minLongitude = 180;
                double maxLongitude = -180;
                // For the exact text MULTIPOLYGON () nothing is parsed and the bounding box is
                // left untouched.
                if (wkt != "MULTIPOLYGON ()" && wkt.StartsWith("MULTIPOLYGON", StringComparison.OrdinalIgnoreCase))
                {
                    // MULTIPOLYGON is 12 characters long. Example: MULTIPOLYGON (((0 0, 4 0, 4 4,
                    // 0 0)),((10 10, 11 10, 11 11, 10 10))) becomes ((0 0, 4 0, 4 4, 0 0)),((10
                    // 10, 11 10, 11 11, 10 10)) once the keyword and the outer parentheses are
                    // removed, and the helper then splits that into polygon blocks.
                    string coordinatesString = wkt.Substring(12, wkt.Length - 12).Trim();
                    coordinatesString = coordinatesString.Substring(1, coordinatesString.Length - 2);
                    List<string> polygons = Helper.String_Helper.SplitByCommasButNotInBrackets(coordinatesString);
                    foreach (string polygon in polygons)
                    {
                        WKT_MultiPolygon_Polygon multiPolygon_Polygon = new WKT_MultiPolygon_Polygon();

                        // Drops the polygon block's own outer parentheses, leaving one
                        // parenthesised group per ring, e.g. (0 0, 4 0, 4 4, 0 0).
                        string polygonString = polygon.Trim().Substring(1, polygon.Length - 2);

                        // Each match is one ring. The character class allows only digits, spaces,
                        // underscores, dots, commas and minus signs. A ring containing any other
                        // character, such as an exponent letter or a plus sign, does not match and
                        // is left out.
                        foreach (Match match in Regex.Matches(polygonString, @"\(([0-9 _.,-]*)\),*"))
                        {
                            if (match.Success && match.Groups.Count > 0)
                            {
                                string pointsString = match.Groups[1].Value;

                                string[] coordinatePairsString = pointsString.Split(',');
                                WKT_MultiPolygon_Polygon_Ring ring = new WKT_MultiPolygon_Polygon_Ring();
                                foreach (string coordinatePair in coordinatePairsString)
                                {
                                    // A pair must split into exactly two parts on single spaces,
                                    // so pairs with a third value or a doubled space are skipped.
                                    // A failed TryParse leaves that coordinate at 0.
                                    string[] latLonStrings = coordinatePair.Trim().Split(' ');
                                    if (latLonStrings.Length == 2)
                                    {
                                        double latitude = 0;
                                        double longitude = 0;
                                        double.TryParse(latLonStrings[0], NumberStyles.Any, CultureInfo.InvariantCulture, out longitude);
                                        double.TryParse(latLonStrings[1], NumberStyles.Any, CultureInfo.InvariantCulture, out latitude);

                                        if (minLatitude > latitude)
                                        {
                                            minLatitude = latitude;
                                        }

                                        if (maxLatitude < latitude)
                                        {
                                            maxLatitude = latitude;
                                        }

                                        if (minLongitude > longitude)
                                        {
                                            minLongitude = longitude;
                                        }

                                        if (maxLongitude < longitude)
                                        {
                                            maxLongitude = longitude;
                                        }

                                        WKTPoint point = new WKTPoint(latitude, longitude);
                                        ring.Points.Add(point);
                                    }
                                }

                                // Rings with no usable pair are dropped, and a polygon left with
                                // no rings is dropped at the check below.
                                if (ring.Points.Count > 0)
                                {
                                    multiPolygon_Polygon.Rings.Add(ring);
                                }
                            }
                        }

                        if (multiPolygon_Polygon.Rings.Count > 0)
                        {
                            this.Polygons.Add(multiPolygon_Polygon);
                        }
                    }

                    // The box covers every parsed point of every polygon, e.g. 0 to 11 in both
                    // latitude and longitude for the example above.
                    BoundingBox.MinLatitude = minLatitude;
                    BoundingBox.MaxLatitude = maxLatitude;
                    BoundingBox.MinLongitude = minLongitude;
                    BoundingBox.MaxLongitude = maxLongitude;
                }
            }
            catch (Exception)
            {

            }

        }

        /// <summary>
        /// Rebuilds WKT from the parsed points, so the spacing is this class's own and any skipped
        /// rings or pairs are absent.
        /// </summary>
        public override string ToString()
        {
            List<string> polygonStrings = new List<string>();
            foreach (WKT_MultiPolygon_Polygon polygon in this.Polygons)
            {
                polygonStrings.Add(polygon.ToString());
            }

            return String.Format("MULTIPOLYGON ({0})", String.Join(",", polygonStrings));
        }

        public override bool ContainsPoint(double lat, double lon)
        {
            // A point outside the bounding box returns false without any ring being tested.
            if(this.BoundingBox.ContainsPoint(lat, lon))
            {
                foreach (WKT_MultiPolygon_Polygon polygon in this.Polygons)
                {
                    if (polygon.ContainsPoint(lat, lon))
                    {
                        return true;
                    }
                }

                return false;
            }

            return false;
        }
    }

    public class WKT_MultiPolygon_Polygon
    {
        public List<WKT_MultiPolygon_Polygon_Ring> Rings { get; set; } = new List<WKT_MultiPolygon_Polygon_Ring>();

        public WKT_MultiPolygon_Polygon()
        {

        }


        public override string ToString()
        {
            List<string> ringStrings = new List<string>();
            foreach (WKT_MultiPolygon_Polygon_Ring ring in this.Rings)
            {
                ringStrings.Add(ring.ToString());
            }

            return String.Format("({0})", String.Join(",", ringStrings));
        }

        /// <summary>
        /// Counts the rings that hold the point and returns true for an odd count. Inside the outer
        /// ring only gives 1, which is inside; inside the outer ring and a hole gives 2, which is
        /// outside. No bounding-box filter is applied at this level.
        /// </summary>
        public bool ContainsPoint(double lat, double lon)
        {
            int count = 0;
            foreach (WKT_MultiPolygon_Polygon_Ring ring in this.Rings)
            {
                if (ring.ContainsPoint(lat, lon))
                {
                    count += 1;
                }
            }

            return count % 2 > 0;
        }
    }

    /// <summary>
    /// Points are kept in parse order, and the closing point that WKT repeats is kept as a separate
    /// point.
    /// </summary>
    public class WKT_MultiPolygon_Polygon_Ring
    {
        public List<WKTPoint> Points { get; set; } = new List<WKTPoint>();

        public WKT_MultiPolygon_Polygon_Ring()
        {

        }

        public override string ToString()
        {
            List<string> pointStrings = new List<string>();
            foreach (WKTPoint point in this.Points)
            {
                pointStrings.Add(point.ToString());
            }

            // Points are joined with a comma and a space, e.g. (0 0, 4 0, 4 4, 0 0).
            return String.Format("({0})", String.Join(", ", pointStrings));
        }

        public bool ContainsPoint(double lat, double lon)
        {
            return WKTPoint_Manager.PointIsInsideRing(Points, lat, lon);
        }
    }

    /// <summary>
    /// A single position whose bounding box collapses to that one point.
    /// </summary>
    public class CRWKT_Point : CRWKT
    {
        public double Latitude;
        public double Longitude;

        public CRWKT_Point()
        {
            this.GeometryType = CRWKT_GeometryType.Point;
        }

        /// <summary>
        /// Unlike the polygon parsers, this constructor has no try/catch, so a null string throws.
        /// </summary>
        public CRWKT_Point(string wkt)
        {
            this.GeometryType = CRWKT_GeometryType.Point;
            if (wkt.StartsWith("POINT", StringComparison.OrdinalIgnoreCase))
            {
                string coordinatesString = wkt.Substring(5, wkt.Length - 5).Trim();

                // The pattern needs a parenthesised pair at the very end of the text, with at most
                // one whitespace character just inside each parenthesis, e.g. POINT (1.5 2.5). If
                // nothing matches or a parse fails, the value stays at 0.
                foreach (Match match in Regex.Matches(coordinatesString, "\\(\\s?(\\S+)\\s+(\\S+)\\s?\\)$"))
                {
                    if (match.Success && match.Groups.Count == 3)
                    {
                        double.TryParse(match.Groups[1].Value.ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out this.Latitude);
                        double.TryParse(match.Groups[2].Value.ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out this.Longitude);
                    }
                }

            }

            // Set even when the text did not parse, so an unparsed point has its box at 0, 0.
            this.BoundingBox.MinLatitude = this.Latitude;
            this.BoundingBox.MaxLatitude = this.Latitude;
            this.BoundingBox.MinLongitude = this.Longitude;
            this.BoundingBox.MaxLongitude = this.Longitude;

        }

        public override bool Intersects(CRWKT otherWKT)
        {
            return false;
        }

        public override bool ContainsPoint(double lat, double lon)
        {
            // Uses exact double equality, so only identical coordinates match.
            return this.Latitude == lat && this.Longitude == lon;
        }
    }

    /// <summary>
    /// A polygon held as a list of rings, parsed the same way as a multipolygon member.
    /// </summary>
    public class CRWKT_Polygon : CRWKT
    {
        public List<WKT_Polygon_Ring> Rings { get; set; } = new List<WKT_Polygon_Ring>();


        public CRWKT_Polygon()
        {
            this.GeometryType = CRWKT_GeometryType.Polygon;
        }
        public CRWKT_Polygon(string wkt)
        {
            this.GeometryType = CRWKT_GeometryType.Polygon;
            // Parse errors are swallowed. The polygon keeps the rings read so far, and if the
            // failure came before the box assignment, the bounding box is unchanged.
            try
            {
                double minLongitude = 180;
                double maxLongitude = -180;
                double minLatitude = 180;
                double maxLatitude = -180;
                if (wkt.StartsWith("POLYGON", StringComparison.OrdinalIgnoreCase))
                {
                    // POLYGON is 7 characters long. After trimming, the outer parentheses are
                    // removed: POLYGON ((0 0, 4 0, 4 4, 0 4, 0 0)) leaves (0 0, 4 0, 4 4, 0 4, 0
                    // 0), which the ring pattern matches once.
                    string coordinatesString = wkt.Substring(7, wkt.Length - 7).Trim();
                    coordinatesString = coordinatesString.Substring(1, coordinatesString.Length - 2);

                    // Uses the same ring pattern as the multipolygon parser, with the same limit
                    // on allowed characters.
                    foreach (Match match in Regex.Matches(coordinatesString, @"\(([0-9 _.,-]*)\),*"))
                    {
                        if (match.Success && match.Groups.Count > 0)
                        {
                            string pointsString = match.Groups[1].Value;
                            string[] coordinatePairsString = pointsString.Split(',');
                            WKT_Polygon_Ring ring = new WKT_Polygon_Ring();
                            foreach (string coordinatePair in coordinatePairsString)
                            {
                                string[] latLonStrings = coordinatePair.Trim().Split(' ');
                                if (latLonStrings.Length == 2)
                                {
                                    double latitude = 0;
                                    double longitude = 0;
                                    // WKT writes x before y, so the first value is longitude.
                                    double.TryParse(latLonStrings[0], NumberStyles.Any, CultureInfo.InvariantCulture, out longitude);
                                    double.TryParse(latLonStrings[1], NumberStyles.Any, CultureInfo.InvariantCulture, out latitude);

                                    if (minLatitude > latitude)
                                    {
                                        minLatitude = latitude;
                                    }

                                    if (maxLatitude < latitude)
                                    {
                                        maxLatitude = latitude;
                                    }

                                    if (minLongitude > longitude)
                                    {
                                        minLongitude = longitude;
                                    }

                                    if (maxLongitude < longitude)
                                    {
                                        maxLongitude = longitude;
                                    }

                                    WKTPoint point = new WKTPoint(latitude, longitude);
                                    ring.Points.Add(point);
                                }
                            }

                            if (ring.Points.Count > 0)
                            {
                                this.Rings.Add(ring);
                            }
                        }
                    }

                    BoundingBox.MinLatitude = minLatitude;
                    BoundingBox.MaxLatitude = maxLatitude;
                    BoundingBox.MinLongitude = minLongitude;
                    BoundingBox.MaxLongitude = maxLongitude;
                }
            }
            catch (Exception)
            {

            }

        }

        public override bool Intersects(CRWKT otherWKT)
        {
            return false;
        }

        public override bool ContainsPoint(double lat, double lon)
        {
            if(this.BoundingBox.ContainsPoint(lat, lon))
            {
                // Rings are counted only after the box check passes. A point within both the outer
                // ring and a hole ring counts 2 and is reported outside.
                int count = 0;
                foreach (WKT_Polygon_Ring ring in this.Rings)
                {
                    if (ring.ContainsPoint(lat, lon))
                    {
                        count += 1;
                    }
                }

                return count % 2 > 0;
            }

            return false;
        }
    }

    /// <summary>
    /// A ring of a single polygon; unlike the multipolygon ring it has no ToString override.
    /// </summary>
    public class WKT_Polygon_Ring
    {
        public List<WKTPoint> Points { get; set; } = new List<WKTPoint>();

        public WKT_Polygon_Ring()
        {

        }

        public bool ContainsPoint(double lat, double lon)
        {
            return WKTPoint_Manager.PointIsInsideRing(Points, lat, lon);
        }
    }

    /// <summary>
    /// Stores latitude and longitude separately. ToString writes longitude first, which is the
    /// order the parsers read.
    /// </summary>
    public class WKTPoint
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }

        public WKTPoint(double latitude, double longitude)
        {
            this.Latitude = latitude;
            this.Longitude = longitude;
        }

        public override string ToString()
        {
            return String.Format("{0} {1}", Longitude, Latitude);
        }
    }

    public static class WKTPoint_Manager
    {
        /// <summary>
        /// Even-odd test that counts ring edges crossed by the segment from the point to a far
        /// corner, where an odd count means inside. Take the square ring with corners 0 0, 4 0, 4
        /// 4, 0 4. The point at longitude 1, latitude 2 crosses only the left edge (1, inside),
        /// while longitude 5, latitude 2 crosses the right and bottom edges (2, outside).
        /// </summary>
        public static bool PointIsInsideRing(List<WKTPoint> ringPoints, double latitude, double longitude)
        {
            // X is longitude and Y is latitude, matching the ring points below.
            CRPoint point = new CRPoint(longitude, latitude);

            // We choose a point that we know is outside any polygon this app will use
            CRPoint extreme = new CRPoint(-1000, -1000);

            int count = 0;

            // Lets go through all the line segments that make up the polygon ring
            for (int i = 0; i < ringPoints.Count; i++)
            {
                WKTPoint p1 = ringPoints[i];
                WKTPoint p2;
                // The last point pairs with the first to close the ring, so a WKT ring that
                // repeats its first point also adds a zero-length edge.
                if (i == ringPoints.Count - 1)
                {
                    p2 = ringPoints[0];
                }
                else
                {
                    p2 = ringPoints[i + 1];
                }

                CRPoint points = new CRPoint(p1.Longitude, p1.Latitude);
                CRPoint pointf = new CRPoint(p2.Longitude, p2.Latitude);

                // count each ring segment crossed by the line to the outside point
                if (LinesIntersectExceptAtSecondEnd(point, extreme, points, pointf))
                {
                    count++;
                }
            }

            // if we had an even number of matches then we are not in the polygon
            return (count % 2) > 0;
        }


        static double max(double val1, double val2)
        {
            return (val1 > val2) ? val1 : val2;
        }

        static double min(double val1, double val2)
        {
            return (val1 < val2) ? val1 : val2;
        }
        /// <summary>
        /// Assumes p, q and r are collinear and only checks that q lies within the rectangle
        /// spanned by p and r.
        /// </summary>
        static bool onSegment(CRPoint p, CRPoint q, CRPoint r)
        {
            if (q.X <= max(p.X, r.X) && q.X >= min(p.X, r.X) &&
                q.Y <= max(p.Y, r.Y) && q.Y >= min(p.Y, r.Y))
                return true;

            return false;
        }


        static int orientation(CRPoint p, CRPoint q, CRPoint r)
        {
            // The sign of the cross product of p->q and q->r, compared exactly with 0: 0 means
            // collinear, and 1 and 2 are the two turning directions.
            double val = (q.Y - p.Y) * (r.X - q.X) - (q.X - p.X) * (r.Y - q.Y);
            if (val == 0) return 0;  // colinear 
            return (val > 0) ? 1 : 2; // clock or counterclock wise
        }

        static bool LinesIntersect(CRPoint p1, CRPoint q1, CRPoint p2, CRPoint q2)
        {
            // Find the four orientations needed for general and 
            // special cases 
            int o1 = orientation(p1, q1, p2);
            int o2 = orientation(p1, q1, q2);
            int o3 = orientation(p2, q2, p1);
            int o4 = orientation(p2, q2, q1);

            // General case 
            if (o1 != o2 && o3 != o4)
                return true;

            // Special Cases 
            // p1, q1 and p2 are colinear and p2 lies on segment p1q1 
            if (o1 == 0 && onSegment(p1, p2, q1)) return true;

            // p1, q1 and p2 are colinear and q2 lies on segment p1q1 
            if (o2 == 0 && onSegment(p1, q2, q1)) return true;

            // p2, q2 and p1 are colinear and p1 lies on segment p2q2 
            if (o3 == 0 && onSegment(p2, p1, q2)) return true;

            // p2, q2 and q1 are colinear and q1 lies on segment p2q2 
            if (o4 == 0 && onSegment(p2, q1, q2)) return true;

            return false; // Doesn't fall in any of the above cases 
        }


        /// <summary>
        /// Works like a plain segment-intersection test, except that in the general crossing case
        /// it returns false when q2, the ring edge's end point, lies on the ray, or when q1 lies on
        /// the edge. When the ray passes through a vertex, the edge ending there is not counted and
        /// the edge starting there is, so that vertex counts once rather than twice.
        /// </summary>
        static bool LinesIntersectExceptAtSecondEnd(CRPoint p1, CRPoint q1, CRPoint p2, CRPoint q2)
        {
            // Find the four orientations needed for general and 
            // special cases 
            int o1 = orientation(p1, q1, p2);
            int o2 = orientation(p1, q1, q2);
            int o3 = orientation(p2, q2, p1);
            int o4 = orientation(p2, q2, q1);

            // General case 
            if (o1 != o2 && o3 != o4)
            {
                bool colinea = (o4 == 0 && onSegment(p2, q1, q2));
                bool colineb = (o2 == 0 && onSegment(p1, q2, q1));
                if(colinea||colineb)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }

            // Special Cases 
            // p1, q1 and p2 are colinear and p2 lies on segment p1q1 
            if (o1 == 0 && onSegment(p1, p2, q1)) return true;

            // p1, q1 and p2 are colinear and q2 lies on segment p1q1 
            if (o2 == 0 && onSegment(p1, q2, q1)) return true;

            // p2, q2 and p1 are colinear and p1 lies on segment p2q2 
            if (o3 == 0 && onSegment(p2, p1, q2)) return true;

            // p2, q2 and q1 are colinear and q1 lies on segment p2q2 
            if (o4 == 0 && onSegment(p2, q1, q2)) return true;

            return false; // Doesn't fall in any of the above cases 
        }

    }
    
}
