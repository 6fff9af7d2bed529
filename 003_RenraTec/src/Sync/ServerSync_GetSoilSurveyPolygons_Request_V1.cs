/*
 * Describes a soil survey polygon query as a latitude and longitude box; under OptIn only the four
 * marked bounds are written, exactly as set.
 */
using Newtonsoft.Json;

namespace RenraTec.Sync
{
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class ServerSync_GetSoilSurveyPolygons_Request_V1
    {
        [JsonProperty]
        public double MaxLatitude { get; set; }

        [JsonProperty]
        public double MinLatitude { get; set; }

        [JsonProperty]
        public double MaxLongitude { get; set; }

        [JsonProperty]
        public double MinLongitude { get; set; }
    }
}
