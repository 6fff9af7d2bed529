/*
 * Bundles a weed observation ID, a crop planting ID, a GPS location and a field record.
 */
using Xamarin.Forms;

namespace BelroVan
{
    public class WeedObservation_ViewModel_Args
    {
        public string weedObservationID { get; set; }
        public string cropPlantingID { get; set; }
        public GPSLocationDB currentLocation { get; set; }
        public FieldDB fieldDB { get; set; }
    }
}
