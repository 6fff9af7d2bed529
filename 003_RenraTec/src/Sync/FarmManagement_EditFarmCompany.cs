using System;
using System.Net.Http;
using Newtonsoft.Json;

namespace RenraTec.Sync
{
    /// <summary>
    /// Errors and ErrorMessage describe the call itself; Result can stay null when Errors is true,
    /// so check Errors before reading it.
    /// </summary>
    public class FarmManagement_EditFarmCompany_Result
    {
        public string ErrorMessage = "";
        public bool Errors;
        public ServerSync_FarmManagement_EditFarmCompany_Result_V1 Result;
    }

    /// <summary>
    /// Self-Hosted Server (CropRecords Desktop) Only
    /// Updates the recorded details for a company.
    /// 
    /// URL: SelfHost
    /// Method: POST
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_FarmManagement_EditFarmCompany_Request_V1
    {
        /// <summary>
        /// The unique identifier of the company to update.
        /// </summary>
        [JsonProperty] public Guid CompanyID { get; set; }
        /// <summary>
        /// The new name for the company.
        /// </summary>
        [JsonProperty] public string CompanyName { get; set; }
        /// <summary>
        /// The date that Variable Rate application will expire.
        /// </summary>
        [JsonProperty] public long VRExpiry { get; set; }

        /// <summary>
        /// VRExpiry defaults to 0 and CompanyName to an empty string, so an unset request sends
        /// these values rather than leaving the fields out.
        /// </summary>
        public ServerSync_FarmManagement_EditFarmCompany_Request_V1()
        {
            this.CompanyID = Guid.Empty;
            this.CompanyName = "";
            this.VRExpiry = 0;
        }
    }

    /// <summary>
    /// Self-Hosted Server (CropRecords Desktop) Only
    /// Updates the recorded details for a company.
    /// 
    /// URL: SelfHost
    /// Method: POST
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_FarmManagement_EditFarmCompany_Result_V1
    {
        /// <summary>
        /// The unique identifier of the company that was updated.
        /// </summary>
        [JsonProperty] public Guid CompanyID { get; set; }
        /// <summary>
        /// The updated name of the company.
        /// </summary>
        [JsonProperty] public string CompanyName { get; set; }
        /// <summary>
        /// The date that Variable Rate application will expire.
        /// </summary>
        [JsonProperty] public long VRExpiry { get; set; }

        /// <summary>
        /// The defaults match the request, so a reply missing a field shows up as an empty ID,
        /// empty name or zero expiry.
        /// </summary>
        public ServerSync_FarmManagement_EditFarmCompany_Result_V1()
        {
            this.CompanyID = Guid.Empty;
            this.CompanyName = "";
            this.VRExpiry = 0;
        }
    }
}
