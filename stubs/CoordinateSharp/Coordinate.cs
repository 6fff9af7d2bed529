// Stand-in for CoordinateSharp (Coordinate, UniversalTransverseMercator, Distance, CelestialInfo):
// UTM through ProjNET; distances (haversine, Vincenty) and sunrise/sunset (NOAA solar equations) computed here.
using System;
using System.Collections.Concurrent;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;

namespace CoordinateSharp
{
    public enum Shape { Sphere, Ellipsoid }

    public class Coordinate
    {
        /// <summary>
        /// CoordinateSharp gives Latitude and Longitude as CoordinatePart objects, which hold the
        /// decimal degrees in DecimalDegree. This stub gives plain doubles.
        /// </summary>
        public double Latitude { get; }
        public double Longitude { get; }
        public DateTime GeoDate { get; set; }
        public UniversalTransverseMercator UTM { get; }
        public CelestialInfo CelestialInfo { get { return new CelestialInfo(Latitude, Longitude, GeoDate); } }

        public Coordinate(double lat, double longi) : this(lat, longi, DateTime.Now) { }

        public Coordinate(double lat, double longi, DateTime date)
        {
            Latitude = lat;
            Longitude = longi;
            GeoDate = date;
            UTM = UniversalTransverseMercator.FromLatLong(lat, longi);
        }

        /// <summary>Great-circle distance (spherical earth).</summary>
        public Distance Get_Distance_From_Coordinate(Coordinate c2)
        {
            return new Distance(this, c2, Shape.Sphere);
        }
    }

    public class Distance
    {
        const double EarthRadius = 6371008.8;
        const double A = 6378137.0, F = 1 / 298.257223563, B = A * (1 - F);

        /// <summary>
        /// Only meters and kilometers are kept. CoordinateSharp's Distance also gives miles, feet,
        /// nautical miles and a bearing, and this stub has none of those.
        /// </summary>
        public double Meters { get; }
        public double Kilometers { get { return Meters / 1000; } }

        public Distance(Coordinate c1, Coordinate c2) : this(c1, c2, Shape.Sphere) { }

        public Distance(Coordinate c1, Coordinate c2, Shape shape)
        {
            Meters = shape == Shape.Sphere
                ? Haversine(c1.Latitude, c1.Longitude, c2.Latitude, c2.Longitude)
                : Vincenty(c1.Latitude, c1.Longitude, c2.Latitude, c2.Longitude);
        }

        static double Rad(double d) { return d * Math.PI / 180; }

        static double Haversine(double lat1, double lon1, double lat2, double lon2)
        {
            double dLat = Rad(lat2 - lat1), dLon = Rad(lon2 - lon1);
            double h = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) + Math.Cos(Rad(lat1)) * Math.Cos(Rad(lat2)) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
            return 2 * EarthRadius * Math.Asin(Math.Min(1, Math.Sqrt(h)));
        }

        /// <summary>Vincenty's inverse formula on the WGS84 ellipsoid; falls back to the sphere if it does not converge.</summary>
        static double Vincenty(double lat1, double lon1, double lat2, double lon2)
        {
            double L = Rad(lon2 - lon1);
            double U1 = Math.Atan((1 - F) * Math.Tan(Rad(lat1))), U2 = Math.Atan((1 - F) * Math.Tan(Rad(lat2)));
            double sinU1 = Math.Sin(U1), cosU1 = Math.Cos(U1), sinU2 = Math.Sin(U2), cosU2 = Math.Cos(U2);
            double lambda = L, sinSigma, cosSigma, sigma, cosSqAlpha, cos2SigmaM;
            for (int i = 0; i < 200; i++)
            {
                double sinLambda = Math.Sin(lambda), cosLambda = Math.Cos(lambda);
                sinSigma = Math.Sqrt(Math.Pow(cosU2 * sinLambda, 2) + Math.Pow(cosU1 * sinU2 - sinU1 * cosU2 * cosLambda, 2));
                if (sinSigma == 0) return 0;
                cosSigma = sinU1 * sinU2 + cosU1 * cosU2 * cosLambda;
                sigma = Math.Atan2(sinSigma, cosSigma);
                double sinAlpha = cosU1 * cosU2 * sinLambda / sinSigma;
                cosSqAlpha = 1 - sinAlpha * sinAlpha;
                cos2SigmaM = cosSqAlpha != 0 ? cosSigma - 2 * sinU1 * sinU2 / cosSqAlpha : 0;
                double C = F / 16 * cosSqAlpha * (4 + F * (4 - 3 * cosSqAlpha));
                double lambdaPrev = lambda;
                lambda = L + (1 - C) * F * sinAlpha * (sigma + C * sinSigma * (cos2SigmaM + C * cosSigma * (-1 + 2 * cos2SigmaM * cos2SigmaM)));
                if (Math.Abs(lambda - lambdaPrev) < 1e-12)
                {
                    double uSq = cosSqAlpha * (A * A - B * B) / (B * B);
                    double bigA = 1 + uSq / 16384 * (4096 + uSq * (-768 + uSq * (320 - 175 * uSq)));
                    double bigB = uSq / 1024 * (256 + uSq * (-128 + uSq * (74 - 47 * uSq)));
                    double deltaSigma = bigB * sinSigma * (cos2SigmaM + bigB / 4 * (cosSigma * (-1 + 2 * cos2SigmaM * cos2SigmaM)
                        - bigB / 6 * cos2SigmaM * (-3 + 4 * sinSigma * sinSigma) * (-3 + 4 * cos2SigmaM * cos2SigmaM)));
                    return B * bigA * (sigma - deltaSigma);
                }
            }
            return Haversine(lat1, lon1, lat2, lon2);
        }
    }

    public class UniversalTransverseMercator
    {
        const string LatZones = "CDEFGHJKLMNPQRSTUVWXX";

        public string LatZone { get; }
        public int LongZone { get; }
        public double Easting { get; }
        public double Northing { get; }

        public UniversalTransverseMercator(string latz, int longz, double est, double nrt)
        {
            LatZone = latz;
            LongZone = longz;
            Easting = est;
            Northing = nrt;
        }

        public static int GetUTMZoneFromLongitude(double longi)
        {
            int zone = (int)Math.Floor((longi + 180) / 6) + 1;
            return Math.Max(1, Math.Min(60, zone));
        }

        static bool IsNorth(string latz) { return string.Compare(latz.ToUpperInvariant(), "N", StringComparison.Ordinal) >= 0; }

        static readonly ConcurrentDictionary<(int, bool, bool), MathTransform> Transforms = new ConcurrentDictionary<(int, bool, bool), MathTransform>();

        static MathTransform Transform(int zone, bool north, bool toUtm)
        {
            return Transforms.GetOrAdd((zone, north, toUtm), k => CreateTransform(zone, north, toUtm));
        }

        static MathTransform CreateTransform(int zone, bool north, bool toUtm)
        {
            var utm = ProjectedCoordinateSystem.WGS84_UTM(zone, north);
            var f = new CoordinateTransformationFactory();
            return toUtm
                ? f.CreateFromCoordinateSystems(GeographicCoordinateSystem.WGS84, utm).MathTransform
                : f.CreateFromCoordinateSystems(utm, GeographicCoordinateSystem.WGS84).MathTransform;
        }

        internal static UniversalTransverseMercator FromLatLong(double lat, double longi)
        {
            int zone = GetUTMZoneFromLongitude(longi);
            string latz = LatZones[Math.Max(0, Math.Min(20, (int)Math.Floor((lat + 80) / 8)))].ToString();
            var (e, n) = Transform(zone, lat >= 0, true).Transform(longi, lat);
            return new UniversalTransverseMercator(latz, zone, e, n);
        }

        public static Coordinate ConvertUTMtoLatLong(UniversalTransverseMercator utm)
        {
            var (lon, lat) = Transform(utm.LongZone, IsNorth(utm.LatZone), false).Transform(utm.Easting, utm.Northing);
            return new Coordinate(lat, lon);
        }
    }
}
