/*
 * Data shapes for the admin email and client device query calls. The OptIn request and result
 * classes serialize only their [JsonProperty] members. The two wrapper classes pair a client-side
 * Errors flag and message with a result, and SendAdminEmailResult's Result is null until assigned.
 */
using Newtonsoft.Json;

namespace RenraTec.Sync
{
    public class SendClientDeviceQueriesResult
    {
        public bool Errors = false;
        public bool Success = false;
        public string ErrorMessage = "";
    }

    public class SendAdminEmailResult
    {
        public bool Errors = false;
        public ServerSync_SendAdminEmailResult_V1 Result;
        public string ErrorMessage = "";
    }

    /// <summary>
    /// Under OptIn, a new property is left out of the JSON unless it also gets [JsonProperty].
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_SendAdminEmailRequest_V1
    {

        [JsonProperty] public uint Uid { get; set; } = 0;
        [JsonProperty] public string Subject { get; set; } = "";
        [JsonProperty] public string Operation { get; set; } = "";
        [JsonProperty] public string SpecificUsersOnly { get; set; } = "";
    }
    
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_SendAdminEmailResult_V1
    {
        [JsonProperty] public bool Success { get; set; } = false;
        [JsonProperty] public bool Sent { get; set; }
        [JsonProperty] public bool Deleted { get; set; }
    }
}
