using Newtonsoft.Json;


namespace RenraTec.Sync
{
    /// <summary>
    /// Reports only whether an error occurred; there is no payload.
    /// </summary>
    public class SetConversationPostsReadResult
    {
        //this is the object that comes back to the caller
        public bool Errors = false;
        public string ErrorMessage = "";
    }
}
