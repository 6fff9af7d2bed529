using System.Linq;
using Newtonsoft.Json;

namespace RenraTec.Sync
{
    /// <summary>
    /// Add SybebexBoxes to the account
    /// </summary>
    public class AdminSybebexBox_AddSybebexBoxes_Result
    {
        /// <summary>
        /// When true, read ErrorMessage. Result may then be null.
        /// </summary>
        public bool Errors;
        public ServerSync_Admin_AddSybebexBoxes_Result_V1 Result;
        public string ErrorMessage = "";
    }


    /// <summary>
    /// Add SybebexBoxes to the account
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_Admin_AddSybebexBoxes_Request_V1
    {
        /// <summary>
        /// The quantity of SybebexBoxes to add
        /// </summary>
        [JsonProperty]
        public int QuantityToAdd { get; set; }
    }

    /// <summary>
    /// Result from adding SybebexBoxes to the account
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_Admin_AddSybebexBoxes_Result_V1
    {
        /// <summary>
        /// Only reports success. Nothing about the created boxes comes back, so callers must
        /// re-query the list to see them.
        /// </summary>
        [JsonProperty]
        public bool Success { get; set; }
    }

}
