using System.Collections.Generic;
using Newtonsoft.Json;

namespace RenraTec.Sync
{
    /// <summary>
    /// Get SybebexBoxes connected to any camera across all Units
    /// </summary>
    public class AdminSybebexBox_GetSybebexBoxesConnected_Result
    {
        /// <summary>
        /// When true, read ErrorMessage. Result may then be null.
        /// </summary>
        public bool Errors;
        public ServerSync_Admin_GetSybebexBoxesConnected_Result_V1 Result;
        public string ErrorMessage = "";
    }


    /// <summary>
    /// Get SybebexBoxes connected to any camera across all Units
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_Admin_GetSybebexBoxesConnected_Result_V1
    {
        /// <summary>
        /// False means the call failed on the server even if the transport succeeded.
        /// </summary>
        [JsonProperty]
        public bool Success { get; set; }

        /// <summary>
        /// The Names of the sybebex boxes connected to the server
        /// </summary>
        [JsonProperty]
        public List<string> SybebexBoxes { get; set; } = new List<string>();
    }

}
