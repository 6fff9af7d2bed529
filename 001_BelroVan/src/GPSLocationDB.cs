/*
 * Stores GPS fixes in a local SQLite table and converts them to and from the sync server's
 * versioned JSON. An incoming record first deletes the local row with its ID; then, unless the
 * header is flagged Deleted, it inserts a new row built from the body and the header timestamps.
 * An outgoing row is wrapped as a Version header and a VersionedObject body, with numbers written
 * as invariant-culture text and the creation time as a sortable date string. Locally, times are
 * kept as DateTime tick counts in string form.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Globalization;
using System.Json;
using Xamarin.Forms;

namespace BelroVan
{
    public class GPSLocationDB
    {
        [SQLite.PrimaryKey]
        public string gpsLocationID { get; set; }
        public double latitude { get; set; }
        public double longitude { get; set; }
        public double altitude { get; set; }
        public double accuracy { get; set; }
        public double altitudeaccuracy { get; set; }
        public double heading { get; set; }
        public string dateCreated { get; set; }
        public string previousDateChanged { get; set; }
        public string dateChanged { get; set; }

        public GPSLocationDB()
        {
            gpsLocationID = Guid.NewGuid().ToString();
            latitude = 0;
            longitude = 0;
            altitude = 0;
            accuracy = 0;
            altitudeaccuracy = 0;
            heading = 0;
            // Both times are UtcNow.Ticks written in invariant digits; previousDateChanged starts
            // at "0" until a sync sets it.
            dateCreated = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
            previousDateChanged = "0";
            dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
        }
    }

    public static class GPSLocationDB_Sync
    {
        ////////////////////////////////////
        //  From Sync Server
        ////////////////////////////////////
        public static void gpsLocationSyncFromServer(JsonObject version, JsonObject versionedObject)
        {
            try
            {
                DatabaseWrapper db = Global.navigationState.userDatabase.getCon();

                // Deleting first turns the insert below into a replace, and it is the whole effect
                // when the header's Deleted flag is true.
                db.Query<NoteDB>("delete from GPSLocationDB where gpsLocationID=?", (string)versionedObject["GPSLocationID"]);

                if ((bool)version["Deleted"])
                    return;

                GPSLocationDB gpsLocationDB = new GPSLocationDB();

                gpsLocationDB.gpsLocationID = (string)versionedObject["GPSLocationID"];
                gpsLocationDB.latitude = Util.StringToDouble(versionedObject["Latitude"].ToString() ?? "");
                gpsLocationDB.longitude = Util.StringToDouble(versionedObject["Longitude"].ToString() ?? "");
                gpsLocationDB.altitude = Util.StringToDouble(versionedObject["Altitude"].ToString() ?? "");
                gpsLocationDB.accuracy = Util.StringToDouble(versionedObject["Accuracy"].ToString() ?? "");
                gpsLocationDB.altitudeaccuracy = Util.StringToDouble(versionedObject["AltitudeAccuracy"].ToString() ?? "");
                gpsLocationDB.heading = Util.StringToDouble(versionedObject["Heading"].ToString() ?? "");
                // The server's DateCreated is a date string parsed with the current culture. Only
                // its tick count is kept, matching the format the constructor uses.
                DateTime mydtc = Convert.ToDateTime((string)versionedObject["DateCreated"] ?? "");
                gpsLocationDB.dateCreated = mydtc.Ticks.ToString(CultureInfo.InvariantCulture);
                gpsLocationDB.previousDateChanged = (string)version["PreviousDateChanged"];
                gpsLocationDB.dateChanged = (string)version["DateChanged"];

                db.Insert(gpsLocationDB);
            }
            catch (Exception ex)
            {
                // A failure after the delete, such as a missing key or an unparsable date, is only
                // logged, so the old row stays removed and nothing is inserted.
                Global.Logger?.LogError(ex.ToString());
            }
        }


        ////////////////////////////////////
        // To Sync Server
        ////////////////////////////////////
        public static JObject toJsonObject(this GPSLocationDB gpsLocationDB, bool delete)
        {
            JObject headerObj = new JObject();
            headerObj.Add("ObjectType", "gpslocation");
            headerObj.Add("ObjectVersion", 1);
            headerObj.Add("UserID", Global.navigationState.ClientDeviceUserDB.userid.ToString() ?? "");
            headerObj.Add("ClientDeviceID", Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString() ?? "");
            // DateChanged is the send time, and PreviousDateChanged is the stored dateChanged, so
            // the server learns which version this edit follows. For example, a row stored with
            // dateChanged "500" goes out with PreviousDateChanged "500".
            headerObj.Add("DateChanged", DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture));
            headerObj.Add("PreviousDateChanged", gpsLocationDB.dateChanged ?? "");
            headerObj.Add("Deleted", delete);

            JObject bodyObj = new JObject();

            bodyObj.Add("GPSLocationID", gpsLocationDB.gpsLocationID ?? "");
            bodyObj.Add("Latitude", gpsLocationDB.latitude.ToString(CultureInfo.InvariantCulture) ?? "");
            bodyObj.Add("Longitude", gpsLocationDB.longitude.ToString(CultureInfo.InvariantCulture) ?? "");
            bodyObj.Add("Altitude", gpsLocationDB.altitude.ToString(CultureInfo.InvariantCulture) ?? "");
            bodyObj.Add("Accuracy", gpsLocationDB.accuracy.ToString(CultureInfo.InvariantCulture));
            bodyObj.Add("AltitudeAccuracy", gpsLocationDB.altitudeaccuracy.ToString(CultureInfo.InvariantCulture));
            bodyObj.Add("Heading", gpsLocationDB.heading.ToString(CultureInfo.InvariantCulture) ?? "");

            try
            {
                // dateCreated holds ticks, so it is turned back into a DateTime and written in the
                // "s" pattern, yyyy-MM-ddTHH:mm:ss.
                DateTime tempdc = new System.DateTime(Convert.ToInt64(gpsLocationDB.dateCreated));
                bodyObj.Add("DateCreated", tempdc.ToString("s", CultureInfo.InvariantCulture) ?? "");
            }
            catch (Exception)
            {
                // If dateCreated is not a valid tick count, the conversion throws and the current
                // UTC time is sent instead.
                DateTime tempdc = DateTime.UtcNow;
                bodyObj.Add("DateCreated", tempdc.ToString("s", CultureInfo.InvariantCulture) ?? "");
            }


            JObject rootObj = new JObject();
            rootObj.Add("Version", headerObj);
            rootObj.Add("VersionedObject", bodyObj);

            return rootObj;
        }
    }
}
