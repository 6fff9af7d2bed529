using System;
using System.Collections.Generic;

namespace RenraTec.Models.Messaging
{
    /// <summary>
    /// The messaging entry point the app uses. It works on the local database and syncs with the
    /// server.
    /// </summary>
    public interface IMessagingClient
    {
        // gets the unique id for this messaging client
        Guid MessagingClientID { get; }

        // retrieves a list of conversations already downloaded
        List<IConversation> Conversations();

        // used to perform the affluent REST api to send pending conversation changes to the server
        // and retrieve remote conversation changes from the server
        void GetUpdatesForConversation(Guid conversationID);

        // used to perform the affluent REST api to send pending conversation changes to the server
        // and retrieve remote conversation changes from the server
        void GetConversationsFromServer(bool allConversations);

        // creates and adds a new conversation to this message service
        IConversation AddConversation(String description);

        // Sends this conversation to our server.  Needed after the first save
        bool SendConversationToServer(IConversation conversation);

        // get and Set unsent text.  This is not sent back and forth.  Used to save the users draft message
        String GetConversationUnsentText(IConversation conversation);
        /// <summary>
        /// The draft is stored only on this device.
        /// </summary>
        void SetConversationUnsentText(IConversation conversation, String unsentText);

        // list of posts on this conversation
        List<IConversationPost> ConversationPosts(IConversation conversation, bool includeDeleted);

        // all posts on this conversation.	Used to send pending changes to the server and to receive new changes from 
        // the server
        void GetConversationPostsFromServer(IConversation conversation);

        // Adds a new post to the conversation
        void AddPost(IConversation conversation, String postText, String sha1Checksum, long fileSize, string fileName);

        // Edit an existing post
        void EditPost(IConversationPost conversationPost, String postText);
        // remove an exiting post from the conversation
        // if post has been sent to the server, marks as deleted so it can be removed on all devices
        // post must be scheduled to be sent back to the server at next get service call
        void RemovePost(IConversationPost conversationPost);
        /// <summary>
        /// Marks only the posts passed in as read.
        /// </summary>
        void SetConversationPostsToRead(IConversation conversation, List<IConversationPost> unReadConversationPosts);

        // list of users on this conversation
        List<IConversationUser> ConversationUsers(IConversation conversation);
        /// <summary>
        /// The name is stored with the contact so the user can be shown without another lookup.
        /// </summary>
        void AddUserToConversation(IConversation conversation, Guid contactID, String FullName);
        /// <summary>
        /// One overload takes the user row, the other only its contact id.
        /// </summary>
        void RemoveUserFromConversation(IConversation conversation, IConversationUser conversationUser);
        void RemoveUserFromConversation(IConversation conversation, Guid contactID);

        // list of tags on this conversation
        // tags are database rows tagged as specific to this conversation
        List<IConversationTag> ConversationTags(IConversation conversation);
        /// <summary>
        /// rowType is farm or field, and rowID is that farm's or field's id.
        /// </summary>
        void AddConversationTag(IConversation conversation, Guid rowID, String rowType, String description);
        /// <summary>
        /// One overload takes the tag row, the other only its row id.
        /// </summary>
        void RemoveTagFromConversation(IConversation conversation, IConversationTag conversationTag);
        void RemoveTagFromConversation(IConversation conversation, Guid rowID);

        // list of conversation shared with other companies
        List<IConversationShare> ConversationShares(IConversation conversation);
        /// <summary>
        /// The company name is stored with the share for display.
        /// </summary>
        void AddConversationShare(IConversation conversation, Guid companyID, String CompanyName);
        /// <summary>
        /// One overload takes the share row, the other only its company id.
        /// </summary>
        void RemoveShareFromConversation(IConversation conversation, IConversationShare conversationShare);
        void RemoveShareFromConversation(IConversation conversation, Guid companyID);

        // removes all the data from the local sqlite database
        // while this is strictly a local db operation
        // it will trigger a sync on all the data
        void ClearLocalDatabase();

        // used by the app to pass an azure messaging notification to the messaging client
        // to have it request an update and interrupt the app to tell it there are updates to display
        void ProcessNotificationMessage(String msg);

        // conversation posts can now include a file that is saved to the file sync service under the General Conversations folder
        void SendFile(IConversation conversation, String postText, FilePathApp filePath);

        // returns true if downloaded and passed the sha1 checksum
        bool DownloadConversationPostFile(IConversationPost conversationPost);

        // where the file will go if in the fileSyncFile collection
        FilePathApp GetLocalFilePath(IConversationPost conversationPost);
    }
}
