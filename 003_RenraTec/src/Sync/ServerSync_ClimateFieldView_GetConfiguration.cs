/*
 * Defines a configuration request and reply for a linked field service: the request names a
 * company and two options, and the reply nests organizations, each with its own farm lists, beside
 * a company list. All JSON classes use opt-in serialization, and each list starts as an empty
 * list, so a reply without those keys still yields empty collections rather than null. A plain
 * wrapper pairs the reply with local error state.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace RenraTec.Sync
{
    /// <summary>
    /// Result is null until assigned; Errors and ErrorMessage here are separate from the reply's
    /// own Success and ErrorMessage.
    /// </summary>
    public class ClimateFieldView_GetConfiguration_Result
    {
        public bool Errors = false;
        public string ErrorMessage = "";
        public ServerSync_ClimateFieldView_GetConfiguration_Result_V1 Result;
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_ClimateFieldView_GetConfiguration_Request_V1
    {
        [JsonProperty]
        public Guid CompanyID { get; set; } = Guid.Empty;

        /// <summary>
        /// RefreshData starts true, while AutoAssignOrgFarmFields starts false; both are always
        /// serialized.
        /// </summary>
        [JsonProperty]
        public bool RefreshData { get; set; } = true;

        [JsonProperty]
        public bool AutoAssignOrgFarmFields { get; set; }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_ClimateFieldView_GetConfiguration_Result_V1
    {
        [JsonProperty]
        public bool Success { get; set; }

        [JsonProperty]
        public Guid CompanyID { get; set; } = Guid.Empty;

        [JsonProperty]
        public string ErrorMessage { get; set; } = "";

        [JsonProperty]
        public List<ServerSync_ClimateFieldView_GetConfiguration_Organization_Result_V1> Organizations { get; set; } = new List<ServerSync_ClimateFieldView_GetConfiguration_Organization_Result_V1>();

        /// <summary>
        /// A public field rather than a property, but JsonProperty still includes it under opt-in
        /// serialization.
        /// </summary>
        [JsonProperty]
        public List<ServerSync_ClimateFieldView_GetConfiguration_CropRecordsCompany_Result_V1> CropRecordsCompanies = new List<ServerSync_ClimateFieldView_GetConfiguration_CropRecordsCompany_Result_V1>();
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_ClimateFieldView_GetConfiguration_Organization_Result_V1
    {
        [JsonProperty]
        public string CFVOrgID { get; set; } = "";

        [JsonProperty]
        public string CFVOrgName { get; set; } = "";

        [JsonProperty]
        public string CFVOrgType { get; set; } = "";

        /// <summary>
        /// Each organization carries its own company ID and name, Guid.Empty and empty until set,
        /// apart from the reply-level CompanyID.
        /// </summary>
        [JsonProperty]
        public Guid CompanyID { get; set; } = Guid.Empty;

        [JsonProperty]
        public string CompanyName { get; set; } = "";

        [JsonProperty]
        public bool CFVMember { get; set; }

        [JsonProperty]
        public bool Active { get; set; }

        [JsonProperty]
        public List<ServerSync_ClimateFieldView_GetConfiguration_Farm_Result_V1> Farms = new List<ServerSync_ClimateFieldView_GetConfiguration_Farm_Result_V1>();

        [JsonProperty]
        public List<ServerSync_ClimateFieldView_GetConfiguration_CropRecordsFarm_Result_V1> CRFarms = new List<ServerSync_ClimateFieldView_GetConfiguration_CropRecordsFarm_Result_V1>();
    }
}
