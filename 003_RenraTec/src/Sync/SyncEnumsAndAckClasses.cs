/*
 * Acknowledgement messages for sync queue entries, serialized opt-in by Newtonsoft.Json so that
 * only QueueSeq, RequestsProcessing and, in SyncAck2_V1, ObjectType reach the JSON.
 */
using Newtonsoft.Json;

namespace RenraTec.Sync
{
    [JsonObject(MemberSerialization.OptIn)]
    public class SyncAck2_V1
    {
        [JsonProperty]
        public string QueueSeq { get; set; }

        [JsonProperty]
        public string ObjectType { get; set; }

        [JsonProperty]
        public bool RequestsProcessing { get; set; }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class SyncAck_V1
    {
        [JsonProperty]
        public string QueueSeq { get; set; }

        [JsonProperty]
        public bool RequestsProcessing { get; set; }
    }
}
