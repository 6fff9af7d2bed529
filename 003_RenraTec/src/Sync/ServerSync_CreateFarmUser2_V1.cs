/*
 * Defines a farm-user creation request that names a grower, a list of farms, a person's name,
 * email and user type, and the matching reply with outcome flags and a FarmContactID.
 * CreateFarmUserAccount2Result wraps the reply with an error flag and message, its Result null
 * until assigned. Every string and Guid member starts empty, so values missing from the JSON stay
 * at those defaults.
 */
using System;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace RenraTec.Sync
{
    public class CreateFarmUserAccount2Result
    {
        public bool Errors;
        public ServerSync_CreateFarmUserResult2_V1 Result;
        public string ErrorMessage = "";
    }


    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_CreateFarmUserRequest2_V1
    {
        [JsonProperty]
        public Guid GrowerID { get; set; } = Guid.Empty;
        [JsonProperty]
        public List<ServerSync_CreateFarmUserRequest2_Farm_V1> Farms { get; set; } = new List<ServerSync_CreateFarmUserRequest2_Farm_V1>();
        [JsonProperty]
        public string FirstName { get; set; } = "";

        [JsonProperty]
        public string LastName { get; set; } = "";

        [JsonProperty]
        public string Email { get; set; } = "";

        [JsonProperty]
        public string UserType { get; set; } = "";
    }

    /// <summary>
    /// Without a JsonObject opt-in attribute this class uses default member serialization, so every
    /// public property is written even without the JsonProperty mark; FarmID is its only one.
    /// </summary>
    public class ServerSync_CreateFarmUserRequest2_Farm_V1
    {
        [JsonProperty]
        public Guid FarmID { get; set; } = Guid.Empty;
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_CreateFarmUserResult2_V1
    {
        [JsonProperty]
        public bool Success { get; set; }

        [JsonProperty]
        public bool UserAlreadyExists { get; set; }

        [JsonProperty]
        public string Email { get; set; } = "";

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
