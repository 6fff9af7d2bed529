/*
 * Backs the Combyne settings screen by asking the crop records server about the company's Combyne
 * link and SYBEBEX certification, then turning the answers into bindable text, flags and an image.
 * Construction loads the company that owns the current farm and fires two unawaited server checks
 * that fill the status properties. The login command fetches a login URL, shows it in a web screen
 * and starts a timer that polls the link status until a valid token appears or the poll limit
 * passes. The disconnect command removes the token and resets the same flags the checks set.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using BelroVan.ResX;
using RenraTec.Sync;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BelroVan.Views
{
    /// <summary>
    /// View model for the Combyne settings screen: shows whether the company holds a Combyne token,
    /// whether it is SYBEBEX certified, and drives connect and disconnect.
    /// </summary>
    public class CombyneSettingsPage_ViewModel : ViewModel_Base
    {
        /// <summary>
        /// Every setter here raises a change notification by name even when the new value equals
        /// the old one, so bound views refresh on each assignment.
        /// </summary>
        public string CompanyName
        {
            get { return _companyName; }
            set { _companyName = value; OnPropertyChanged("CompanyName"); }
        }
        
        public string CombyneStatusText
        {
            get { return combyneStatusText; }
            set { combyneStatusText = value; OnPropertyChanged("CombyneStatusText"); }
        }

        public string SYBEBEXStatusText
        {
            get { return sybebexStatusText; }
            set { sybebexStatusText = value; OnPropertyChanged("SYBEBEXStatusText"); }
        }

        public string SYBEBEXIsConnectedText
        {
            get { return _sybebexIsConnectedText; }
            set { _sybebexIsConnectedText = value; OnPropertyChanged("SYBEBEXIsConnectedText"); }
        }

        /// <summary>
        /// Set true only once a valid Combyne token is found while the certified flag is already
        /// true; cleared at the start of the SYBEBEX check, by disconnect, and by the immediate
        /// check when no token is found.
        /// </summary>
        public bool ShowSybebexConnectedText
        {
            get { return _showSybebexConnectedText; }
            set { _showSybebexConnectedText = value; OnPropertyChanged("ShowSybebexConnectedText"); }
        }

        /// <summary>
        /// Hidden while a login attempt runs or a token exists; the periodic check forces it back
        /// on once its poll limit passes.
        /// </summary>
        public bool ShowConnectButton
        {
            get { return _showConnectButton; }
            set { _showConnectButton = value; OnPropertyChanged("ShowConnectButton"); }
        }
        public ImageSource SYBEBEXStatusImage
        {
            get => sybebexStatusImage;
            set { sybebexStatusImage = value; OnPropertyChanged("SYBEBEXStatusImage"); }
        }

        public bool ShowSybebexCertifiedStatus
        {
            get { return showSybebexCertifiedStatus; }
            set { showSybebexCertifiedStatus = value; OnPropertyChanged("ShowSybebexCertifiedStatus"); }
        }
        /// <summary>
        /// Read by the login command to decide whether to ask before refreshing an existing
        /// connection.
        /// </summary>
        public bool CombyneTokenExists
        {
            get { return combyneTokenExists; }
            set
            {
                combyneTokenExists = value;
                OnPropertyChanged("CombyneTokenExists");
            }
        }
        private string _companyName = "";
        /// <summary>
        /// Placeholder shown until the first server answer replaces it with the connected or not
        /// connected resource text.
        /// </summary>
        private string combyneStatusText = "Checking for Combyne link...";
        /// <summary>
        /// Neither this text nor the connected text below is reassigned anywhere in this class;
        /// only the flags around them change.
        /// </summary>
        private string sybebexStatusText = "You are not currently SYBEBEX CERTIFIED. To take full advantage of the " +
                                        "integration and ensure you can claim a SYBEBEX badge on Combyne, make sure " +
                                        "you are SYBEBEX CERTIFIED. Please contact SYBEBEX Support for instructions on " +
                                        "obtaining certification.";
        private string _sybebexIsConnectedText = "Your SYBEBEX CERTIFIED badge will now automatically appear on your " +
                                              "business page in Combyne as well as on your offers, so buyers can " +
                                              "see your commitment to environmental stewardship.";
        private CompanyDB _company;
        private CropRecordsServer _crServer;
        private bool _showSybebexConnectedText;
        private bool _showConnectButton;
        private ImageSource sybebexStatusImage;
        private bool showSybebexCertifiedStatus;
        private bool combyneTokenExists;

        /// <summary>
        /// The server checks start before the badge image is chosen, so the image is set while
        /// those calls may still be pending.
        /// </summary>
        public CombyneSettingsPage_ViewModel(NavigationState navigationState) : base(navigationState)
        {
            LoadScreen();
            // The dark theme gets the white badge art and any other theme the black one; the theme
            // is read only once, at construction.
            if (Application.Current.RequestedTheme == OSAppTheme.Dark)
            {
                SYBEBEXStatusImage = ImageSource.FromFile("SYBEBEXCertifiedWhite72ppi.png");
            }
            else
            {
                SYBEBEXStatusImage = ImageSource.FromFile("SYBEBEXCertifiedBlack72ppi.png");
            }
        }
        private void LoadScreen()
        {
            FarmContactDB_Manager.ContactDB(navigationState.theFarmContact);
            // Its ID string is turned into a Guid for each server call, and Guid parsing throws if
            // the string is not in a Guid format.
            string companyID = navigationState.theFarm.ownedByCompanyID;
            _company = CompanyDB_Manager.getCompany(Global.navigationState.userDatabase, companyID);
            CompanyName = _company.companyName;
            _crServer = navigationState.CropRecordsServer;
            // Both checks are async void and are not awaited, so they can finish in either order;
            // the immediate Combyne check reads ShowSybebexCertifiedStatus and may see false if the
            // SYBEBEX answer arrives later.
            CheckSYBEBEXStatus(_company.companyID);
            CheckCombyneStatusImmediate(_company.companyID);
        }

        /// <summary>
        /// Polls the Combyne status on a Device timer after the login web screen opens. With
        /// intervalSeconds 10, ticks run at 10, 20, and so on seconds; the 11th tick makes
        /// checksComplete 11, which passes the limit, so the timer stops after about 110 seconds
        /// and the connect button is shown again.
        /// </summary>
        public void BeginPeriodicCheckForCombyneStatus(int intervalSeconds)
        {
            int checksComplete = 0;
            bool keepChecking = true;
            Device.StartTimer(TimeSpan.FromSeconds(intervalSeconds), () =>
            {
                if (!keepChecking)
                {
                    return false;
                }
                bool returnResult = true;
                // The check runs asynchronously on the main thread and finishes after this
                // callback has returned, so it cannot change this tick's return value; it stops
                // the timer through keepChecking, which the next tick reads first.
                MainThread.BeginInvokeOnMainThread(async () =>
                {
                    returnResult = await CheckCombyneStatus(_company.companyID);
                    keepChecking = returnResult;
                });
                checksComplete += 1;
                // The limit counts ticks, not answers, so it applies even if server calls are slow
                // or still pending.
                if (checksComplete > 10)
                {
                    returnResult = false;
                    ShowConnectButton = true;
                }

                return returnResult;
            });
        }

        /// <summary>
        /// Single status check used when the screen loads; unlike the polling check, it also shows
        /// the connect button and clears the connected SYBEBEX text when no valid token is found.
        /// </summary>
        private async void CheckCombyneStatusImmediate(string companyID)
        {
            Combyne_GetStatus_Result getResult = await _crServer.CombyneGetStatus(
                navigationState.ClientDeviceUserDB.username,
                navigationState.ClientDeviceUserDB.password,
                new Guid(companyID));

            if (getResult.ValidToken)
            {
                CombyneTokenExists = true;
                CombyneStatusText = AppResources.Connected;
                ShowConnectButton = false;
                // The connected SYBEBEX message appears only when the company is both linked and
                // certified.
                ShowSybebexConnectedText = ShowSybebexCertifiedStatus;
            }
            else
            {
                CombyneStatusText = AppResources.NotConnected;
                CombyneTokenExists = false;
                ShowConnectButton = true;
                ShowSybebexConnectedText = false;
            }
        }

        /// <summary>
        /// Polling version of the status check: returns true while no valid token exists, meaning
        /// keep polling, and false once one is found. Without a token it updates only the status
        /// text and flag, leaving the button and SYBEBEX text as they are.
        /// </summary>
        private async Task<bool> CheckCombyneStatus(string companyID)
        {
            bool inProgress = true;
            Combyne_GetStatus_Result getResult = await _crServer.CombyneGetStatus(
                navigationState.ClientDeviceUserDB.username,
                navigationState.ClientDeviceUserDB.password,
                new Guid(companyID));

            if (getResult.ValidToken)
            {
                CombyneTokenExists = true;
                CombyneStatusText = AppResources.Connected;
                if (ShowSybebexCertifiedStatus)
                {
                    ShowSybebexConnectedText = true;
                }
                ShowConnectButton = false;
                inProgress = false; // got an answer
            }
            else
            {
                CombyneStatusText = AppResources.NotConnected;
                CombyneTokenExists = false;
            }

            return inProgress;
        }

        /// <summary>
        /// Hides the connected SYBEBEX text first so it never shows before certification is confirmed.
        /// </summary>
        private async void CheckSYBEBEXStatus(string companyID)
        {
            ShowSybebexConnectedText = false;
            // The request sends the device ID and client version along with the credentials and
            // the company Guid.
            GetCompanyCertificationsResult certificationsResult = await _crServer.GetCompanyCertifications(
                navigationState.ClientDeviceUserDB.username,
                navigationState.ClientDeviceUserDB.password,
                navigationState.ClientDeviceUserDB.clientdeviceid.ToString(),
                ffg.GetClientDeviceVersion(),
                new Guid(companyID));

            // A transport error and an unsuccessful result both fall back to not certified, so the
            // flag is true only when the server reports a SYBEBEX entry.
            if (!certificationsResult.Errors)
            {
                if (certificationsResult.Result.Success)
                {
                    // Only the first entry whose type is exactly SYBEBEX is used; the string
                    // comparisons here are case sensitive.
                    ServerSync_Certification_V1 sybebexCertification = certificationsResult.Result.CompanyCertifications.Where(
                            c => c.CertificationType == "SYBEBEX").FirstOrDefault();
                    // A missing SYBEBEX entry and one in the "Uncertified" category are both treated
                    // as not certified; any other category counts as certified.
                    if (sybebexCertification == null || sybebexCertification.CertificationCategory == "Uncertified")
                    {
                        ShowSybebexCertifiedStatus = false;
                    }
                    else
                    {
                        ShowSybebexCertifiedStatus = true;
                    }
                }
                else
                {
                    ShowSybebexCertifiedStatus = false;
                }
            }
            else
            {
                ShowSybebexCertifiedStatus = false;
            }
        }

        /// <summary>
        /// Expression-bodied property, so each read builds a new Command; the async lambda is
        /// wrapped in an Action, which makes it fire and forget.
        /// </summary>
        public ICommand DisconnectFromCombyneCommand =>
            new Command(new Action(async () =>
            {
                Guid companyGuid = new Guid(_company.companyID);
                Combyne_RemoveToken_Result result = await _crServer.CombyneRemoveToken(
                    navigationState.ClientDeviceUserDB.username,
                    navigationState.ClientDeviceUserDB.password,
                    new Guid(_company.companyID));
                // On failure the server's error message is shown and the screen state is left
                // unchanged; on success every link flag is reset to the disconnected state.
                if (result.Errors)
                {
                    string message = result.ErrorMessage;
                    await navigationState.navigationCoordinator.DisplayMessage(
                        AppResources.Error_CombyneDisconnect, message,
                        AppResources.ButtonText_Ok);
                }
                else
                {
                    CombyneStatusText = AppResources.NotConnected;
                    CombyneTokenExists = false;
                    ShowSybebexConnectedText = false;
                    ShowConnectButton = true;
                }
            }));

        /// <summary>
        /// Hides the connect button for the whole attempt; it comes back if the refresh is declined
        /// or when polling gives up.
        /// </summary>
        public ICommand LoginToCombyneCommand =>
            new Command(new Action(async () =>
            {
                try
                {
                    ShowConnectButton = false;
                    bool okToGetToken = true;
                    if (CombyneTokenExists)
                    {
                        // When a token already exists the user is asked first; the callback passed
                        // to the prompt clears okToGetToken, which skips the request and restores
                        // the button.
                        await navigationState.navigationCoordinator.DisplayMessage("A valid connection already exists",
                            "Are you sure you want to refresh your Combyne connection?", AppResources.ButtonText_No,
                            AppResources.ButtonText_Yes, () =>
                            {
                                okToGetToken = false;
                            });
                    }

                    if (okToGetToken)
                    {
                        Combyne_GetLoginURL_Result result = await _crServer.CombyneGetLoginURL(
                                navigationState.ClientDeviceUserDB.username,
                                navigationState.ClientDeviceUserDB.password,
                                new Guid(_company.companyID));
                        // Only a non-empty URL opens the web screen and starts polling every 10
                        // seconds, and polling begins after the web screen call returns.
                        if (result.LoginURL != "")
                        {
                            await navigationState.navigationCoordinator.DisplayWebScreen(result.LoginURL, false);
                            BeginPeriodicCheckForCombyneStatus(10);
                        }
                    }
                    else
                    {
                        ShowConnectButton = true;
                    }
                }
                catch (Exception Ex)
                {
                    // Any exception from the prompt, the URL request or the web screen ends in
                    // this generic message, and the full exception text is logged.
                    await navigationState.navigationCoordinator.DisplayMessage("Combyne Linking", 
                        "An error occurred connecting to Combyne. Please try again later.", "Ok");
                    Global.Logger.LogError("CropRecordsCombyneConnection-GetLoginURL Error:" + Ex.ToString());
                }
            }));
    }
}
