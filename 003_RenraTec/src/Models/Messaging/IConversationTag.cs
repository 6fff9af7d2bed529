using System;

namespace RenraTec.Models.Messaging
{
    // what a conversation tag looks like
    // possible rowtypes are; farm, field
    public interface IConversationTag
    {
        /// <summary>
        /// A tag is keyed by the conversation, the row and the row type.
        /// </summary>
        Guid ConversationID { get; set; }
        
        // farm or field ID
        Guid RowID { get; set; } 

        // farm or field
        String RowType { get; set; }

        String Description { get; set; }
        bool Deleted { get; set; }
        /// <summary>
        /// Marks a tag change still waiting to be sent.
        /// </summary>
        bool Unsent { get; set; }
        long DateChangedTicks { get; set; }

        bool ExistsInDatabase { get; set; }

        void Save();
        void Delete();
        bool Reload();
    }
}
