/*
 * Wraps one conversation for display in a conversation list. It exposes the conversation's
 * description, channel flag, change time, a short preview of its newest post and the counterparty
 * image. The constructor keeps its own copy of the posts, sorted newest first, and works out the
 * unread flag from them, so later reads come from that snapshot rather than the caller's list.
 */
using System.ComponentModel;
using Xamarin.Forms; 
using MiveNex;
using MiveNex.Models; 
using System.Collections.Generic;
using System;
using System.Linq;

namespace BelroVan
{
    public class ConversationEntryViewModel
    {
        private MiveNex.Models.Conversation conversation;
        private bool hasUnreadPosts;
        private List<MiveNex.Models.ConversationPost> posts;
        private Guid thisUserID; 
        private ImageSource CounterpartyPhoto;

        public ConversationEntryViewModel(MiveNex.Models.Conversation conversation, Guid thisUserID, bool hasUnreadPosts, List<MiveNex.Models.ConversationPost> posts, ImageSource counterPartyImage)
        {
            this.conversation = conversation;
            this.thisUserID = thisUserID; 
            this.hasUnreadPosts = hasUnreadPosts; 
            this.posts = new List<MiveNex.Models.ConversationPost>(); 
            // Sorting by DateChangedTicks descending puts the most recently changed post at index
            // 0, which RecentPost relies on. A null posts argument makes this LINQ call throw.
            this.posts.AddRange(posts.OrderByDescending(p => p.DateChangedTicks).ToArray()); 
            // Replaces the hasUnreadPosts argument stored above. A conversation counts as unread
            // only if some post is unread and was created by a user other than thisUserID, so the
            // user's own unread posts never set the flag.
            this.hasUnreadPosts = posts.Any(p => p.Read == false && p.CreatedByUserID != thisUserID); 
            CounterpartyPhoto = counterPartyImage; 
        }

        public bool HasUnreadPosts
        {
            get { return this.hasUnreadPosts; }
            set
            {
                this.hasUnreadPosts = value;
            }
        }

        public string Description { get { return conversation.Description; } }

        /// <summary>
        /// Returns the channel flag as the text "true" or "false" rather than as a bool.
        /// </summary>
        public string IsChannel 
        { 
            get
            {
                if (!conversation.Channel)
                    return "false";
                return "true"; 
            }
        }
        public string OtherUserNames { get; set; }
        public Int64 DateChangedTicks { get { return conversation.DateChangedTicks; } }
        public MiveNex.Models.Conversation TheConversation { get { return conversation; } }
        public string RecentPost
        {
            get
            {
                string recentPost = ""; 
                // Takes at most the first 20 characters of the newest post and always appends "
                // ...". For example, "Meeting moved to Thursday" becomes "Meeting moved to Thu
                // ...". With no posts the preview is an empty string.
                if (posts.Count > 0)
                    recentPost = new string(posts[0].PostText.Take(20).ToArray()) + " ..."; 
                return recentPost; 
            }
        }

        public ImageSource UserImage
        {
            get
            {
                return CounterpartyPhoto; 
            }
            set
            {
                CounterpartyPhoto = value; 
            }
        }
    }
}
