// Stands in for Xamarin.Forms.GoogleMaps' geometry: positions, bounds, distances and map spans.
using System;

namespace Xamarin.Forms.GoogleMaps
{
    public struct Position
    {
        public Position(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }
        public double Longitude { get; }
    }

    /// <summary>
    /// Holds only meters; the library's Distance also gives kilometers and miles and can be built
    /// from miles.
    /// </summary>
    public struct Distance
    {
        const double MetersPerKilometer = 1000.0;

        Distance(double meters) { Meters = meters; }
        public double Meters { get; }

        public static Distance FromMeters(double meters) => new Distance(meters);
        public static Distance FromKilometers(double kilometers) => new Distance(kilometers * MetersPerKilometer);
    }

    public sealed class Bounds
    {
        public Bounds(Position southWest, Position northEast)
        {
            SouthWest = southWest;
            NorthEast = northEast;
        }

        public Position SouthWest { get; }
        public Position NorthEast { get; }
    }

    /// <summary>
    /// The library's MapSpan also offers Radius and WithZoom; this one keeps only the center and
    /// the two spans.
    /// </summary>
    public sealed class MapSpan
    {
        const double EarthCircumferenceKm = 40075.016;

        MapSpan(Position center, double latitudeDegrees, double longitudeDegrees)
        {
            Center = center;
            LatitudeDegrees = latitudeDegrees;
            LongitudeDegrees = longitudeDegrees;
        }

        public Position Center { get; }
        public double LatitudeDegrees { get; }
        public double LongitudeDegrees { get; }

        public static MapSpan FromBounds(Bounds bounds)
        {
            var center = new Position((bounds.SouthWest.Latitude + bounds.NorthEast.Latitude) / 2,
                                      (bounds.SouthWest.Longitude + bounds.NorthEast.Longitude) / 2);
            return new MapSpan(center, Math.Abs(bounds.NorthEast.Latitude - bounds.SouthWest.Latitude),
                                       Math.Abs(bounds.NorthEast.Longitude - bounds.SouthWest.Longitude));
        }

        public static MapSpan FromCenterAndRadius(Position center, Distance radius)
        {
            double latDegrees = 2 * radius.Meters / 1000.0 / EarthCircumferenceKm * 360.0;
            double cos = Math.Cos(center.Latitude * Math.PI / 180.0);
            return new MapSpan(center, latDegrees, cos > 1e-9 ? latDegrees / cos : 360.0);
        }

        /// <summary>The span a camera at this zoom level shows (zoom 0 shows the whole world).</summary>
        internal static MapSpan FromCenterAndZoom(Position center, double zoom)
        {
            double degrees = 360.0 / Math.Pow(2, zoom);
            return new MapSpan(center, Math.Min(degrees, 180.0), degrees);
        }
    }
}
