/*
 * Adds or edits a weather station's details and uploads them to a sync server. The constructor
 * chooses add or edit mode from whether a station object was passed and sets the title. It then
 * starts LoadPageData, which records network access and, in add mode, fills latitude, longitude
 * and elevation from the device's current location. Each bound property raises a change
 * notification from its setter, so values arriving later still reach the page. The right button
 * command checks the ID and key, sends the configuration through a SyncServer built from the
 * shared navigation state, and reports the outcome, with CommandHandlerIsRunning keeping two saves
 * from overlapping.
 */
using System;
using System.Net.Http;
using System.Windows.Input;
using BelroVan.ResX;
using Device = Xamarin.Essentials;
using Xamarin.Forms;
using RenraTec;
using Xamarin.Essentials;
using RenraTec.Sync;
using System.Text.RegularExpressions;
using BelroVan.Views.QualeVex;

namespace BelroVan.Views
{
    public class QualeVexDravinixPage_ViewModel : ViewModel_Base
    {
        /// <summary>
        /// Set once in the constructor and true only when no station object was given. It selects
        /// the screen title, whether LoadPageData reads the device location, and which text the
        /// success message shows.
        /// </summary>
        private bool isAdd;
        private string _screenTitle;
        public string ScreenTitle
        {
            get
            {
                return _screenTitle;
            }
            set
            {
                _screenTitle = value;
                OnPropertyChanged("ScreenTitle");
            }
        }

        private bool hasInternetAccess;
        public bool HasInternetAccess
        {
            get
            {
                return hasInternetAccess;
            }
            set
            {
                hasInternetAccess = value;
                OnPropertyChanged("HasInternetAccess");
            }
        }

        private FieldDB fieldDB;
        public FieldDB SelectedField
        {
            get
            {
                return fieldDB;
            }
            set
            {
                fieldDB = value;
                OnPropertyChanged("SelectedField");
            }
        }

        private string latitude;
        public string Latitude
        {
            get
            {
                return latitude;
            }
            set
            {
                latitude = value;
                OnPropertyChanged("Latitude");
            }
        }

        private string longitude;
        public string Longitude
        {
            get
            {
                return longitude;
            }
            set
            {
                longitude = value;
                OnPropertyChanged("Longitude");
            }
        }

        /// <summary>
        /// Starts empty, so saving before anything is typed takes the missing-field branch in
        /// RightButtonPressed.
        /// </summary>
        private string stationId = "";

        public string StationId
        {
            get
            {
                return stationId;
            }
            set
            {
                stationId = value;
                OnPropertyChanged("StationId");
            }
        }

        private string stationKey = "";

        public string StationKey
        {
            get
            {
                return stationKey;
            }
            set
            {
                stationKey = value;
                OnPropertyChanged("StationKey");
            }
        }

        private string stationName = "";

        public string StationName
        {
            get
            {
                return stationName;
            }
            set
            {
                stationName = value;
                OnPropertyChanged("StationName");
            }
        }

        private string noInternetInstructions;
        public string NoInternetInstructions
        {
            get
            {
                return noInternetInstructions;
            }
            set
            {
                noInternetInstructions = value;
                OnPropertyChanged("NoInternetInstructions");
            }
        }
        private string noInternetInstructionsPart2;
        public string NoInternetInstructionsPart2
        {
            get
            {
                return noInternetInstructionsPart2;
            }
            set
            {
                noInternetInstructionsPart2 = value;
                OnPropertyChanged("NoInternetInstructionsPart2");
            }
        }

        private string errorMessage;
        public string ErrorMessage
        {
            get
            {
                return errorMessage;
            }
            set
            {
                errorMessage = value;
                OnPropertyChanged("ErrorMessage");
            }
        }

        public string DisplayInstructionsLine1
        {
            get
            {
                return AppResources.WaterStation_PageInstructionsLine1;
            }
        }

        public string DisplayInstructionsLine2
        {
            get
            {
                return AppResources.WaterStation_PageInstructionsLine2;
            }
        }

        /// <summary>
        /// Holds the station passed in for editing and stays null in add mode.
        /// </summary>
        private Object weatherStation;
        public Object WeatherStation
        {
            get
            {
                return weatherStation;
            }
            set
            {
                weatherStation = value;
                OnPropertyChanged("WeatherStation");
            }
        }

        private string elevation;
        public string Elevation
        {
            get
            {
                return elevation;
            }
            set
            {
                elevation = value;
                OnPropertyChanged("Elevation");
            }
        }

        /// <summary>
        /// isAdd must be set before LoadPageData runs, because that method branches on it.
        /// ErrorMessage is cleared so the page starts with no error text.
        /// </summary>
        public QualeVexDravinixPage_ViewModel(NavigationState _navigationState, Object _weatherStation) : base(_navigationState)
        {
            LeftButtonVisible = true;
            RightButtonVisible = true;

            if (_weatherStation == null)
            {
                isAdd = true;
                ScreenTitle = AppResources.WaterStation_AddScreenTitle;
            }
            else
            {
                isAdd = false;
                ScreenTitle = AppResources.WaterStation_EditScreenTitle;
                WeatherStation = _weatherStation;
            }

            ErrorMessage = "";

            LoadPageData();
        }

        /// <summary>
        /// As an async void method it is not awaited, so the constructor returns before the
        /// location arrives. The location properties fill in afterwards and notify the view then.
        /// </summary>
        private async void LoadPageData()
        {
            // Read once when the page loads. The save command tests this stored value and returns
            // without doing anything when it is false.
            HasInternetAccess = Connectivity.NetworkAccess == NetworkAccess.Internet;

            if (isAdd)
            {
                Location location = await Geolocation.GetLocationAsync();
                Latitude = location.Latitude.ToString();
                Longitude = location.Longitude.ToString();
                Elevation = location.Altitude.ToString() ;
            }

            NoInternetInstructions = String.Format(AppResources.WaterStation_NoInternetInstructions);
            // In edit mode Latitude and Longitude are not set here. String.Format renders null
            // arguments as empty text.
            NoInternetInstructionsPart2 = String.Format(AppResources.WaterStation_CurrentLocation, Latitude, Longitude);
        }

        public ICommand DisplayInstructionsPopup
        {
            get
            {
                // Each read of the property builds a new Command, so the command carries no state
                // between uses.
                return new Command(() =>
                {
                    navigationState.navigationCoordinator.DisplayPopup(new WeatherStationInstructionPopup());
                });
            }
        }

        public ICommand LeftButtonPressed
        {
            get
            {
                return new Command(() =>
                {
                    navigationState.navigationCoordinator.Back();
                });
            }
        }

        public ICommand RightButtonPressed
        {
            get
            {
                // Runs the save: it checks the connection and the reentrancy flag, validates the
                // input, uploads, and then either shows success and goes back or shows the
                // server's error.
                return new Command(async () =>
                {
                    try
                    {
                        if (!HasInternetAccess)
                        {
                            return;
                        }

                        // Stops a second tap from starting another upload while the first is still
                        // awaiting the server.
                        if (CommandHandlerIsRunning)
                            return;

                        CommandHandlerIsRunning = true;
                        ErrorMessage = "";
                        bool ProcessComplete = false;

                        // A null or empty ID or key is reported before any format check. Each
                        // early return clears the flag itself, and the finally block clears it
                        // again.
                        if (StationId == null || StationId.Length == 0 || StationKey==null || StationKey.Length == 0)
                        {
                            ErrorMessage = AppResources.WaterStation_MissingFieldEntryError;
                            CommandHandlerIsRunning = false;
                            return;
                        }
                        else if ((StationId.Length != 8) || !Regex.IsMatch(StationId, @"^[A-F0-9]"))
                        {
                            // The station ID must be exactly 8 characters long and pass the
                            // pattern test. For example, a 7-character ID stops here with the ID
                            // error.
                            ErrorMessage = AppResources.WaterStationId_EntryError;
                            CommandHandlerIsRunning = false;
                            return;
                        }
                        else if ((StationKey.Length != 5) || !Regex.IsMatch(StationKey, @"^[a-zA-Z0-9]"))
                        {
                            // The key must be exactly 5 characters long and pass its own pattern
                            // test, or the key error is shown.
                            ErrorMessage = AppResources.WaterStationKey_EntryError;
                            CommandHandlerIsRunning = false;
                            return;
                        }
                        else
                        {
                            Dravinix_UploadWeatherStationConfigurationDetails_Result_V02 qualeVexConfigurationWebServiceResult;

                            // The user comes from the navigation state's data context and stored
                            // user id. The server address is taken from the global navigation
                            // state.
                            ClientDeviceUser clientDeviceUser = new ClientDeviceUser(navigationState.DataContext, navigationState.ClientDeviceUserDB.clientdeviceuserid);
                            SyncServer syncServer = new SyncServer(Global.navigationState.CropRecordsServer);

                            if (isAdd)
                            {
                                qualeVexConfigurationWebServiceResult = await syncServer.UploadWeatherStationConfiguration_V02(clientDeviceUser, new Guid(navigationState.theFarm.ownedByCompanyID), StationName, StationId, StationKey, Convert.ToDouble(Latitude), Convert.ToDouble(Longitude), Convert.ToDouble(Elevation));
                                // Only the server's Success flag decides which message is shown
                                // next.
                                ProcessComplete = qualeVexConfigurationWebServiceResult.Result.Success;
                            }
                            else
                            {
                                qualeVexConfigurationWebServiceResult = await syncServer.UploadWeatherStationConfiguration_V02(clientDeviceUser, new Guid(navigationState.theFarm.ownedByCompanyID), StationName, StationId, StationKey, Convert.ToDouble(Latitude), Convert.ToDouble(Longitude), Convert.ToDouble(Elevation));
                            }

                            if (ProcessComplete)
                            {
                                // Awaiting the dialog keeps the page open until the user taps OK.
                                // Only after that is the flag cleared and navigation sent back.
                                await navigationState.navigationCoordinator.DisplayMessage(AppResources.WaterStation_IdComplete, isAdd ? AppResources.WaterStation_DetailsAdded : AppResources.WaterStation_DetailsUpdated, AppResources.ButtonText_Ok, null, null, null);
                                CommandHandlerIsRunning = false;
                                navigationState.navigationCoordinator.Back();
                            }
                            else
                            {
                                // The localized prefix is joined directly to the server's error
                                // text, with no separator added between them.
                                string message = AppResources.WaterStation_CouldNotAddDetails + qualeVexConfigurationWebServiceResult.Result.ErrorMessage;

                                await navigationState.navigationCoordinator.DisplayMessage(AppResources.WaterStation_SetupFailed, message, AppResources.ButtonText_Ok, null, null,null);
                                CommandHandlerIsRunning = false;
                                return;
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // Any exception ends the command quietly, with no message shown. The
                        // finally block still resets the flag so the button works again.
                        return;
                    }
                    finally
                    {
                        CommandHandlerIsRunning = false;
                    }
                });
            }
        }

    }
}
