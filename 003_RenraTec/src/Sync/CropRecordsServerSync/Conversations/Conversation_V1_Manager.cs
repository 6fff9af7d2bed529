/*
 * Extension method that writes a received version-1 conversation into local storage. It loads the
 * stored conversation by id, copies each field that differs and saves only if something changed.
 * It then passes every user, tag and share record to that record's own SaveToDatabase with the
 * matching repository.
 */
using RenraTec.Helper;
using RenraTec.Models.Messaging;

namespace RenraTec.Sync.CropRecordsServerSync.Conversations
{
	public static class Conversation_V1_Manager
	{
		public static IConversation SaveToDatabase(this Conversation_V1 conversationv1, IConversationRepository conversationRepository, IConversationUserRepository conversationUserRepository, IConversationTagRepository conversationTagRepository, IConversationShareRepository conversationShareRepository)
		{
			IConversation conversation = null;
			conversation = conversationRepository.GetByID(conversationv1.conversationid);

			// dirty stays false when every field already matches, so an unchanged conversation
			// causes no write.
			bool dirty = false;

			if (conversation.ConversationID != conversationv1.conversationid)
			{
				conversation.ConversationID = conversationv1.conversationid;
				dirty = true;
			}
			if (conversation.DateChangedTicks != conversationv1.datechangedticks)
			{
				conversation.DateChangedTicks = conversationv1.datechangedticks;
				dirty = true;
			}
			if (conversation.Deleted != conversationv1.deleted)
			{
				conversation.Deleted = conversationv1.deleted;
				dirty = true;
			}

			// The description is compared and stored after DecodeEncodedNonAsciiCharacters runs,
			// so the check is made against the converted text rather than the raw incoming string.
			string stringDescription = conversationv1.description.DecodeEncodedNonAsciiCharacters();
			if (conversation.Description != stringDescription)
			{
				conversation.Description = stringDescription;
				dirty = true;
			}
			if (conversation.DateCreatedTicks != conversationv1.datecreatedticks)
			{
				conversation.DateCreatedTicks = conversationv1.datecreatedticks;
				dirty = true;
			}
			if (conversation.Archived != conversationv1.archived)
			{
				conversation.Archived = conversationv1.archived;
				dirty = true;
			}
			if (conversation.Locked != conversationv1.locked)
			{
				conversation.Locked = conversationv1.locked;
				dirty = true;
			}
			if (conversation.ConversationType != conversationv1.conversationtype)
			{
				conversation.ConversationType = conversationv1.conversationtype;
				dirty = true;
			}
			if (conversation.Channel != conversationv1.channel)
			{
				conversation.Channel = conversationv1.channel;
				dirty = true;
			}

			if (dirty == true)
			{
				conversation.Save();
			}

			// Child records are saved after the parent, and even when the conversation itself was
			// unchanged and not saved.
			foreach (ConversationUser_V1 cuv1 in conversationv1.users)
			{
				cuv1.SaveToDatabase(conversationUserRepository);
			}
			foreach (ConversationTag_V1 ctv1 in conversationv1.tags)
			{
				ctv1.SaveToDatabase(conversationTagRepository);
			}
			foreach (ConversationShare_V1 csv1 in conversationv1.shares)
			{
				csv1.SaveToDatabase(conversationShareRepository);
			}

			return conversation;
		}

	}
}
