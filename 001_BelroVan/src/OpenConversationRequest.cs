/*
 * Screen-open request whose ScreenType defaults to "Conversation" and which carries the
 * conversation's ID.
 */
using System;

namespace BelroVan
{
    public class OpenConversationRequest : OpenScreenRequest
    {
        public override string ScreenType { get; set; } = "Conversation";
        public Guid ConversationID { get; set; } = Guid.Empty; 
    }
}
