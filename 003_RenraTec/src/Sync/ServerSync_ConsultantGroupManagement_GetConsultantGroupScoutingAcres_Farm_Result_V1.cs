/*
 * One farm's scouting-acre total, with its name, both starting empty or 0.
 */
namespace RenraTec.Sync
{
    [Newtonsoft.Json.JsonObject((Newtonsoft.Json.MemberSerialization.OptIn))]
    public class ServerSync_ConsultantGroupManagement_GetConsultantGroupScoutingAcres_Farm_Result_V1
    {
        [Newtonsoft.Json.JsonProperty]
        public string FarmName { get; set; } = "";

        [Newtonsoft.Json.JsonProperty]
        public double ScoutingAcres { get; set; } = 0;
    }
}
