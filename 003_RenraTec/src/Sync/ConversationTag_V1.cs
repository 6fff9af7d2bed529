/*
 * Holds one tag linking a conversation to a row given by rowid and the rowtype string, with a
 * description, change ticks and a deleted flag, all cleared by the constructor.
 */
using System;

namespace RenraTec.Sync
{
	public class ConversationTag_V1
    {
		public Guid conversationid { get; set; }
		public Guid rowid { get; set; }
		public long datechangedticks { get; set; }
		public bool deleted { get; set; }
		public string rowtype { get; set; }
		public string description { get; set; }

		public ConversationTag_V1()
        {
			conversationid = Guid.Empty;
			rowid = Guid.Empty;
			datechangedticks = 0;
			deleted = false;
			rowtype = "";
			description = "";
		}
    }
}
