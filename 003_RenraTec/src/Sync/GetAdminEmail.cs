using System.Collections.Generic;
using Newtonsoft.Json;

namespace RenraTec.Sync
{
    /// <summary>
    /// Result may be null when Errors is true.
    /// </summary>
    public class GetAdminEmailResult
    {
        public string ErrorMessage = "";
        public bool Errors = false;
        public ServerSync_GetAdminEmailResult_V1 Result;
    }

    /// <summary>
    /// Gets a list of server admin emails for this server from the server this client syncs to via the IMAP protocol.
    /// 
    /// URL: SelfHost
    /// Method: POST
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_GetAdminEmailRequest_V1
    {
        /// <summary>
        /// The admin access code to authenticate the admin account.
        /// </summary>
        [JsonProperty] public string accessCode { get; set; } = "";
    }

    /// <summary>
    /// Gets a list of server admin emails for this server from the server this client syncs to via the IMAP protocol.
    /// 
    /// URL: SelfHost
    /// Method: POST
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_GetAdminEmailResult_V1
    {
        /// <summary>
        /// True if the request was processed successfully.
        /// </summary>
        [JsonProperty] public bool Success { get; set; }
        /// <summary>
        /// Results
        /// </summary>
        [JsonProperty] public List<ServerSync_GetAdminEmailResult_Email_V1> Emails { get; set; } = new List<ServerSync_GetAdminEmailResult_Email_V1>();
    }

    /// <summary>
    /// Gets a list of server admin emails for this server from the server this client syncs to via the IMAP protocol.
    /// 
    /// URL: SelfHost
    /// Method: POST
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_GetAdminEmailResult_Email_V1
    {
        /// <summary>
        /// The unique identifier of the email on the server.
        /// </summary>
        [JsonProperty] public uint Uid { get; set; }
        /// <summary>
        /// The subject of the email.
        /// </summary>
        [JsonProperty] public string Subject { get; set; } = "";
        /// <summary>
        /// The from email address.
        /// </summary>
        [JsonProperty] public string From { get; set; } = "";
        /// <summary>
        /// The date the email was received.
        /// </summary>
        [JsonProperty] public string DateReceived { get; set; } = "";
    }
}
