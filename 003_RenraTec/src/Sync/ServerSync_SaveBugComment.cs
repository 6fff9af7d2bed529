/*
 * Defines a save request and reply for a single bug comment, plus a plain wrapper with local error
 * and connectivity flags.
 */
using Newtonsoft.Json;

namespace RenraTec.Sync
{
    public class SaveBugComment_Result
    {
        public bool Errors = false;
        public string ErrorMessage = "";
        public bool NoInternetAccess = false;
        public ServerSync_SaveBugComment_Result_V1 Result;
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_SaveBugComment_Request_V1
    {
        /// <summary>
        /// Comment is null until assigned.
        /// </summary>
        [JsonProperty]
        public ServerSync_GetBugCommentsList_Comment_Result_V1 Comment { get; set; }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_SaveBugComment_Result_V1
    {
        [JsonProperty]
        public bool Success { get; set; }

        [JsonProperty]
        public ServerSync_GetBugCommentsList_Comment_Result_V1 Comment { get; set; }


        /// <summary>
        /// Starts the reply with Success false and a new comment object, so Comment is non-null
        /// even if the JSON omits it.
        /// </summary>
        public ServerSync_SaveBugComment_Result_V1()
        {
            Success = false;
            Comment = new ServerSync_GetBugCommentsList_Comment_Result_V1();
        }
    }
}
