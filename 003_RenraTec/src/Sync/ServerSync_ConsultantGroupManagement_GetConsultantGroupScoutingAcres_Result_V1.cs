/*
 * JSON reply with per-farm scouting acres and the company's addresses, plus success, error and
 * message members.
 */
using System.Collections.Generic;

namespace RenraTec.Sync
{
    [Newtonsoft.Json.JsonObject((Newtonsoft.Json.MemberSerialization.OptIn))]
    public class ServerSync_ConsultantGroupManagement_GetConsultantGroupScoutingAcres_Result_V1
    {
        [Newtonsoft.Json.JsonProperty]
        public bool Success { get; set; }

        [Newtonsoft.Json.JsonProperty]
        public bool Errors { get; set; }

        /// <summary>
        /// Starts as an empty list, so a reply deserialized without Farms still gives an empty
        /// list, not null.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public List<ServerSync_ConsultantGroupManagement_GetConsultantGroupScoutingAcres_Farm_Result_V1>
                Farms
        {
            get;
            set;
        } = new List<ServerSync_ConsultantGroupManagement_GetConsultantGroupScoutingAcres_Farm_Result_V1>();

        /// <summary>
        /// Reuses the company address type from the address-edit messages; it also starts empty
        /// rather than null.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public List<ServerSync_ConsultantGroupManagement_GetConsultantGroup_CompanyAddress_V1>
                Addresses
        {
            get;
            set;
        } = new List<ServerSync_ConsultantGroupManagement_GetConsultantGroup_CompanyAddress_V1>();

        [Newtonsoft.Json.JsonProperty]
        public string ErrorMessage { get; set; } = "";

        /// <summary>
        /// Sets Success and Errors to false and ErrorMessage to empty, matching their defaults;
        /// both lists are already set by their initializers.
        /// </summary>
        public ServerSync_ConsultantGroupManagement_GetConsultantGroupScoutingAcres_Result_V1()
        {
            Success = false;
            Errors = false;
            ErrorMessage = "";
        }
    }
}
