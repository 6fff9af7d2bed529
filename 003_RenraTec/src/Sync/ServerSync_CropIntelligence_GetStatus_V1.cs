/*
 * Defines a status query for one CompanyID, the reply with a success flag, token validity and
 * expiry, and a flat caller result holding validity and expiry beside an error flag.
 */
using System;
using Newtonsoft.Json;

namespace RenraTec.Sync
{
    public class CropIntelligence_GetStatus_Result
    {
        public bool Errors;

        public string ErrorMessage = "";
        public string TokenExpiry = "";
        public bool ValidToken;
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_CropIntelligence_GetStatus_Request_V1
    {
        [JsonProperty]
        public Guid CompanyID { get; set; } = Guid.Empty;
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_CropIntelligence_GetStatus_Result_V1
    {
        [JsonProperty]
        public bool Success { get; set; } = false;

        [JsonProperty]
        public Guid CompanyID { get; set; } = Guid.Empty;

        /// <summary>
        /// Unlike Success, this starts true, so a reply without a ValidToken key reads as a valid
        /// token, while the caller-side ValidToken field defaults to false.
        /// </summary>
        [JsonProperty]
        public bool ValidToken { get; set; } = true;

        [JsonProperty]
        public string TokenExpiry { get; set; } = "";

        [JsonProperty]
        public string ErrorMessage { get; set; } = "";
    }
}
