/*
 * Wraps one ConversationPost for the chat list, pairing it with the current user's ID and a photo
 * given at construction. Text, author, date and direction are read from the post on each access,
 * and nothing is cached.
 */
using MiveNex;
using MiveNex.Models;
using System;
using Xamarin.Forms;

namespace BelroVan.Views.Messaging
{
    using ConversationPost = MiveNex.Models.ConversationPost;
    public class ChatPagePostViewModel
    {
        private ConversationPost conversationPost;
        private Guid thisUserID;
        private ImageSource UserPhoto;
        
        public string PostText
        {
            get
            {
                return conversationPost.PostText;
            }
        }

        public string CreatedBy
        {
            get
            {
                return conversationPost.CreatedBy;
            }
        }

        public bool IsIncoming
        {
            get
            {
                // A post counts as outgoing only when its creator ID equals the user ID passed to
                // the constructor; any other creator makes it incoming.
                return conversationPost.CreatedByUserID != thisUserID;
            }
        }

        public DateTime PostDate
        {
            get
            {                
                // DateChangedTicks is read as UTC ticks and shown in the device's local time zone,
                // so the change time is shown, not a separate creation time.
                return new DateTime(this.conversationPost.DateChangedTicks, DateTimeKind.Utc).ToLocalTime();
            }
        }

        public ImageSource UserImage
        {
            get
            {
                return this.UserPhoto;
            }
        }

        public ConversationPost Post
        {
            get
            {
                return conversationPost;
            }
        }

        public ChatPagePostViewModel(ConversationPost conversationPost, Guid thisUserID, ImageSource userImage)
        {
            this.conversationPost = conversationPost;
            this.thisUserID = thisUserID;                       
            this.UserPhoto = userImage;
        }
    }
}
