/*
 * JSON request to list consultant groups filtered by SearchString.
 */
namespace RenraTec.Sync
{
    [Newtonsoft.Json.JsonObject((Newtonsoft.Json.MemberSerialization.OptIn))]
    public class ServerSync_ConsultantGroupManagement_GetConsultantGroups_Request_V1
    {
        [Newtonsoft.Json.JsonProperty]
        public string SearchString { get; set; }

        public ServerSync_ConsultantGroupManagement_GetConsultantGroups_Request_V1()
        {
            // Starts empty rather than null, so it serializes as an empty string if never set.
            SearchString = "";
        }
    }
}
