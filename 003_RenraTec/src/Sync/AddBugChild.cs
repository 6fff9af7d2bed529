using Newtonsoft.Json;

namespace RenraTec.Sync
{
    /// <summary>
    /// Add a child bug to a parent bug
    /// </summary>
    public class AddBugChild_Result
    {
        /// <summary>
        /// When true, read ErrorMessage. Result may then be null.
        /// </summary>
        public bool Errors;
        /// <summary>
        /// Set when the call could not reach the server, as distinct from a server-side error.
        /// </summary>
        public bool NoInternetAccess;
        public ServerSync_AddBugChild_Result_V1 Result;
        public string ErrorMessage = "";
    }


    /// <summary>
    /// Add a child bug to a parent bug on the server
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_AddBugChild_Request_V1
    {
        /// <summary>
        /// Both IDs are required. A missing member deserializes as 0.
        /// </summary>
        [JsonProperty] public long CRBugID { get; set; }    //To add the childbug to this is CR bugid (parent id)
        [JsonProperty] public long ChildCRBugID { get; set; }    //The id of the child
    }

    /// <summary>
    /// The parent bug and the child bug after the child was added
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_AddBugChild_Result_V1
    {
        /// <summary>
        /// Both bugs come back after the link so the client can refresh them. Either may be null on
        /// failure.
        /// </summary>
        [JsonProperty]
        public ServerSync_GetBugsList_Bug_Result_V1 Bug { get; set; }

        [JsonProperty]
        public ServerSync_GetBugsList_Bug_Result_V1 ChildBug { get; set; }

        [JsonProperty]
        public bool Success { get; set; }

        [JsonProperty]
        public string ErrorMessage { get; set; } = "";
    }
}
