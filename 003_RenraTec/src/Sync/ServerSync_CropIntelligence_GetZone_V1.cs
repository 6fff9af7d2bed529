/*
 * Defines a request for one zone by a company-or-farm Guid and a ZoneID string, the reply carrying
 * a success flag, the zone as one string and an error message, and a caller result wrapping that
 * reply with an error flag.
 */
using System;
using Newtonsoft.Json;

namespace RenraTec.Sync
{
    public class CropIntelligence_GetZone_Result
    {
        public bool Errors;

        public string ErrorMessage = "";
        public ServerSync_CropIntelligence_GetZone_Result_V1 Result;
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_CropIntelligence_GetZone_Request_V1
    {
        [JsonProperty]
        public Guid CompanyOrFarmID { get; set; } = Guid.Empty;

        [JsonProperty]
        public string ZoneID { get; set; } = "";
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_CropIntelligence_GetZone_Result_V1
    {
        [JsonProperty]
        public bool Success { get; set; } = false;

        [JsonProperty]
        public string Zone { get; set; } = string.Empty;

        [JsonProperty]
        public string ErrorMessage { get; set; } = "";
    }
}
