using System;
using System.Net.Http;
using Newtonsoft.Json;

namespace RenraTec.Sync
{
    /// <summary>
    /// Result may be null when Errors is set.
    /// </summary>
    public class FarmManagement_GrantAccessToConsultantGroup_Result
    {
        public string ErrorMessage = "";
        public bool Errors;
        public ServerSync_FarmManagement_GrantAccessToConsultantGroup_Result_V1 Result;
    }

    /// <summary>
    /// Self-Hosted Server (CropRecords Desktop) Only
    /// Gives a consulting business the ability to act as a consultant for a farm.
    /// 
    /// URL: SelfHost
    /// Method: POST
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_FarmManagement_GrantAccessToConsultantGroup_Request_V1
    {
        /// <summary>
        /// The unique identifier of the consultant business.
        /// </summary>
        [JsonProperty] public Guid CompanyID { get; set; } = Guid.Empty;
        /// <summary>
        /// The unique identifier of the farm.
        /// </summary>
        [JsonProperty] public Guid FarmID { get; set; } = Guid.Empty;
    }

    /// <summary>
    /// Self-Hosted Server (CropRecords Desktop) Only
    /// Gives a consulting business the ability to act as a consultant for a farm.
    /// 
    /// URL: SelfHost
    /// Method: POST
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_FarmManagement_GrantAccessToConsultantGroup_Result_V1
    {
        /// <summary>
        /// True if the request was processed successfully.
        /// </summary>
        [JsonProperty] public bool Success { get; set; }
        /// <summary>
        /// The unique identifier of the farm.
        /// </summary>
        [JsonProperty] public Guid FarmID { get; set; } = Guid.Empty;
        /// <summary>
        /// The unique identifier of the consultant company.
        /// </summary>
        [JsonProperty] public Guid CompanyID { get; set; } = Guid.Empty;
    }
}
