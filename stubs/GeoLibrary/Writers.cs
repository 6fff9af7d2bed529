// Stand-in for GeoLibrary (GeoLibrary.IO.Wkt.WktWriter, GeoLibrary.IO.GeoJson.GeoJsonWriter): writing through NetTopologySuite.
namespace GeoLibrary.IO.Wkt
{
    public static class WktWriter
    {
        public static string ToWkt(GeoLibrary.Model.Geometry geometry)
        {
            return new NetTopologySuite.IO.WKTWriter().Write(geometry.Source);
        }
    }
}

namespace GeoLibrary.IO.GeoJson
{
    public static class GeoJsonWriter
    {
        public static string ToGeoJson(GeoLibrary.Model.Geometry geometry)
        {
            return new NetTopologySuite.IO.GeoJsonWriter().Write(geometry.Source);
        }
    }
}
