/*
 * Defines a user-account creation request with login, type, directory, contact and time zone
 * details, and the reply that reports success, a duplicate or invalid user name and the new
 * UserID. CreateUserAccountResult wraps the reply with an error flag and message, and its Result
 * is null until assigned. Both classes opt in, so only JsonProperty members are serialized, each
 * under its own name.
 */
using System;
using Newtonsoft.Json;

namespace RenraTec.Sync
{
    public class CreateUserAccountResult
    {
        public bool Errors;
        public ServerSync_CreateUserResult_V1 Result;
        public string ErrorMessage = "";
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_CreateUserRequest_V1
    {
        [JsonProperty]
        public string UserName { get; set; } = "";
        [JsonProperty]
        public string Password { get; set; } = "";
        [JsonProperty]
        public string UserType { get; set; } = "";
        /// <summary>
        /// ShowInDirectory is the only request member that is not a string, and it defaults to
        /// false.
        /// </summary>
        [JsonProperty]
        public bool ShowInDirectory { get; set; }

        [JsonProperty]
        public string FirstName { get; set; } = "";

        [JsonProperty]
        public string LastName { get; set; } = "";

        [JsonProperty]
        public string AddressLine1 { get; set; } = "";

        [JsonProperty]
        public string AddressLine2 { get; set; } = "";

        [JsonProperty]
        public string City { get; set; } = "";

        [JsonProperty]
        public string Province { get; set; } = "";

        [JsonProperty]
        public string PostalCode { get; set; } = "";

        [JsonProperty]
        public string Email1 { get; set; } = "";

        [JsonProperty]
        public string Email2 { get; set; } = "";

        [JsonProperty]
        public string HomePhone { get; set; } = "";

        [JsonProperty]
        public string BusinessPhone { get; set; } = "";

        [JsonProperty]
        public string Cellular { get; set; } = "";

        [JsonProperty]
        public string Fax { get; set; } = "";

        [JsonProperty]
        public string TimeZone { get; set; } = "";
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_CreateUserResult_V1
    {
        [JsonProperty]
        public bool Success { get; set; }

        [JsonProperty]
        public bool UserAlreadyExists { get; set; }

        [JsonProperty]
        public string UserName { get; set; } = "";

        /// <summary>
        /// UserID starts as Guid.Empty, so a reply that omits it reads as Guid.Empty, which callers
        /// can test for before using the ID.
        /// </summary>
        [JsonProperty]
        public Guid UserID { get; set; } = Guid.Empty;

        [JsonProperty]
        public bool InvalidUserName { get; set; }

        [JsonProperty]
        public string ErrorMessage { get; set; } = "";
    }
}
