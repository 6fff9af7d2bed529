/*
 * JSON reply to adding a consultant, with separate flags for success, an unavailable username,
 * missing fields and an invalid username.
 */
namespace RenraTec.Sync
{
    [Newtonsoft.Json.JsonObject((Newtonsoft.Json.MemberSerialization.OptIn))]
    public class ServerSync_ConsultantGroupManagement_AddConsultant_Result_V1
    {
        /// <summary>
        /// Unlike the add-group reply, this reply has no Errors flag or ErrorMessage, so failures
        /// show only through these four flags.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public bool Success { get; set; }

        [Newtonsoft.Json.JsonProperty]
        public bool UserNameNotAvailable { get; set; }

        [Newtonsoft.Json.JsonProperty]
        public bool MissingFields { get; set; }

        [Newtonsoft.Json.JsonProperty]
        public bool InvalidUserName { get; set; }

        /// <summary>
        /// Sets all four flags to false, the same values the bool defaults already give.
        /// </summary>
        public ServerSync_ConsultantGroupManagement_AddConsultant_Result_V1()
        {
            Success = false;
            UserNameNotAvailable = false;
            MissingFields = false;
            InvalidUserName = false;
        }
    }
}
