/*
 * JSON reply to a token refresh, echoing CompanyOrFarmID and carrying the AccessToken, a success
 * flag and an error message.
 */
using System;

namespace RenraTec.Sync
{
    [Newtonsoft.Json.JsonObject((Newtonsoft.Json.MemberSerialization.OptIn))]
    public class ServerSync_Combyne_RefreshToken_Result_V1
    {
        [Newtonsoft.Json.JsonProperty]
        public bool Success { get; set; }

        [Newtonsoft.Json.JsonProperty]
        public Guid CompanyOrFarmID { get; set; } = Guid.Empty;

        /// <summary>
        /// Starts as string.Empty, so a failed refresh still serializes a string, not null.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string AccessToken { get; set; } = string.Empty;

        [Newtonsoft.Json.JsonProperty]
        public string ErrorMessage { get; set; } = "";
    }
}
