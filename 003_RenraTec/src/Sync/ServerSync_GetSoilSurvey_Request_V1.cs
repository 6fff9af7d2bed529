/*
 * Carries a latitude, longitude and polygon ID for a soil survey request; the constructor sets all
 * three to zero, which matches their type defaults.
 */
using Newtonsoft.Json;

namespace RenraTec.Sync
{
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class ServerSync_GetSoilSurvey_Request_V1
    {
        [JsonProperty]
        public double Latitude { get; set; }
        [JsonProperty]
        public double Longitude { get; set; }
        [JsonProperty]
        public int PolyID { get; set; }

        public ServerSync_GetSoilSurvey_Request_V1()
        {
            Latitude = 0;
            Longitude = 0;
            PolyID = 0;
        }
    }
}
