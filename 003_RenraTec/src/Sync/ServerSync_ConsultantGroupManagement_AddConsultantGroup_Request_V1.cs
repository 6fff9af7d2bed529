/*
 * JSON request to create a consultant group from a company name, description, website and
 * location, optionally with a test farm.
 */
namespace RenraTec.Sync
{
    [Newtonsoft.Json.JsonObject((Newtonsoft.Json.MemberSerialization.OptIn))]
    public class ServerSync_ConsultantGroupManagement_AddConsultantGroup_Request_V1
    {
        /// <summary>
        /// Always serialized, even when false; it starts false because it has no initializer.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public bool AddTestFarm { get; set; }

        [Newtonsoft.Json.JsonProperty]
        public string CompanyName { get; set; } = "";

        [Newtonsoft.Json.JsonProperty]
        public string CompanyDescription { get; set; } = "";

        [Newtonsoft.Json.JsonProperty]
        public string CompanyWebsite { get; set; } = "";

        /// <summary>
        /// Country, Province and City are plain strings with no validation here, and each starts
        /// empty.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string Country { get; set; } = "";

        [Newtonsoft.Json.JsonProperty]
        public string Province { get; set; } = "";

        [Newtonsoft.Json.JsonProperty]
        public string City { get; set; } = "";

        /// <summary>
        /// Sent whether or not AddTestFarm is set; it stays empty unless assigned.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string TestFarmName { get; set; } = "";

        public ServerSync_ConsultantGroupManagement_AddConsultantGroup_Request_V1()
        {
        }
    }
}
