/*
 * Read-only view of one hub channel record: each property reads the wrapped Channel_V1 and gives
 * Guid.Empty, an empty string or zero whenever that record is null.
 */
using MiveNex.SignalR;
using System;

namespace MiveNex.Models
{
    /// <summary>
    /// Wraps one channel record from the hub, read through like OtherConversation.
    /// </summary>
    public class Channel
    {
        internal Channel_V1 channel_V1;
        internal CropRecordsUser cropRecordsUser;
        internal Channel(CropRecordsUser cropRecordsUser, Channel_V1 channel_V1)
        {
            this.cropRecordsUser = cropRecordsUser;
            this.channel_V1 = channel_V1;
        }
        public Guid ConversationID { get { return channel_V1?.conversationid ?? Guid.Empty; } }
        public string Description { get { return channel_V1?.description ?? ""; } }
        public long DateCreatedTicks { get { return channel_V1?.datecreatedticks ?? 0; } }
    }
}
