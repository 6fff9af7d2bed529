/*
 * Defines a token refresh request for one company-or-farm Guid and its reply, which holds a
 * success flag, that ID, an access token and an error message.
 */
using System;
using Newtonsoft.Json;

namespace RenraTec.Sync
{
    /// <summary>
    /// The caller-side result keeps only an error flag and message and has no field for the reply's
    /// token.
    /// </summary>
    public class CropIntelligence_RefreshToken_Result
    {
        public bool Errors;

        public string ErrorMessage = "";
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_CropIntelligence_RefreshToken_Request_V1
    {
        [JsonProperty]
        public Guid CompanyOrFarmID { get; set; } = Guid.Empty;
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_CropIntelligence_RefreshToken_Result_V1
    {
        [JsonProperty]
        public bool Success { get; set; } = false;

        [JsonProperty]
        public Guid CompanyOrFarmID { get; set; } = Guid.Empty;

        [JsonProperty]
        public string AccessToken { get; set; } = string.Empty;

        [JsonProperty]
        public string ErrorMessage { get; set; } = "";
    }
}
