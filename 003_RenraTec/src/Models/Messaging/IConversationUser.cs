using System;

namespace RenraTec.Models.Messaging
{
    // looks like a conversation user
    // that would be someone with access to this conversation
    public interface IConversationUser
    {
        /// <summary>
        /// Keyed by conversation and contact.
        /// </summary>
        Guid ConversationID { get; set; }
        [Obsolete("Deprecated, moving to ContactID")]
        Guid UserID { get; set; }
        /// <summary>
        /// Use ContactID. UserID is obsolete.
        /// </summary>
        Guid ContactID { get; set; }

        String FullName { get; set; }
        bool Deleted { get; set; }
        long DateChangedTicks { get; set; }
        bool ExistsInDatabase { get; set; }

        void Save();
        void Delete();
        bool Unsent { get; set; }
        bool Reload();
    }
}
