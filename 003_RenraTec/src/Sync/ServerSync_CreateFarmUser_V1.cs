/*
 * Defines a farm-user creation request, keyed by a single FarmID and carrying login, type,
 * directory and contact details, and its reply, which CreateFarmUserAccountResult wraps with an
 * error flag and message. Both shapes use opt-in serialization, so only the JsonProperty members
 * travel, each under its own name.
 */
using System;
using Newtonsoft.Json;

namespace RenraTec.Sync
{
    public class CreateFarmUserAccountResult
    {
        public bool Errors;
        public ServerSync_CreateFarmUserResult_V1 Result;
        public string ErrorMessage = "";
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_CreateFarmUserRequest_V1
    {
        /// <summary>
        /// Every string here starts empty and FarmID starts as Guid.Empty, so under default
        /// serializer settings a request with only a few values set still writes every key, with
        /// empty text for the rest.
        /// </summary>
        [JsonProperty]
        public Guid FarmID { get; set; } = Guid.Empty;
        [JsonProperty]
        public string UserName { get; set; } = "";
        [JsonProperty]
        public string Password { get; set; } = "";
        [JsonProperty]
        public string PasswordHash { get; set; } = "";
        [JsonProperty]
        public string UserType { get; set; } = "";
        /// <summary>
        /// AutoEmail and ShowInDirectory have no initializer and so default to false.
        /// </summary>
        [JsonProperty]
        public bool AutoEmail { get; set; }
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
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_CreateFarmUserResult_V1
    {
        /// <summary>
        /// When a reply omits a flag it reads false, and a missing FarmContactID reads Guid.Empty,
        /// because deserialization keeps the initial values for absent keys.
        /// </summary>
        [JsonProperty]
        public bool Success { get; set; }

        [JsonProperty]
        public bool UserAlreadyExists { get; set; }

        [JsonProperty]
        public string UserName { get; set; } = "";

        [JsonProperty]
        public bool InvalidUserName { get; set; }

        [JsonProperty]
        public Guid FarmContactID { get; set; } = Guid.Empty;

        [JsonProperty]
        public bool NotAuthorized { get; set; }

        [JsonProperty]
        public bool MissingData { get; set; }

        [JsonProperty]
        public string ErrorMessage { get; set; } = "";
    }
}
