/*
 * Copies a conversation post received in sync form (ConversationPost_V1) onto a repository record
 * and saves it. The extension method gets a record from GetByID, overwrites every field from the
 * incoming object, calls Save and returns that same record. The result of GetByID is used without
 * a null check, so the repository must hand back an object or the first assignment throws.
 */
using RenraTec.Helper;
using RenraTec.Models.Messaging;

namespace RenraTec.Sync.CropRecordsServerSync.Conversations
{
	public static class ConversationPost_V1_Manager
	{
		public static IConversationPost SaveToDatabase(this ConversationPost_V1 conversationv1, IConversationPostRepository conversationPostRepository)
		{
			IConversationPost conversation = conversationPostRepository.GetByID(conversationv1.conversationid);

			conversation.ConversationPostID = conversationv1.conversationpostid;
			conversation.ConversationID = conversationv1.conversationid;
			conversation.DateChangedTicks = conversationv1.datechangedticks;
			conversation.ContactID = conversationv1.contactid;
			conversation.CreatedBy = conversationv1.createdby;
			conversation.PostTimeStampTicks = conversationv1.posttimestampticks;
			// Post text is the only field passed through a conversion,
			// DecodeEncodedNonAsciiCharacters, before it is stored; every other field is copied as
			// received.
			conversation.PostText = conversationv1.posttext.DecodeEncodedNonAsciiCharacters();
			conversation.FileReferenceID = conversationv1.filereferenceid;
			conversation.Deleted = conversationv1.deleted;
			conversation.Read = conversationv1.read;
			conversation.Sha1Checksum = conversationv1.sha1checksum;
			conversation.FileSize = conversationv1.filesize;
			conversation.FileName = conversationv1.filename;
			conversation.Modified = conversationv1.modified;
			// Save runs only after all fields are assigned, so the stored record reflects the
			// whole incoming post.
			conversation.Save();

			return conversation;
		}
	}
}
