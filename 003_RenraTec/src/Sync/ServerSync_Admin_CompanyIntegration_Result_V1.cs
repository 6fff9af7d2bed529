/*
 * Server result carrying one company integration's Type as a JSON string, defaulting to empty.
 */
using System;
using Newtonsoft.Json;

namespace RenraTec.Sync
{
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_Admin_CompanyIntegration_Result_V1
    {
        [JsonProperty]
        public string Type { get; set; } = "";
    }

}
