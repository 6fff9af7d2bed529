/*
 * Extension methods on a latitude value that format map web links. String.Format uses the current
 * culture, so under a culture with a comma decimal separator, 12.5 is written as "12,5".
 */
using System;

namespace RenraTec.Helper
{
    public static class GPS
    {
        public static string GoogleMapsLink(this double latitude, double longitude)
        {
            return String.Format("https://maps.google.com/maps?t=k&q=loc:{0}+{1}", latitude, longitude);
        }

        public static string GoogleEarthLink(this double latitude, double longitude)
        {
            return String.Format("https://earth.google.com/web/search/{0},{1}/", latitude, longitude);
        }

        public static string GoogleMapsLinkShowingFromAndTo(this double fromLatitude, double fromLongitude, double toLatitude, double toLongitude)
        {

            return String.Format("https://www.google.ca/maps/dir/'{0},{1}'/'{2},{3}'/", fromLatitude, fromLongitude, toLatitude, toLongitude);
        }
    }
}
