/*
 * Describes a John Deere variety total: type and name text plus area, total material and average
 * material, each a value with units.
 */
using Newtonsoft.Json;

namespace RenraTec.Sync
{
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class ServerSync_JohnDeere_VarietyTotal
    {
        [JsonProperty]
        public string AtType { get; set; } = "UNDEFINED_ATTYPE";

        [JsonProperty]
        public string Name { get; set; } = "UNDEFINED_NAME";

        /// <summary>
        /// Each nested value is created up front, so Area.Value reads double.MaxValue, not null or
        /// zero, when the JSON omits Area.
        /// </summary>
        [JsonProperty]
        public ServerSync_JohnDeere_ValueWithUnit Area { get; set; }
            = new ServerSync_JohnDeere_ValueWithUnit();

        [JsonProperty]
        public ServerSync_JohnDeere_ValueWithUnit TotalMaterial { get; set; }
            = new ServerSync_JohnDeere_ValueWithUnit();

        [JsonProperty]
        public ServerSync_JohnDeere_ValueWithUnit AverageMaterial { get; set; }
            = new ServerSync_JohnDeere_ValueWithUnit();
    }
}
