using System;

namespace RenraTec.Models.Messaging
{
    // what a conversation share repository looks like
    public interface IConversationShareRepository
    {
        /// <summary>
        /// Shares are looked up by the conversation and company pair.
        /// </summary>
        IConversationShare CreateNew();
        IConversationShare GetByID(Guid conversationID, Guid companyID);
        /// <summary>
        /// Removes every share.
        /// </summary>
        void DeleteAll();
    }
}
