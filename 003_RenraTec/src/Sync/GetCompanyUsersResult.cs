using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace RenraTec.Sync 
{
    // The result that Server_Sync_GetCompanyUsers has returned
    public class GetCompanyUsersResult
    {
        // true if there were errors
        // false if there were no errors
        public bool Errors;
        // information which server sent back
        public ServerSync_GetCompanyUsersResult_V1 Result;
        // if Errors, this will have an error message
        public string ErrorMessage = "";
    }

    // This is the main data structure request
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_GetCompanyUsersRequest_V1
    {
        [JsonProperty()]
        public Guid CompanyID { get; set; } = Guid.Empty;
    }

    // This is the main data structure result
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_GetCompanyUsersResult_V1
    {
        /// <summary>
        /// Success comes from the server and is separate from the outer Errors flag, so both flags
        /// should be checked.
        /// </summary>
        [JsonProperty()]
        public bool Success { get; set; }

        /// <summary>
        /// Starts empty so a reply with no users still gives a usable list.
        /// </summary>
        [JsonProperty()]
        public List<ServerSync_GetCompanyUsers_User_V1> Users { get; set; } = new List<ServerSync_GetCompanyUsers_User_V1>();
    }

}
