/*
 * Describes the reply to creating a company user account: a success flag, flags for a duplicate or
 * invalid user name, missing data or no authorization, and the user name and error message, both
 * empty by default.
 */
using Newtonsoft.Json;

namespace RenraTec.Sync
{
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_CreateCompanyUserAccountResult_V1
    {
        [JsonProperty]
        public bool Success { get; set; }
        [JsonProperty]
        public bool UserAlreadyExists { get; set; }
        [JsonProperty]
        public string UserName { get; set; } = "";
        [JsonProperty]
        public bool InvalidUserName { get; set; }
        [JsonProperty]
        public bool NotAuthorized { get; set; }
        [JsonProperty]
        public bool MissingData { get; set; }
        [JsonProperty]
        public string ErrorMessage { get; set; } = "";
    }
}
