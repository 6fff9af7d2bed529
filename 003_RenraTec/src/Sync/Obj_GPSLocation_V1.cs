/*
 * Holds one GPS reading for JSON sync: position, altitude, the accuracy of each, heading and a
 * creation time.
 */
using RenraTec.Sync;
using Newtonsoft.Json;
using System;

namespace RenraTec.Sync
{
    /// <summary>
    /// Represents version 1 of the Obj_GPSLocation class.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class Obj_GPSLocation_V1 : ISyncObject
    {
        /// <summary>
        /// Required by the Sync Framework.
        /// </summary>
        public Guid RowID { get { return GPSLocationID; } set { GPSLocationID = value; } }


        [JsonProperty]
        public Guid GPSLocationID { get; set; }

        [JsonProperty]
        public double Latitude { get; set; }

        [JsonProperty]
        public DateTime DateCreated { get; set; }

        [JsonProperty]
        public double Longitude { get; set; }

        [JsonProperty]
        public double Altitude { get; set; }

        [JsonProperty]
        public double Accuracy { get; set; }

        [JsonProperty]
        public double AltitudeAccuracy { get; set; }

        [JsonProperty]
        public double Heading { get; set; }

        /// <summary>
        /// Every numeric reading starts at 0.0, the same value a real zero reading would carry;
        /// DateCreated is the UTC time of construction unless incoming JSON supplies one.
        /// </summary>
        public Obj_GPSLocation_V1()
        {
            GPSLocationID = Guid.Empty;
            DateCreated = DateTime.UtcNow;
            Latitude = 0.0;
            Longitude = 0.0;
            Altitude = 0.0;
            Accuracy = 0.0;
            AltitudeAccuracy = 0.0;
            Heading = 0.0;
        }
    }


    /*end class definitions*/

}
