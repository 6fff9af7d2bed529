/*
 * Event data naming a changed conversation and its description, empty by default.
 */
using System;

namespace BelroVan
{
    public class Conversation_EventArgs : CR_EventArgs
    {
        public Guid ConversationID = Guid.Empty;
        public String Description = "";
        public Conversation_EventArgs() : base() { }
    }
}
