using System;

namespace RenraTec.GIS.WKT
{
    /// <summary>
    /// Base of the well-known-text geometries: their type, their box, and point tests.
    /// </summary>
    public abstract class CRWKT
    {
        public CRWKT_GeometryType GeometryType { get; set; }

        public CRWKT_BoundingBox BoundingBox { get; set; } = new CRWKT_BoundingBox();

        public virtual bool ContainsPoint(double lat, double lon)
        {
            return false;
        }

        public virtual bool Intersects(CRWKT otherWKT)
        {
            return false;
        }

        /// <summary>
        /// Whether this geometry's box and the other's overlap (touching counts).
        /// </summary>
        public bool BoundingBoxIntersects(CRWKT otherWKT)
        {
            return BoundingBox.MinLatitude <= otherWKT.BoundingBox.MaxLatitude && otherWKT.BoundingBox.MinLatitude <= BoundingBox.MaxLatitude
                && BoundingBox.MinLongitude <= otherWKT.BoundingBox.MaxLongitude && otherWKT.BoundingBox.MinLongitude <= BoundingBox.MaxLongitude;
        }

        /// <summary>
        /// Parses the text into the geometry its leading type name names; null for a type not
        /// handled here.
        /// </summary>
        public static CRWKT GetWKT(string wkt)
        {
            if (string.IsNullOrWhiteSpace(wkt))
            {
                return null;
            }

            wkt = wkt.Trim();
            if (wkt.StartsWith("MULTIPOLYGON", StringComparison.OrdinalIgnoreCase))
            {
                return new CRWKT_MultiPolygon(wkt);
            }

            if (wkt.StartsWith("POLYGON", StringComparison.OrdinalIgnoreCase))
            {
                return new CRWKT_Polygon(wkt);
            }

            if (wkt.StartsWith("POINT", StringComparison.OrdinalIgnoreCase))
            {
                return new CRWKT_Point(wkt);
            }

            if (wkt.StartsWith("GEOMETRYCOLLECTION", StringComparison.OrdinalIgnoreCase))
            {
                return new CRWKT_GeometryCollection(wkt);
            }

            return null;
        }
    }

    /// <summary>
    /// A latitude/longitude box.
    /// </summary>
    public class CRWKT_BoundingBox
    {
        public double MinLatitude { get; set; }
        public double MaxLatitude { get; set; }
        public double MinLongitude { get; set; }
        public double MaxLongitude { get; set; }

        public CRWKT_BoundingBox()
        {
        }

        public CRWKT_BoundingBox(double minLatitude, double maxLatitude, double minLongitude, double maxLongitude)
        {
            MinLatitude = minLatitude;
            MaxLatitude = maxLatitude;
            MinLongitude = minLongitude;
            MaxLongitude = maxLongitude;
        }

        /// <summary>
        /// Grows this box to take in the other.
        /// </summary>
        public void Add(CRWKT_BoundingBox other)
        {
            MinLatitude = Math.Min(MinLatitude, other.MinLatitude);
            MaxLatitude = Math.Max(MaxLatitude, other.MaxLatitude);
            MinLongitude = Math.Min(MinLongitude, other.MinLongitude);
            MaxLongitude = Math.Max(MaxLongitude, other.MaxLongitude);
        }

        public bool ContainsPoint(double lat, double lon)
        {
            return lat >= MinLatitude && lat <= MaxLatitude && lon >= MinLongitude && lon <= MaxLongitude;
        }
    }
}
