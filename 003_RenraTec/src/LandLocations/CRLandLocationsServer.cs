/*
 * Wraps a JSON-over-HTTP land-location lookup service. Each public query builds a relative API
 * path with a query string, and HttpGet prefixes the shared server base and deserializes the
 * response body into a typed result class. The base address lives in a static field, so whichever
 * constructor ran last decides the server used by every instance. The result classes share Success
 * and ErrorMessage from a common base and carry either one field, a list of fields, or a list of
 * townships.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Web;

using Newtonsoft.Json;



namespace RenraTec.LandLocations
{
    public class CRLandLocationsServer
    {

        /// <summary>
        /// Static, so it is shared by all instances; it stays the test host until a constructor
        /// replaces it.
        /// </summary>
        private static string serverToUse = "https://landlocations_test1.fieldmaps.example";

        [Obsolete("CRLandLocationsServer(Boolean isProduction) is Obsolete use CRLandLocationsServer(string landLocationsApiPath)")]
        public CRLandLocationsServer(bool isProduction)
        {
            // Sets a process-wide limit on concurrent connections per host for service points
            // created after this call, so it affects other HTTP traffic in the app too.
            System.Net.ServicePointManager.DefaultConnectionLimit = 100;

            // When false, nothing is assigned, so the static address keeps whatever value it
            // already held, which is not necessarily the test default.
            if (isProduction)
            {
                serverToUse = "https://landlocations.fieldmaps.example";
            }
        }

        public CRLandLocationsServer(string landLocationsApiPath)
        {
            System.Net.ServicePointManager.DefaultConnectionLimit = 100;

            // The argument carries no scheme and API paths are appended directly; since every path
            // here starts with "/", a value ending in "/" would produce a double slash.
            serverToUse = "https://" + landLocationsApiPath;
        }


        /// <summary>
        /// Performs a blocking GET, reads the whole body as text and deserializes it as T; network
        /// and JSON errors are not caught and reach the caller.
        /// </summary>
        private T HttpGet<T>(string api)
        {
            string url = serverToUse + api;
            T syncResult;
            syncResult = default(T);
            using (WebClient client = new WebClient())
            {
                using (Stream stream = client.OpenRead(url))
                {
                    using (StreamReader reader = new StreamReader(stream))
                    {

                        string s = reader.ReadToEnd();
                        stream.Close();
                        reader.Close();
                        syncResult = JsonConvert.DeserializeObject<T>(s);
                    }
                }
                client.Dispose();
            }
            return syncResult;
        }

        public LandLocations_Result_Field FieldAtPoint(double latitude, double longitude)
        {

            // The coordinates are formatted by string.Format using the current culture's number
            // format.
            return HttpGet<LandLocations_Result_Field>(string.Format("/api/LandLocations/AtPoint?Lat={0}&Lon={1}", latitude, longitude));
        }

        /// <summary>
        /// Values go into the query in the order max lat, min lat, max lon, min lon, then maxRows,
        /// matching the parameter order.
        /// </summary>
        public LandLocations_Result_FieldsInRectangle FieldsInRectangle(double maxLatitude, double minLatitude, double maxLongitude, double minLongitude, int maxRows)
        {

            return HttpGet<LandLocations_Result_FieldsInRectangle>(string.Format("/api/LandLocations/InRectangle?maxlat={0}&minlat={1}&maxlon={2}&minlon={3}&maxrows={4}", maxLatitude, minLatitude, maxLongitude, minLongitude, maxRows));
        }

        public LandLocations_Result_TownshipsInRectangle TownshipsInRectangle(double maxLatitude, double minLatitude, double maxLongitude, double minLongitude, int maxRows)
        {

            return HttpGet<LandLocations_Result_TownshipsInRectangle>(string.Format("/api/Township/InRectangle?maxlat={0}&minlat={1}&maxlon={2}&minlon={3}&maxrows={4}", maxLatitude, minLatitude, maxLongitude, minLongitude, maxRows));
        }

        /// <summary>
        /// Country and land location are free text, so they are URL-encoded, for example a space
        /// becomes '+'; the numeric row limit is inserted as is.
        /// </summary>
        public LandLocations_Result_FieldsAtLandLocation FromLandLocation(string country, string landLocation, int maxRows)
        {
            string encodedCountry = System.Web.HttpUtility.UrlEncode(country);
            string encodedLandLocation = System.Web.HttpUtility.UrlEncode(landLocation);
            return HttpGet<LandLocations_Result_FieldsAtLandLocation>(string.Format("/api/LandLocations/FromLandLocation?Country={0}&LandLocation={1}&MaxRows={2}", encodedCountry, encodedLandLocation, maxRows));
        }
    }

    /// <summary>
    /// Common envelope for every response; ErrorMessage stays empty rather than null when the JSON
    /// omits it.
    /// </summary>
    public class LandLocations_Result
    {
        public bool Success { get; set; }
        public string ErrorMessage { get; set; } = "";
    }

    public class LandLocations_Result_Country : LandLocations_Result
    {
        public string Country { get; set; } = "";
    }

    public class LandLocations_Result_State:LandLocations_Result
    {
        public string State { get; set; } = "";
    }

    public class LandLocations_Result_Field : LandLocations_Result
    {
        /// <summary>
        /// Pre-created, so a response without a Field still yields a non-null object.
        /// </summary>
        public LandLocation_Result Field { get; set; } = new LandLocation_Result();
    }

    public class LandLocations_Result_FieldsInRectangle : LandLocations_Result
    {
        public List<LandLocation_Result> Fields { get; set; } = new List<LandLocation_Result>();
    }

    public class LandLocations_Result_FieldsAtLandLocation : LandLocations_Result
    {
        public List<LandLocation_Result> Fields { get; set; } = new List<LandLocation_Result>();
    }

    /// <summary>
    /// One field: its center point, land-location text, address parts and a Shape string.
    /// </summary>
    public class LandLocation_Result
    {
        public double CenterLat { get; set; }
        public double CenterLon { get; set; }
        public string LandLocation { get; set; } = "";
        public string Country { get; set; } = "";
        public string State { get; set; } = "";
        public string City { get; set; } = "";
        public string Shape { get; set; } = "";
    }

    public class LandLocations_Result_TownshipsInRectangle : LandLocations_Result
    {
        /// <summary>
        /// Named Fields, though it holds township entries.
        /// </summary>
        public List<Township_Result> Fields { get; set; } = new List<Township_Result>();
    }

    public class Township_Result
    {
        public double CenterLat { get; set; }
        public double CenterLon { get; set; }
        public string Township { get; set; } = "";
        public string Country { get; set; } = "";
        public string State { get; set; } = "";
        public string City { get; set; } = "";
        public string Shape { get; set; } = "";
    }
}
