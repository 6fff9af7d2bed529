using Newtonsoft.Json;

namespace RenraTec.Sync
{
    /// <summary>
    /// Add a new bug to the server
    /// </summary>
    public class AddNewBug_Result
    {
        /// <summary>
        /// When true, read ErrorMessage. Result may then be null.
        /// </summary>
        public bool Errors;
        /// <summary>
        /// Set when the call could not reach the server, as distinct from a server-side error.
        /// </summary>
        public bool NoInternetAccess;
        public ServerSync_AddNewBug_Result_V1 Result;
        public string ErrorMessage = "";
    }


    /// <summary>
    /// Create a new bug on the server
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_AddNewBug_Request_V1
    {
        /// <summary>
        /// A long member left unset is sent as 0, which is the "not sent" case that creates a new
        /// bug.
        /// </summary>
        [JsonProperty] public long AddToBugID { get; set; }    //Add this bug onto an existing bug *If this is not sent a new bug is created
        [JsonProperty] public string Title { get; set; } = "";
        [JsonProperty] public string Category1 { get; set; } = "";
    }

    /// <summary>
    /// The bug that was created
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_AddNewBug_Result_V1
    {
        /// <summary>
        /// Bug is never null by default. AddedToBug stays null unless the server fills it, as when
        /// AddToBugID was used.
        /// </summary>
        [JsonProperty]
        public bool Success { get; set; }
        [JsonProperty]
        public ServerSync_GetBugsList_Bug_Result_V1 AddedToBug { get; set; }
        [JsonProperty]
        public ServerSync_GetBugsList_Bug_Result_V1 Bug { get; set; } = new ServerSync_GetBugsList_Bug_Result_V1();
    }
}
