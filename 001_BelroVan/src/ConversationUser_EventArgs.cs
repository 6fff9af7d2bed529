/*
 * Event data for a changed conversation user: its contact, its conversation and whether it was
 * deleted.
 */
using System;

namespace BelroVan
{
    public class ConversationUser_EventArgs : CR_EventArgs
    {
        public Guid ContactID = Guid.Empty;
        public Guid ConversationID = Guid.Empty;
        public Boolean Deleted = false;
        public ConversationUser_EventArgs() : base() { }
    }
}
