/*
 * Holds one company share of a conversation: conversation and company IDs, company name, change
 * ticks and a deleted flag, all cleared by the constructor.
 */
using System;

namespace RenraTec.Sync
{
	public class ConversationShare_V1
    {
		public Guid conversationid { get; set; }
		public Guid companyid { get; set; }
		public long datechangedticks { get; set; }
		public bool deleted { get; set; }
		public string companyname { get; set; }

		public ConversationShare_V1()
        {
			conversationid = Guid.Empty;
			companyid = Guid.Empty;
			datechangedticks = 0;
			deleted = false;
			companyname = "";
		}
    }
}
