/*
 * Android implementation of the GPS controller interface, registered with the Xamarin.Forms
 * dependency service so shared code can resolve it. Both location methods get the LocationManager
 * and pick the first enabled provider that meets fine accuracy. GetCurrentDeviceGPSLocation then
 * copies that provider's last known fix into a GPSLocationDB, while StartLoggingPosition registers
 * a listener for ongoing updates. RequestGPSLocationPermission only checks the OS level and writes
 * console messages.
 */
using System;
using System.Linq;
using Android.Locations;
using CropPro_Android.Helper;
using CyvaVan.Helper;
using BelroVan;
using Android.OS;
using System.Collections.Generic;
using Android.Content;
using Android;

[assembly: Xamarin.Forms.Dependency(typeof(CropPro_Android.CRGPSController_Android))]

namespace CropPro_Android
{
    public class CRGPSController_Android : ICRGPSController
    {
        

        public CRGPSController_Android()
        {
        }

        /// <summary>
        /// Returns a new GPSLocationDB whose fields are filled only when the chosen provider has a
        /// cached fix, so callers get an unfilled object when there is none.
        /// </summary>
        public GPSLocationDB GetCurrentDeviceGPSLocation()
        {
            GPSLocationDB gpsLocation = new GPSLocationDB();
            LocationManager locationManager = (LocationManager)Android.App.Application.Context.GetSystemService(Android.Content.Context.LocationService);
            Criteria criteria = new Criteria { Accuracy = Accuracy.Fine };

            // The second argument true limits the list to providers that are enabled right now;
            // when none are, the empty string is used as the provider name.
            IList<string> acceptableLocationProviders = locationManager.GetProviders(criteria, true);
            string locationProvider = "";
            if (acceptableLocationProviders.Any())
            {
                locationProvider = acceptableLocationProviders.First();
            }
            else
            {
                locationProvider = string.Empty;
            }

            // Reads the provider's cached fix without waiting for a new one, so the result can be
            // stale or null.
            Android.Locations.Location deviceLocation = locationManager.GetLastKnownLocation(locationProvider);

            if (deviceLocation != null)
            {
                gpsLocation.altitude = deviceLocation.Altitude;
                gpsLocation.latitude = deviceLocation.Latitude;
                gpsLocation.longitude = deviceLocation.Longitude;
                gpsLocation.accuracy = deviceLocation.Accuracy;        //meters
                gpsLocation.heading = deviceLocation.Bearing;           // degrees
            }

            return gpsLocation;
        }



        public void RequestGPSLocationPermission()
        {
            String[] locationPermissions = {
                Manifest.Permission.AccessCoarseLocation,
                Manifest.Permission.AccessFineLocation,
            };

            // Before android 6 there is no need to request permissions from users
            var sdkVersion = Build.VERSION.SdkInt;
            // BuildVersionCodes.M is Android 6.0, where runtime permissions begin; earlier
            // versions log and return here.
            if (sdkVersion < Android.OS.BuildVersionCodes.M)
            {
                System.Console.WriteLine("`````````HOME - Android 5.1 and Under``````````");
                return;
            }
            System.Console.WriteLine("`````````HOME - Android 6.0 and Over```````````");
            System.Console.WriteLine("`````````Requesting GPS Location Permissions```````````");
        }

        /// <summary>
        /// The returned listener is the same object registered with the LocationManager, so callers
        /// keep it to receive positions.
        /// </summary>
        public ICRGPS_LocationListener StartLoggingPosition(float minDistance)
        {
            CRGPS_LocationListener_Android gps_LocationListener = new CRGPS_LocationListener_Android();

            LocationManager locationManager = (LocationManager)Android.App.Application.Context.GetSystemService(Android.Content.Context.LocationService);
            Criteria criteria = new Criteria { Accuracy = Accuracy.Fine };

            IList<string> acceptableLocationProviders = locationManager.GetProviders(criteria, true);
            string locationProvider = "";
            if (acceptableLocationProviders.Any())
            {
                locationProvider = acceptableLocationProviders.First();
            }
            else
            {
                locationProvider = string.Empty;
            }

            Android.Locations.Location deviceLocation = locationManager.GetLastKnownLocation(locationProvider);

            // A minimum time of 0 with minDistance in metres means an update arrives whenever the
            // device has moved at least that far.
            locationManager.RequestLocationUpdates(locationProvider, 0, minDistance, gps_LocationListener);
            return gps_LocationListener;
        }
    }
}
