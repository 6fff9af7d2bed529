/*
 * JSON request to edit or delete one company address, keyed by CompanyID.
 */
using System;

namespace RenraTec.Sync
{
    [Newtonsoft.Json.JsonObject((Newtonsoft.Json.MemberSerialization.OptIn))]
    public class ServerSync_ConsultantGroupManagement_EditConsultantGroupAddress_Request_V1
    {
        [Newtonsoft.Json.JsonProperty]
        public Guid CompanyID { get; set; } = Guid.Empty;

        /// <summary>
        /// Has no initializer, so it is null unless assigned and then serializes as null.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public ServerSync_ConsultantGroupManagement_GetConsultantGroup_CompanyAddress_V1 CompanyAddress { get; set; }

        /// <summary>
        /// Starts false; the address is sent whether or not this is set.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public bool Delete { get; set; }

        public ServerSync_ConsultantGroupManagement_EditConsultantGroupAddress_Request_V1()
        {
        }
    }
}
