/*
 * Names the farm whose users are requested; FarmID is the only JSON member and starts as
 * Guid.Empty.
 */
using Newtonsoft.Json;
using System;

namespace RenraTec.Sync
{
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class ServerSync_GetUsersForFarmRequest_V1
    {
        [JsonProperty]
        public Guid FarmID { get; set; }

        public ServerSync_GetUsersForFarmRequest_V1()
        {
            FarmID = Guid.Empty;
        }
    }
}
