/*
 * Lets the user edit the current farm's name and location. Through RefreshData, the constructor
 * copies the name, location and country from the farm record into bindable properties. Accept
 * writes back only when the name or location differs from the record: it saves the farm to the
 * user database, updates the farm name in the global farm store, then navigates back. Home and
 * back use the same two-field test and, if either field changed, ask for confirmation in a dialog
 * whose callback does the navigation; with no change they navigate at once.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;

using BelroVan;

namespace BelroVan
{
    public class EditFarm_ViewModel: ViewModel_Base
    {
        private FarmDB _FarmDB;


        private string farmName;
        public string FarmName
        {
            get
            {
                return this.farmName;
            }

            set
            {
                this.farmName = value;
                this.OnPropertyChanged("FarmName");
            }
        }

        private string farmLocation;
        public string FarmLocation
        {
            get
            {
                return this.farmLocation;
            }

            set
            {
                this.farmLocation = value;
                this.OnPropertyChanged("FarmLocation");
            }
        }

        private string farmCountry;
        public string FarmCountry
        {
            get
            {
                return this.farmCountry;
            }

            set
            {
                this.farmCountry = value;
                this.OnPropertyChanged("FarmCountry");
            }
        }







        public EditFarm_ViewModel(NavigationState navigationState) : base(navigationState)
        {
            _FarmDB = navigationState.theFarm;
            this.RefreshData(); 

        }

        /// <summary>
        /// Replaces whatever is in the three properties with the stored values, and each setter
        /// raises its own change notice.
        /// </summary>
        public override void RefreshData()
        {
            FarmName = _FarmDB.farmName;
            FarmLocation = _FarmDB.location; 
            FarmCountry = _FarmDB.country;
        }


        public System.Windows.Input.ICommand CancelButtonPressed
        {
            get
            {
                return new Command(delegate ()
                {
                    navigationState.navigationCoordinator.Back();
                });
            }
        }


        public System.Windows.Input.ICommand AcceptButtonPressed
        {
            get
            {
                return new Command(delegate ()
                {

                    // Name and location are compared with the stored record to detect unsaved
                    // edits; HomeButtonClicked and BackButtonPressed use the same test.
                    if (FarmName != _FarmDB.farmName || FarmLocation != _FarmDB.location)
                    {
                        // The record is updated before saving, so both the local save and the
                        // global name update see the new values.
                        _FarmDB.farmName = FarmName;
                        _FarmDB.location = FarmLocation;
                        
                        // save to db
                        FarmDB_Manager.Save(_FarmDB, navigationState.userDatabase);
                        
                        // update the name in the global db as well
                        GlobalFarmDB_Manager.UpdateFarmName(navigationState.ClientDeviceUserDB.clientdeviceuserid.ToString(), _FarmDB.farmName, _FarmDB.farmID);
                    }
                    // Back runs whether or not anything was saved.
                    navigationState.navigationCoordinator.Back();
                });
            }
        }

        public override System.Windows.Input.ICommand HomeButtonClicked
        {
            get
            {
                return new Command(async delegate ()
                {
                    if (FarmName != _FarmDB.farmName || FarmLocation != _FarmDB.location)
                    {                   
                        // Home is reached here only through the callback handed to DisplayMessage,
                        // so this branch does not navigate by itself.
                        await navigationState.navigationCoordinator.DisplayMessage("Warning", "Are you sure you want to go Home without saving?", "Don't Go Home", "Go Home", null,
                            async delegate ()
                            {
                                await navigationState.navigationCoordinator.Home();
                            });
                    }
                    else
                    {
                        await navigationState.navigationCoordinator.Home();
                    }
                });
            }
        }

        /// <summary>
        /// Works like HomeButtonClicked but navigates Back, either inside the confirmation callback
        /// or directly when nothing changed.
        /// </summary>
        public async void BackButtonPressed()
        {
            if (FarmName != _FarmDB.farmName || FarmLocation != _FarmDB.location)
            {
                await navigationState.navigationCoordinator.DisplayMessage("Warning", "Are you sure you want to go back without saving?", "Don't Go Back", "Go Back", null,
                    delegate ()
                    {
                        navigationState.navigationCoordinator.Back();
                    });
            }
            else
            {
                navigationState.navigationCoordinator.Back();
            }
        }
    }
}
