using Newtonsoft.Json;

namespace RenraTec.Sync
{
    /// <summary>
    /// Gets the details of a bug
    /// </summary>
    public class GetBugDetails_Result
    {
        /// <summary>
        /// When true, read ErrorMessage. Result may then be null.
        /// </summary>
        public bool Errors;
        /// <summary>
        /// Set when the call could not reach the server, as distinct from a server-side error.
        /// </summary>
        public bool NoInternetAccess;
        public ServerSync_GetBugDetails_Result_V1 Result;
        public string ErrorMessage = "";
    }


    /// <summary>
    /// Gets the details of a bug
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_GetBugDetails_Request_V1
    {        
        /// <summary>
        /// A missing member deserializes as 0.
        /// </summary>
        [JsonProperty]
        public long CRBugID { get; set; }
    }

    /// <summary>
    /// The details of the requested bug
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_GetBugDetails_Result_V1
    {
        /// <summary>
        /// Bug has no initializer, so it is null when the server returns none. Check ErrorMessage
        /// in that case.
        /// </summary>
        [JsonProperty]
        public ServerSync_GetBugsList_Bug_Result_V1 Bug { get; set; }
        [JsonProperty]
        public string ErrorMessage { get; set; } = "";
    }

}
