/*
 * Carries a notification's title, body, type, conversation ID and user ID as strings; the
 * constructor sets each one to empty so none starts as null.
 */
using System;

namespace BelroVan
{
    public class CRNotificationMessage
    {
        public String Title { get; set; }
        public String Body { get; set; }
        public string MessageType { get; set; }
        public string ConversationID { get; set; }
        public string UserID { get; set; }
        public CRNotificationMessage()
        {
            Title = "";
            Body = "";
            MessageType = "";
            ConversationID = "";
            UserID = "";
        }
    }
}
