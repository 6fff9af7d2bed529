/*
 * Event data naming a changed tag's row and conversation, and whether it was deleted.
 */
using System;

namespace BelroVan
{
    public class ConversationTag_EventArgs : CR_EventArgs
    {
        public Guid RowID = Guid.Empty;
        public Guid ConversationID = Guid.Empty;
        public Boolean Deleted = false;
        public ConversationTag_EventArgs() : base() { }
    }
}
