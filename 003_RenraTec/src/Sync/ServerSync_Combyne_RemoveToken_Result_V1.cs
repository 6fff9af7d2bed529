/*
 * JSON reply to a token removal, carrying only a success flag and an error message.
 */
namespace RenraTec.Sync
{
    [Newtonsoft.Json.JsonObject((Newtonsoft.Json.MemberSerialization.OptIn))]
    public class ServerSync_Combyne_RemoveToken_Result_V1
    {
        [Newtonsoft.Json.JsonProperty]
        public bool Success { get; set; }

        [Newtonsoft.Json.JsonProperty]
        public string ErrorMessage { get; set; } = "";
    }
}
