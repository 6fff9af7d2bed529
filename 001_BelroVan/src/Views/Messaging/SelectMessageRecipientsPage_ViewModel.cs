/*
 * Backs a page for choosing message recipients. It loads other users into PotentialRecipients,
 * tracks the chosen ones in selectedRecipients through ToggleRecipientCommand, and passes that
 * list with Description and IsPrivate to the caller's callback when AcceptButtonPressed runs. The
 * caller's SelectMessageRecipients_Args also sets ShowSettings. The constructor starts
 * RefreshData, which fills the collection asynchronously, so it can still be empty just after
 * construction.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using MiveNex.Models;

namespace BelroVan.Views.Messaging
{
    public class SelectMessageRecipientsPage_ViewModel : ViewModel_Base
    {
        bool isPrivate;
        string description;
        ObservableCollection<OtherUser> potentialRecipients;

        bool showSettings;


        public bool IsPrivate
        {
            get
            {
                return isPrivate;
            }
            set
            {
                isPrivate = value;
                OnPropertyChanged("IsPrivate");
            } 
        }

        public string Description
        {
            get { return description; }
            set
            {
                description= value;
                OnPropertyChanged("Description");
            }
        }


        public ObservableCollection<OtherUser> PotentialRecipients
        {
            get { return potentialRecipients; }
            set
            {
                potentialRecipients = value;
                OnPropertyChanged("potentialRecipients");
            }
        }


        public bool ShowSettings
        {
            get
            {
                return showSettings;
            }
            set
            {
                showSettings = value;
                OnPropertyChanged("ShowSettings");
            }
        }


        /// <summary>
        /// Passed to the callback by reference, so toggles made after Accept change the same list
        /// the callback received.
        /// </summary>
        public List<OtherUser> selectedRecipients;

        SelectMessageRecipients_Args args;
        /// <summary>
        /// Both collections are created before RefreshData runs so that its Clear and Add calls
        /// have a target.
        /// </summary>
        public SelectMessageRecipientsPage_ViewModel(NavigationState navigationState, SelectMessageRecipients_Args _args) : base(navigationState)
        {
            args = _args;
            PotentialRecipients = new ObservableCollection<OtherUser>();

            selectedRecipients = new List<OtherUser>();

            IsPrivate = false;

            ShowSettings = args.showSettings;

            RefreshData();
        }

        /// <summary>
        /// Being async void, this returns to the caller at the first await and cannot be awaited.
        /// Clearing first keeps repeated refreshes from duplicating users. The user comes from
        /// Global.navigationState, not the state passed to the constructor.
        /// </summary>
        public async override void RefreshData()
        {
            PotentialRecipients.Clear();
            var users = await MiveNex.Models.CropRecordsUser_Manager.GetOtherPublicUsers(Global.navigationState.cropRecordsUser, "").ConfigureAwait(false);
            foreach(var user in users)
            {
                PotentialRecipients.Add(user);
            }
        }


        public ICommand CancelButtonPressed
        {
            get
            {
                // Each read of the property builds a new Command instance.
                return new Command(() =>
                {
                });
            }
        }

        public ICommand AcceptButtonPressed
        {
            get
            {
                return new Command(() =>
                {
                    // With no args or no callback, accepting does nothing.
                    if (args != null)
                    {
                        args.callback?.Invoke(selectedRecipients, Description, IsPrivate);
                    }


                });
            }
        }

        public ICommand ToggleRecipientCommand
        {
            get
            {
                return new Command<object>((object recip) =>
                {

                    // Parameters that are not OtherUser are ignored. Matching uses Equals, so
                    // tapping user A twice first adds A and then removes it, leaving the list
                    // empty.
                    OtherUser recipient = recip as OtherUser;
                    if(recipient != null)
                    {
                        var exists = selectedRecipients.Where(r => r.Equals(recipient)).FirstOrDefault();
                        if(exists != null)
                        {
                            selectedRecipients.Remove(exists);
                        }
                        else
                        {
                            selectedRecipients.Add(recipient);
                        }

                        
                    }



                });
            }
        }
    }


    public class SelectMessageRecipients_Args
    {

        public bool showSettings { get; set; }

        /// <summary>
        /// Receives the selected list, Description and IsPrivate, in that order.
        /// </summary>
        public SelectedRecipientsChangedEvent callback { get; set; }
    }
}
