/*
 * JSON request to add a consultant to a company, giving account details, a time zone and two
 * option flags.
 */
using System;

namespace RenraTec.Sync
{
    [Newtonsoft.Json.JsonObject((Newtonsoft.Json.MemberSerialization.OptIn))]
    public class ServerSync_ConsultantGroupManagement_AddConsultant_Request_V1
    {
        /// <summary>
        /// Identifies the target company; it starts as Guid.Empty, which names no company.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public Guid CompanyID { get; set; } = Guid.Empty;

        [Newtonsoft.Json.JsonProperty]
        public string Email { get; set; } = "";

        [Newtonsoft.Json.JsonProperty]
        public string FirstName { get; set; } = "";

        [Newtonsoft.Json.JsonProperty]
        public string LastName { get; set; } = "";

        /// <summary>
        /// Password and PasswordHash are separate strings, both sent and both empty unless set.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string Password { get; set; } = "";

        [Newtonsoft.Json.JsonProperty]
        public string PasswordHash { get; set; } = "";

        /// <summary>
        /// Kept as free text; no zone format is checked here.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string TimeZone { get; set; } = "";

        /// <summary>
        /// AutoEmail and ShowInDirectory have no initializers, so both start false.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public bool AutoEmail { get; set; }

        [Newtonsoft.Json.JsonProperty]
        public bool ShowInDirectory { get; set; }

        public ServerSync_ConsultantGroupManagement_AddConsultant_Request_V1()
        {
        }
    }
}
