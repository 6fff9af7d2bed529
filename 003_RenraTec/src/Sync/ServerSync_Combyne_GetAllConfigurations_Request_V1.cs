/*
 * Request with no members; under OptIn it serializes to an empty JSON object.
 */
namespace RenraTec.Sync
{
    [Newtonsoft.Json.JsonObject((Newtonsoft.Json.MemberSerialization.OptIn))]
    public class ServerSync_Combyne_GetAllConfigurations_Request_V1
    {
        public ServerSync_Combyne_GetAllConfigurations_Request_V1()
        {
        }
    }
}
