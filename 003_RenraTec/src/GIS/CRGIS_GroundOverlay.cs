/*
 * Holds overlay image bytes and a file name with north, south, east and west lat/lon bounds and a
 * write time. The constructor zeroes the bounds and empties the name, leaving Overlay null.
 */
using System;

namespace RenraTec.GIS
{
    public class CRGIS_GroundOverlay : ICRGIS_Overlay
    {

        public double Latitude_North { get; set; }
        public double Latitude_South { get; set; }
        public double Longitude_East { get; set; }
        public double Longitude_West { get; set; }

        public byte[] Overlay { get; set; }
        public string OverlayFileName { get; set; }
public DateTime LastWriteTime {get;set;}

        public CRGIS_GroundOverlay()
        {
            Latitude_North = 0;
            Latitude_South = 0;
            Longitude_East = 0;
            Longitude_West = 0;
            OverlayFileName = "";
        }

    }
}
