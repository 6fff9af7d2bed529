/*
 * Holds a text description and an optional GPS location, starting as empty text with no location.
 */
using RenraTec.Models;

namespace BelroVan
{
    public class CRGIS_Point
    {
        public string Description { get; set; }
        public GPSLocationDB GPSLocation { get; set; }

        public CRGIS_Point()
        {
            Description = "";
            GPSLocation = null;
        }


    }
}
