/*
 * Declares synchronous access to conversations and their posts, shares, users and tags. It also
 * stores post ticks and unsent draft text keyed by conversation ID. DeleteAll removes them with no
 * filter.
 */
using System;
using System.Collections.Generic;

namespace RenraTec.Models.Messaging
{
    // what a conversation repository looks like
    public interface IConversationRepository
    {
        IConversation CreateNew();
        IConversation GetByID(Guid id);

        List<IConversation> GetConversations();

        List<IConversationPost> GetConversationPosts(IConversation conversation, bool includeDeleted);

        List<IConversationShare> GetConversationShares(IConversation conversation);
        /// <summary>
        /// Single lookups pair the conversation with the companyID, contactID or rowID that picks
        /// the child row.
        /// </summary>
        IConversationShare GetConversationShare(IConversation conversation, Guid companyID);

        List<IConversationUser> GetConversationUsers(IConversation conversation);
        IConversationUser GetConversationUser(IConversation conversation, Guid contactID);

        IConversationTag GetConversationTag(IConversation conversation, Guid rowID);
        List<IConversationTag> GetConversationTags(IConversation conversation);
        void DeleteAll();

        void SetPostTicks(Guid conversationID, long postTicks);
        long GetPostTicks(Guid conversationID);

        String GetUnsentText(Guid conversationID);
        void SetUnsentText(Guid conversationID, String unSentText);

        void UpdateUnreadPosts(IConversation conversation);
    }
}
