/*
 * Describes a John Deere product total, with type and name text, total and average material each
 * as a value with units, and a Carrier flag that starts false.
 */
using Newtonsoft.Json;

namespace RenraTec.Sync
{
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class ServerSync_JohnDeere_ProductTotal
    {
        /// <summary>
        /// The UNDEFINED_ placeholders stay when the JSON omits a member, so they show which fields
        /// never arrived.
        /// </summary>
        [JsonProperty]
        public string AtType { get; set; } = "UNDEFINED_ATTYPE";

        [JsonProperty]
        public string Name { get; set; } = "UNDEFINED_NAME";
        
        [JsonProperty]
        public ServerSync_JohnDeere_ValueWithUnit TotalMaterial { get; set; }
            = new ServerSync_JohnDeere_ValueWithUnit();

        [JsonProperty]
        public ServerSync_JohnDeere_ValueWithUnit AverageMaterial { get; set; }
            = new ServerSync_JohnDeere_ValueWithUnit();

        [JsonProperty]
        public bool Carrier { get; set; }
    }
}
