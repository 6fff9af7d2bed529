// Stand-in for GeoLibrary (GeoLibrary.Model): geometries read from WKT or GeoJSON through NetTopologySuite.
using System.Collections.Generic;
using System.Linq;
using NetTopologySuite.IO;
using Nts = NetTopologySuite.Geometries;

namespace GeoLibrary.Model
{
    public class Geometry
    {
        internal Nts.Geometry Source;

        internal Geometry(Nts.Geometry source) { Source = source; }

        internal static Geometry From(Nts.Geometry g)
        {
            if (g is Nts.Point p) return new Point(p);
            if (g is Nts.LineString l) return new LineString(l);
            if (g is Nts.Polygon pg) return new Polygon(pg);
            return new Geometry(g);
        }

        public static Geometry FromWkt(string wkt)
        {
            return From(new WKTReader().Read(wkt));
        }

        public static Geometry FromGeoJson(string geoJson)
        {
            return From(new GeoJsonReader().Read<Nts.Geometry>(geoJson));
        }
    }

    public class Point : Geometry
    {
        public double Longitude { get; }
        public double Latitude { get; }

        internal Point(Nts.Point p) : base(p) { Longitude = p.X; Latitude = p.Y; }

        internal Point(Nts.Coordinate c) : base(new Nts.Point(c)) { Longitude = c.X; Latitude = c.Y; }
    }

    public class LineString : Geometry
    {
        public List<Point> Coordinates { get; }
        public int Count { get { return Coordinates.Count; } }
        public Point this[int index] { get { return Coordinates[index]; } }

        internal LineString(Nts.LineString l) : base(l)
        {
            Coordinates = l.Coordinates.Select(c => new Point(c)).ToList();
        }
    }

    public class Polygon : Geometry
    {
        /// <summary>The shell, then the holes.</summary>
        public List<LineString> LineStrings { get; }
        /// <summary>Planar area in the coordinates' units (square degrees for latitude/longitude).</summary>
        public double Area { get { return Source.Area; } }

        internal Polygon(Nts.Polygon p) : base(p)
        {
            LineStrings = new[] { p.Shell }.Concat(p.Holes).Select(r => new LineString(r)).ToList();
        }
    }
}
