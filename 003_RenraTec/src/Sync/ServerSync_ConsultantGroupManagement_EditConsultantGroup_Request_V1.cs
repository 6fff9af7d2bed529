/*
 * JSON request to change a company's name and VRExpiry, keyed by CompanyID.
 */
using System;

namespace RenraTec.Sync
{
    [Newtonsoft.Json.JsonObject((Newtonsoft.Json.MemberSerialization.OptIn))]
    public class ServerSync_ConsultantGroupManagement_EditConsultantGroup_Request_V1
    {
        [Newtonsoft.Json.JsonProperty]
        public Guid CompanyID { get; set; }

        [Newtonsoft.Json.JsonProperty]
        public string CompanyName { get; set; }

        /// <summary>
        /// Stored as a long with no unit defined here; the constructor sets it to 0.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public long VRExpiry { get; set; }

        /// <summary>
        /// Sets CompanyName to empty so it never starts null; the other two assignments match their
        /// defaults.
        /// </summary>
        public ServerSync_ConsultantGroupManagement_EditConsultantGroup_Request_V1()
        {
            CompanyID = Guid.Empty;
            CompanyName = "";
            VRExpiry = 0;
        }
    }
}
