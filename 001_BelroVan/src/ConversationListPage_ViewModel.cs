/*
 * Loads the signed-in user's non-channel conversations from the server into a bindable list for a
 * conversation list page, and handles deleting, opening and starting conversations or calls.
 * RefreshData starts the load. The load clears ConversationList, downloads each conversation's
 * posts at the same time, and then fills in an avatar and counterparty names before adding each
 * entry. The create command opens a recipient picker. Its callback either builds a new text
 * conversation or starts a conference call, depending on the tag the command was invoked with. The
 * commands and the loading code share ConversationList, CurrentConversation and the navigation
 * state.
 */
using MiveNex.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BelroVan
{
    public class ConversationListPage_ViewModel : ViewModel_Base
    {
        #region Bindable Properties

        private string _groupName;
        public string GroupName
        {
            get => _groupName;
            set
            {
                _groupName = value;
                OnPropertyChanged(nameof(GroupName));
            }
        }

        ConversationEntryViewModel currentConversation = null;
        public ConversationEntryViewModel CurrentConversation
        {
            get { return currentConversation; }
            set
            {
                currentConversation = value;
                OnPropertyChanged(nameof(CurrentConversation));
            }
        }

        ObservableCollection<ConversationEntryViewModel> conversationList = null;
        public ObservableCollection<ConversationEntryViewModel> ConversationList
        {
            get
            {
                return conversationList;
            }
            set
            {
                conversationList = value;
                OnPropertyChanged(nameof(ConversationList));
            }
        }

        private bool callButtonsEnabled = true;

        public bool CallButtonsEnabled
        {
            get
            {
                return callButtonsEnabled;
            }

            set
            {
                callButtonsEnabled = value;
                OnPropertyChanged(nameof(CallButtonsEnabled));
            }
        }

        #endregion Bindable Properties


        ConversationDB _conversations;


        public ConversationListPage_ViewModel(NavigationState navigationState) : base(navigationState)
        {
            // The collection is created once here and later cleared and refilled in place, so
            // bindings to ConversationList keep the same instance.
            ConversationList = new ObservableCollection<ConversationEntryViewModel>();
            CallButtonsEnabled = true;
        }

        public override void RefreshData()
        {
            loadMessages();
        }

        private void loadMessages()
        {
            // The load runs as a task started through the task factory. The empty continuation is
            // scheduled on the synchronization context that was current when loadMessages was
            // called.
            Task.Factory.StartNew(async () =>
            {
                await GetExistingConversations().ConfigureAwait(true);
            }).ContinueWith(task =>
            {
            }, TaskScheduler.FromCurrentSynchronizationContext());

        }


        /// <summary>
        /// Fetches one conversation's posts and wraps the conversation, the device user's id and
        /// those posts in an entry view model. GetExistingConversations runs one of these per
        /// conversation at the same time.
        /// </summary>
        private async Task<ConversationEntryViewModel> DownLoadConversationPosts(MiveNex.Models.Conversation conv)
        {
            List<MiveNex.Models.ConversationPost> conversationPosts = await Conversation_Manager.GetConversationPosts(conv).ConfigureAwait(true);
            ConversationEntryViewModel entry = new ConversationEntryViewModel(conv, Global.navigationState.ClientDeviceUserDB.userid, false, conversationPosts, null);
            return entry;
        }
        /// <summary>
        /// Builds a call description and a request list from the chosen people and asks the server
        /// to start a conference call. Type "video" makes it a video call, and every other type
        /// makes a non-video one.
        /// </summary>
        private async void StartCall(List<OtherUser> otherPeople, string type)
        {
            List<Guid> usergroup = new List<Guid>();
            bool isVideo = (type == "video");
            string desc = "";
            List<MiveNex.SignalR.StartConferenceCall_Request_User_V1> userIDToCallWith = new List<MiveNex.SignalR.StartConferenceCall_Request_User_V1>();
            foreach (var c in otherPeople)
            {
                // The separator is added only before the second and later names, so two people
                // give "First Last, First Last" with no trailing comma.
                if (desc.Length > 0)
                {
                    desc += ", ";
                }
                desc += c.FirstName + " " + c.LastName;
                // Each person is requested by user id with an empty support call group id.
                userIDToCallWith.Add(new MiveNex.SignalR.StartConferenceCall_Request_User_V1()
                {
                    SupportCallGroupID = Guid.Empty,
                    UserID = c.UserID
                });
            }
            
            await CropRecordsUser_Manager.StartConferenceCall(navigationState.cropRecordsUser, desc, userIDToCallWith, isVideo, usergroup, Global.CallProvider).ConfigureAwait(true);
            Xamarin.Forms.DependencyService.Get<CallController.IXFCallController>();
            return;
        }



        /// <summary>
        /// Does nothing when no recipients were chosen. Otherwise it creates the conversation on
        /// the server, sets its description and visibility, adds each recipient and saves. Only
        /// then does it open the chat page, so the page gets the conversation after its members
        /// were added and it was saved.
        /// </summary>
        private async void CreateNewConversation(List<OtherUser> selectedRecipients, string Description, bool isPrivate)
        {
            if (selectedRecipients.Count > 0)
            {
                MiveNex.Models.Conversation newConversation = await CropRecordsUser_Manager.AddNewConversation(Global.navigationState.cropRecordsUser, false).ConfigureAwait(true);
                newConversation.Description = Description;
                // Visibility is the inverse of isPrivate, so a private conversation is made
                // non-public.
                await Conversation_Manager.MakePublic(newConversation, !isPrivate).ConfigureAwait(true);

                for (int i = 0; i < selectedRecipients.Count; i++)
                {
                    var person = selectedRecipients[i];
                    await Conversation_Manager.AddConversationUser(newConversation, person.UserID).ConfigureAwait(true);
                }
                await newConversation.Save().ConfigureAwait(true);
                navigationState.navigationCoordinator.DisplayChatPage(newConversation);
            }
        }

        #region Conversation Commands

        /// <summary>
        /// Each read returns a new command. The parameter must be a ConversationEntryViewModel, and
        /// any other value or null is ignored. Deletion happens only in the confirm callback of the
        /// warning dialog, after which RefreshData reloads the whole list.
        /// </summary>
        public System.Windows.Input.ICommand DeleteConversation
        {
            get
            {
                return new Xamarin.Forms.Command(async (object conv) =>
                {
                    ConversationEntryViewModel conversationEntry = conv as ConversationEntryViewModel;
                    
                    if(conversationEntry != null){
                        Debug.WriteLine("Gotta Delete Conversation: " + conversationEntry.Description);
                        navigationState.navigationCoordinator.DisplayMessage("Warning", "This entire conversation will be deleted. Are you sure?", "Delete It", "Do Not delete It", async () =>
                        {
                            await Conversation_Manager.DeleteConversation(conversationEntry.TheConversation);
                            this.RefreshData();
                        });

                    }


                });

            }
        }

        /// <summary>
        /// The tag selects the flow. "text" opens the recipient picker in private mode and creates
        /// a conversation. Any other tag, such as "video", starts a call with the chosen users. The
        /// picker passes the users, description and privacy choice to the callback.
        /// </summary>
        public System.Windows.Input.ICommand OnCreateConversation
        {
            get
            {
                return new Xamarin.Forms.Command<object>((object tag) =>
                {
                    string type = tag as string;

                    bool privateConversation = (type == "text");

                    navigationState.navigationCoordinator.DisplaySelectMessageRecipientsPage(new Views.Messaging.SelectedRecipientsChangedEvent( (selectedUsers, description, isPrivate) =>
                    {
                        if(type == "text")
                        {
                            CreateNewConversation(selectedUsers, description, isPrivate);
                        } else
                        {
                            StartCall(selectedUsers, type);
                        }
                    }), privateConversation);

                });

            }
        }




        public System.Windows.Input.ICommand OpenConversation
        {
            get
            {
                return new Xamarin.Forms.Command(() =>
                {
                    // Opens whichever entry is bound as CurrentConversation, so the selection must
                    // be set before this command runs.
                    navigationState.navigationCoordinator.DisplayChatPage(CurrentConversation.TheConversation);
                });
            }
        }
        #endregion



        #region load data from server into the database
        /// <summary>
        /// Rebuilds ConversationList from the server. Conversations with Channel set are skipped,
        /// and the rest are ordered by DateChangedTicks, newest first.
        /// </summary>
        private async Task GetExistingConversations()
        {
            ConversationList.Clear();

            var Conversations = (await CropRecordsUser_Manager.GetConversations(Global.navigationState.cropRecordsUser).ConfigureAwait(true)).Where(d => d.Channel == false).OrderByDescending(d => d.DateChangedTicks).ToList();

            string genericGroup = "ic_group_black_36dp.xml";
            string genericPerson = "ic_person_black_36dp.xml";
            // On other platforms the icons are referenced by their .xml resource file names, and
            // on iOS by name without an extension.
            if(Device.RuntimePlatform == "iOS")
            {
                genericGroup = "ic_group_black_36pt";
                genericPerson = "ic_person_black_36pt";
            }

            List<Task<ConversationEntryViewModel>> tasks = new List<Task<ConversationEntryViewModel>>();
            foreach(MiveNex.Models.Conversation conv in Conversations)
            {
                tasks.Add(DownLoadConversationPosts(conv));
            }
            // All post downloads run at the same time. Entries are then added in the order of the
            // tasks list, which keeps the date ordering above no matter which download finished
            // first.
            await Task.WhenAll(tasks).ConfigureAwait(true);
            foreach(Task<ConversationEntryViewModel> task in tasks)
            {
                ConversationEntryViewModel ce = task.Result;
                ImageSource userImage = null;
                string counterpartyName = "";

                // More than two members counts as a group and gets the generic group icon.
                // Otherwise the avatar and names come from the members other than the device user.
                if (ce.TheConversation.ConversationUsers.Count > 2)
                {
                    ce.UserImage = ImageSource.FromFile(genericGroup);
                } else
                {
                    var people = ce.TheConversation.ConversationUsers.Where(u => u.UserID != Global.navigationState.ClientDeviceUserDB.userid).ToList();

                    foreach (var person in people)
                    {
                        // Profile thumbnails are cached on disk as key.extension under the user's
                        // storage folder and downloaded only when that file does not exist yet. A
                        // member with no key gets the generic person icon.
                        if (person.ProfilePictureThumbnail_Key != null && person.ProfilePictureThumbnail_Key.Length > 0)
                        {
                            string filename = person.ProfilePictureThumbnail_Key + "." + person.ProfilePictureThumbnail_Extension;
                            string fullPath = System.IO.Path.Combine(Global.dataDirectory, Global.navigationState.ClientDeviceUserDB.relative_filestoragefolder, filename);
                            if (!System.IO.File.Exists(fullPath))
                            {
                                await ConversationUser_Manager.GetProfilePictureThumbnail(person, fullPath).ConfigureAwait(true);
                            }

                            userImage = ImageSource.FromFile(fullPath);
                        } else
                        {
                            userImage = ImageSource.FromFile(genericPerson);
                        }
                        // When there is more than one other member, the last one processed sets
                        // the avatar.
                        ce.UserImage = userImage;
                        // Each name is appended as " First Last, ", so one counterparty yields a
                        // leading space and a trailing comma and space in OtherUserNames.
                        counterpartyName += " " + person.FirstName + " " + person.LastName + ", ";
                    }
                    ce.OtherUserNames = counterpartyName;
                    
                }
                ConversationList.Add(ce);
            }


        }
        #endregion
    }


}
