using System;
using System.Collections.Generic;
using System.Net.Http;
using Newtonsoft.Json;

namespace RenraTec.Sync
{
    /// <summary>
    /// Result may be null when Errors is set.
    /// </summary>
    public class FarmManagement_GetFarmCompanies_Result
    {
        public string ErrorMessage = "";
        public bool Errors;
        public ServerSync_FarmManagement_GetFarmCompanies_Result_V1 Result;
    }

    /// <summary>
    /// Self-Hosted Server (CropRecords Desktop) Only
    /// Gets a list of farm companies.
    /// 
    /// URL: SelfHost
    /// Method: POST
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_FarmManagement_GetFarmCompanies_Request_V1
    {
        /// <summary>
        /// If a value is provided then the results will be filtered to company names or ids which match this filter.
        /// </summary>
        [JsonProperty] public string SearchString { get; set; }

        /// <summary>
        /// SearchString defaults to an empty string, which the doc treats as no filter, so every
        /// company is listed.
        /// </summary>
        public ServerSync_FarmManagement_GetFarmCompanies_Request_V1()
        {
            this.SearchString = "";
        }
    }

    /// <summary>
    /// Self-Hosted Server (CropRecords Desktop) Only
    /// Gets a list of farm companies.
    /// 
    /// URL: SelfHost
    /// Method: POST
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_FarmManagement_GetFarmCompanies_Result_V1
    {
        /// <summary>
        /// A list of farm companies.
        /// </summary>
        [JsonProperty] public List<ServerSync_FarmManagement_GetFarmCompanies_Company_Result_V1> Companies { get; set; }

        /// <summary>
        /// Companies starts empty rather than null, so a reply with no matches can still be looped
        /// over.
        /// </summary>
        public ServerSync_FarmManagement_GetFarmCompanies_Result_V1()
        {
            this.Companies = new List<ServerSync_FarmManagement_GetFarmCompanies_Company_Result_V1>();
        }
    }

    /// <summary>
    /// Self-Hosted Server (CropRecords Desktop) Only
    /// Gets a list of farm companies.
    /// 
    /// URL: SelfHost
    /// Method: POST
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_FarmManagement_GetFarmCompanies_Company_Result_V1
    {
        /// <summary>
        /// The unique identifier of the company.
        /// </summary>
        [JsonProperty] public Guid CompanyID { get; set; }
        /// <summary>
        /// The name of the company.
        /// </summary>
        [JsonProperty] public string CompanyName { get; set; }
        /// <summary>
        /// True if the company is disabled.
        /// </summary>
        [JsonProperty] public bool Disabled { get; set; }

        /// <summary>
        /// Disabled companies are still listed; callers must check Disabled themselves.
        /// </summary>
        public ServerSync_FarmManagement_GetFarmCompanies_Company_Result_V1()
        {
            this.CompanyID = Guid.Empty;
            this.CompanyName = "";
            this.Disabled = false;
        }
    }
}
