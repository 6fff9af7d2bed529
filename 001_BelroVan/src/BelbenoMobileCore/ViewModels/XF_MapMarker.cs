/*
 * Pairs a Google Maps pin with a tagged point record and a record number. Both SetPosition
 * overloads keep the marker's own coordinate and the pin's map position in step.
 */
using BelroVan;
using RenraTec.GIS;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;

namespace BelbenoMobileCore.ViewModels
{
    public class XF_MapMarker : ICRMapMarker
    {
        public XF_MapMarker()
        { }
        public Xamarin.Forms.GoogleMaps.Pin pin { get; set; }
        public TaggedPointDB taggedPoint { get; set; }
        public int pointRecordNumber { get; set; }
        public CRLatLon Position { get; set; }
        /// <summary>
        /// Writes into the existing Position object instead of replacing it, so Position and pin
        /// must both be set before either overload is called.
        /// </summary>
        public void SetPosition(double lat, double lon)
        {
            Position.Lat = lat;
            Position.Lon = lon;
            pin.Position = new Xamarin.Forms.GoogleMaps.Position(lat, lon);
        }
        public void SetPosition(CRLatLon latlon)
        {
            Position.Lat = latlon.Lat;
            Position.Lon = latlon.Lon;
            pin.Position = new Xamarin.Forms.GoogleMaps.Position(latlon.Lat, latlon.Lon);
        }
    }
}
