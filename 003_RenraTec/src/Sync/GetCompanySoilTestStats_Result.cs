/*
 * Carries company-wide soil test counts and a per-farm breakdown from the server. The wrapper
 * repeats the three totals as plain fields next to Result, and they start at 0. The shown code
 * does not fill them from Result. In the _V1 types, OptIn serialization means that only
 * JsonProperty members travel in the JSON.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace RenraTec.Sync
{
    public class GetCompanySoilTestStats_Result : CR_Result_Base
    {
        // Summary stats
        public long NumToSoilTest = 0;
        /// <summary>
        /// NumReady and NumSoilTested pair with the same-named long properties in Result, but
        /// nothing here keeps the two sets equal.
        /// </summary>
        public long NumReady = 0;
        public long NumSoilTested = 0;
        // information which server sent back
        public ServerSync_GetCompanySoilTestStatus_Result_V1 Result;
    }

    // This is the main data structure result
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_GetCompanySoilTestStatus_Result_V1
    {
        [JsonProperty]
        public long NumToSoilTest { get; set; } = 0;
        [JsonProperty]
        public long NumReady { get; set; } = 0;
        [JsonProperty]
        public long NumSoilTested { get; set; } = 0;
        /// <summary>
        /// Starts as an empty list, so a reply with no farms leaves Farms empty instead of null.
        /// </summary>
        [JsonProperty]
        public List<ServerSync_GetCompanySoilTestStatus_Farm_V1> Farms { get; set; } = new List<ServerSync_GetCompanySoilTestStatus_Farm_V1>();
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_GetCompanySoilTestStatus_Farm_V1
    {
        [JsonProperty]
        public string FarmName { get; set; } = "";
        [JsonProperty]
        public string Town { get; set; } = "";
        [JsonProperty]
        public string State { get; set; } = "";
        [JsonProperty]
        public string Country { get; set; } = "";
        [JsonProperty]
        public long FieldsToBeSampled { get; set; } = 0;
        [JsonProperty]
        public long ReadyToBeSampled { get; set; } = 0;
        [JsonProperty]
        public long Sampled { get; set; } = 0;
        /// <summary>
        /// These three text fields default to empty strings, so a missing value reads as "" rather
        /// than null.
        /// </summary>
        [JsonProperty]
        public string ConsultantContact { get; set; } = "";
        [JsonProperty]
        public string BusinessRegion { get; set; } = "";
        [JsonProperty]
        public string Notes { get; set; } = "";
    }
}
