/*
 * Query hub for conversations. It builds Conversation objects from rows and reads the related
 * post, share, user and tag rows for a conversation, turning each into its wrapper marked as
 * stored. It also keeps the postTicks column and a separate per-conversation unsent-text row up to
 * date. UpdateUnreadPosts combines GetConversationPosts with Reload and Save on the conversation
 * to keep its UnreadPosts flag matching its posts. Reads use the user database connection from the
 * data context. Apart from UpdateUnreadPosts, the writes here go straight to the tables and raise
 * no change events.
 */
using RenraTec.Models.Messaging;
using System;
using System.Collections.Generic;

namespace BelroVan
{
    public class ConversationRepository : IConversationRepository
    {
        CRDataContext dataContext;

        public ConversationRepository(CRDataContext dataContext)
        {
            this.dataContext = dataContext;
        }

        public IConversation CreateNew()
        {
            // A blank conversation; its ID must be assigned before Save can find or insert the
            // right row.
            return new Conversation(this.dataContext);
        }

        public IConversation GetByID(Guid id)
        {
            // Never null; check ExistsInDatabase on the result to tell whether the conversation
            // was found.
            return new Conversation(this.dataContext, id);
        }

        /// <summary>
        /// Returns every conversation row with no filter, so deleted and archived conversations are
        /// included; an empty table gives an empty list.
        /// </summary>
        public List<IConversation> GetConversations()
        {
            DatabaseWrapper con = dataContext.UserDatabase.getCon();

            List<IConversation> conversations = new List<IConversation>();
            List<ConversationDB> records = new List<ConversationDB>();
            string sql = @"SELECT * FROM ConversationDB";
            records = con.Query<ConversationDB>(sql);

            foreach (ConversationDB conversationDB in records)
            {
                // Rows come straight from the query, so the two-argument constructor marks each
                // wrapper as already stored.
                conversations.Add(new Conversation(dataContext, conversationDB));
            }

            return conversations;
        }
        public List<IConversationPost> GetConversationPosts(IConversation conversation, bool includeDeleted)
        {
            DatabaseWrapper con = dataContext.UserDatabase.getCon();

            List<IConversationPost> posts = new List<IConversationPost>();
            List<ConversationPostDB> records = new List<ConversationPostDB>();
            // The conversation ID is bound as its string form, matching how ConversationPost
            // stores it.
            string sql = @"SELECT * FROM ConversationPostDB Where conversationID=?";
            if (!includeDeleted)
            {
                // Added only when deleted posts are excluded; with includeDeleted true every post
                // of the conversation is returned.
                sql += " and deleted=0;";
            }
            records = con.Query<ConversationPostDB>(sql, conversation.ConversationID.ToString());
            foreach (ConversationPostDB conversationPostDB in records)
            {
                posts.Add(new ConversationPost(dataContext, conversationPostDB));
            }

            return posts;
        }

        public List<IConversationShare> GetConversationShares(IConversation conversation)
        {
            DatabaseWrapper con = dataContext.UserDatabase.getCon();

            List<IConversationShare> users = new List<IConversationShare>();
            List<ConversationShareDB> records = new List<ConversationShareDB>();
            // Unlike GetConversationPosts, deleted shares are always left out, and there is no
            // flag to include them.
            string sql = @"SELECT * FROM ConversationShareDB Where conversationID=? and deleted=0";
            records = con.Query<ConversationShareDB>(sql, conversation.ConversationID.ToString());
            foreach (ConversationShareDB conversationShareDB in records)
            {
                users.Add(new ConversationShare(dataContext, conversationShareDB));
            }

            return users;
        }

        /// <summary>
        /// Returns the first non-deleted share for the conversation and company, or null when there
        /// is none.
        /// </summary>
        public IConversationShare GetConversationShare(IConversation conversation, Guid companyID)
        {
            DatabaseWrapper con = dataContext.UserDatabase.getCon();

            IConversationShare conversationShare = null;
            List<ConversationShareDB> records = new List<ConversationShareDB>();
            string sql = @"SELECT * FROM ConversationShareDB Where conversationID=? and companyID=? and deleted=0";
            records = con.Query<ConversationShareDB>(sql, conversation.ConversationID.ToString(), companyID.ToString());
            if (records != null && records.Count > 0)
            {
                // Later matches, if any exist, are ignored.
                conversationShare = new ConversationShare(dataContext, records[0]);
            }

            return conversationShare;
        }


        /// <summary>
        /// Active (deleted=0) user rows of the conversation, each wrapped as a stored
        /// ConversationUser; no matches gives an empty list.
        /// </summary>
        public List<IConversationUser> GetConversationUsers(IConversation conversation)
        {
            DatabaseWrapper con = dataContext.UserDatabase.getCon();

            List<IConversationUser> users = new List<IConversationUser>();
            List<ConversationUserDB> records = new List<ConversationUserDB>();
            string sql = @"SELECT * FROM ConversationUserDB Where conversationID=? and deleted=0";
            records = con.Query<ConversationUserDB>(sql, conversation.ConversationID.ToString());
            foreach (ConversationUserDB conversationUserDB in records)
            {
                users.Add(new ConversationUser(dataContext, conversationUserDB));
            }

            return users;
        }

        /// <summary>
        /// First non-deleted user row matching both IDs, or null when nothing matches.
        /// </summary>
        public IConversationUser GetConversationUser(IConversation conversation, Guid userID)
        {
            DatabaseWrapper con = dataContext.UserDatabase.getCon();

            IConversationUser conversationUser = null;
            List<ConversationUserDB> records = new List<ConversationUserDB>();
            string sql = @"SELECT * FROM ConversationUserDB Where conversationID=? and userid=? and deleted=0";
            records = con.Query<ConversationUserDB>(sql, conversation.ConversationID.ToString(), userID.ToString());
            if (records != null && records.Count > 0)
            {
                conversationUser = new ConversationUser(dataContext, records[0]);
            }

            return conversationUser;
        }
        /// <summary>
        /// The userID argument is matched against the rowID column of ConversationTagDB, together
        /// with the conversation ID; returns null when nothing matches.
        /// </summary>
        public IConversationTag GetConversationTag(IConversation conversation, Guid userID)
        {
            DatabaseWrapper con = dataContext.UserDatabase.getCon();

            IConversationTag conversationTag = null;
            List<ConversationTagDB> records = new List<ConversationTagDB>();
            string sql = @"SELECT * FROM ConversationTagDB Where conversationID=? and rowID=? and deleted=0";
            records = con.Query<ConversationTagDB>(sql, conversation.ConversationID.ToString(), userID.ToString());
            if (records != null && records.Count > 0)
            {
                conversationTag = new ConversationTag(dataContext, records[0]);
            }

            return conversationTag;
        }

        /// <summary>
        /// Non-deleted tags of the conversation; deleted tags are not returned.
        /// </summary>
        public List<IConversationTag> GetConversationTags(IConversation conversation)
        {
            DatabaseWrapper con = dataContext.UserDatabase.getCon();

            List<IConversationTag> tags = new List<IConversationTag>();
            List<ConversationTagDB> records = new List<ConversationTagDB>();
            string sql = @"SELECT * FROM ConversationTagDB Where conversationID=? and deleted=0";
            records = con.Query<ConversationTagDB>(sql, conversation.ConversationID.ToString());
            foreach (ConversationTagDB conversationTagDB in records)
            {
                tags.Add(new ConversationTag(dataContext, conversationTagDB));
            }

            return tags;
        }

        /// <summary>
        /// Clears only the conversation table; post, share, user, tag and unsent-text rows stay,
        /// and no events are raised.
        /// </summary>
        public void DeleteAll()
        {
            UserDatabase userDatabase = dataContext.UserDatabase;
            DatabaseWrapper con = userDatabase.getCon();

            con.Query<ConversationPostDB>("delete from ConversationDB");
        }

        /// <summary>
        /// Writes postTicks directly to the stored row, bypassing Conversation.Save, so no change
        /// event fires; an unknown ID does nothing.
        /// </summary>
        public void SetPostTicks(Guid conversationID, long postTicks)
        {
            UserDatabase userDatabase = dataContext.UserDatabase;
            DatabaseWrapper con = userDatabase.getCon();

            // Only the first matching row is updated.
            List<ConversationDB> records = con.Query<ConversationDB>("select * from ConversationDB where conversationID=?", conversationID);
            if (records != null && records.Count > 0)
            {
                ConversationDB conversationDB = records[0];
                conversationDB.postTicks = postTicks;
                con.Update(conversationDB, conversationDB.GetType());
            }
        }
        /// <summary>
        /// Returns 0 when the conversation has no row.
        /// </summary>
        public long GetPostTicks(Guid conversationID)
        {
            // 0 is also what a caller sees for a missing conversation, so it cannot be told apart
            // from a stored value of 0.
            long postTicks = 0;
            List<ConversationDB> records = dataContext.UserDatabase.getCon().Query<ConversationDB>("select * from ConversationDB where conversationID=?", conversationID);
            if (records != null && records.Count > 0)
            {
                ConversationDB conversationDB = records[0];
                postTicks = conversationDB.postTicks;
            }
            return postTicks;
        }

        /// <summary>
        /// Returns an empty string when no unsent-text row exists for the conversation.
        /// </summary>
        public string GetUnsentText(Guid conversationID)
        {
            string unsentText = "";
            List<ConversationUnsentDB> records = dataContext.UserDatabase.getCon().Query<ConversationUnsentDB>("select * from ConversationUnsentDB where conversationID=?", conversationID);
            if (records != null && records.Count > 0)
            {
                ConversationUnsentDB conversationUnsentDB = records[0];
                unsentText = conversationUnsentDB.unsentText;
            }
            return unsentText;
        }

        /// <summary>
        /// Upsert keyed on conversationID: the first matching row gets the new text, and otherwise
        /// a new row is inserted.
        /// </summary>
        public void SetUnsentText(Guid conversationID, string unSentText)
        {
            bool Update_Occured = false;
            // Each statement here calls getCon() again rather than keeping one connection, as the
            // other methods do.
            List<ConversationUnsentDB> records = dataContext.UserDatabase.getCon().Query<ConversationUnsentDB>("select * from ConversationUnsentDB where conversationID=?", conversationID);
            if (records != null && records.Count > 0)
            {
                ConversationUnsentDB conversationUnsentDB = records[0];
                conversationUnsentDB.unsentText = unSentText;
                dataContext.UserDatabase.getCon().Update(conversationUnsentDB, conversationUnsentDB.GetType());
                Update_Occured = true;
            }
            if (!Update_Occured)
            {
                ConversationUnsentDB conversationUnsentDB = new ConversationUnsentDB();
                conversationUnsentDB.conversationID = conversationID.ToString();
                conversationUnsentDB.unsentText = unSentText;
                dataContext.UserDatabase.getCon().Insert(conversationUnsentDB, conversationUnsentDB.GetType());
            }
        }

        /// <summary>
        /// Sets the conversation's UnreadPosts to whether any non-deleted post is unread, and saves
        /// only when the flag actually changes.
        /// </summary>
        public void UpdateUnreadPosts(IConversation conversation)
        {
            bool foundItem = false;
            // Deleted posts are excluded, so an unread post that was deleted does not keep the
            // flag set.
            List<IConversationPost> posts = GetConversationPosts(conversation, false);
            foreach (IConversationPost post in posts)
            {
                if (!post.Read)
                {
                    foundItem = true;
                    // The scan stops at the first unread post, since one is enough to set the
                    // flag.
                    break;
                }
            }
            // For example, with UnreadPosts false and one unread post, foundItem is true, so the
            // conversation is reloaded, set to true and saved, raising an Update event; with no
            // change, nothing is written.
            if (conversation.UnreadPosts != foundItem)
            {
                // Reload re-reads the stored row before the flag is changed, so Save writes
                // current column values; it also throws away any unsaved edits the caller made to
                // this conversation.
                conversation.Reload();
                conversation.UnreadPosts = foundItem;
                conversation.Save();
            }
        }
    }
}
