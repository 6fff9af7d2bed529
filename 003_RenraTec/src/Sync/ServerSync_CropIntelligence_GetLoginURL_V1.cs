/*
 * Defines a login-URL request keyed by one company-or-farm Guid, the server reply carrying
 * CompanyID, LoginURL and ErrorMessage, and a flat caller result holding the URL beside an error
 * flag and message.
 */
using System;
using Newtonsoft.Json;

namespace RenraTec.Sync
{
    public class CropIntelligence_GetLoginURL_Result
    {
        public bool Errors;

        public string ErrorMessage = "";
        public string LoginURL = "";
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_CropIntelligence_GetLoginURL_Request_V1
    {
        [JsonProperty]
        public Guid CompanyOrFarmID { get; set; } = Guid.Empty;
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_CropIntelligence_GetLoginURL_Result_V1
    {
        [JsonProperty]
        public Guid CompanyID { get; set; } = Guid.Empty;

        [JsonProperty]
        public string LoginURL { get; set; } = "";

        [JsonProperty]
        public string ErrorMessage { get; set; } = "";
    }
}
