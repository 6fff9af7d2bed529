/*
 * JSON reply to an address edit, echoing the CompanyID with the resulting CompanyAddress.
 */
using System;

namespace RenraTec.Sync
{
    [Newtonsoft.Json.JsonObject((Newtonsoft.Json.MemberSerialization.OptIn))]
    public class ServerSync_ConsultantGroupManagement_EditConsultantGroupAddress_Result_V1
    {
        [Newtonsoft.Json.JsonProperty]
        public Guid CompanyID { get; set; } = Guid.Empty;

        /// <summary>
        /// Has no initializer, so it is null unless assigned.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public ServerSync_ConsultantGroupManagement_GetConsultantGroup_CompanyAddress_V1 CompanyAddress { get; set; }
    }
}
