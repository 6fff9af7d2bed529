// Stands in for Xamarin.Essentials' Geolocation and Location (the served package throws on this
// platform): the device's position is the one set in the CROPPRO_LOCATION environment variable,
// "latitude,longitude[,altitude]" in invariant culture; 0,0 when it is not set.
using System;
using System.Globalization;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Geolocation
    {
        public static Task<Location> GetLocationAsync()
        {
            string setting = Environment.GetEnvironmentVariable("CROPPRO_LOCATION") ?? "0,0";
            string[] parts = setting.Split(',');
            Location location = new Location
            {
                Latitude = double.Parse(parts[0], CultureInfo.InvariantCulture),
                Longitude = double.Parse(parts[1], CultureInfo.InvariantCulture),
            };
            if (parts.Length > 2)
                location.Altitude = double.Parse(parts[2], CultureInfo.InvariantCulture);
            return Task.FromResult(location);
        }
    }

    public class Location
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double? Altitude { get; set; }
    }
}
