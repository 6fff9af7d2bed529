/*
 * Declares CreateNew, lookup by conversation, row ID and row type, and DeleteAll.
 */
using System;

namespace RenraTec.Models.Messaging
{
    public interface IConversationTagRepository
    {
        IConversationTag CreateNew();
        IConversationTag GetByID(Guid conversationID, Guid rowID, String rowType);
        void DeleteAll();
    }
}
