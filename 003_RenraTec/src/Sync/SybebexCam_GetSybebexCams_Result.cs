/*
 * Defines the JSON shapes for listing cameras. The request is empty, and the result holds one
 * record per camera with its name, coordinates, notes, address parts, a field boundary as text and
 * a last-known date as ticks. Strings default to empty text, so a missing value never reads as
 * null.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace RenraTec.Sync
{
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_GetSybebexCams_Request_V1
    {
    }
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_GetSybebexCams_Result_V1
    {
        [JsonProperty]
        public bool Success { get; set; }
        [JsonProperty]
        public List<ServerSync_GetSybebexCams_SybebexCam_Result_V1> SybebexCams { get; set; } = new List<ServerSync_GetSybebexCams_SybebexCam_Result_V1>();
    }
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_GetSybebexCams_SybebexCam_Result_V1
    {
        [JsonProperty]
        public string SybebexCamName { get; set; } = "";
        [JsonProperty]
        public double Latitude { get; set; }
        [JsonProperty]
        public double Longitude { get; set; }
        [JsonProperty]
        public string Notes { get; set; } = "";
        [JsonProperty]
        public string LandLocation { get; set; } = "";
        [JsonProperty]
        public string Country { get; set; } = "";
        [JsonProperty]
        public string State { get; set; } = "";
        [JsonProperty]
        public string City { get; set; } = "";
        /// <summary>
        /// The boundary is carried as a single string and is not parsed by this type.
        /// </summary>
        [JsonProperty]
        public string LegalFieldBoundaryWKT { get; set; } = "";
        /// <summary>
        /// Has no initializer, so it is 0 (the tick count of 0001-01-01) when the JSON omits it.
        /// </summary>
        [JsonProperty]
        public long LastKnownDateTicks { get; set; }
    }
    /// <summary>
    /// Result is null until assigned, and Errors and ErrorMessage report failure outside the JSON
    /// result.
    /// </summary>
    public class SybebexCam_GetSybebexCams_Result
    {
        public bool Errors = false;
        public ServerSync_GetSybebexCams_Result_V1 Result;
        public string ErrorMessage = "";
    }
}
