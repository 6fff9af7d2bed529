/*
 * Writes a shared-conversation entry from sync data into its repository record, looked up by the
 * pair of conversation ID and company ID, then saves and returns that record.
 */
using RenraTec.Models.Messaging;

namespace RenraTec.Sync.CropRecordsServerSync.Conversations
{
	public static class ConversationShare_V1_Manager
	{
		public static IConversationShare SaveToDatabase(this ConversationShare_V1 tagv1, IConversationShareRepository conversationShareRepository)
		{
			IConversationShare conversationShare = conversationShareRepository.GetByID(tagv1.conversationid, tagv1.companyid);

			// Both parts of the lookup key are written back as well, so the saved record carries
			// the incoming IDs.
			conversationShare.ConversationID = tagv1.conversationid;
			conversationShare.CompanyID = tagv1.companyid;
			conversationShare.CompanyName = tagv1.companyname;
			conversationShare.DateChangedTicks = tagv1.datechangedticks;
			conversationShare.Deleted = tagv1.deleted;
			conversationShare.Save();

			return conversationShare;
		}
	}
}
