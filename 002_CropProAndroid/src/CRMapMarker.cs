/*
 * Wraps a Google Maps Marker behind the ICRMapMarker interface and converts between the shared
 * CRLatLon type and the Maps LatLng type. The helper class offers the same two conversions as
 * extension methods.
 */
using RenraTec.GIS;
using Android.Gms.Maps.Model;
using BelroVan;

namespace CropPro_Android
{
    public class CRMapMarker : ICRMapMarker
    {
        Marker marker;
        public Marker Marker{
            get { return marker; }
            set { marker = value; }
        }

        public CRMapMarker(Marker marker)
        {
            this.marker = marker;
        }

        public void SetPosition(double lat, double lon)
        {
            marker.Position = new Android.Gms.Maps.Model.LatLng(lat, lon);
        }

        public void SetPosition(CRLatLon latlon)
        {
            marker.Position = new Android.Gms.Maps.Model.LatLng(latlon.Lat, latlon.Lon);
        }

        /// <summary>
        /// Built anew from the marker's current position on every read, so it reflects later
        /// SetPosition calls; there is no setter.
        /// </summary>
        public CRLatLon Position{
            get{
                return new CRLatLon(marker.Position.Latitude, marker.Position.Longitude);
            }
        }

    }

    public static class CRLatLon_Helper
    {
        public static Android.Gms.Maps.Model.LatLng ToLatLng(this CRLatLon crLatLon)
        {
            return new Android.Gms.Maps.Model.LatLng(crLatLon.Lat, crLatLon.Lon);
        }

        public static CRLatLon ToCRLatLon(this Android.Gms.Maps.Model.LatLng latlng)
        {
            return new CRLatLon(latlng.Latitude, latlng.Longitude);
        }
    }

}
