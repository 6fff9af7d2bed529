/*
 * JSON reply with a company's per-field invoicing acres and three pricing values, plus success,
 * error and message members.
 */
using System.Collections.Generic;

namespace RenraTec.Sync
{
    [Newtonsoft.Json.JsonObject((Newtonsoft.Json.MemberSerialization.OptIn))]
    public class ServerSync_ConsultantGroupManagement_GetConsultantGroupInvoicingAcres_Result_V1
    {
        [Newtonsoft.Json.JsonProperty]
        public bool Success { get; set; }

        [Newtonsoft.Json.JsonProperty]
        public bool Errors { get; set; }

        [Newtonsoft.Json.JsonProperty]
        public string CompanyName { get; set; } = "";

        /// <summary>
        /// Starts as an empty list, so a reply deserialized without Fields still gives an empty
        /// list, not null.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public List<ServerSync_ConsultantGroupManagement_GetConsultantGroupInvoicingAcres_Field_Result_V1> Fields
        {
            get;
            set;
        } = new List<ServerSync_ConsultantGroupManagement_GetConsultantGroupInvoicingAcres_Field_Result_V1>();

        /// <summary>
        /// ScoutingAcresPricing, NewVRAcresPricing and AnnualVRAcresPricing line up with the
        /// ScoutingAcres, NewVRAcres and AnnualVRAcres members on each field row; no totals are
        /// computed here.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public double ScoutingAcresPricing { get; set; }

        [Newtonsoft.Json.JsonProperty]
        public double NewVRAcresPricing { get; set; }

        [Newtonsoft.Json.JsonProperty]
        public double AnnualVRAcresPricing { get; set; }

        /// <summary>
        /// Starts empty so it is never null, even though Success and Errors are left at false.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string ErrorMessage { get; set; } = "";
    }
}
