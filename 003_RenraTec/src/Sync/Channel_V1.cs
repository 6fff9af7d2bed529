/*
 * Plain data holders for a conversation invite, a channel and another conversation. Each carries a
 * conversation ID, a text and a creation time in ticks, and its strings start empty and its Guids
 * at Guid.Empty rather than null.
 */
using System;

namespace RenraTec.Sync
{
	public class ConversationInvite_V1
    {
		public Guid conversationinviteid { get; set; } = Guid.Empty;
		public Guid conversationid { get; set; } = Guid.Empty;
		public string invitedby { get; set; } = ""; 
		public string conversationdescription { get; set; } = ""; 
		public long datecreatedticks { get; set; }
    }

	public class Channel_V1
    {
		public Guid conversationid { get; set; } = Guid.Empty;
		public string description { get; set; } = "";
		public long datecreatedticks { get; set; }
    }

	public class OtherConversation_V1
    {
		public Guid conversationid { get; set; } = Guid.Empty;
		public string description { get; set; } = "";
		public long datecreatedticks { get; set; }
    }

}
