using System;

namespace RenraTec.Models.Messaging
{
    // what a conversation post repository looks like
    public interface IConversationPostRepository
    {
        /// <summary>
        /// Makes and fetches posts.
        /// </summary>
        IConversationPost CreateNew();
        IConversationPost GetByID(Guid id);

        /// <summary>
        /// Clears every post from the local store.
        /// </summary>
        void DeleteAll();
    }
}
