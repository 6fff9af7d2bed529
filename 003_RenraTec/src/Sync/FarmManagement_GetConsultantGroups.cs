using System;
using System.Collections.Generic;
using System.Net.Http;
using Newtonsoft.Json;

namespace RenraTec.Sync
{
    /// <summary>
    /// Result may be null when Errors is set; read ErrorMessage in that case.
    /// </summary>
    public class FarmManagement_GetConsultantGroups_Result
    {
        public string ErrorMessage = "";
        public bool Errors;
        public ServerSync_FarmManagement_GetConsultantGroups_Result_V1 Result;
    }

    /// <summary>
    /// Self-Hosted Server (CropRecords Desktop) Only
    /// Gets a list of companies which can consult for a farm, and the farm name.
    /// 
    /// URL: SelfHost
    /// Method: POST
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_FarmManagement_GetConsultantGroups_Request_V1
    {
        /// <summary>
        /// The unique identifier of the farm.
        /// </summary>
        [JsonProperty] public Guid FarmID { get; set; }

        /// <summary>
        /// FarmID starts as Guid.Empty, so a caller that forgets to set it asks for no real farm.
        /// </summary>
        public ServerSync_FarmManagement_GetConsultantGroups_Request_V1()
        {
            this.FarmID = Guid.Empty;
        }
    }

    /// <summary>
    /// Self-Hosted Server (CropRecords Desktop) Only
    /// Gets a list of companies which can consult for a farm, and the farm name.
    /// 
    /// URL: SelfHost
    /// Method: POST
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_FarmManagement_GetConsultantGroups_Result_V1
    {
        /// <summary>
        /// A list of companies which are setup as a consulting business for the farm.
        /// </summary>
        [JsonProperty] public List<ServerSync_FarmManagement_GetConsultantGroups_ConsultantGroup_V1> ConsultantGroups { get; set; }
        /// <summary>
        /// A list of companies which are not currently setup as a consulting business for the farm.
        /// </summary>
        [JsonProperty] public List<ServerSync_FarmManagement_GetConsultantGroups_ConsultantGroup_V1> OtherConsultantGroups { get; set; }
        /// <summary>
        /// The unique identifier of the farm.
        /// </summary>
        [JsonProperty] public Guid FarmID { get; set; }
        /// <summary>
        /// The name of the farm.
        /// </summary>
        [JsonProperty] public string FarmName { get; set; }

        /// <summary>
        /// Both lists start empty rather than null, so callers can loop over them even when no
        /// groups are returned.
        /// </summary>
        public ServerSync_FarmManagement_GetConsultantGroups_Result_V1()
        {
            // ConsultantGroups holds companies already set up for the farm and
            // OtherConsultantGroups holds the rest, so one company belongs in only one of the two
            // lists.
            this.ConsultantGroups = new List<ServerSync_FarmManagement_GetConsultantGroups_ConsultantGroup_V1>();
            this.OtherConsultantGroups = new List<ServerSync_FarmManagement_GetConsultantGroups_ConsultantGroup_V1>();
            this.FarmID = Guid.Empty;
            this.FarmName = "";
        }
    }

    /// <summary>
    /// Self-Hosted Server (CropRecords Desktop) Only
    /// Gets a list of companies which can consult for a farm, and the farm name.
    /// 
    /// URL: SelfHost
    /// Method: POST
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_FarmManagement_GetConsultantGroups_ConsultantGroup_V1
    {
        /// <summary>
        /// The unique identifier of the company.
        /// </summary>
        [JsonProperty] public Guid CompanyID { get; set; }
        /// <summary>
        /// The name of the consultant group.
        /// </summary>
        [JsonProperty] public string ConsultantGroupName { get; set; }

        /// <summary>
        /// CompanyID is the key that links a group back to a company; ConsultantGroupName is for
        /// display only.
        /// </summary>
        public ServerSync_FarmManagement_GetConsultantGroups_ConsultantGroup_V1()
        {
            this.CompanyID = Guid.Empty;
            this.ConsultantGroupName = "";
        }
    }
}
