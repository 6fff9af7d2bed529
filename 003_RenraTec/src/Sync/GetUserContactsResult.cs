/*
 * Pairs a success flag with the user contacts result, which starts null.
 */
namespace RenraTec.Sync
{
    public class GetUserContactsResult
    {
        public bool Success { get; set; }
        public ServerSync_GetUserContacts_Result_V1 result { get; set; }
    }
}
