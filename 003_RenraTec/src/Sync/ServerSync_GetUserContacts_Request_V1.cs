/*
 * Holds the access code for a user contacts request, empty by default.
 */
namespace RenraTec.Sync
{
    public class ServerSync_GetUserContacts_Request_V1
    {
        public string AccessCode { get; set; } = "";
    }
}
