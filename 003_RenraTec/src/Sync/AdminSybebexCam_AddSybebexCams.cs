using System.Linq;
using Newtonsoft.Json;

namespace RenraTec.Sync
{
    /// <summary>
    /// Add SybebexCams to the account
    /// </summary>
    public class AdminSybebexCam_AddSybebexCams_Result
    {
        /// <summary>
        /// When true, read ErrorMessage. Result may then be null.
        /// </summary>
        public bool Errors;
        public ServerSync_Admin_AddSybebexCams_Result_V1 Result;
        public string ErrorMessage = "";
    }


    /// <summary>
    /// Add SybebexCams to the account
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_Admin_AddSybebexCams_Request_V1
    {
        /// <summary>
        /// The quantity of SybebexCams to add
        /// </summary>
        [JsonProperty]
        public int QuantityToAdd { get; set; }
    }

    /// <summary>
    /// Result from adding SybebexCams to the account
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_Admin_AddSybebexCams_Result_V1
    {
        /// <summary>
        /// Only reports success. Nothing about the created cams comes back, so callers must
        /// re-query the list to see them.
        /// </summary>
        [JsonProperty]
        public bool Success { get; set; }
    }

}
