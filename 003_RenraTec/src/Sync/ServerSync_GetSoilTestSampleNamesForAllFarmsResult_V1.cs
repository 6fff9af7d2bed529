/*
 * Returns soil test sample names grouped by farm: the result lists farms, and each farm lists its
 * samples with field name and area. All three classes opt in to JSON and mark every property;
 * strings start empty and both lists start as new empty lists, so missing members deserialize as
 * empty rather than null.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace RenraTec.Sync
{
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class ServerSync_GetSoilTestSampleNamesForAllFarmsResult_V1
    {
        [JsonProperty]
        public bool Success { get; set; }
        [JsonProperty]
        public List<ServerSync_GetSoilTestSampleNamesForAllFarmsResult_Farm_V1> Farms { get; set; }
            = new List<ServerSync_GetSoilTestSampleNamesForAllFarmsResult_Farm_V1>();
    }

    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class ServerSync_GetSoilTestSampleNamesForAllFarmsResult_Farm_V1
    {
        [JsonProperty]
        public string FarmName { get; set; } = "";
        /// <summary>
        /// SoilTestPrefix belongs to the farm, not to each sample in SampleNames.
        /// </summary>
        [JsonProperty]
        public string SoilTestPrefix { get; set; } = "";
        [JsonProperty]
        public List<ServerSync_GetSoilTestSampleNamesForAllFarmsResult_Farm_SampleName_V1> SampleNames { get; set; }
            = new List<ServerSync_GetSoilTestSampleNamesForAllFarmsResult_Farm_SampleName_V1>();
    }

    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class ServerSync_GetSoilTestSampleNamesForAllFarmsResult_Farm_SampleName_V1
    {
        [JsonProperty]
        public string SampleName { get; set; } = "";
        /// <summary>
        /// FieldArea is a string, not a number, so any arithmetic needs a parse first.
        /// </summary>
        [JsonProperty]
        public string FieldArea { get; set; } = "";
        [JsonProperty]
        public string FieldName { get; set; } = "";
    }
}
