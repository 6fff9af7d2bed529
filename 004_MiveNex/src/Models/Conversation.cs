/*
 * Wraps the conversation, invite, post and member records that the hub exchanges, exposing them as
 * properties with empty-string, Guid.Empty, zero or false defaults when no record is wrapped. Each
 * wrapper keeps the CropRecordsUser it came from, and all network work goes through that user's
 * Hub. Save methods push the wrapped record and adopt the reply. The extension classes fetch and
 * add posts, add members, send invites, mark posts read and download attachments and pictures.
 * Downloads follow one pattern: check that a key and a nonzero size are known, ask the hub for a
 * download path, then hand that path to WebHelper.DownloadFile.
 */
using MiveNex.SignalR;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MiveNex.Models
{
    public class Conversation
    {
        internal Conversation_V1 conversation_V1;
        internal CropRecordsUser cropRecordsUser;
        internal Conversation(CropRecordsUser cropRecordsUser, Conversation_V1 conversation_V1)
        {
            this.cropRecordsUser = cropRecordsUser;
            this.conversation_V1 = conversation_V1;
        }

        public Guid ConversationID
        {
            get { return conversation_V1?.conversationid ?? System.Guid.Empty; }
        }

        public string Description
        {
            get { return conversation_V1?.description ?? ""; }
            set { if (conversation_V1 != null) { conversation_V1.description = value; } }
        }

        public long DateChangedTicks
        {
            get { return conversation_V1?.datechangedticks ?? 0; }
            set { if (conversation_V1 != null) { conversation_V1.datechangedticks = value; } }
        }

        /// <summary>
        /// Builds a new list of new wrappers on every read, so adding to or removing from the
        /// returned list does not change the conversation; with no wrapped record the list is
        /// empty.
        /// </summary>
        public List<ConversationUser> ConversationUsers
        {
            get
            {
                List<ConversationUser> users = new List<ConversationUser>();
                if (conversation_V1 != null)
                {
                    foreach (ConversationUser_V1 cu_V1 in conversation_V1.users)
                    {
                        users.Add(new ConversationUser(cropRecordsUser, cu_V1));
                    }
                }
                return users;
            }
        }

        public bool Channel
        {
            get { return conversation_V1?.channel ?? false; }
            set { if (conversation_V1 != null) { conversation_V1.channel = value; } }
        }

        /// <summary>
        /// Unlike the getters, this reads conversation_V1 directly, so it needs a wrapped record.
        /// The archived and locked flags are sent exactly as held in the record, since this class
        /// offers no setters for them. A null reply keeps the local record and its edits.
        /// </summary>
        public async Task Save()
        {
            Conversation_V1 new_conversation_V1 = await cropRecordsUser.Hub.AddEditConversation(conversation_V1.conversationid, conversation_V1.description, conversation_V1.archived, conversation_V1.locked, conversation_V1.channel);
            if (new_conversation_V1 != null)
            {
                conversation_V1 = new_conversation_V1;
            }
        }
    }

    public class ConversationInvite
    {
        internal ConversationInvite_V1 conversationinvite_V1;
        internal CropRecordsUser cropRecordsUser;
        internal ConversationInvite(CropRecordsUser cropRecordsUser, ConversationInvite_V1 conversationinvite_V1)
        {
            this.cropRecordsUser = cropRecordsUser;
            this.conversationinvite_V1 = conversationinvite_V1;
        }

        public Guid ConversationInviteID
        {
            get { return conversationinvite_V1?.conversationinviteid ?? System.Guid.Empty; }
        }

        public Guid ConversationID
        {
            get { return conversationinvite_V1?.conversationid ?? System.Guid.Empty; }
        }

        public long DateCreatedTicks
        {
            get { return conversationinvite_V1?.datecreatedticks ?? 0; }
            set { if (conversationinvite_V1 != null) { conversationinvite_V1.datecreatedticks = value; } }
        }

        public string ConversationDescription
        {
            get { return conversationinvite_V1?.conversationdescription ?? ""; }
            set { if (conversationinvite_V1 != null) { conversationinvite_V1.conversationdescription = value; } }
        }

        /// <summary>
        /// Sends only the invite id and returns the hub's answer unchanged; the invite object
        /// itself is neither updated nor removed.
        /// </summary>
        public async Task<bool> AcceptInvitation()
        {
            bool accepted = await cropRecordsUser.Hub.AcceptConversationInvite(conversationinvite_V1.conversationinviteid);
            return accepted;
        }
    }

    public class ConversationPost
    {
        internal ConversationPost_V1 conversationpost_V1;
        internal CropRecordsUser cropRecordsUser;
        internal ConversationPost(CropRecordsUser cropRecordsUser, ConversationPost_V1 conversationpost_V1)
        {
            this.cropRecordsUser = cropRecordsUser;
            this.conversationpost_V1 = conversationpost_V1;
        }

        public Guid ConversationID
        {
            get { return conversationpost_V1?.conversationid ?? System.Guid.Empty; }
        }

        public Guid ConversationPostID
        {
            get { return conversationpost_V1?.conversationpostid ?? System.Guid.Empty; }
        }

        public string CreatedBy
        {
            get { return conversationpost_V1?.createdby ?? ""; }
        }

        public Guid CreatedByUserID
        {
            get { return conversationpost_V1?.createdbyuserid ?? System.Guid.Empty; }
        }

        public string PostText
        {
            get { return conversationpost_V1?.posttext ?? ""; }
            set { if (conversationpost_V1 != null) { conversationpost_V1.posttext = value; } }
        }

        public long DateChangedTicks
        {
            get { return conversationpost_V1?.datechangedticks ?? 0; }
        }

        public long PostTimeStampTicks
        {
            get { return conversationpost_V1?.posttimestampticks ?? 0; }
        }

        /// <summary>
        /// Reflects the read state as of when this record was fetched; SetPostRead and SetPostsRead
        /// do not update it.
        /// </summary>
        public bool Read
        {
            get { return conversationpost_V1?.read ?? false; }
        }

        public bool Modified
        {
            get { return conversationpost_V1?.modified ?? false; }
        }

        /// <summary>
        /// Serves as the storage key that GetAttachment passes to the hub together with FileSize.
        /// </summary>
        public string Sha1Checksum
        {
            get { return conversationpost_V1?.sha1checksum ?? ""; }
        }

        public long FileSize
        {
            get { return conversationpost_V1?.filesize ?? 0; }
        }

        public string FileName
        {
            get { return conversationpost_V1?.filename ?? ""; }
        }

        /// <summary>
        /// Guid.Empty marks a top-level post; the reply overloads of AddConversationPost set it to
        /// the parent's id.
        /// </summary>
        public Guid ParentConversationPostID
        {
            get { return conversationpost_V1?.parentconversationpostid ?? System.Guid.Empty; }
            set { if (conversationpost_V1 != null) { conversationpost_V1.parentconversationpostid = value; } }
        }

        /// <summary>
        /// Resends the current attachment name, reference id, size and checksum alongside any
        /// edited text and flags; a null reply leaves the local record unchanged.
        /// </summary>
        public async Task Save()
        {
            ConversationPost_V1 new_conversationPost_V1 = await cropRecordsUser.Hub.AddEditConversationPost(conversationpost_V1.conversationpostid, conversationpost_V1.conversationid, conversationpost_V1.deleted, conversationpost_V1.filename, conversationpost_V1.filereferenceid, conversationpost_V1.filesize, conversationpost_V1.modified, conversationpost_V1.posttext, conversationpost_V1.sha1checksum, conversationpost_V1.parentconversationpostid);
            if (new_conversationPost_V1 != null)
            {
                conversationpost_V1 = new_conversationPost_V1;
            }
        }

        /// <summary>
        /// Sends filePath in place of the file name, reference id, size and checksum that Save
        /// sends, then adopts the reply, so after a successful call those attachment properties
        /// come from the hub's returned record.
        /// </summary>
        public async Task SaveWithNewAttachment(string filePath)
        {
            ConversationPost_V1 new_conversationPost_V1 = await cropRecordsUser.Hub.AddEditConversationPostWithAttachment(conversationpost_V1.conversationpostid, conversationpost_V1.conversationid, conversationpost_V1.deleted, conversationpost_V1.modified, conversationpost_V1.posttext, filePath, conversationpost_V1.parentconversationpostid);
            if (new_conversationPost_V1 != null)
            {
                conversationpost_V1 = new_conversationPost_V1;
            }
        }
    }

    public static class ConversationPost_Manager
    {
        public static async Task<bool> GetAttachment(this ConversationPost conversationPost, string destinationFilePath)
        {
            bool retval = false;
            // An empty checksum or a zero size means the post has no attachment, so this returns
            // false before any hub call.
            if (conversationPost.Sha1Checksum != "" && conversationPost.FileSize != 0)
            {
                string requestURI = await conversationPost.cropRecordsUser.Hub.GetFileSyncFileDownloadPath(conversationPost.Sha1Checksum, conversationPost.FileSize);
                // An empty download path also gives false; otherwise the result is DownloadFile's
                // success flag.
                if (requestURI != "")
                {
                    retval = MiveNex.Helper.WebHelper.DownloadFile(requestURI, destinationFilePath);
                }
            }
            return retval;
        }

        public static async Task<bool> SetPostRead(this ConversationPost conversationPost)
        {
            // Wraps the single id in a list because the hub call marks a batch of posts within one
            // conversation.
            List<Guid> conversationPostIDs = new List<Guid>();
            conversationPostIDs.Add(conversationPost.ConversationPostID);
            return await conversationPost.cropRecordsUser.Hub.SetPostsRead(conversationPost.ConversationID, conversationPostIDs);
        }
    }

    public class ConversationUser
    {
        internal ConversationUser_V1 conversationuser_V1;
        internal CropRecordsUser cropRecordsUser;
        internal ConversationUser(CropRecordsUser cropRecordsUser, ConversationUser_V1 conversationuser_V1)
        {
            this.cropRecordsUser = cropRecordsUser;
            this.conversationuser_V1 = conversationuser_V1;
        }

        public Guid ConversationID
        {
            get { return conversationuser_V1?.conversationid ?? System.Guid.Empty; }
        }

        public Guid UserID
        {
            get { return conversationuser_V1?.userid ?? System.Guid.Empty; }
        }

        public string FirstName
        {
            get { return conversationuser_V1?.firstname ?? ""; }
            set { if (conversationuser_V1 != null) { conversationuser_V1.firstname = value; } }
        }

        public string LastName
        {
            get { return conversationuser_V1?.lastname ?? ""; }
            set { if (conversationuser_V1 != null) { conversationuser_V1.lastname = value; } }
        }

        public bool IsAdmin
        {
            get { return conversationuser_V1?.isadmin ?? false; }
            set { if (conversationuser_V1 != null) { conversationuser_V1.isadmin = value; } }
        }

        public bool IsReadOnly
        {
            get { return conversationuser_V1?.isreadonly ?? false; }
            set { if (conversationuser_V1 != null) { conversationuser_V1.isreadonly = value; } }
        }

        /// <summary>
        /// Picture fields are read-only and feed ConversationUser_Manager, which applies the same
        /// key-and-size check before any download.
        /// </summary>
        public string ProfilePicture_Key
        {
            get { return conversationuser_V1?.profilepicture_key ?? ""; }
        }

        public long ProfilePicture_Size
        {
            get { return conversationuser_V1?.profilepicture_size ?? 0; }
        }

        public string ProfilePicture_Extension
        {
            get { return conversationuser_V1?.profilepicture_extension ?? ""; }
        }

        public string ProfilePictureThumbnail_Key
        {
            get { return conversationuser_V1?.profilepicturethumbnail_key ?? ""; }
        }

        public long ProfilePictureThumbnail_Size
        {
            get { return conversationuser_V1?.profilepicturethumbnail_size ?? 0; }
        }

        public string ProfilePictureThumbnail_Extension
        {
            get { return conversationuser_V1?.profilepicturethumbnail_extension ?? ""; }
        }
    }

    public static class ConversationUser_Manager
    {
        public static async Task<bool> GetProfilePicture(this ConversationUser conversationUser, string destinationFilePath)
        {
            bool retval = false;
            if (conversationUser.ProfilePicture_Key != "" && conversationUser.ProfilePicture_Size != 0)
            {
                string requestURI = await conversationUser.cropRecordsUser.Hub.GetFileSyncFileDownloadPath(conversationUser.ProfilePicture_Key, conversationUser.ProfilePicture_Size);
                if (requestURI != "")
                {
                    retval = MiveNex.Helper.WebHelper.DownloadFile(requestURI, destinationFilePath);
                }
            }
            return retval;
        }

        public static async Task<bool> GetProfilePictureThumbnail(this ConversationUser conversationUser, string destinationFilePath)
        {
            bool retval = false;
            // Same steps as GetProfilePicture, using the thumbnail key and size.
            if (conversationUser.ProfilePictureThumbnail_Key != "" && conversationUser.ProfilePictureThumbnail_Size != 0)
            {
                string requestURI = await conversationUser.cropRecordsUser.Hub.GetFileSyncFileDownloadPath(conversationUser.ProfilePictureThumbnail_Key, conversationUser.ProfilePictureThumbnail_Size);
                if (requestURI != "")
                {
                    retval = MiveNex.Helper.WebHelper.DownloadFile(requestURI, destinationFilePath);
                }
            }
            return retval;
        }
    }

    public static class Conversation_Manager
    {
        public static async Task<List<ConversationPost>> GetConversationPosts(this Conversation conversation)
        {
            List<ConversationPost> retval = new List<ConversationPost>();
            // Passes 0 and 0 for the hub's two numeric arguments and wraps each returned record
            // with the same user, keeping the hub's order.
            List<ConversationPost_V1> conversationpost_V1s = await conversation.cropRecordsUser.Hub.GetConversationPosts(conversation.ConversationID, 0, 0);
            foreach (ConversationPost_V1 conversationPost_V1 in conversationpost_V1s)
            {
                retval.Add(new ConversationPost(conversation.cropRecordsUser, conversationPost_V1));
            }
            return retval;
        }

        public static async Task<ConversationPost> AddConversationPost(this Conversation conversation, string postText)
        {
            // The post id is generated here with Guid.NewGuid, so each call creates a distinct
            // post. Attachment fields go out empty (empty name and checksum, Guid.Empty reference,
            // size 0), deleted and modified are false, and a Guid.Empty parent makes it top-level.
            // Returns null when the hub returns null.
            ConversationPost_V1 conversationPost_V1 = await conversation.cropRecordsUser.Hub.AddEditConversationPost(Guid.NewGuid(), conversation.ConversationID, false, "", Guid.Empty, 0, false, postText, "", Guid.Empty);
            if (conversationPost_V1 != null)
            {
                return new ConversationPost(conversation.cropRecordsUser, conversationPost_V1);
            }
            return null;
        }

        public static async Task<ConversationPost> AddConversationPost(this Conversation conversation, string postText, ConversationPost parentConversationPost)
        {
            // Same as the text-only overload except that the parent's ConversationPostID is sent,
            // making the new post a reply; parentConversationPost must not be null.
            ConversationPost_V1 conversationPost_V1 = await conversation.cropRecordsUser.Hub.AddEditConversationPost(Guid.NewGuid(), conversation.ConversationID, false, "", Guid.Empty, 0, false, postText, "", parentConversationPost.ConversationPostID);
            if (conversationPost_V1 != null)
            {
                return new ConversationPost(conversation.cropRecordsUser, conversationPost_V1);
            }
            return null;
        }

        public static async Task<ConversationPost> AddConversationPost(this Conversation conversation, string postText, string filePath)
        {
            // Uses the attachment upload call with a fresh post id, deleted and modified false,
            // and no parent.
            ConversationPost_V1 conversationPost_V1 = await conversation.cropRecordsUser.Hub.AddEditConversationPostWithAttachment(Guid.NewGuid(), conversation.ConversationID, false, false, postText, filePath, Guid.Empty);
            if (conversationPost_V1 != null)
            {
                return new ConversationPost(conversation.cropRecordsUser, conversationPost_V1);
            }
            return null;
        }

        public static async Task<ConversationPost> AddConversationPost(this Conversation conversation, string postText, string filePath, ConversationPost parentConversationPost)
        {
            // Attachment variant of a reply: a fresh post id, the file path, and the parent's id,
            // so parentConversationPost must not be null.
            ConversationPost_V1 conversationPost_V1 = await conversation.cropRecordsUser.Hub.AddEditConversationPostWithAttachment(Guid.NewGuid(), conversation.ConversationID, false, false, postText, filePath, parentConversationPost.ConversationPostID);
            if (conversationPost_V1 != null)
            {
                return new ConversationPost(conversation.cropRecordsUser, conversationPost_V1);
            }
            return null;
        }

        public static async Task<ConversationUser> AddConversationUser(this Conversation conversation, Guid userID)
        {
            // Adds the given user to this conversation with false for the hub's third flag;
            // returns null when the hub returns nothing.
            ConversationUser_V1 conversationUser_V1 = await conversation.cropRecordsUser.Hub.AddEditConversationUser(userID, conversation.ConversationID, false);
            if (conversationUser_V1 != null)
            {
                return new ConversationUser(conversation.cropRecordsUser, conversationUser_V1);
            }
            return null;
        }

        public static async Task<bool> InviteAnotherUser(this Conversation conversation, Guid otherUserID, bool grantAdminPermissions, bool grantReadOnlyPermissions)
        {
            // Both invite methods forward the conversation id and the admin and read-only flags;
            // this one names the invitee by user id, the next by email, and each returns the hub's
            // result.
            return await conversation.cropRecordsUser.Hub.InviteAnotherUser(conversation.ConversationID, otherUserID, grantAdminPermissions, grantReadOnlyPermissions);
        }

        public static async Task<bool> InviteAnotherUserByEmail(this Conversation conversation, string otherUsersEmail, bool grantAdminPermissions, bool grantReadOnlyPermissions)
        {
            return await conversation.cropRecordsUser.Hub.InviteAnotherUserByEmail(conversation.ConversationID, otherUsersEmail, grantAdminPermissions, grantReadOnlyPermissions);
        }

        public static async Task<bool> MakePublic(this Conversation conversation, bool isPublic)
        {
            return await conversation.cropRecordsUser.Hub.MakeConversationPublic(conversation.ConversationID, isPublic);
        }

        /// <summary>
        /// Collects the ids in the order given; an empty list is still sent to the hub as an empty
        /// batch.
        /// </summary>
        public static async Task<bool> SetPostsRead(this Conversation conversation, List<ConversationPost> conversationPosts)
        {
            List<Guid> conversationPostIDs = new List<Guid>();
            foreach (ConversationPost conversationPost in conversationPosts)
            {
                conversationPostIDs.Add(conversationPost.ConversationPostID);
            }
            return await conversation.cropRecordsUser.Hub.SetPostsRead(conversation.ConversationID, conversationPostIDs);
        }

        /// <summary>
        /// Only the hub is told; this Conversation object keeps its record unchanged.
        /// </summary>
        public static async Task<bool> DeleteConversation(this Conversation conversation)
        {
            return await conversation.cropRecordsUser.Hub.DeleteConversation(conversation.ConversationID);
        }
    }
}
