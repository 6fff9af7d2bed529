/*
 * Carries company-wide field mapping counts and a per-farm breakdown from the server. The wrapper
 * repeats the three totals as plain fields beside the parsed Result. The shown code never copies
 * them across, so they stay 0 until a caller sets them. Only JsonProperty members of the _V1 types
 * are serialized.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace RenraTec.Sync
{
    public class GetCompanyMappingStats_Result : CR_Result_Base
    {
        // Summary stats
        public long   NumToMap = 0;
        /// <summary>
        /// NumReady and NumMapped mirror the totals of the same name in Result and start at 0.
        /// </summary>
        public long   NumReady = 0;
        public long   NumMapped = 0;
        // information which server sent back
        public ServerSync_GetCompanyMappingStats_Result_V1 Result;
    }

    // This is the main data structure result
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_GetCompanyMappingStats_Result_V1
    {
        [JsonProperty]
        public long NumToMap { get; set; } = 0;
        [JsonProperty]
        public long NumReady { get; set; } = 0;
        [JsonProperty]
        public long NumMapped { get; set; } = 0;
        /// <summary>
        /// Each farm entry holds its own counts, and nothing here makes the per-farm counts add up
        /// to the totals above.
        /// </summary>
        [JsonProperty]
        public List<ServerSync_GetCompanyMappingStats_Farm_V1> Farms { get; set; } = new List<ServerSync_GetCompanyMappingStats_Farm_V1>();
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_GetCompanyMappingStats_Farm_V1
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
        public long FieldsToBeMapped { get; set; } = 0;
        [JsonProperty]
        public long ReadyToBeMapped { get; set; } = 0;
        [JsonProperty]
        public long Mapped { get; set; } = 0;
        /// <summary>
        /// MappedAcres is a double, unlike the long field counts, so fractional acreage such as
        /// 12.5 survives the round trip.
        /// </summary>
        [JsonProperty]
        public double MappedAcres { get; set; } = 0;
        [JsonProperty]
        public string AssignedTo { get; set; } = "";
        [JsonProperty]
        public string TruckSybebexBox { get; set; } = "";
        [JsonProperty]
        public string Notes { get; set; } = "";
    }
}
