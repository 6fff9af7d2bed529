/*
 * Pairs a number with its unit text; Value starts at double.MaxValue and the strings at UNDEFINED_
 * placeholders, so an unset value stays distinguishable from zero.
 */
using Newtonsoft.Json;

namespace RenraTec.Sync
{
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class ServerSync_JohnDeere_ValueWithUnit
    {
        [JsonProperty]
        public string AtType { get; set; } = "UNDEFINED_ATTYPE";
        [JsonProperty]
        public double Value { get; set; } = double.MaxValue;
        [JsonProperty]
        public string Units { get; set; } = "UNDEFINED_UNITS";
    }
}
