/*
 * Defines the shapes exchanged to check a user's membership: a request carrying one user ID, the
 * server's JSON reply, and a plain wrapper that pairs the reply with local error state. Both JSON
 * classes use opt-in serialization, so only members marked with JsonProperty are read or written.
 * The reply constructor gives all eleven properties non-null defaults, so a reply missing keys
 * still reads as false, empty strings and Guid.Empty.
 */
using System;
using Newtonsoft.Json;

namespace RenraTec.Sync
{
    /// <summary>
    /// Result stays null until assigned; Errors and ErrorMessage here are separate from the reply's
    /// own Errors flag and message.
    /// </summary>
    public class CheckUserMembershipResult
    {
        public bool Errors = false;
        public string ErrorMessage = "";
        public ServerSync_CheckUserMembershipResult_v1 Result;
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_CheckUserMembershipRequest_v1
    {
        [JsonProperty]
        public Guid UserID { get; set; }

        /// <summary>
        /// UserID is Guid.Empty until set, and that value is sent as is.
        /// </summary>
        public ServerSync_CheckUserMembershipRequest_v1()
        {
            UserID = Guid.Empty;
        }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_CheckUserMembershipResult_v1
    {
        [JsonProperty]
        public bool Errors { get; set; }
        [JsonProperty]
        public string ErrorMessage { get; set; }

        [JsonProperty]
        public bool Success { get; set; }

        [JsonProperty]
        public bool BelongsToCompany { get; set; }

        [JsonProperty]
        public bool JoinFarmRequested { get; set; }

        [JsonProperty]
        public bool JoinConsultantGroupRequested { get; set; }

        [JsonProperty]
        public string CompanyName { get; set; }

        [JsonProperty]
        public string CompanyType { get; set; }

        [JsonProperty]
        public Guid CompanyID { get; set; }

        [JsonProperty]
        public Guid JoinFarmRequestID { get; set; }

        [JsonProperty]
        public Guid JoinConsultantGroupRequestID { get; set; }

        public ServerSync_CheckUserMembershipResult_v1()
        {
            Errors = false;
            ErrorMessage = "";
            Success = false;
            JoinFarmRequested = false;
            JoinConsultantGroupRequested = false;
            BelongsToCompany = false;
            CompanyName = "";
            CompanyType = "";
            CompanyID = Guid.Empty;
            JoinFarmRequestID = Guid.Empty;
            JoinConsultantGroupRequestID = Guid.Empty;
        }
    }
}
