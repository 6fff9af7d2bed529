
/*
 * Defines a GPS source contract: start listening with a minimum distance to get a CRGPSPosition,
 * then receive latitude, longitude and bearing events until stopped.
 */
namespace CyvaVan.Helper
{
    public delegate void CRGPS_LocationChanged_EventHandler(double lat, double lon, float bearing);

    public interface ICRGPS_LocationListener
    {
        CRGPSPosition StartListening(float minDistance);
        void StopListening();

        event CRGPS_LocationChanged_EventHandler PositionChangedEvent;
    }
}
