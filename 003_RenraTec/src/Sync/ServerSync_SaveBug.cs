/*
 * Defines a save request carrying one bug record with lists of bug IDs, and a reply with a success
 * flag and the saved bug. A plain wrapper pairs the reply with local error and connectivity flags.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace RenraTec.Sync
{
    public class SaveBug_Result
    {
        public bool Errors = false;
        public string ErrorMessage = "";
        public bool NoInternetAccess = false;
        public ServerSync_SaveBug_Result_V1 Result;
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_SaveBug_Request_V1
    {
        /// <summary>
        /// Null until assigned; the request does not create a bug record itself.
        /// </summary>
        [JsonProperty]
        public ServerSync_GetBugsList_Bug_Result_V1 Bug { get; set; }

        [JsonProperty]
        public List<long> AddToBugID { get; set; } = new List<long>();

        public List<long> RemoveFromBug { get; set; } = new List<long>();
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_SaveBug_Result_V1
    {
        [JsonProperty]
        public bool Success { get; set; }

        [JsonProperty]
        public ServerSync_GetBugsList_Bug_Result_V1 Bug { get; set; }


        /// <summary>
        /// Creates an empty bug record, so Bug is non-null even when the reply lacks one, with
        /// every sentinel-backed field reading as unset.
        /// </summary>
        public ServerSync_SaveBug_Result_V1()
        {
            Success = false;
            Bug = new ServerSync_GetBugsList_Bug_Result_V1();
        }
    }
}
