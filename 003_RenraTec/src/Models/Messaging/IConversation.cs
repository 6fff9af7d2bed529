/*
 * Describes a conversation with creation and change ticks, a description, and delete, archive and
 * lock flags. It also has a type string and a channel flag, with synchronous Save, Delete and
 * Reload.
 */
using System;

namespace RenraTec.Models.Messaging
{
    // what a conversation looks like
    public interface IConversation
    {
        Guid ConversationID { get; set; }
        long DateChangedTicks { get; set; }
        bool Deleted { get; set; }
        String Description { get; set; }
        long DateCreatedTicks { get; set; }
        bool Archived { get; set; }
        bool Locked { get; set; }
        String ConversationType { get; set; }
        Boolean Channel { get; set; }

        bool ExistsInDatabase { get; set; }
        /// <summary>
        /// PostTicks has no setter here; IConversationRepository exposes SetPostTicks by
        /// conversation ID.
        /// </summary>
        long PostTicks { get; }

        void Save();
        void Delete();
        bool Reload();
        Boolean UnreadPosts { get; set; }
    }
}
