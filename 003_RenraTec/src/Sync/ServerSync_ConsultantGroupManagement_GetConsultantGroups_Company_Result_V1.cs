/*
 * One company entry in the group list, with its ID, name and Disabled flag.
 */
using System;

namespace RenraTec.Sync
{
    [Newtonsoft.Json.JsonObject((Newtonsoft.Json.MemberSerialization.OptIn))]
    public class ServerSync_ConsultantGroupManagement_GetConsultantGroups_Company_Result_V1
    {
        [Newtonsoft.Json.JsonProperty]
        public Guid CompanyID { get; set; }

        [Newtonsoft.Json.JsonProperty]
        public string CompanyName { get; set; }

        [Newtonsoft.Json.JsonProperty]
        public bool Disabled { get; set; }

        /// <summary>
        /// Sets CompanyName to empty so it never starts null; the ID and flag keep their default
        /// values.
        /// </summary>
        public ServerSync_ConsultantGroupManagement_GetConsultantGroups_Company_Result_V1()
        {
            CompanyID = Guid.Empty;
            CompanyName = "";
            Disabled = false;
        }
    }
}
