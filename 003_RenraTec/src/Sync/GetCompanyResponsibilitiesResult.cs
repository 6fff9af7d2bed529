using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace RenraTec.Sync 
{
    // The result that Server_Sync_GetCompanyResponsibilities has returned
    public class GetCompanyResponsibilitiesResult
    {
        // true if there were errors
        // false if there were no errors
        public bool Errors;
        // information which server sent back
        public ServerSync_GetCompanyResponsibilitiesResult_V1 Result;
        // if Errors, this will have an error message
        public string ErrorMessage = "";
    }

    // This is the main data structure request
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_GetCompanyResponsibilitiesRequest_V1
    {
        /// <summary>
        /// Season is free text. An empty Season is sent as "" rather than being left out.
        /// </summary>
        [JsonProperty()]
        public Guid CompanyID { get; set; } = Guid.Empty;
        [JsonProperty()]
        public string Season { get; set; } = "";
    }

    // This is the main data structure result
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_GetCompanyResponsibilitiesResult_V1
    {
        /// <summary>
        /// Echoes the company and season from the request, so a reply can be matched to what was
        /// asked.
        /// </summary>
        [JsonProperty()]
        public Guid CompanyID { get; set; } = Guid.Empty;
        [JsonProperty()]
        public string Season { get; set; } = "";
        [JsonProperty()]
        public List<ServerSync_GetCompanyResponsibilitiesResultFarm_V1> Farms { get; set; } = new List<ServerSync_GetCompanyResponsibilitiesResultFarm_V1>();
    }
    /// <summary>
    /// Farm entry with its per-season duties. Note and SeasonNote are separate strings.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_GetCompanyResponsibilitiesResultFarm_V1
    {
        [JsonProperty()]
        public Guid FarmID { get; set; } = Guid.Empty;
        [JsonProperty()]
        public string FarmName { get; set; } = "";
        [JsonProperty()]
        public List<ServerSync_GetCompanyResponsibilitiesResultFarmOperation_V1> Operations { get; set; } = new List <ServerSync_GetCompanyResponsibilitiesResultFarmOperation_V1>();
        [JsonProperty()]
        public string Note { get; set; } = "";
        [JsonProperty()]
        public string SeasonNote { get; set; } = "";
    }
    /// <summary>
    /// PeopleResponsible is one string and not a list, so several people would have to share this
    /// text.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_GetCompanyResponsibilitiesResultFarmOperation_V1
    {
        [JsonProperty()]
        public string OperationName { get; set; } = "";
        [JsonProperty()]
        public string PeopleResponsible { get; set; } = "";
    }
}
