/*
 * JSON reply listing consultant groups as company entries.
 */
using System.Collections.Generic;

namespace RenraTec.Sync
{
    [Newtonsoft.Json.JsonObject((Newtonsoft.Json.MemberSerialization.OptIn))]
    public class ServerSync_ConsultantGroupManagement_GetConsultantGroups_Result_V1
    {
        /// <summary>
        /// No initializer here; the constructor creates the list instead.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public List<ServerSync_ConsultantGroupManagement_GetConsultantGroups_Company_Result_V1> Companies
            { get; set; }

        public ServerSync_ConsultantGroupManagement_GetConsultantGroups_Result_V1()
        {
            // Created here so a new reply, or one deserialized without Companies, holds an empty
            // list rather than null.
            Companies = new List<ServerSync_ConsultantGroupManagement_GetConsultantGroups_Company_Result_V1>();
        }
    }
}
