/*
 * JSON request to refresh a token for the one Guid in CompanyOrFarmID, which starts as Guid.Empty.
 */
using System;

namespace RenraTec.Sync
{
    [Newtonsoft.Json.JsonObject((Newtonsoft.Json.MemberSerialization.OptIn))]
    public class ServerSync_Combyne_RefreshToken_Request_V1
    {
        [Newtonsoft.Json.JsonProperty]
        public Guid CompanyOrFarmID { get; set; } = Guid.Empty;

        public ServerSync_Combyne_RefreshToken_Request_V1()
        {
        }
    }
}
