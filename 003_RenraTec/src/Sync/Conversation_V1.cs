/*
 * Holds a conversation with its description, type string, created and changed ticks, its deleted,
 * archived, locked and channel flags, and its users, tags and shares.
 */
using System;
using System.Collections.Generic;

namespace RenraTec.Sync
{
	public class Conversation_V1
    {
		public Guid conversationid { get; set; } = Guid.Empty;
		public string description { get; set; } = "";
		public long datechangedticks { get; set; }
		public bool deleted { get; set; }
		public long datecreatedticks { get; set; }
		public string conversationtype { get; set; } = "";
		/// <summary>
		/// The lists start empty, not null, so they can be looped over or added to at once.
		/// </summary>
		public List<ConversationUser_V1> users { get; set; } = new List<ConversationUser_V1>();
		public List<ConversationTag_V1> tags { get; set; } = new List<ConversationTag_V1>();
		public List<ConversationShare_V1> shares { get; set; } = new List<ConversationShare_V1>();
		public bool archived { get; set; } 
		public bool locked { get; set; }
		public bool channel { get; set; }
	}
}
