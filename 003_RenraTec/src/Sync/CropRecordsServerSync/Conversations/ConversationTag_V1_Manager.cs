/*
 * Stores a conversation tag received in sync form: the record is fetched by conversation ID, row
 * ID and row type together, each field is overwritten from tagv1, and the record is saved and
 * returned.
 */
using RenraTec.Models.Messaging;

namespace RenraTec.Sync.CropRecordsServerSync.Conversations
{
	public static class ConversationTag_V1_Manager
	{
		public static IConversationTag SaveToDatabase(this ConversationTag_V1 tagv1, IConversationTagRepository conversationTagRepository)
		{
			IConversationTag conversationTag = conversationTagRepository.GetByID(tagv1.conversationid, tagv1.rowid, tagv1.rowtype);

			conversationTag.ConversationID = tagv1.conversationid;
			conversationTag.RowID = tagv1.rowid;
			conversationTag.RowType = tagv1.rowtype;
			conversationTag.Description = tagv1.description;
			conversationTag.DateChangedTicks = tagv1.datechangedticks;
			// Deleted is copied as a flag, so a deleted tag is still saved, with the flag set.
			conversationTag.Deleted = tagv1.deleted;
			conversationTag.Save();

			return conversationTag;
		}
	}
}
