/*
 * Event data for a changed conversation share.
 */
using System;

namespace BelroVan
{
    public class ConversationShare_EventArgs : CR_EventArgs
    {
        public Guid CompanyID = Guid.Empty;
        public Guid ConversationID = Guid.Empty;
        /// <summary>
        /// Carries the deleted flag that ConversationShare passes when it raises its events.
        /// </summary>
        public bool Deleted;
    }
}
