/*
 * Defines a request naming a bug and the child bug to detach from it, and a reply carrying a
 * success flag, an error message and the two bug records. A plain wrapper holds local error and
 * connectivity state.
 */
using Newtonsoft.Json;

namespace RenraTec.Sync
{
    public class RemoveBugChild_Result
    {
        public bool Errors = false;
        public string ErrorMessage = "";
        public bool NoInternetAccess = false;
        public ServerSync_RemoveBugChild_Result_V1 Result;
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_RemoveBugChild_Request_V1
    {
        [JsonProperty]
        public long CRBugID { get; set; }

        [JsonProperty]
        public long ChildCRBugID { get; set; }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_RemoveBugChild_Result_V1
    {
        [JsonProperty]
        public string ErrorMessage { get; set; } = "";

        /// <summary>
        /// Bug and ChildBug are null unless the reply includes them.
        /// </summary>
        [JsonProperty]
        public ServerSync_GetBugsList_Bug_Result_V1 Bug { get; set; }

        [JsonProperty]
        public ServerSync_GetBugsList_Bug_Result_V1 ChildBug { get; set; }

        [JsonProperty]
        public bool Success { get; set; }
    }
}
