/*
 * Feeds device location fixes to shared code. On first use StartListening picks a fine-accuracy
 * provider, registers this object for updates and returns the last known fix at once. Later fixes
 * arrive through OnLocationChanged and are raised as PositionChangedEvent with latitude, longitude
 * and bearing. StopListening unregisters the same object.
 */
using System;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Locations;
using Android.OS;
using Android.Runtime;
using CyvaVan.Helper;

using Java.Lang;

namespace CropPro_Android.Helper
{
    public class CRGPS_LocationListener_Android : Java.Lang.Object, ICRGPS_LocationListener, ILocationListener
    {

        LocationManager locationManager;

        /// <summary>
        /// Stays empty when no enabled provider meets the fine-accuracy criteria.
        /// </summary>
        string locationProvider = "";

        public CRGPSPosition StartListening(float minDistance)
        {

            var position = new CyvaVan.Helper.CRGPSPosition();

            if (locationManager == null)
            {
                SetupListener();
            }

            var lastLocation = locationManager.GetLastKnownLocation(locationProvider);

            // A minimum time of 0 means only distance limits updates: with minDistance 5, a fix is
            // delivered once the device has moved 5 metres.
            locationManager.RequestLocationUpdates(locationProvider, 0, minDistance, this);

            if (lastLocation == null)
            {
                // With no cached fix, a default-constructed position is returned, but updates stay
                // registered.
                return position;
            }

            return new CRGPSPosition(lastLocation.Latitude, lastLocation.Longitude, lastLocation.Bearing);
        }

        private void SetupListener()
        {
            locationManager = (LocationManager)Application.Context.GetSystemService(Context.LocationService);

            var criteria = new Criteria() { Accuracy = Accuracy.Fine };
            var acceptableLocationProviders = locationManager.GetProviders(criteria, true);


            if (acceptableLocationProviders.Any())
            {
                locationProvider = acceptableLocationProviders.First();
            }
            else
            {
                locationProvider = string.Empty;
            }
        }

        public event CRGPS_LocationChanged_EventHandler PositionChangedEvent;

        /// <summary>
        /// Uses the manager that StartListening creates, so it must follow at least one
        /// StartListening call.
        /// </summary>
        public void StopListening()
        {
            locationManager.RemoveUpdates(this);
        }

        public void Dispose()
        {

        }

        public void OnLocationChanged(Location location)
        {
            PositionChangedEvent?.Invoke(location.Latitude, location.Longitude, location.Bearing);

        }

        public void OnProviderDisabled(string provider)
        {

        }

        public void OnProviderEnabled(string provider)
        {

        }

        public void OnStatusChanged(string provider, [GeneratedEnum] Availability status, Bundle extras)
        {

        }
    }
}
