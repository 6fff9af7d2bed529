/*
 * Declares CreateNew, lookup by conversation and contact ID, and DeleteAll.
 */
using System;

namespace RenraTec.Models.Messaging
{
    public interface IConversationUserRepository
    {
        IConversationUser CreateNew();
        IConversationUser GetByID(Guid conversationID, Guid contactID);
        void DeleteAll();
    }
}
