/*
 * JSON request for token status of one company, identified by CompanyID, which starts as
 * Guid.Empty.
 */
using System;

namespace RenraTec.Sync
{
    [Newtonsoft.Json.JsonObject((Newtonsoft.Json.MemberSerialization.OptIn))]
    public class ServerSync_Combyne_GetStatus_Request_V1
    {
        [Newtonsoft.Json.JsonProperty]
        public Guid CompanyID { get; set; } = Guid.Empty;

        public ServerSync_Combyne_GetStatus_Request_V1()
        {
        }
    }
}
