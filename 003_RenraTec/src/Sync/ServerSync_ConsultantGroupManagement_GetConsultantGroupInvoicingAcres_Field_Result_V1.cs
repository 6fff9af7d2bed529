/*
 * One field row in an invoicing-acres reply, giving farm and field names, acre counts and a
 * scouting flag.
 */
namespace RenraTec.Sync
{
    [Newtonsoft.Json.JsonObject((Newtonsoft.Json.MemberSerialization.OptIn))]
    public class ServerSync_ConsultantGroupManagement_GetConsultantGroupInvoicingAcres_Field_Result_V1
    {
        [Newtonsoft.Json.JsonProperty]
        public string FarmName { get; set; } = "";

        [Newtonsoft.Json.JsonProperty]
        public string FieldName { get; set; } = "";

        /// <summary>
        /// AcresGPS and AcresNominal are separate doubles, so both are carried and neither is
        /// derived from the other here.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public double AcresGPS { get; set; } = 0;

        [Newtonsoft.Json.JsonProperty]
        public double AcresNominal { get; set; } = 0;

        /// <summary>
        /// The Scouting flag and ScoutingAcres are independent members; nothing here keeps them
        /// consistent.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public bool Scouting { get; set; } = false;

        [Newtonsoft.Json.JsonProperty]
        public double ScoutingAcres { get; set; } = 0;

        /// <summary>
        /// NewVRAcres and AnnualVRAcres are separate totals, each starting at 0.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public double NewVRAcres { get; set; } = 0;

        [Newtonsoft.Json.JsonProperty]
        public double AnnualVRAcres { get; set; } = 0;
    }
}
