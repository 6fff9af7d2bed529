/*
 * Backs a chat screen by holding one conversation, a display string of its participants and an
 * observable list of post view models for the page to bind to. Construction runs RefreshData,
 * which builds the participant names, downloads any missing thumbnail files, caches an image per
 * user and then reloads the posts. Posts are fetched, marked read when any exist, sorted oldest
 * first and wrapped with the device user's id and the author's cached image. The send command
 * posts text with or without an attachment, clears the inputs and reloads the list.
 */
using BelroVan.Views.Messaging;
using MiveNex.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Input;
using Xamarin.Forms;

namespace BelroVan.Views.Chat
{
    using Conversation = MiveNex.Models.Conversation;
    using ConversationPost = MiveNex.Models.ConversationPost;
    using ConversationUser = MiveNex.Models.ConversationUser;
    public class ChatPage_ViewModel : ViewModel_Base
    {
        private Conversation chat;
        public Conversation Chat
        {
            get
            {
                return chat;
            }

            set
            {
                chat = value;
                OnPropertyChanged("Chat");
            }
        }

        ObservableCollection<ChatPagePostViewModel> postList;
        public ObservableCollection<ChatPagePostViewModel> PostList
        {
            get
            {
                return postList;
            }
            set
            {
                postList = value;
                OnPropertyChanged("PostList");
            }
        }

        private string newMessageContent;
        public string NewMessageContent
        {
            get
            {
                return newMessageContent;
            }
            set
            {
                newMessageContent = value;
                OnPropertyChanged("NewMessageContent");
            }

        }

        private string _fileAttachment;
        public string FileAttachment
        {
            get
            {
                return _fileAttachment;
            }
            set
            {
                _fileAttachment = value;
                OnPropertyChanged("FileAttachment");
            }
        }
        private bool sendingChat;
        public bool SendingChat
        {
            get
            {
                return sendingChat;
            }
            set
            {
                sendingChat = value;
                OnPropertyChanged("SendingChat");
            }
        }
        private string chatParticipants;
        public string ChatParticipants
        {
            get
            {
                return chatParticipants;

            }
            set
            {
                chatParticipants = value;
                OnPropertyChanged("ChatParticipants");
            }
        }
        /// <summary>
        /// Thumbnail images keyed by user id. RefreshData fills this and LoadConversationPosts
        /// reads it; users without a thumbnail key get no entry, so their posts carry a null image.
        /// </summary>
        private Dictionary<Guid, ImageSource> UserPhotos = new Dictionary<Guid, ImageSource>();

        public ChatPage_ViewModel(NavigationState navigationState, Conversation _chat) : base(navigationState)
        {
            SendingChat = false;
            Chat = _chat;
            // The list must exist before RefreshData runs, because LoadConversationPosts clears it
            // and adds to it.
            PostList = new ObservableCollection<ChatPagePostViewModel>();
            RefreshData();
        }

        /// <summary>
        /// This is async void, so the constructor does not wait for it, and the participant text
        /// and posts arrive after construction returns.
        /// </summary>
        public override async void RefreshData()
        {
            var s1 = new StringBuilder();
            foreach (ConversationUser person in Chat.ConversationUsers)
            {
                // Each name is followed by ", ", so two participants give "Ann Lee, Bo Ray, " with
                // a trailing separator.
                s1.Append(person.FirstName + " " + person.LastName + ", ");
                if (person.ProfilePictureThumbnail_Key != null && person.ProfilePictureThumbnail_Key.Length > 0)
                {
                    var filename = person.ProfilePictureThumbnail_Key + "." + person.ProfilePictureThumbnail_Extension;
                    var fullPath = Path.Combine(Global.dataDirectory,
                                        Global.navigationState.ClientDeviceUserDB.relative_filestoragefolder,
                                        filename);
                    // The thumbnail is downloaded only when its file is absent, so a stored file
                    // is reused on later refreshes.
                    if (!File.Exists(fullPath))
                    {
                        await ConversationUser_Manager.GetProfilePictureThumbnail(person, fullPath).ConfigureAwait(true);
                    }
                    ImageSource is1 = ImageSource.FromFile(fullPath);
                    this.UserPhotos[person.UserID] = is1;
                }
            }
            ChatParticipants = s1.ToString();
            // This runs after the loop so UserPhotos is filled before posts look up their authors'
            // images.
            LoadConversationPosts();
        }
        private async void LoadConversationPosts()
        {
            // The list is cleared first so that a reload after sending replaces the posts rather
            // than appending to them.
            PostList.Clear();
            List<ConversationPost> listOfPosts = await Conversation_Manager.GetConversationPosts(Chat).ConfigureAwait(true);
            if (listOfPosts.Count > 0)
            {
                // Posts are marked read only when the fetch returned at least one.
                await Conversation_Manager.SetPostsRead(Chat, listOfPosts).ConfigureAwait(true);
            }
            // Sorting by tick timestamp puts the oldest post first; for example, ticks 200 and 100
            // are listed as 100, then 200.
            foreach (ConversationPost post in listOfPosts
                                                .OrderBy(p => p.PostTimeStampTicks)
                                                .ToList<ConversationPost>())
            {
                ImageSource image = null;
                if (UserPhotos.ContainsKey(post.CreatedByUserID))
                {
                    image = UserPhotos[post.CreatedByUserID];
                }
                PostList.Add(new ChatPagePostViewModel(post, Global.navigationState.ClientDeviceUserDB.userid, image));
            }
        }

        public ICommand SaveChatDescriptionCommand
        {
            get
            {
                return new Command(async () =>
               {
                   await Chat.Save().ConfigureAwait(true);
               });
            }
        }


        public ICommand SendChat
        {
            get
            {
                return new Command(async () =>
               {
                   SendingChat = true;
                   Chat.DateChangedTicks = DateTime.Now.Ticks;
                   // A non-empty attachment path takes the attachment route. If no file exists at
                   // that path, no post is added, but the inputs are still cleared below.
                   if (FileAttachment != null && FileAttachment.Length > 0)
                   {
                       if (File.Exists(FileAttachment))
                       {
                           await Conversation_Manager.AddConversationPost(Chat, NewMessageContent, FileAttachment).ConfigureAwait(true);
                       }
                   }
                   else
                   {
                       await Conversation_Manager.AddConversationPost(Chat, NewMessageContent).ConfigureAwait(true);
                   }
                   this.NewMessageContent = "";
                   this.FileAttachment = "";
                   // This call is async void and not awaited, so SendingChat becomes false before
                   // the reload finishes.
                   LoadConversationPosts();
                   SendingChat = false;
               });
            }
        }
    }
}
