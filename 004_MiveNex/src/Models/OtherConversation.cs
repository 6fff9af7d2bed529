/*
 * Wraps a conversation record of type OtherConversation_V1, so callers see a fixed ID plus an
 * editable description and creation ticks. Getters fall back to Guid.Empty, an empty string or 0
 * when no record is held, and setters then do nothing.
 */
using MiveNex.SignalR;
using System;

namespace MiveNex.Models
{
    public class OtherConversation
    {
        internal OtherConversation_V1 otherconversation_V1;
        internal CropRecordsUser cropRecordsUser;
        internal OtherConversation(CropRecordsUser cropRecordsUser, OtherConversation_V1 otherconversation_V1)
        {
            this.cropRecordsUser = cropRecordsUser;
            this.otherconversation_V1 = otherconversation_V1;
        }
        public Guid ConversationID
        {
            get
            {
                return otherconversation_V1?.conversationid ?? Guid.Empty;
            }
        }
        public string Description
        {
            get { return otherconversation_V1?.description ?? ""; }
            set
            {
                if (otherconversation_V1 != null)
                {
                    otherconversation_V1.description = value;
                }
            }
        }
        /// <summary>
        /// Setting this writes straight into the held record, so the change is visible to anything
        /// else that holds the same record.
        /// </summary>
        public long DateCreatedTicks
        {
            get { return otherconversation_V1?.datecreatedticks ?? 0; }
            set
            {
                if (otherconversation_V1 != null)
                {
                    otherconversation_V1.datecreatedticks = value;
                }
            }
        }
    }
}
