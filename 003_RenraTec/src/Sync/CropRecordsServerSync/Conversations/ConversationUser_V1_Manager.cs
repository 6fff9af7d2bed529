/*
 * Saves a conversation participant from sync data: the record is fetched by conversation and
 * contact ID, its fields are overwritten, and a display name is built from the first and last name
 * before Save is called.
 */
using System.Collections.Generic;
using RenraTec.Models.Messaging;

namespace RenraTec.Sync.CropRecordsServerSync.Conversations
{
	public static class ConversationUser_V1_Manager
	{
		public static IConversationUser SaveToDatabase(this ConversationUser_V1 conversationv1, IConversationUserRepository conversationUserRepository)
		{
			IConversationUser conversationUser = conversationUserRepository.GetByID(conversationv1.conversationid, conversationv1.contactid);

			conversationUser.ConversationID = conversationv1.conversationid;
			conversationUser.ContactID = conversationv1.contactid;
			conversationUser.DateChangedTicks = conversationv1.datechangedticks;
			conversationUser.Deleted = conversationv1.deleted;
			
			// Only non-empty name parts are joined, so no stray space appears: "Ann" and "Lee"
			// give "Ann Lee", "Ann" with "" gives "Ann", and two empty names give "".
			List<string> nameParts = new List<string>();
			if (conversationv1.firstname != "") { nameParts.Add(conversationv1.firstname); }
			if (conversationv1.lastname != "") { nameParts.Add(conversationv1.lastname); }

			conversationUser.FullName = string.Join(" ", nameParts);

			conversationUser.Save();

			return conversationUser;
		}
	}
}
