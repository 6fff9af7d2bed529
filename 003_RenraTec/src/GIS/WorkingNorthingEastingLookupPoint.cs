/*
 * A plain record pairing a latitude and longitude with northing and easting coordinates and a
 * value.
 */
namespace RenraTec.GIS
{
    public class WorkingNorthingEastingLookupPoint
    {
        public double latitude;
        public double longitude;
        public double northing;
        public double easting;
        public double value;
    }
}
