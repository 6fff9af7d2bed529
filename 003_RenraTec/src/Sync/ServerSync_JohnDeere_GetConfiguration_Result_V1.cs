/*
 * Returns a company's John Deere configuration: a success flag, an error message, a list of
 * organizations and the WelteToCompanies list, where each organization carries its own Farms and
 * CRFarms lists. Some lists are public fields rather than properties, but [JsonProperty] includes
 * fields under OptIn, so they serialize the same way. All lists and strings start empty.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace RenraTec.Sync
{
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class ServerSync_JohnDeere_GetConfiguration_Result_V1
    {
        [JsonProperty]
        public bool Success { get; set; }

        [JsonProperty]
        public Guid CompanyID { get; set; } = Guid.Empty;

        /// <summary>
        /// This message is separate from the wrapper's own ErrorMessage; the two strings are not
        /// linked.
        /// </summary>
        [JsonProperty]
        public string ErrorMessage { get; set; } = "";

        [JsonProperty]
        public List<ServerSync_JohnDeere_GetConfiguration_Organization_Result_V1> Organizations { get; set; }
            = new List<ServerSync_JohnDeere_GetConfiguration_Organization_Result_V1>();

        [JsonProperty]
        public List<ServerSync_JohnDeere_GetConfiguration_WelteToCompany_Result_V1> WelteToCompanies 
            = new List<ServerSync_JohnDeere_GetConfiguration_WelteToCompany_Result_V1>();
    }

    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class ServerSync_JohnDeere_GetConfiguration_Organization_Result_V1
    {
        /// <summary>
        /// JDMember and Active have no initializer and start false.
        /// </summary>
        [JsonProperty]
        public bool JDMember { get; set; }

        [JsonProperty]
        public bool Active { get; set; }

        [JsonProperty]
        public string JDOrgID { get; set; } = "";

        [JsonProperty]
        public string JDOrgName { get; set; } = "";

        [JsonProperty]
        public string JDOrgType { get; set; } = "";

        [JsonProperty]
        public Guid CompanyID { get; set; } = Guid.Empty;

        [JsonProperty]
        public string CompanyName { get; set; } = "";

        [JsonProperty]
        public List<ServerSync_JohnDeere_GetConfiguration_Farm_Result_V1> Farms
            = new List<ServerSync_JohnDeere_GetConfiguration_Farm_Result_V1>();

        [JsonProperty]
        public List<ServerSync_JohnDeere_GetConfiguration_WelteToFarm_Result_V1> CRFarms
            = new List<ServerSync_JohnDeere_GetConfiguration_WelteToFarm_Result_V1>();
    }
}
