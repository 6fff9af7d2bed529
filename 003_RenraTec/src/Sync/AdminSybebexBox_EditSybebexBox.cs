using System;
using System.Linq;
using Newtonsoft.Json;

namespace RenraTec.Sync
{
    /// <summary>
    /// Edit an existing SybebexBox
    /// </summary>
    public class AdminSybebexBox_EditSybebexBox_Result
    {
        /// <summary>
        /// When true, read ErrorMessage. Result may then be null.
        /// </summary>
        public bool Errors;
        public ServerSync_Admin_EditSybebexBox_Result_V1 Result;
        public string ErrorMessage = "";
    }


    /// <summary>
    /// Edit an existing SybebexBox
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_Admin_EditSybebexBox_Request_V1
    {
        /// <summary>
        /// The name of the SybebexBox to edit
        /// </summary>
        [JsonProperty]
        public string SybebexBoxName { get; set; } = "";

        /// <summary>
        /// The CompanyID that owns the SybebexBox
        /// </summary>
        [JsonProperty]
        public Guid OwnedByCompanyID { get; set; } = Guid.Empty;

        /// <summary>
        /// Any notes about the SybebexBox (admin only)
        /// </summary>
        [JsonProperty]
        public string Notes { get; set; } = "";
    }

    /// <summary>
    /// Result from editing a SybebexBox
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_Admin_EditSybebexBox_Result_V1
    {
        /// <summary>
        /// The SybebexBox below has no initializer, so it stays null unless the server sends it. Check
        /// Success before using it.
        /// </summary>
        [JsonProperty]
        public bool Success { get; set; }

        /// <summary>
        /// Same shape as an entry from the get list, so an edit result can replace that entry in
        /// place.
        /// </summary>
        [JsonProperty]
        public ServerSync_Admin_GetSybebexBoxes_SybebexBox_Result_V1 SybebexBox { get; set; }
    }

}
