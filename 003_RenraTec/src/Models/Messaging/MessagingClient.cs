/*
 * Syncs the messaging data of a client device with a server and keeps a local copy. Conversations,
 * posts, users, tags and shares are kept in repositories taken once from the data context, and
 * each server call goes through one CropRecordsServer built in the constructor. Reads pull pages
 * from the server in loops keyed by "date changed" tick watermarks. The conversation watermark is
 * kept in the messaging settings and the post watermark is kept per conversation. Local changes
 * are saved first with Unsent set, then sent on a background task that clears Unsent only when the
 * server reports no errors. Files go through a FileSyncServer and are referenced from posts by
 * SHA-1 checksum, size and name, and JSON notifications can trigger a conversation refresh.
 */
using System.Linq;

namespace RenraTec.Models.Messaging
{
    /// <summary>
    /// Many public methods return as soon as they start a thread-pool task, so those tasks use the
    /// same server object and repository instances while the caller keeps going.
    /// </summary>
    public class MessagingClient : IMessagingClient
    {
        private ICRDataContext dataContext;
        private RenraTec.Sync.ServerInfo serverInfo;
        private IClientDeviceUser clientDeviceUser;
        /// <summary>
        /// Each call on this server passes the device user's name and SHA-256 password hash along
        /// with the request data.
        /// </summary>
        private RenraTec.Sync.CropRecordsServer server;
        private RenraTec.FileSync.FileSyncServer filesyncserver;
        /// <summary>
        /// Holds the ConversationsTicks watermark used by the conversation paging loop, and a
        /// PostsTicks value that this class only resets in ClearLocalDatabase.
        /// </summary>
        private IMessagingSettingsRepository settings;
        private IConversationRepository conversationRepository;
        private IConversationPostRepository conversationPostRepository;
        private IConversationShareRepository conversationShareRepository;
        private IConversationUserRepository conversationUserRepository;
        private IConversationTagRepository conversationTagRepository;
        private IMessagingApp messagingApp;

        /// <summary>
        /// Generated anew for each instance, so two clients in the same process report different
        /// IDs.
        /// </summary>
        private System.Guid messagingClientID = System.Guid.NewGuid();

        public MessagingClient(ICRDataContext dataContext, RenraTec.Sync.ServerInfo serverInfo, IClientDeviceUser clientDeviceUser, IMessagingApp messagingApp)
        {
            this.dataContext = dataContext;
            this.serverInfo = serverInfo;
            this.clientDeviceUser = clientDeviceUser;
            this.messagingApp = messagingApp;

            this.server = new RenraTec.Sync.CropRecordsServer(this.dataContext, this.serverInfo);
            // The file-sync server is built over this same server object and data context, so file
            // transfers and messaging calls share one connection setup.
            this.filesyncserver = new RenraTec.FileSync.FileSyncServer(this.clientDeviceUser, this.server, this.dataContext);

            // The repositories are fetched once here, and later methods use these fields rather
            // than asking the data context again.
            this.settings = dataContext.GetMessagingSettingsRepository();
            this.conversationRepository = dataContext.GetConversationRepository();
            this.conversationPostRepository = dataContext.GetConversationPostRepository();
            this.conversationShareRepository = dataContext.GetConversationShareRepository();
            this.conversationUserRepository = dataContext.GetConversationUserRepository();
            this.conversationTagRepository = dataContext.GetConversationTagRepository();
        }

        public System.Guid MessagingClientID => this.messagingClientID;

        /// <summary>
        /// Returns at once while the paging loop runs on a thread-pool task. An exception is only
        /// written to the debug log, so the caller gets no result and no error.
        /// </summary>
        public void GetConversationsFromServer(bool unsubscribedconversations)
        {
            System.Threading.Tasks.Task.Run(() =>
            {
                try
                {
                    GetConversationsFromServer2(unsubscribedconversations);
                }
                catch (System.Exception ex)
                {
                    this.dataContext.Logger.Debug("MessagingClient-->GetConversationsFromServer" + ex.ToString());
                }
            });

        }

        /// <summary>
        /// Runs the subscribed-conversation refresh, GetConversationsFromServer2 with false, on a
        /// background task and logs and swallows any exception, the same as
        /// GetConversationsFromServer(false).
        /// </summary>
        public void GetUpdatesForConversation(System.Guid conversationID)
        {
            System.Threading.Tasks.Task.Run(() =>
            {
                try
                {
                    GetConversationsFromServer2(false);
                }
                catch (System.Exception ex)
                {
                    this.dataContext.Logger.Debug("MessagingClient-->GetUpdatesForConversation" + ex.ToString());
                }
            });
        }
        /// <summary>
        /// Pages conversations from the server. In subscribed mode each request starts at the
        /// stored ConversationsTicks watermark, which advances after each page. In unsubscribed
        /// mode the request always starts at 0 and the watermark is left alone. The loop ends when
        /// the server sets NoMoreConversations, when a call reports Errors, or when the ticks about
        /// to be sent equal those just sent.
        /// </summary>
        private void GetConversationsFromServer2(bool unsubscribedconversations)
        {
            // Highest datechangedticks seen so far over all pages of this run. It starts at 0, so
            // it only ever raises the stored watermark.
            System.Int64 maxdatechangedticks = 0L;
            // Set to -1 so the first pass differs from the 0 used in unsubscribed mode and from a
            // stored watermark of 0 or more, and so always sends one request.
            System.Int64 lastgetconversationsticks = -1;
            bool finished = false;
            while (!finished)
            {
                System.Int64 usegetconversationsticks = 0;

                if (!unsubscribedconversations)
                {
                    usegetconversationsticks = this.settings.ConversationsTicks;
                }


                // Example in subscribed mode: the stored value is 500 and the page's maximum is
                // 800 with NoMoreConversations false, so the next pass reads 800 and asks again. A
                // page that moves nothing makes the next pass read 800 a second time and stop. In
                // unsubscribed mode the value is always 0, so the second pass stops and at most
                // one page is fetched.
                if (usegetconversationsticks == lastgetconversationsticks)
                {
                    finished = true;
                }
                else
                {
                    lastgetconversationsticks = usegetconversationsticks;


                    RenraTec.Sync.GetConversationsResult getconversationresult = this.server.GetConversations(this.clientDeviceUser.UserName, this.clientDeviceUser.PasswordSHA256,
                                                                                usegetconversationsticks,
                                                                                unsubscribedconversations);

                    if (!getconversationresult.Errors)
                    {
                        foreach (RenraTec.Sync.Conversation_V1 conversation_V1 in getconversationresult.Conversations)
                        {
                            // Writes the conversation with its users, tags and shares to the local
                            // repositories and returns the local conversation used for the
                            // membership check below.
                            IConversation conversation = RenraTec.Sync.CropRecordsServerSync.Conversations.Conversation_V1_Manager.SaveToDatabase(conversation_V1, conversationRepository, conversationUserRepository, conversationTagRepository, conversationShareRepository);

                            // Posts are fetched only when the current device user is an undeleted
                            // member. GetConversationPostsFromServer starts its own task, so post
                            // downloads run alongside this loop instead of inside it.
                            if (conversationRepository.GetConversationUsers(conversation).Any(t => t.UserID == this.clientDeviceUser.UserID && t.Deleted == false))
                            {
                                GetConversationPostsFromServer(conversation);
                            }

                            // Unsubscribed conversations are saved but never count toward the
                            // watermark.
                            if (!unsubscribedconversations)
                            {
                                if (maxdatechangedticks < conversation_V1.datechangedticks)
                                {
                                    maxdatechangedticks = conversation_V1.datechangedticks;
                                }
                            }
                        }
                        if (!unsubscribedconversations)
                        {
                            // Only moves the watermark forward. For example, a stored 900 with a
                            // page maximum of 800 stays 900.
                            if (this.settings.ConversationsTicks < maxdatechangedticks)
                            {
                                this.settings.ConversationsTicks = maxdatechangedticks;
                            }
                        }
                        // If the server has more pages, the loop goes on and the next pass rereads
                        // the watermark just updated.
                        finished = getconversationresult.NoMoreConversations;
                    }
                    else
                    {
                        // On an error, no ticks from this page are stored, because the watermark
                        // is written only on the success path above.
                        finished = true;
                    }
                }
            }
        }
        /// <summary>
        /// Reads only the local repository and makes no server call.
        /// </summary>
        public System.Collections.Generic.List<IConversation> Conversations()
        {
            return conversationRepository.GetConversations();
        }

        /// <summary>
        /// The text is stored locally under the conversation ID and is never sent to the server by
        /// this class.
        /// </summary>
        public System.String GetConversationUnsentText(IConversation conversation)
        {
            return conversationRepository.GetUnsentText(conversation.ConversationID);
        }
        public void SetConversationUnsentText(IConversation conversation, System.String unsentText)
        {
            conversationRepository.SetUnsentText(conversation.ConversationID, unsentText);
        }

        /// <summary>
        /// Runs the post paging loop on a background task and only logs an exception, so callers
        /// such as the conversation loop do not wait for posts.
        /// </summary>
        public void GetConversationPostsFromServer(IConversation conversation)
        {
            System.Threading.Tasks.Task.Run(() =>
            {
                try
                {
                    GetConversationPostsFromServer2(conversation);
                }
                catch (System.Exception ex)
                {
                    this.dataContext.Logger.Debug("MessagingClient-->GetConversationPostsFromServer:" + ex.ToString());
                }
            });
        }
        /// <summary>
        /// Synchronous and public, unlike its conversation counterpart. It uses the same paging
        /// scheme, but the watermark is the per-conversation post ticks kept in the conversation
        /// repository. Each saved post calls NotifyApp, so a page of N posts notifies the app N
        /// times. UpdateUnreadPosts runs once after each successful page, even an empty one.
        /// </summary>
        public void GetConversationPostsFromServer2(IConversation conversation)
        {
            System.Int64 maxdatechangedticks = 0L;
            System.Int64 lastgetconversationpoststicks = -1;
            bool finished = false;
            while (!finished)
            {
                // Read again on each pass because SetPostTicks below may have advanced it after
                // the previous page.
                System.Int64 usegetconversationpoststicks = conversationRepository.GetPostTicks(conversation.ConversationID);

                // An unchanged watermark means the last page moved nothing, so asking again would
                // repeat it.
                if (usegetconversationpoststicks == lastgetconversationpoststicks)
                {
                    finished = true;
                }
                else
                {
                    lastgetconversationpoststicks = usegetconversationpoststicks;
                    RenraTec.Sync.GetConversationPostsResult getconversationpostsresult = this.server.GetConversationPosts(this.clientDeviceUser.UserName, this.clientDeviceUser.PasswordSHA256,
                                                                    usegetconversationpoststicks, conversation.ConversationID);

                    if (!getconversationpostsresult.Errors)
                    {
                        foreach (RenraTec.Sync.ConversationPost_V1 conversationpost_v1 in getconversationpostsresult.Posts)
                        {
                            // Stores the post locally before the app is notified, so a handler
                            // that reads the repository can already see it.
                            RenraTec.Sync.CropRecordsServerSync.Conversations.ConversationPost_V1_Manager.SaveToDatabase(conversationpost_v1, conversationPostRepository);
                            this.messagingApp.NotifyApp();
                            // Tracks the maximum across all pages of this run, not just the
                            // current page.
                            if (maxdatechangedticks < conversationpost_v1.datechangedticks)
                            {
                                maxdatechangedticks = conversationpost_v1.datechangedticks;
                            }
                        }
                        conversationRepository.UpdateUnreadPosts(conversation);
                        // Forward only. Example: stored 1000 and a page maximum of 1500 store
                        // 1500, and the next pass requests from 1500.
                        if (usegetconversationpoststicks < maxdatechangedticks)
                        {
                            conversationRepository.SetPostTicks(conversation.ConversationID, maxdatechangedticks);
                        }

                        // A page that fails with Errors takes the else branch and stops without
                        // storing its ticks.
                        finished = getconversationpostsresult.NoMoreConversationPosts;
                    }
                    else
                    {
                        finished = true;
                    }
                }
            }
        }
        /// <summary>
        /// Saves locally and then sends to the server synchronously on the calling thread. The send
        /// result is not kept, and the conversation is returned either way. Unlike the other add
        /// methods, there is no Unsent flag for the conversation here.
        /// </summary>
        public IConversation AddConversation(System.String description)
        {
            IConversation conversation = conversationRepository.CreateNew();
            conversation.ConversationType = "";
            conversation.Archived = false;
            conversation.DateChangedTicks = System.DateTime.UtcNow.Ticks;
            // Created and changed times share one UtcNow reading.
            conversation.DateCreatedTicks = conversation.DateChangedTicks;
            conversation.Description = description;
            conversation.Locked = false;
            conversation.Save();
            SendConversationToServer(conversation);
            return conversation;
        }
        /// <summary>
        /// Blocks until the server replies and returns true only when the result has no Errors
        /// flag. An exception from the server call reaches the caller.
        /// </summary>
        public System.Boolean SendConversationToServer(IConversation conversation)
        {
            RenraTec.Sync.AddEditConversationResult addeditresult = this.server.AddEditConversation(this.clientDeviceUser.UserName, this.clientDeviceUser.PasswordSHA256,
                                                                        conversation);

            return !addeditresult.Errors;

        }
        /// <summary>
        /// Shared by AddPost, EditPost and RemovePost, which clear the post's Unsent flag only when
        /// this returns true.
        /// </summary>
        public System.Boolean SendConversationPostToServer(IConversationPost conversationPost)
        {
            RenraTec.Sync.AddEditConversationPostResult addeditresult = this.server.AddEditConversationPost(this.clientDeviceUser.UserName, this.clientDeviceUser.PasswordSHA256,
                                                                    conversationPost);
            return !addeditresult.Errors;
        }

        /// <summary>
        /// Adds the user, keyed by conversation and contact. An existing row that is not deleted is
        /// left as it is. A deleted row is brought back with Deleted cleared and Unsent set,
        /// keeping its stored FullName and DateChangedTicks. A missing row is created. Then any row
        /// still marked Unsent is sent in the background, which also retries a row whose earlier
        /// send failed.
        /// </summary>
        public void AddUserToConversation(IConversation conversation, System.Guid contactID, System.String FullName)
        {
            IConversationUser conversationUser = conversationUserRepository.GetByID(conversation.ConversationID, contactID);
            // GetByID returns an object even when no row exists, so ExistsInDatabase rather than a
            // null check tells the two cases apart.
            if (conversationUser.ExistsInDatabase)
            {
                if (conversationUser.Deleted == true)
                {
                    conversationUser.Deleted = false;
                    conversationUser.Unsent = true;
                    conversationUser.Save();
                }
            }
            else
            {
                conversationUser = conversationUserRepository.CreateNew();
                conversationUser.ConversationID = conversation.ConversationID;
                conversationUser.ContactID = contactID;
                conversationUser.DateChangedTicks = System.DateTime.UtcNow.Ticks;
                conversationUser.Unsent = true;
                conversationUser.FullName = FullName;
                conversationUser.Save();
            }

            // Unsent stays true when the server reports errors, so a later add or remove for the
            // same user finds it still Unsent and sends again.
            if (conversationUser.Unsent)
            {
                System.Threading.Tasks.Task.Run(() =>
                {
                    if (SendConversationUserToServer2(conversationUser) == true)
                    {
                        conversationUser.Unsent = false;
                        conversationUser.Save();
                    }
                });
            }
        }
        /// <summary>
        /// Does nothing when the repository finds no such user in the conversation.
        /// </summary>
        public void RemoveUserFromConversation(IConversation conversation, System.Guid contactID)
        {
            IConversationUser conversationUser = conversationRepository.GetConversationUser(conversation, contactID);
            if (conversationUser != null)
            {
                RemoveUserFromConversation(conversation, conversationUser);
            }


        }
        /// <summary>
        /// Soft delete: the row is kept with Deleted and Unsent set, and the removal reaches the
        /// server through the same add/edit call that adds use. A row that is already deleted but
        /// still Unsent is only resent.
        /// </summary>
        public void RemoveUserFromConversation(IConversation conversation, IConversationUser conversationUser)
        {

            if (!conversationUser.Deleted)
            {
                conversationUser.Deleted = true;
                conversationUser.Unsent = true;
                conversationUser.Save();
            }


            if (conversationUser.Unsent)
            {
                System.Threading.Tasks.Task.Run(() =>
                {

                    if (SendConversationUserToServer2(conversationUser) == true)
                    {
                        conversationUser.Unsent = false;
                        conversationUser.Save();
                    }
                });
            }

        }
        /// <summary>
        /// Sends in the background and only logs an exception. Unlike the add and remove paths, it
        /// ignores the result and never clears Unsent.
        /// </summary>
        public void SendConversationUserToServer(IConversationUser conversationUser)
        {

            System.Threading.Tasks.Task.Run(() =>
            {
                try
                {
                    SendConversationUserToServer2(conversationUser);
                }
                catch (System.Exception ex)
                {
                    this.dataContext.Logger.Debug(ex.ToString());
                }
            });

        }
        /// <summary>
        /// Synchronous, and throws to its caller. It returns true only when the server result has
        /// no Errors flag.
        /// </summary>
        private System.Boolean SendConversationUserToServer2(IConversationUser conversationUser)
        {
            RenraTec.Sync.AddEditConversationUserResult addeditresult = this.server.AddEditConversationUser(this.clientDeviceUser.UserName, this.clientDeviceUser.PasswordSHA256,
                                                                        conversationUser);

            return !addeditresult.Errors;

        }


        /// <summary>
        /// Creates a post from the device user's contact, saves it marked read and Unsent, then
        /// sends it in the background. On success the post is reloaded from storage before Unsent
        /// is cleared, so the following Save starts from the stored values.
        /// </summary>
        public void AddPost(IConversation conversation, System.String postText, System.String sha1Checksum, System.Int64 fileSize, System.String fileName)
        {
            IConversationPost conversationPost = this.conversationPostRepository.CreateNew();
            conversationPost.ConversationID = conversation.ConversationID;
            conversationPost.ContactID = this.clientDeviceUser.IContact().ContactID;
            conversationPost.CreatedBy = this.clientDeviceUser.IContact().FullName;
            conversationPost.DateChangedTicks = System.DateTime.UtcNow.Ticks;
            conversationPost.PostText = postText;
            // The post's change time and timestamp come from two separate UtcNow reads, so they
            // can differ by a few ticks.
            conversationPost.PostTimeStampTicks = System.DateTime.UtcNow.Ticks;
            conversationPost.Read = true;
            conversationPost.Unsent = true;
            // SendFile calls this with empty text and a file's checksum, length and name.
            // GetLocalFilePath and DownloadConversationPostFile later read these three fields.
            conversationPost.Sha1Checksum = sha1Checksum;
            conversationPost.FileSize = fileSize;
            conversationPost.FileName = fileName;
            conversationPost.Save();

            System.Threading.Tasks.Task.Run(() =>
            {

                if (SendConversationPostToServer(conversationPost) == true)
                {
                    conversationPost.Reload();
                    conversationPost.Unsent = false;
                    conversationPost.Save();
                }
            });
        }

        /// <summary>
        /// Only a changed text sets Modified and Unsent. Passing the same text while Unsent is
        /// already true, for example after a failed send, still resends. Unlike AddPost, there is
        /// no Reload before Unsent is cleared.
        /// </summary>
        public void EditPost(IConversationPost conversationPost, System.String newPostText)
        {
            if (conversationPost.PostText != newPostText)
            {
                conversationPost.PostText = newPostText;
                conversationPost.Unsent = true;
                conversationPost.Modified = true;
                conversationPost.Save();
            }
            if (conversationPost.Unsent)
            {
                System.Threading.Tasks.Task.Run(() =>
                {

                    if (SendConversationPostToServer(conversationPost) == true)
                    {

                        conversationPost.Unsent = false;
                        conversationPost.Save();
                    }
                });
            }


        }
        /// <summary>
        /// Soft delete like RemoveUserFromConversation: the post is kept with Deleted and Unsent
        /// set and sent through the same add/edit call. An already deleted post that is still
        /// Unsent is only resent.
        /// </summary>
        public void RemovePost(IConversationPost conversationPost)
        {

            if (!conversationPost.Deleted)
            {
                conversationPost.Deleted = true;
                conversationPost.Unsent = true;
                conversationPost.Save();
            }



            if (conversationPost.Unsent)
            {
                System.Threading.Tasks.Task.Run(() =>
                {

                    if (SendConversationPostToServer(conversationPost) == true)
                    {
                        conversationPost.Unsent = false;
                        conversationPost.Save();
                    }
                });

            }


        }
        /// <summary>
        /// An empty list does nothing. Otherwise each post is marked read and saved locally, the
        /// conversation's unread count is refreshed, and the distinct post IDs are sent in one
        /// background call. The server's reply does not change any local state.
        /// </summary>
        public void SetConversationPostsToRead(IConversation conversation, System.Collections.Generic.List<IConversationPost> unReadConversationPosts)
        {
            if (unReadConversationPosts.Count > 0)
            {
                System.Collections.Generic.List<System.Guid> unReadConversationPostIDs = new System.Collections.Generic.List<System.Guid>();
                foreach (IConversationPost conversationPost in unReadConversationPosts)
                {
                    // A post listed twice is saved twice but its ID is sent once.
                    if (!unReadConversationPostIDs.Contains(conversationPost.ConversationPostID))
                    {
                        unReadConversationPostIDs.Add(conversationPost.ConversationPostID);
                    }
                    conversationPost.Read = true;
                    conversationPost.Save();
                }

                // Runs after the local saves so the refreshed unread count includes them.
                conversationRepository.UpdateUnreadPosts(conversation);
                System.Threading.Tasks.Task.Run(() =>
                {

                    RenraTec.Sync.SetConversationPostsReadResult setconversationpostsreadresult = this.server.SetConversationPostsRead(this.clientDeviceUser.UserName, this.clientDeviceUser.PasswordSHA256,
                                                                        conversation.ConversationID, unReadConversationPostIDs, true);
                });
            }

        }
        /// <summary>
        /// Reads only the local repository. Whether deleted posts are included depends on
        /// includeDeleted.
        /// </summary>
        public System.Collections.Generic.List<IConversationPost> ConversationPosts(IConversation conversation, System.Boolean includeDeleted)
        {

            return conversationRepository.GetConversationPosts(conversation, includeDeleted);
        }


        /// <summary>
        /// Adds a tag, keyed by conversation, rowID and rowType. An existing tag that is not
        /// deleted is left as it is. A deleted tag is brought back with the new description. A
        /// missing tag is created. Any tag still Unsent is then sent in the background, and its
        /// flag is cleared on success.
        /// </summary>
        public void AddConversationTag(IConversation conversation, System.Guid rowID, System.String rowType, System.String description)
        {
            IConversationTag conversationTag = this.conversationTagRepository.GetByID(conversation.ConversationID, rowID, rowType);
            if (conversationTag.ExistsInDatabase)
            {
                if (conversationTag.Deleted == true)
                {
                    conversationTag.Deleted = false;
                    conversationTag.Unsent = true;
                    conversationTag.Description = description;
                    conversationTag.Save();
                }
            }
            else
            {
                conversationTag = this.conversationTagRepository.CreateNew();
                conversationTag.ConversationID = conversation.ConversationID;
                conversationTag.DateChangedTicks = System.DateTime.UtcNow.Ticks;
                conversationTag.RowID = rowID;
                conversationTag.RowType = rowType;
                conversationTag.Unsent = true;
                conversationTag.Description = description;
                conversationTag.Save();
            }

            if (conversationTag.Unsent)
            {
                System.Threading.Tasks.Task.Run(() =>
                {
                    if (SendConversationTagToServer2(conversationTag) == true)
                    {
                        conversationTag.Unsent = false;
                        conversationTag.Save();
                    }
                });
            }
        }
        /// <summary>
        /// Looks the tag up by conversation and rowID only, with no rowType, and does nothing when
        /// none is found.
        /// </summary>
        public void RemoveTagFromConversation(IConversation conversation, System.Guid rowID)
        {
            IConversationTag conversationTag = this.conversationRepository.GetConversationTag(conversation, rowID);
            if (conversationTag != null)
            {
                RemoveTagFromConversation(conversation, conversationTag);
            }
        }
        /// <summary>
        /// Soft delete: Deleted and Unsent are set and the tag goes out through the same add/edit
        /// call that adds use. Unsent is cleared only when the server reports no errors.
        /// </summary>
        public void RemoveTagFromConversation(IConversation conversation, IConversationTag conversationTag)
        {
            if (!conversationTag.Deleted)
            {
                conversationTag.Deleted = true;
                conversationTag.Unsent = true;
                conversationTag.Save();
            }

            if (conversationTag.Unsent)
            {
                System.Threading.Tasks.Task.Run(() =>
                {
                    if (SendConversationTagToServer2(conversationTag) == true)
                    {
                        conversationTag.Unsent = false;
                        conversationTag.Save();
                    }
                });
            }

        }
        /// <summary>
        /// Background send that only logs exceptions. It ignores the result and leaves Unsent
        /// unchanged.
        /// </summary>
        public void SendConversationTagToServer(IConversationTag conversationTag)
        {

            System.Threading.Tasks.Task.Run(() =>
            {
                try
                {
                    SendConversationTagToServer2(conversationTag);
                }
                catch (System.Exception ex)
                {
                    this.dataContext.Logger.Debug(ex.ToString());
                }
            });

        }
        /// <summary>
        /// Synchronous, and throws to its caller. It returns true only when the server result has
        /// no Errors flag.
        /// </summary>
        private System.Boolean SendConversationTagToServer2(IConversationTag conversationTag)
        {
            RenraTec.Sync.AddEditConversationTagResult addeditresult = this.server.AddEditConversationTag(this.clientDeviceUser.UserName, this.clientDeviceUser.PasswordSHA256,
                                                                        conversationTag);

            return !addeditresult.Errors;
        }


        /// <summary>
        /// Shares the conversation with a company, keyed by conversation and company ID. A deleted
        /// share is brought back with the new company name, a missing one is created, and an
        /// existing active one is left unchanged. Shares still Unsent are sent in the background,
        /// and their flag is cleared on success.
        /// </summary>
        public void AddConversationShare(IConversation conversation, System.Guid companyID, System.String companyName)
        {
            IConversationShare conversationShare = this.conversationShareRepository.GetByID(conversation.ConversationID, companyID);
            if (conversationShare.ExistsInDatabase)
            {
                if (conversationShare.Deleted == true)
                {
                    conversationShare.Deleted = false;
                    conversationShare.Unsent = true;
                    conversationShare.CompanyName = companyName;
                    conversationShare.Save();
                }
            }
            else
            {
                conversationShare = this.conversationShareRepository.CreateNew();
                conversationShare.ConversationID = conversation.ConversationID;
                conversationShare.DateChangedTicks = System.DateTime.UtcNow.Ticks;
                conversationShare.CompanyID = companyID;
                conversationShare.Unsent = true;
                conversationShare.CompanyName = companyName;
                conversationShare.Save();
            }

            if (conversationShare.Unsent)
            {
                System.Threading.Tasks.Task.Run(() =>
                {
                    if (SendConversationShareToServer2(conversationShare) == true)
                    {
                        conversationShare.Unsent = false;
                        conversationShare.Save();
                    }
                });
            }
        }

        /// <summary>
        /// Synchronous. It returns true only when the server reports no errors, and an exception
        /// reaches the caller, which here is always a background task.
        /// </summary>
        private System.Boolean SendConversationShareToServer2(IConversationShare conversationShare)
        {
            RenraTec.Sync.AddEditConversationShareResult addeditresult = this.server.AddEditConversationShare(this.clientDeviceUser.UserName, this.clientDeviceUser.PasswordSHA256,
                                                                        conversationShare);

            return !addeditresult.Errors;

        }
        /// <summary>
        /// This and the next two readers query the local repository only.
        /// </summary>
        public System.Collections.Generic.List<IConversationUser> ConversationUsers(IConversation conversation)
        {
            return conversationRepository.GetConversationUsers(conversation);

        }
        public System.Collections.Generic.List<IConversationTag> ConversationTags(IConversation conversation)
        {
            return conversationRepository.GetConversationTags(conversation);
        }
        public System.Collections.Generic.List<IConversationShare> ConversationShares(IConversation conversation)
        {
            return conversationRepository.GetConversationShares(conversation);
        }
        /// <summary>
        /// Does nothing when the conversation has no share for that company.
        /// </summary>
        public void RemoveShareFromConversation(IConversation conversation, System.Guid companyID)
        {
            IConversationShare conversationShare = conversationRepository.GetConversationShare(conversation, companyID);
            if (conversationShare != null)
            {
                RemoveShareFromConversation(conversation, conversationShare);
            }

        }
        /// <summary>
        /// Soft delete, sent in the background the same way as user and tag removals.
        /// </summary>
        public void RemoveShareFromConversation(IConversation conversation, IConversationShare conversationShare)
        {
            if (!conversationShare.Deleted)
            {
                conversationShare.Deleted = true;
                conversationShare.Unsent = true;
                conversationShare.Save();
            }

            if (conversationShare.Unsent)
            {
                System.Threading.Tasks.Task.Run(() =>
                {
                    if (SendConversationShareToServer2(conversationShare) == true)
                    {
                        conversationShare.Unsent = false;
                        conversationShare.Save();
                    }
                });
            }

        }


        /// <summary>
        /// Deletes every local messaging row, including rows still marked Unsent. It then resets
        /// both settings watermarks to 0, so the next subscribed GetConversationsFromServer pass
        /// requests from ticks 0.
        /// </summary>
        public void ClearLocalDatabase()
        {
            conversationRepository.DeleteAll();
            conversationPostRepository.DeleteAll();
            conversationUserRepository.DeleteAll();
            conversationShareRepository.DeleteAll();
            conversationTagRepository.DeleteAll();
            this.settings.PostsTicks = 0L;
            this.settings.ConversationsTicks = 0L;
        }


        /// <summary>
        /// Parses the JSON twice: first into the base type to read messagetype, then into the
        /// conversation type when it equals "Conversation". Such a notification starts a full
        /// subscribed refresh whatever its other fields say. Other message types are ignored. Parse
        /// errors and any other exceptions are swallowed, so bad input has no effect.
        /// </summary>
        public void ProcessNotificationMessage(System.String msg)
        {
            try
            {
                MessagingNotification_V1 notification = Newtonsoft.Json.JsonConvert.DeserializeObject<MessagingNotification_V1>(msg);
                if (notification.messagetype == "Conversation")
                {
                    MessagingNotification_Conversation_V1 conversations = Newtonsoft.Json.JsonConvert.DeserializeObject<MessagingNotification_Conversation_V1>(msg);

                    // Guards against the second parse returning null before the refresh is
                    // started.
                    if (conversations != null)
                    {
                        GetConversationsFromServer(false);
                    }
                }
            }
            catch (System.Exception)
            {

            }
        }
        /// <summary>
        /// Hashes the file and asks the file-sync server for an upload slot for that checksum and
        /// size. It uploads, confirms the upload, and only then adds a post that carries the
        /// checksum, length and name. If any step fails, nothing is posted and the caller is not
        /// told.
        /// </summary>
        public void SendFile(IConversation conversation, string postText, FilePathApp sourceFilePath)
        {

            string sha1Checksum = this.dataContext.IO.File.SHA1CHecksum(sourceFilePath);

            ICRFileInfo cropRecordsFileInfo = this.dataContext.IO.File.GetFileInfo(sourceFilePath);
            if (cropRecordsFileInfo.Exists)
            {

                bool fileUploaded = false;

                RenraTec.Sync.GetFileSyncFileUploadPathResult getFileAWSS3UploadPathResult = this.filesyncserver.GetFileSyncFileUploadPath(sha1Checksum, cropRecordsFileInfo.Length);
                // The success branch needs no Errors flag. An error result flagged AlreadyExists
                // is also treated as uploaded, so no upload happens but the post is still added.
                if (!getFileAWSS3UploadPathResult.Errors)
                {
                    // Both a non-empty instance ID and a non-empty upload path are required.
                    // Without them nothing is uploaded and no post is added.
                    if (getFileAWSS3UploadPathResult.FileSyncFileInstanceID != System.Guid.Empty &&
                        getFileAWSS3UploadPathResult.FileSyncFileUploadPath != "")
                    {

                        bool uploaded = this.dataContext.UploadFile(getFileAWSS3UploadPathResult.FileSyncFileUploadPath, sourceFilePath, cropRecordsFileInfo.Length);

                        if (uploaded)
                        {
                            // The confirmation uses the instance ID from the path request, and
                            // only a Success result marks the file as uploaded.
                            RenraTec.Sync.ConfirmFileSyncUploadsResult confirmFileAWSS3FileUploadResult = this.filesyncserver.ConfirmFileSyncFileUpload(getFileAWSS3UploadPathResult.FileSyncFileInstanceID);
                            if (confirmFileAWSS3FileUploadResult.Success)
                            {
                                fileUploaded = true;
                            }
                        }
                    }
                }
                else
                {
                    if (getFileAWSS3UploadPathResult.AlreadyExists == true)
                    {
                        fileUploaded = true;
                    }
                }

                if (fileUploaded)
                {
                    // The post is created only after a confirmed or already-existing upload, so
                    // its checksum and size always match a file the server returned a slot or an
                    // AlreadyExists for.
                    this.AddPost(conversation, "", sha1Checksum, cropRecordsFileInfo.Length, cropRecordsFileInfo.Name);
                }
            }
        }



        /// <summary>
        /// Blocks the calling thread. It starts an asynchronous download and polls its status every
        /// 500 ms until the status is neither Downloading nor Processing, and returns true only for
        /// Done. The target directory is created first because the download writes to a path inside
        /// it.
        /// </summary>
        public bool DownloadConversationPostFile(IConversationPost conversationPost)
        {
            bool downloaded = false;

            // The path depends only on the post ID and file name, so calling this again for the
            // same post writes to the same file.
            FilePathApp localFilePath = GetLocalFilePath(conversationPost);
            FilePathApp localDirectory = dataContext.IO.Path.GetDirectoryName(localFilePath);
            if (!dataContext.IO.Directory.Exists(localDirectory))
            {
                dataContext.IO.Directory.CreateDirectory(localDirectory);
            }

            RenraTec.Sync.GetFileSyncFileDownloadPathResult getFileAWSS3DownloadPathResult = this.filesyncserver.GetFileSyncFileDownloadPath(conversationPost.Sha1Checksum, conversationPost.FileSize);
            // The lookup uses the checksum and size stored on the post by AddPost. An error or an
            // empty download path returns false without downloading.
            if (!getFileAWSS3DownloadPathResult.Errors && getFileAWSS3DownloadPathResult.FileSyncFileDownloadPath != "")
            {
                CRFileDownloadStatus downloadStatus = this.dataContext.DownloadFileAsync(getFileAWSS3DownloadPathResult.FileSyncFileDownloadPath, localFilePath);

                // The wait has no time limit and goes on for as long as the status stays in one of
                // these two states.
                while (downloadStatus.Status == CRFileDownloadStatusEnum.Downloading || downloadStatus.Status == CRFileDownloadStatusEnum.Processing)
                {
                    System.Threading.Tasks.Task.Delay(500).Wait();
                }
                if (downloadStatus.Status == CRFileDownloadStatusEnum.Done)
                {
                    downloaded = true;
                }
            }


            return downloaded;
        }


        /// <summary>
        /// Returns an empty path when FileName is empty, null, or reduces to "", "." or "..".
        /// Otherwise the path is TempDirectory/MessagingFiles/&lt;post ID&gt;/&lt;name&gt;.
        /// Example: FileName "C:\docs\a.pdf" becomes "a.pdf" inside a folder named by the post's
        /// GUID, so two posts with the same file name do not overwrite each other.
        /// </summary>
        public FilePathApp GetLocalFilePath(IConversationPost conversationPost)
        {
            FilePathApp localFilePath = new FilePathApp("");
            // A null FileName passes this test. FileNameOnly then turns it into "", and the empty
            // path is returned.
            if (conversationPost.FileName != "")
            {
                System.String fileName = FileNameOnly(conversationPost.FileName);
                if (fileName == "" || fileName == "." || fileName == "..")
                {
                    return localFilePath;
                }
                FilePathApp localdir = this.dataContext.IO.Path.Combine(this.dataContext.TempDirectory, new FilePathApp("MessagingFiles"), new FilePathApp(conversationPost.ConversationPostID.ToString()));
                return this.dataContext.IO.Path.Combine(localdir, new FilePathApp(fileName));
            }
            return localFilePath;
        }

        /// <summary>
        /// Keeps the text after the last '/', '\' or ':'. When none is present LastIndexOfAny
        /// returns -1, and adding 1 keeps the whole string. Examples: "dir/sub\x.txt" gives
        /// "x.txt", "C:file" gives "file", and "a/" gives "".
        /// </summary>
        private static System.String FileNameOnly(System.String fileName)
        {
            if (fileName == null)
            {
                return "";
            }
            return fileName.Substring(fileName.LastIndexOfAny(new char[] { '/', '\\', ':' }) + 1);
        }


    }

    /// <summary>
    /// Base shape of a notification. It is deserialized first only to read messagetype, which
    /// defaults to "" when the JSON leaves it out, so such a payload matches no branch.
    /// </summary>
    public class MessagingNotification_V1
    {
        public System.String messagetype { get; set; }
        public MessagingNotification_V1()
        {
            this.messagetype = "";
        }
    }

    /// <summary>
    /// Parsed when messagetype is "Conversation". The constructor's values stay in place for any
    /// field missing from the JSON.
    /// </summary>
    public class MessagingNotification_Conversation_V1 : MessagingNotification_V1
    {
        /// <summary>
        /// message--this is the text that is displayed to the user.
        /// </summary>
        public System.String message { get; set; }
        public System.Guid conversationid { get; set; }
        public System.Boolean silent { get; set; }

        public MessagingNotification_Conversation_V1()
        {
            this.message = "";
            this.conversationid = System.Guid.Empty;
            this.silent = true;
        }
    }

    /// <summary>
    /// Same shape as the conversation notification plus a post ID, with the same constructor values
    /// used for missing fields.
    /// </summary>
    public class MessagingNotification_Post_V1 : MessagingNotification_V1
    {
        /// <summary>
        /// message--this is the text that is displayed to the user.
        /// </summary>
        public System.String message { get; set; }
        public System.Guid conversationid { get; set; }

        public System.Guid conversationpostid { get; set; }
        public System.Boolean silent { get; set; } 

        public MessagingNotification_Post_V1()
        {
            this.message = "";
            this.conversationid = System.Guid.Empty;
            this.conversationpostid = System.Guid.Empty;
            this.silent = true;
        }
    }
}
