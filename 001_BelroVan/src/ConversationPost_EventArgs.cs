/*
 * Event data naming a changed post and its conversation.
 */
using System;

namespace BelroVan
{
    public class ConversationPost_EventArgs : CR_EventArgs
    {
        /// <summary>
        /// Both IDs stay Guid.Empty unless the raiser assigns them.
        /// </summary>
        public Guid ConversationPostID = Guid.Empty;
        public Guid ConversationID = Guid.Empty;
    }
}
