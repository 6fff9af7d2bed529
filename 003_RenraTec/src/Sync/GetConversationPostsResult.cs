using System.Collections.Generic;

using Newtonsoft.Json;

namespace RenraTec.Sync
{
    /// <summary>
    /// NoMoreConversationPosts marks the last page and tells the caller to stop fetching.
    /// </summary>
    public class GetConversationPostsResult
    {
        //this is the object that comes back to the caller
        public bool Errors = false;
        public string ErrorMessage = "";
        public List<ConversationPost_V1> Posts = new List<ConversationPost_V1>();
        public bool NoMoreConversationPosts = false;
    }
}
