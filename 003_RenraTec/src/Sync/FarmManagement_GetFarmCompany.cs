using System;
using System.Collections.Generic;
using System.Net.Http;
using Newtonsoft.Json;

namespace RenraTec.Sync
{
    /// <summary>
    /// Result may be null when Errors is set.
    /// </summary>
    public class FarmManagement_GetFarmCompany_Result
    {
        public string ErrorMessage = "";
        public bool Errors;
        public ServerSync_FarmManagement_GetFarmCompany_Result_V1 Result;
    }

    /// <summary>
    /// Self-Hosted Server (CropRecords Desktop) Only
    /// Gets the details of a farm company.
    /// 
    /// URL: SelfHost
    /// Method: POST
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_FarmManagement_GetFarmCompany_Request_V1
    {
        /// <summary>
        /// The unique identifier of the company to retrieve.
        /// </summary>
        [JsonProperty] public Guid CompanyID { get; set; }

        /// <summary>
        /// CompanyID must be set before sending; the default Guid.Empty names no company.
        /// </summary>
        public ServerSync_FarmManagement_GetFarmCompany_Request_V1()
        {
            this.CompanyID = Guid.Empty;
        }
    }

    /// <summary>
    /// Self-Hosted Server (CropRecords Desktop) Only
    /// Gets the details of a farm company.
    /// 
    /// URL: SelfHost
    /// Method: POST
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_FarmManagement_GetFarmCompany_Result_V1
    {
        /// <summary>
        /// A list of farms that the company operates.
        /// </summary>
        [JsonProperty] public List<ServerSync_FarmManagement_GetFarmCompany_Farm_V1> FarmList { get; set; }
        /// <summary>
        /// The unique identifier of the company.
        /// </summary>
        [JsonProperty] public Guid CompanyID { get; set; }
        /// <summary>
        /// The name of the company.
        /// </summary>
        [JsonProperty] public string CompanyName { get; set; }
        /// <summary>
        /// Is this company disabled?
        /// </summary>
        [JsonProperty] public bool Disabled { get; set; }
        /// <summary>
        /// Date of Expiry of Variable Rate
        /// </summary>
        [JsonProperty] public long VRExpiry { get; set; }

        /// <summary>
        /// FarmList starts empty and VRExpiry starts at 0, which is also what a company with no
        /// farms or no expiry comes back as.
        /// </summary>
        public ServerSync_FarmManagement_GetFarmCompany_Result_V1()
        {
            this.FarmList = new List<ServerSync_FarmManagement_GetFarmCompany_Farm_V1>();
            this.CompanyID = Guid.Empty;
            this.CompanyName = "";
            this.Disabled = false;
            this.VRExpiry = 0;
        }
    }

    /// <summary>
    /// Self-Hosted Server (CropRecords Desktop) Only
    /// Gets the details of a farm company.
    /// 
    /// URL: SelfHost
    /// Method: POST
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_FarmManagement_GetFarmCompany_Farm_V1
    {
        /// <summary>
        /// The unique identifier of the farm.
        /// </summary>
        [JsonProperty] public Guid FarmID { get; set; }
        /// <summary>
        /// The name of the farm.
        /// </summary>
        [JsonProperty] public string FarmName { get; set; }
        /// <summary>
        /// The location of the farm. (state)
        /// </summary>
        [JsonProperty] public string Location { get; set; }
        /// <summary>
        /// A list of companies which can consult with farmers on the farm.
        /// </summary>
        [JsonProperty] public List<ServerSync_FarmManagement_GetFarmCompany_Farm_ConsultantGroup_V1> ConsultantGroups { get; set; }

        /// <summary>
        /// Location holds the state, not a full address.
        /// </summary>
        public ServerSync_FarmManagement_GetFarmCompany_Farm_V1()
        {
            this.FarmID = Guid.Empty;
            this.FarmName = "";
            this.Location = "";
            // Each farm carries its own ConsultantGroups list, so the same company can appear
            // under several farms.
            this.ConsultantGroups = new List<ServerSync_FarmManagement_GetFarmCompany_Farm_ConsultantGroup_V1>();
        }
    }

    /// <summary>
    /// Self-Hosted Server (CropRecords Desktop) Only
    /// Gets the details of a farm company.
    /// 
    /// URL: SelfHost
    /// Method: POST
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_FarmManagement_GetFarmCompany_Farm_ConsultantGroup_V1
    {
        /// <summary>
        /// The unique identifier of the company which can consult for the farm.
        /// </summary>
        [JsonProperty] public Guid CompanyID { get; set; }
        /// <summary>
        /// The name of the company which can consult for the farm.
        /// </summary>
        [JsonProperty] public string ConsultantGroupName { get; set; }

        /// <summary>
        /// The shape matches the GetConsultantGroups group type but is a separate class, so a
        /// change to one does not change the other.
        /// </summary>
        public ServerSync_FarmManagement_GetFarmCompany_Farm_ConsultantGroup_V1()
        {
            this.CompanyID = Guid.Empty;
            this.ConsultantGroupName = "";
        }
    }
}
