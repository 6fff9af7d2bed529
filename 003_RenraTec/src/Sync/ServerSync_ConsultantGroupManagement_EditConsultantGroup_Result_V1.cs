/*
 * JSON reply to a group edit, echoing CompanyID, CompanyName and VRExpiry.
 */
using System;

namespace RenraTec.Sync
{
    [Newtonsoft.Json.JsonObject((Newtonsoft.Json.MemberSerialization.OptIn))]
    public class ServerSync_ConsultantGroupManagement_EditConsultantGroup_Result_V1
    {
        [Newtonsoft.Json.JsonProperty]
        public Guid CompanyID { get; set; }

        [Newtonsoft.Json.JsonProperty]
        public string CompanyName { get; set; }

        /// <summary>
        /// Kept as a long, like the request, so values pass through unchanged; it starts at 0.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public long VRExpiry { get; set; }

        /// <summary>
        /// Sets CompanyName to empty so it never starts null; the other two assignments match their
        /// defaults.
        /// </summary>
        public ServerSync_ConsultantGroupManagement_EditConsultantGroup_Result_V1()
        {
            CompanyID = Guid.Empty;
            CompanyName = "";
            VRExpiry = 0;
        }
    }
}
