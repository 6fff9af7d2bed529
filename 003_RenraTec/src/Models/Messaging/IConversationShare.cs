using System;

namespace RenraTec.Models.Messaging
{
    // what a conversation share looks like
    // who the conversation is shared with
    public interface IConversationShare
    {
        /// <summary>
        /// The key is the conversation together with the company.
        /// </summary>
        Guid ConversationID { get; set; }
        Guid CompanyID { get; set; }
        String CompanyName { get; set; }
        bool Deleted { get; set; }
        long DateChangedTicks { get; set; }
        /// <summary>
        /// Marks a share change still waiting to be sent.
        /// </summary>
        bool Unsent { get; set; }

        bool ExistsInDatabase { get; set; }

        void Save();
        void Delete();
        bool Reload();
    }
}
