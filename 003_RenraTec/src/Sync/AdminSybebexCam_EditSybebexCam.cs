using System;
using System.Linq;
using Newtonsoft.Json;

namespace RenraTec.Sync
{
    /// <summary>
    /// Edit an existing SybebexCam
    /// </summary>
    public class AdminSybebexCam_EditSybebexCam_Result
    {
        /// <summary>
        /// When true, read ErrorMessage. Result may then be null.
        /// </summary>
        public bool Errors;
        public ServerSync_Admin_EditSybebexCam_Result_V1 Result;
        public string ErrorMessage = "";
    }


    /// <summary>
    /// Edit an existing SybebexCam
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_Admin_EditSybebexCam_Request_V1
    {
        /// <summary>
        /// The name of the SybebexCam to edit
        /// </summary>
        [JsonProperty]
        public string SybebexCamName { get; set; } = "";

        /// <summary>
        /// The CompanyID that owns the SybebexCam
        /// </summary>
        [JsonProperty]
        public Guid OwnedByCompanyID { get; set; } = Guid.Empty;

        /// <summary>
        /// Any notes about the SybebexCam (admin only)
        /// </summary>
        [JsonProperty]
        public string Notes { get; set; } = "";
    }

    /// <summary>
    /// Result from editing a SybebexCam
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_Admin_EditSybebexCam_Result_V1
    {
        /// <summary>
        /// The SybebexCam below has no initializer, so it stays null unless the server sends it. Check
        /// Success before using it.
        /// </summary>
        [JsonProperty]
        public bool Success { get; set; }

        /// <summary>
        /// Same shape as an entry from the get list, so an edit result can replace that entry in
        /// place.
        /// </summary>
        [JsonProperty]
        public ServerSync_Admin_GetSybebexCams_SybebexCam_Result_V1 SybebexCam { get; set; }
    }

}
