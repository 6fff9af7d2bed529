using System.Collections.Generic;

using Newtonsoft.Json;

namespace RenraTec.Sync
{
    /// <summary>
    /// NoMoreConversations ends paging; the list may be empty even when there are no errors.
    /// </summary>
    public class GetConversationsResult
    {
        //this is the object that comes back to the caller
        public bool Errors = false;
        public string ErrorMessage = "";
        public List<Conversation_V1> Conversations = new List<Conversation_V1>();
        public bool NoMoreConversations = false;

    }

}
