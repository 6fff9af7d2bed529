/*
 * Carries one land location of a field for JSON sync: address-style text, a center point, a
 * bounding box given as minimum and maximum latitude and longitude, and a Shape string.
 */
using RenraTec.Sync;
using Newtonsoft.Json;
using System;

namespace RenraTec.Sync
{
    /// <summary>
    /// Represents version 1 of the Obj_FieldLandLocation class.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class Obj_FieldLandLocation_V1 : ISyncObject
    {

        /// <summary>
        /// Aliases FieldLandLocationID, not FieldID, so rows that share a FieldID still have
        /// distinct row identities.
        /// </summary>
        public Guid RowID { get { return FieldLandLocationID; } set { FieldLandLocationID = value; } }


        [JsonProperty]
        public Guid FieldLandLocationID { get; set; } = Guid.Empty;


        [JsonProperty]
        public Guid FieldID { get; set; } = Guid.Empty;


        [JsonProperty]
        public string LandLocation { get; set; } = "";


        [JsonProperty]
        public string Country { get; set; } = "";


        [JsonProperty]
        public string State { get; set; } = "";


        [JsonProperty]
        public string City { get; set; } = "";


        /// <summary>
        /// All six coordinates default to 0, and nothing here checks them, so the center point is
        /// not required to lie within the min and max bounds.
        /// </summary>
        [JsonProperty]
        public double CenterLat { get; set; }


        [JsonProperty]
        public double CenterLon { get; set; }


        [JsonProperty]
        public double MinLat { get; set; }


        [JsonProperty]
        public double MaxLat { get; set; }


        [JsonProperty]
        public double MinLon { get; set; }


        [JsonProperty]
        public double MaxLon { get; set; }

        [JsonProperty]
        public string Shape { get; set; } = "";


    }


    /*end class definitions*/

}
