/*
 * View model for the create-account screen that adds a new farm. It exposes the farm name,
 * location and a country picked from a fixed list, plus a Task that reports whether the farm was
 * created. The accept command checks the inputs and shows an error message for any missing field.
 * Otherwise it calls the sync server's CreateFarm on a background task, using the device user's
 * credentials and the device time zone. A continuation on the captured synchronization context
 * then completes AddFarmCompletionResult with true or false. Cancel returns to login without
 * completing that task.
 */
using BelroVan;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace BelroVan
{
    //these args are Invalidated as soon as the view model is created
    public class CreateUserAccount_AddFarm2_ViewModel_Args
    {

        public CreateUserAccount_AddFarm2_ViewModel_Args()
        {
            //use args in case there's any passed value.  None presently.
        }

    }

    public class CreateUserAccount_AddFarm2_ViewModel : ViewModel_Base
    {

        public String ScreenTitle
        {
            get
            {
                return "Add New Farm";
            }
        }

        /// <summary>
        /// A caller awaits AddFarmCompletionResult to learn the outcome. A TaskCompletionSource can
        /// be completed only once; calling SetResult on an already completed source throws.
        /// </summary>
        private TaskCompletionSource<bool> _CompletionSource = new TaskCompletionSource<bool>();
        public Task<bool> AddFarmCompletionResult
        {
            get
            {
                return _CompletionSource.Task;
            }
        }

        /// <summary>
        /// Each setter raises PropertyChanged with its property name written as a literal, so
        /// renaming a property means updating that string too.
        /// </summary>
        private String _farmname;
        public String FarmName
        {
            get
            {
                return _farmname;
            }
            set
            {
                _farmname = value;
                OnPropertyChanged("FarmName");
            }
        }

        private String _location;
        public String Location
        {
            get
            {
                return _location;
            }
            set
            {
                _location = value;
                OnPropertyChanged("Location");
            }
        }

        private String _selectedcountry;
        public String SelectedCountry
        {
            get
            {
                return _selectedcountry;
            }
            set
            {
                _selectedcountry = value;
                OnPropertyChanged("SelectedCountry");
            }
        }

        /// <summary>
        /// This list is filled once in the constructor and is the source for SelectedCountry.
        /// </summary>
        private ObservableListCollection<String> countries;
        public ObservableListCollection<String> Countries
        {
            get
            {
                return countries;
            }
            set
            {
                countries = value;
                OnPropertyChanged("Countries");
            }
        }

        /// <summary>
        /// Each read of the property creates a new Command. Validation runs in order: name and
        /// location first, then country.
        /// </summary>
        public ICommand OnAcceptPressed
        {
            get
            {
                return new Command(async () =>
                {
                    // IsNullOrEmpty accepts whitespace-only text as a valid name or location.
                    if (String.IsNullOrEmpty(FarmName) || String.IsNullOrEmpty(Location))
                    {
                        await this.navigationState.navigationCoordinator.DisplayMessage(
                            "Error",
                            "You must enter a valid farm name and location!",
                            "OK",
                            "",
                            null,
                            null);
                    }
                    else if (SelectedCountry == null || SelectedCountry.Length == 0)
                    {
                        await this.navigationState.navigationCoordinator.DisplayMessage(
                            "Error",
                            "You must select a country!",
                            "OK",
                            "",
                            null,
                            null);
                    }
                    else
                    {
                        // result is captured by both the background lambda and the continuation,
                        // and the continuation reads it to choose the completion value.
                        Boolean result = false;
                        await Task.Factory.StartNew(async () =>
                        {
                            // CreateFarm receives the device user's stored username and password
                            // plus the farm fields. The time zone argument is null when
                            // Global.TimeZone_Manager is null.
                            SyncServer syncServer = new SyncServer(Global.navigationState.CropRecordsServer);
                            RenraTec.Sync.CreateFarmResult sdkCreateFarmResult = syncServer.CreateFarm(Global.navigationState.ClientDeviceUserDB.username,
                                Global.navigationState.ClientDeviceUserDB.password, FarmName, Location, Global.TimeZone_Manager?.DeviceTimeZone(), SelectedCountry);
                            // Success requires both no errors and a successful result. Any other
                            // outcome shows "Could Not Create Farm" and leaves result false.
                            if (sdkCreateFarmResult.Errors == false && sdkCreateFarmResult.Result.Success == true)
                            {
                                result = true;
                            }
                            else
                            {

                                String t = "Error";
                                String v = "Could Not Create Farm";
                                await this.navigationState.navigationCoordinator.DisplayMessage(
                                    t,
                                    v,
                                    "Ok",
                                    "",
                                    null,
                                    null);
                                result = false;

                            }

                        }).ContinueWith((Task<Task> t) =>
                        {
                            // The continuation runs on the synchronization context captured when
                            // the command executed. It turns result into the completion source's
                            // value.
                            if (result == true)
                            {
                                this._CompletionSource.SetResult(true);
                            }
                            else
                            {
                                this._CompletionSource.SetResult(false);
                            }
                        }, TaskScheduler.FromCurrentSynchronizationContext());
                    }
                });
            }
        }

        public ICommand OnCancelPressed
        {
            get
            {
                return new Command(() =>
                {
                    // Cancel goes straight back to login and leaves AddFarmCompletionResult
                    // incomplete.
                    navigationState.navigationCoordinator.ReturnToLogin();
                });
            }
        }

        /// <summary>
        /// Country options are six fixed names in this order. Accept checks only that
        /// SelectedCountry is non-empty.
        /// </summary>
        public CreateUserAccount_AddFarm2_ViewModel(NavigationState navigationState) : base(navigationState)
        {

            Countries = new ObservableListCollection<String>();
            Countries.Add("Canada");
            Countries.Add("USA");
            Countries.Add("Australia");
            Countries.Add("New Zealand");
            Countries.Add("South Africa");
            Countries.Add("Brazil");

            RefreshData();

        }

        /// <summary>
        /// Nothing to reload here; the constructor still calls this once.
        /// </summary>
        public override void RefreshData()
        {

        }


    }

}
