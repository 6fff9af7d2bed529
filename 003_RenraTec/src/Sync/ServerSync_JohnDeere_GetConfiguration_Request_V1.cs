/*
 * Asks for a company's John Deere configuration; RefreshData defaults to true and
 * AutoAssignOrgFarmFields to false, so a caller setting only CompanyID gets those two choices.
 */
using Newtonsoft.Json;
using System;

namespace RenraTec.Sync
{
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class ServerSync_JohnDeere_GetConfiguration_Request_V1
    {
        [JsonProperty]
        public Guid CompanyID { get; set; } = Guid.Empty;

        [JsonProperty]
        public bool RefreshData { get; set; } = true;

        [JsonProperty]
        public bool AutoAssignOrgFarmFields { get; set; } = false;
    }
}
