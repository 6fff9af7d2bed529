/*
 * Asks for sample names across the farms of one company; CompanyID stays Guid.Empty until set.
 */
using Newtonsoft.Json;
using System;

namespace RenraTec.Sync
{
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class ServerSync_GetSoilTestSampleNamesForAllFarmsRequest_V1
    {
        [JsonProperty]
        public Guid CompanyID { get; set; } = Guid.Empty;
    }
}
