using System;
using System.Collections.Concurrent;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;

namespace RenraTec.GIS
{
    /// <summary>
    /// A UTM position: easting and northing in metres, zone number and latitude band letter.
    /// </summary>
    public class UTMPoint
    {
        public double Easting { get; set; }
        public double Northing { get; set; }
        public int ZoneNumber { get; set; }
        public string ZoneLetter { get; set; }

        public UTMPoint()
        {
        }

        /// <summary>
        /// Without a latitude the band is unknown, so the letter is the band next to the equator
        /// on the given side ("N" north, "M" south).
        /// </summary>
        public UTMPoint(double easting, double northing, int zoneNumber, bool north)
        {
            Easting = easting;
            Northing = northing;
            ZoneNumber = zoneNumber;
            ZoneLetter = north ? "N" : "M";
        }

        /// <summary>
        /// Bands N to X lie north of the equator; a point without a letter counts as northern.
        /// </summary>
        public bool IsNorthernHemisphere
        {
            get { return string.IsNullOrEmpty(ZoneLetter) || char.ToUpperInvariant(ZoneLetter[0]) >= 'N'; }
        }
    }

    public static class UTMPoint_Manager
    {
        public static CRLatLon ToCRLatLon(UTMPoint utmPoint)
        {
            return new LatLngUTMConverter().convertUtmToLatLng(utmPoint.Easting, utmPoint.Northing, utmPoint.ZoneNumber, utmPoint.IsNorthernHemisphere);
        }
    }

    /// <summary>
    /// Latitude/longitude (WGS 84) to and from UTM, through ProjNET's transverse Mercator.
    /// </summary>
    public class LatLngUTMConverter
    {
        const string LatitudeBands = "CDEFGHJKLMNPQRSTUVWXX";

        static readonly ConcurrentDictionary<(int, bool, bool), MathTransform> transforms = new ConcurrentDictionary<(int, bool, bool), MathTransform>();

        public string Datum { get; }

        public LatLngUTMConverter() : this("WGS 84")
        {
        }

        public LatLngUTMConverter(string datum)
        {
            if (datum != "WGS 84")
            {
                throw new ArgumentException("Only the WGS 84 datum is handled.", nameof(datum));
            }
            Datum = datum;
        }

        static MathTransform GetTransform(int zone, bool north, bool toUtm)
        {
            return transforms.GetOrAdd((zone, north, toUtm), key =>
            {
                ProjectedCoordinateSystem utm = ProjectedCoordinateSystem.WGS84_UTM(zone, north);
                CoordinateTransformationFactory factory = new CoordinateTransformationFactory();
                return toUtm
                    ? factory.CreateFromCoordinateSystems(GeographicCoordinateSystem.WGS84, utm).MathTransform
                    : factory.CreateFromCoordinateSystems(utm, GeographicCoordinateSystem.WGS84).MathTransform;
            });
        }

        public static int GetZoneNumber(double longitude)
        {
            return Math.Max(1, Math.Min(60, (int)Math.Floor((longitude + 180) / 6) + 1));
        }

        public static string GetZoneLetter(double latitude)
        {
            return LatitudeBands[Math.Max(0, Math.Min(20, (int)Math.Floor((latitude + 80) / 8)))].ToString();
        }

        public UTMPoint convertLatLngToUtm(double latitude, double longitude)
        {
            return convertLatLngToUtm(latitude, longitude, GetZoneNumber(longitude));
        }

        /// <summary>
        /// Projects into the given zone, even where the longitude lies outside it.
        /// </summary>
        public UTMPoint convertLatLngToUtm(double latitude, double longitude, int zoneNumber)
        {
            (double easting, double northing) = GetTransform(zoneNumber, latitude >= 0, true).Transform(longitude, latitude);
            return new UTMPoint { Easting = easting, Northing = northing, ZoneNumber = zoneNumber, ZoneLetter = GetZoneLetter(latitude) };
        }

        public CRLatLon convertUtmToLatLng(double easting, double northing, int zoneNumber, bool north)
        {
            (double longitude, double latitude) = GetTransform(zoneNumber, north, false).Transform(easting, northing);
            return new CRLatLon(latitude, longitude);
        }
    }
}
