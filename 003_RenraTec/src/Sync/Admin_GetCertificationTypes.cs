/*
 * Defines the request and reply for fetching certification types from the server. The request has
 * no members, so it serializes as an empty JSON object. The reply holds a success flag and a list
 * of types with description and agreement text, and the client wrapper adds error state around it.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace RenraTec.Sync
{
    public class Admin_GetCertificationTypes_Result
    {
        public bool Errors;
        public ServerSync_Admin_GetCertificationTypes_Result_V1 Result;
        public string ErrorMessage = "";

        /// <summary>
        /// Fixed certification names kept as compile-time constants on the wrapper; nothing in this
        /// file reads them.
        /// </summary>
        public const string SYBEBEXCertified = "SYBEBEX";
        public const string Uncertified = "Uncertified";
        public const string Certified = "Certified";
        public const string AuthorizedCertifier = "Authorized Certifier";
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_Admin_GetCertificationTypes_Request_V1
    {
      
    }

    /// <summary>
    /// Gets the certification types
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_Admin_GetCertificationTypes_Result_V1 
    {
        public ServerSync_Admin_GetCertificationTypes_Result_V1()
          
        {
            
        }

        [JsonProperty]
        public bool Success { get; set; }

        /// <summary>
        /// Starts as an empty list, so a reply that omits the member still enumerates without a
        /// null check.
        /// </summary>
        [JsonProperty]
        public List<ServerSync_Admin_CertificationType_Result_V1> AdminCertificationTypes { get; set; } = new List<ServerSync_Admin_CertificationType_Result_V1>();
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_Admin_CertificationType_Result_V1
    {
        [JsonProperty]
        public string CertificationType { get; set; } = string.Empty;

        [JsonProperty]
        public string Description { get; set; } = string.Empty;

        [JsonProperty]
        public string Agreement { get; set; } = string.Empty;
    }
}
