/*
 * JSON reply giving token status for a company: success, validity, expiry text and an error
 * message.
 */
using System;

namespace RenraTec.Sync
{
    [Newtonsoft.Json.JsonObject((Newtonsoft.Json.MemberSerialization.OptIn))]
    public class ServerSync_Combyne_GetStatus_Result_V1
    {
        [Newtonsoft.Json.JsonProperty]
        public bool Success { get; set; }

        [Newtonsoft.Json.JsonProperty]
        public Guid CompanyID { get; set; } = Guid.Empty;

        /// <summary>
        /// Defaults to true, unlike the false default in Combyne_GetStatus_Result, so JSON lacking
        /// this property deserializes as a valid token.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public bool ValidToken { get; set; } = true;

        /// <summary>
        /// Expiry is kept as a string; no format is imposed here.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string TokenExpiry { get; set; } = "";

        [Newtonsoft.Json.JsonProperty]
        public string ErrorMessage { get; set; } = "";
    }
}
