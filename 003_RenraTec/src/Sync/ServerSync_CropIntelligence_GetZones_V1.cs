/*
 * Defines a request for all zones of one company or farm, the reply with a success flag, the zones
 * as a single string and an error message, and a wrapper adding an error flag and message.
 */
using System;
using Newtonsoft.Json;

namespace RenraTec.Sync
{
    public class CropIntelligence_GetZones_Result
    {
        public bool Errors;

        public string ErrorMessage = "";
        public ServerSync_CropIntelligence_GetZones_Result_V1 Result;
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_CropIntelligence_GetZones_Request_V1
    {
        [JsonProperty]
        public Guid CompanyOrFarmID { get; set; } = Guid.Empty;
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_CropIntelligence_GetZones_Result_V1
    {
        [JsonProperty]
        public bool Success { get; set; } = false;

        [JsonProperty]
        public string Zones { get; set; } = string.Empty;

        [JsonProperty]
        public string ErrorMessage { get; set; } = "";
    }
}
