namespace CyvaVan.Helper
{
    /// <summary>
    /// A GPS fix as ICRGPS_LocationListener.StartListening returns it: latitude and longitude in
    /// degrees and the bearing; a new one with no fix is 0,0.
    /// </summary>
    public class CRGPSPosition
    {
        public CRGPSPosition()
        {
        }

        public CRGPSPosition(double latitude, double longitude, float bearing)
        {
            Latitude = latitude;
            Longitude = longitude;
            Bearing = bearing;
        }

        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public float Bearing { get; set; }
    }
}
