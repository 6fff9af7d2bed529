/*
 * JSON reply echoing the CompanyID with the LoginURL and an error message, all starting empty.
 */
using System;

namespace RenraTec.Sync
{
    [Newtonsoft.Json.JsonObject((Newtonsoft.Json.MemberSerialization.OptIn))]
    public class ServerSync_Combyne_GetLoginURL_Result_V1
    {
        [Newtonsoft.Json.JsonProperty]
        public Guid CompanyID { get; set; } = Guid.Empty;

        [Newtonsoft.Json.JsonProperty]
        public string LoginURL { get; set; } = "";

        [Newtonsoft.Json.JsonProperty]
        public string ErrorMessage { get; set; } = "";
    }
}
