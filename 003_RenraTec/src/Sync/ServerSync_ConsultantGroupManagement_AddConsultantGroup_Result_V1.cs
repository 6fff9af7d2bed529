/*
 * JSON reply to adding a consultant group, with separate flags for success, an unavailable name,
 * missing fields, an invalid name and general errors.
 */
namespace RenraTec.Sync
{
    [Newtonsoft.Json.JsonObject((Newtonsoft.Json.MemberSerialization.OptIn))]
    public class ServerSync_ConsultantGroupManagement_AddConsultantGroup_Result_V1
    {
        [Newtonsoft.Json.JsonProperty]
        public bool Success { get; set; }

        [Newtonsoft.Json.JsonProperty]
        public bool ConsultantGroupNameNotAvailable { get; set; }

        [Newtonsoft.Json.JsonProperty]
        public bool MissingFields { get; set; }

        [Newtonsoft.Json.JsonProperty]
        public bool InvalidConsultantGroupName { get; set; }

        /// <summary>
        /// Kept apart from the specific failure flags, so a reply can report a general error while
        /// the others stay false.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public bool Errors { get; set; }

        [Newtonsoft.Json.JsonProperty]
        public string ErrorMessage { get; set; }

        /// <summary>
        /// Initializes every member, including ErrorMessage, which has no initializer; without
        /// this, ErrorMessage would start null and serialize as null.
        /// </summary>
        public ServerSync_ConsultantGroupManagement_AddConsultantGroup_Result_V1()
        {
            Success = false;
            ConsultantGroupNameNotAvailable = false;
            MissingFields = false;
            InvalidConsultantGroupName = false;
            Errors = false;
            ErrorMessage = "";
        }
    }
}
