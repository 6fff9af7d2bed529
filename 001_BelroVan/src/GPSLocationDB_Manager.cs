/*
 * Extension helpers for GPSLocationDB rows in the current user's database. They look a row up by
 * ID, save insert-only with a queued sync upload, compare and copy rows, and format coordinates
 * truncated to six decimal places.
 */
using System;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

using SQLite;

namespace BelroVan
{
    public static class GPSLocationDB_Manager
    {
        public static GPSLocationDB getGPSLocation(string gpsLocationID)
        {
            // Exactly one match returns the row; none or several return null.
            List<GPSLocationDB> ma = Global.navigationState.userDatabase.getCon().Query<GPSLocationDB>("select * from GPSLocationDB where gpsLocationID=?", gpsLocationID);
            if (ma.Count == 1)
            {
                return ma[0];
            }
            else
            {
                return null;
            }
        }

        public static bool Save(this GPSLocationDB gpsLocationDB)
        {
            bool savedSomething = false;

            //Keep track of the current user database instance (just in case they have switched users)
            var userDB = Global.navigationState.userDatabase;
            var con = userDB.getCon();
            var existing = getGPSLocation(gpsLocationDB.gpsLocationID);
            // Existing locations are never updated and no upload is queued. The method still
            // returns true, so callers treat a repeat save as a success.
            if (existing != null)
            {
                //we will not update gpslocation
                savedSomething = true;
            }
            else
            {
                // Stamped before the insert so the stored row and the queued upload JSON agree.
                gpsLocationDB.dateChanged = DateTime.UtcNow.Ticks.ToString(System.Globalization.CultureInfo.InvariantCulture);

                con.Insert(gpsLocationDB);
                userDB.addUploadString(GPSLocationDB_Sync.toJsonObject(gpsLocationDB,false), gpsLocationDB.gpsLocationID, typeof(GPSLocationDB).ToString());
                savedSomething = true;
            }

            return savedSomething;
        }


        /// <summary>
        /// Compares every measurement and dateCreated but not dateChanged or previousDateChanged.
        /// Save does not use this method.
        /// </summary>
        public static bool DataIsTheSameAs(this GPSLocationDB gpsLocation1, GPSLocationDB gpsLocation2)
        {

            if (gpsLocation1.gpsLocationID != gpsLocation2.gpsLocationID)
            {
                return false;
            }

            if (gpsLocation1.accuracy != gpsLocation2.accuracy)
            {
                return false;
            }

            if (gpsLocation1.altitude != gpsLocation2.altitude)
            {
                return false;
            }

            if (gpsLocation1.altitudeaccuracy != gpsLocation2.altitudeaccuracy)
            {
                return false;
            }

            if (gpsLocation1.heading != gpsLocation2.heading)
            {
                return false;
            }

            if (gpsLocation1.latitude != gpsLocation2.latitude)
            {
                return false;
            }

            if (gpsLocation1.longitude != gpsLocation2.longitude)
            {
                return false;
            }

            if (gpsLocation1.dateCreated != gpsLocation2.dateCreated)
            {
                return false;
            }

            return true;
        }


        /// <summary>
        /// Copies every listed field, including the sync stamps, into a new instance.
        /// </summary>
        public static GPSLocationDB Clone(this GPSLocationDB source)
        {
            var retval = new GPSLocationDB();

            retval.gpsLocationID = source.gpsLocationID;
            retval.accuracy = source.accuracy;
            retval.altitude = source.altitude;
            retval.altitudeaccuracy = source.altitudeaccuracy;
            retval.dateCreated = source.dateCreated;
            retval.heading = source.heading;
            retval.latitude = source.latitude;
            retval.longitude = source.longitude;
            retval.dateChanged = source.dateChanged;
            retval.previousDateChanged = source.previousDateChanged;

            return retval;
        }

        public static string FormatCoordinates(this GPSLocationDB gpsLocation)
        {
            // Six decimal digits plus one position for the decimal point itself.
            var significantDigits = 6 + 1;

            var latString = gpsLocation.latitude.ToString(System.Globalization.CultureInfo.InvariantCulture);
            // Truncates rather than rounds. Example: "52.1234567891" has its point at 2, min(7,
            // 11) is 7, so the result is "52.123456". "52.5" gives min(7, 2) = 2 and stays "52.5".
            // With no point, IndexOf is -1 and the whole string is kept.
            var latDigits = Math.Min(significantDigits, latString.Length - latString.IndexOf("."));
            var latStringFormatted = latString.Substring(0, latString.IndexOf(".") + latDigits);

            var longString = gpsLocation.longitude.ToString(System.Globalization.CultureInfo.InvariantCulture);
            var longDigits = Math.Min(significantDigits, longString.Length - longString.IndexOf("."));
            var longStringFormatted = longString.Substring(0, longString.IndexOf(".") + longDigits);

            return latStringFormatted + ", " + longStringFormatted;
        }
    }

}
