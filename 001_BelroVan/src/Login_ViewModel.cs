/*
 * Backs a login screen that has three panels: password login, a list of users already stored on
 * the device, and sign-up for a new account. The flags LoginEnabled, WantsSignup and
 * DeviceUsersEnabled choose which panel shows, and the Enable* commands switch between them.
 * RefreshData fills the panels from the global database. Password login runs through
 * CompletePasswordLogin into Login, which wraps loginLogic.login and shows dialogs for failures.
 * Sign-up asks SyncServer to create a user and then a farm, and then logs in with the hashed
 * password. After any successful login, the terms-of-use screen is shown again and again until it
 * is accepted, permissions are checked, and control passes to LoginSucceededCheckForFarms.
 */
using System;


using System.Security.Cryptography;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

using Xamarin.Forms;
using System.Windows.Input;

using RenraTec.Sync;

using Microsoft.Extensions.Logging;
using BelroVan.Services;

namespace BelroVan
{
    /// <summary>
    /// View model bound by the login page. The constructor must run first so that loginLogic exists
    /// before Login is called.
    /// </summary>
    public class Login_ViewModel : ViewModel_Base
    {
        /// <summary>
        /// When false, the next RefreshData skips rebuilding DeviceUserList and sets this back to
        /// true. CompletePasswordLogin clears it for the duration of a login attempt.
        /// </summary>
        private bool RefreshDeviceUsersList = true;
        /// <summary>
        /// Cleared on every RefreshData and refilled only when RefreshDeviceUsersList is true, so a
        /// refresh while that flag is false leaves the list empty.
        /// </summary>
        public ObservableCollection<PreviousLogin> DeviceUserList { get; set; } = new ObservableCollection<PreviousLogin>();

        /// <summary>
        /// Created and initialised in the constructor, and used by Login for every credential
        /// check. If construction throws, it stays null.
        /// </summary>
        LoginLogic loginLogic;

        string _versionString;
        public string VersionString
        {
            get { return _versionString; }
            set { _versionString = value; OnPropertyChanged("VersionString"); }
        }


        bool isLoggingIn;
        public bool IsLoggingIn
        {
            get { return isLoggingIn; }
            set { isLoggingIn = value; OnPropertyChanged("IsLoggingIn"); }
        }


        bool _accountSetupInProgress;
        public bool AccountSetupInProgress
        {
            get { return _accountSetupInProgress; }
            set { _accountSetupInProgress = value; OnPropertyChanged("AccountSetupInProgress"); }
        }

        string _newUserName = "";
        public string NewUserName
        {
            get { return _newUserName; }
            set { _newUserName = value; OnPropertyChanged("NewUserName"); }
        }

        string _userName = "";
        public string UserName
        {
            get { return _userName; }
            // LoginWithPassword always returns a Command from its lazy field, so the cast holds.
            // ChangeCanExecute makes the login button re-evaluate after each edit.
            set { _userName = value; OnPropertyChanged("UserName"); ((Command)LoginWithPassword).ChangeCanExecute(); }
        }

        string _firstName = "";
        public string FirstName
        {
            get { return _firstName; }
            set { _firstName = value; OnPropertyChanged("FirstName"); }
        }

        string _lastName = "";
        public string LastName
        {
            get { return _lastName; }
            set { _lastName = value; OnPropertyChanged("LastName"); }
        }

        string _password = "";
        public String Password
        {
            get { return _password; }
            // Any value set through here counts as plain text, so the hashed flag is reset.
            // RefreshData sets the flag again only after it assigns a stored password.
            set { _password = value; PasswordIsHashed = false; OnPropertyChanged("Password"); ((Command)LoginWithPassword).ChangeCanExecute(); }
        }

        string _newPassword = "";
        public string NewPassword
        {
            get { return _newPassword; }
            set { _newPassword = value; OnPropertyChanged("NewPassword"); }
        }

        string _repeatPassword = "";
        public string RepeatPassword
        {
            get { return _repeatPassword; }
            set { _repeatPassword = value; OnPropertyChanged("RepeatPassword"); }
        }

        bool loginEnabled;
        public bool LoginEnabled
        {
            get { return loginEnabled; }
            set { loginEnabled = value; OnPropertyChanged("LoginEnabled"); }
        }


        bool wantsSignup;
        public bool WantsSignup
        {
            get { return wantsSignup; }
            set { wantsSignup = value; OnPropertyChanged("WantsSignup"); }
        }

        /// <summary>
        /// A new Command is built on every get. It validates the sign-up fields, creates the user
        /// on a background task, then creates the farm and logs in on a continuation that runs on
        /// the UI context.
        /// </summary>
        public ICommand CreateUserAccount
        {
            get
            {
                return new Command(async () =>
                {
                    AccountSetupInProgress = true;

                    // Check text fields are filled in
                    // Check the password and REPEAT PASSWORD Are The same
                    if(SelectedCountry == null)
                    {
                        await navigationState.navigationCoordinator.DisplayMessage("Error", "You must choose a country", "OK", "");
                        AccountSetupInProgress = false;
                        return;
                    }
                    // Whitespace-only values count as filled, because only the length is tested.
                    // FarmName and Location start as empty strings, so they fail here until the
                    // user types something.
                    if (NewUserName.Length == 0 || NewPassword.Length == 0 || RepeatPassword.Length == 0 || FirstName.Length == 0 || LastName.Length == 0 || Location.Length == 0 || FarmName.Length == 0 || SelectedCountry.Length == 0)
                    {
                        await navigationState.navigationCoordinator.DisplayMessage("Error", "All fields must Be filled in", "OK", "");
                        AccountSetupInProgress = false;
                        return;

                    }

                    if (NewPassword != RepeatPassword)
                    {
                        await navigationState.navigationCoordinator.DisplayMessage("Error", "Password and RepeatPassword do not match", "OK", "");
                        AccountSetupInProgress = false;
                        return;
                    }

                    // Both the background lambda and the continuation capture result and
                    // createErrorMessage. The continuation reads them only after the background
                    // task has finished.
                    bool result = false;
                    String createErrorMessage = "Could Not Create User Account";
                    // The blocking server call runs off the UI thread. The
                    // FromCurrentSynchronizationContext scheduler below brings the follow-up work
                    // back to the UI context.
                    await Task.Factory.StartNew(() =>
                    {
                        try
                        {
                            IsLoggingIn = true;
                            // Clears the selected device user record so no earlier user stays
                            // attached while the new account is made.
                            Global.navigationState.ClientDeviceUserDB = null;

                            CreateUserAccountResult createResult = new SyncServer(Global.navigationState.CropRecordsServer).CreateUserAccount(NewUserName, NewPassword, FirstName, LastName);
                            // Success needs a non-null Result with Success set. A null Result
                            // carries an ErrorMessage instead. For an existing user, the final
                            // text reads "Could Not Create User Account, User Already Exists".
                            if (createResult.Result != null && createResult.Result.Success)
                            {
                                result = true;
                            }
                            else
                            {
                                if (createResult.Result == null)
                                {
                                    createErrorMessage += ", " + createResult.ErrorMessage;
                                }
                                else if (createResult.Result.InvalidUserName)
                                {
                                    createErrorMessage += ", Invalid User Name";
                                }
                                else if (createResult.Result.UserAlreadyExists)
                                {
                                    createErrorMessage += ", User Already Exists";
                                }

                                result = false;
                            }

                            AccountSetupInProgress = false;
                        }
                        catch (Exception ex)
                        {
                            // An exception leaves result false, so the continuation shows the
                            // generic create error.
                            IsLoggingIn = false;
                            Global.Logger?.LogError(ex.ToString());
                        }
                    }).ContinueWith(async delegate (Task t)
                    {
                        IsLoggingIn = false;

                        if (result)
                        {
                            try
                            {
                                SyncServer sy = new SyncServer(Global.navigationState.CropRecordsServer);

                                String tZone = Global.TimeZone_Manager?.DeviceTimeZone();


                                // Farm creation and the login after it both use the SHA-256 hash
                                // of NewPassword. Login is told the value is already hashed.
                                String _hashedPassword = PasswordHelper.sha256hash(this.NewPassword);

                                CreateFarmResult createFarmResult = sy.CreateFarm(this.NewUserName, _hashedPassword, this.FarmName, this.Location, tZone, SelectedCountry);
                                // Login is tried only when farm creation reports no errors and
                                // success. Errors is tested first, so Result is read only when it
                                // is false.
                                if (!createFarmResult.Errors && createFarmResult.Result.Success)
                                {
                                    // The password argument here is already hashed.
                                    var loginResult = await Login(NewUserName, _hashedPassword, true);
                                    if (loginResult.Success)
                                    {
                                        // Terms are shown as a modal and popped after each answer.
                                        // On refusal an error is shown and the screen repeats
                                        // until the returned record has acceptlicense 1, so there
                                        // is no way past it without accepting.
                                        if (!loginResult.TermsOfUseAccepted)
                                        {
                                            ClientDeviceUserDB client = await navigationState.navigationCoordinator.DisplayTermsOfUse2Screen();
                                            await navigationState.navigationCoordinator.PopModal();
                                            if (client != null && client.acceptlicense == 1)
                                            {
                                                await PermissionService.CheckPermissions();
                                                await navigationState.navigationCoordinator.LoginSucceededCheckForFarms(true, false, null);

                                            }
                                            else
                                            {
                                                await navigationState.navigationCoordinator.DisplayMessage("Error", "You cannot proceed until you accept the terms of use");
                                                // The loop exits only when the terms screen returns
                                                // a non-null record with acceptlicense equal to 1.
                                                while (client == null || client.acceptlicense != 1)
                                                {
                                                    client = await navigationState.navigationCoordinator.DisplayTermsOfUse2Screen();
                                                    await navigationState.navigationCoordinator.PopModal();
                                                }

                                                await PermissionService.CheckPermissions();
                                                await navigationState.navigationCoordinator.LoginSucceededCheckForFarms(true, false, null);
                                            }
                                        }
                                        else
                                        {

                                            // Permissions are checked before moving on to the farm
                                            // check, the same as in both terms branches above.
                                            await PermissionService.CheckPermissions();

                                            await navigationState.navigationCoordinator.LoginSucceededCheckForFarms(true, false, null);
                                            AccountSetupInProgress = false;
                                        }
                                    }
                                    else
                                    {
                                        // The account and farm exist at this point, but the login
                                        // with them failed, so the error is shown inline instead
                                        // of in a dialog.
                                        ErrorText = "Could not log in with those credentials";
                                        AccountSetupInProgress = false;
                                    }

                                }
                            }
                            catch (Exception e)
                            {
                                Global.Logger?.LogError(e.ToString());
                            }
                        }
                        else
                        {
                            // Shows the message built in the background task, including any reason
                            // appended there.
                            await navigationState.navigationCoordinator.DisplayMessage("Error", createErrorMessage, "OK", "");
                            AccountSetupInProgress = false;
                        }
                    }, TaskScheduler.FromCurrentSynchronizationContext());
                });
            }
        }

        /// <summary>
        /// Opens the support screen. A new Command is built on each get.
        /// </summary>
        public ICommand HelpButtonCommand
        {
            get
            {
                return new Command(async () =>
                {
                    await navigationState.navigationCoordinator.DisplaySupportScreen(true);
                });
            }
        }

        /// <summary>
        /// Opens the forgot-password screen. A new Command is built on each get.
        /// </summary>
        public ICommand ForgotPasswordCommand
        {
            get
            {
                return new Command(async () =>
                {
                    await navigationState.navigationCoordinator.DisplayForgotPasswordScreen(true);
                });
            }
        }


        /// <summary>
        /// Switches to the password panel. Fields and errors are cleared only when that panel was
        /// not already on, so tapping again keeps what was typed. Setting Password here also resets
        /// PasswordIsHashed.
        /// </summary>
        public ICommand EnableLogin
        {
            get
            {
                return new Command(() =>
                {
                    DeviceUsersEnabled = false;
                    WantsSignup = false;

                    if (!LoginEnabled)
                    {
                        UserName = "";
                        Password = "";
                        ClearEntries();
                        LoginEnabled = true;
                    }
                });
            }
        }

        /// <summary>
        /// Switches to the sign-up panel and clears every sign-up field and error each time it
        /// runs.
        /// </summary>
        public ICommand EnableSignup
        {
            get
            {
                return new Command(() =>
                {
                    ClearEntries();
                    DeviceUsersEnabled = false;
                    LoginEnabled = false;
                    WantsSignup = true;
                });
            }
        }

        /// <summary>
        /// Only flips the panel flags. The device user list is left as the last RefreshData built
        /// it.
        /// </summary>
        public ICommand EnableDeviceUsers
        {
            get
            {
                return new Command(() =>
                {
                    LoginEnabled = false;
                    WantsSignup = false;
                    DeviceUsersEnabled = true;
                });
            }
        }


        /// <summary>
        /// Resets the sign-up text fields and the error display. UserName, Password, FarmName,
        /// Location and SelectedCountry are left unchanged.
        /// </summary>
        private void ClearEntries()
        {
            NewUserName = "";
            NewPassword = "";
            RepeatPassword = "";
            FirstName = "";
            LastName = "";
            HasLoginErrors = false;
            ErrorText = "";
        }

        /// <summary>
        /// Created once and cached. The parameter must be a ClientDeviceUserDB, and any other
        /// object, or null, is ignored.
        /// </summary>
        public ICommand LoginExistingUser { get { return _LoginExistingUser ?? (_LoginExistingUser = new Command<object>((object userobject) => {
            var clientuserobject = userobject as ClientDeviceUserDB;
            if(clientuserobject != null)
                {
                    LoginAnExistingUser(clientuserobject);
                }
            })); } }
        ICommand _LoginExistingUser;
        /// <summary>
        /// Logs in as a stored device user using the username, password and contact id saved in
        /// that record, with no credential check through loginLogic. The isLoggingIn guard drops
        /// taps that arrive while a login is running.
        /// </summary>
        public async void LoginAnExistingUser(ClientDeviceUserDB userDB)
        {
            if (isLoggingIn)
            {
                return;
            }

            IsLoggingIn = true;
            await Task.Delay(50);

            var globalDB = Global.navigationState.globalDatabase;
            // Saves this username as the previous user so the next RefreshData prefills it.
            globalDB.setPreviousUser(userDB.username);

            // The device user record fetched here is stored in navigationState for the screens
            // reached after login.
            var clientdevicedb = ClientDeviceUserDB_Manager.getClientDeviceUserDB(globalDB, userDB.username, userDB.password, Global.navigationState.ServerAddress, true, userDB.contactid);
            Global.navigationState.ClientDeviceUserDB = clientdevicedb;

            await LoginLogic.SignInToMiveNex(clientdevicedb.username, clientdevicedb.password);

            await this.navigationState.navigationCoordinator.LoginSucceededCheckForFarms(true, false, null);

        }

        /// <summary>
        /// Created once and cached. The can-execute test returns false when UserName or Password is
        /// an empty string, and the setters of both properties trigger its re-evaluation.
        /// </summary>
        public ICommand LoginWithPassword
        {
            get
            {
                return _LoginWithPassword ?? (_LoginWithPassword = new Command(() => { CompletePasswordLogin(); }, () => 
                {
                    if (!IsLoggingIn && UserName == null || UserName.Length == 0 || Password == null || Password.Length == 0)
                        return false;

                    return true;
                }));
            }
        }
        ICommand _LoginWithPassword;

        /// <summary>
        /// Runs a password login. PasswordIsHashed is true only when the fields were prefilled from
        /// stored credentials and the password was not retyped. RefreshDeviceUsersList is held
        /// false while the login runs.
        /// </summary>
        public async void CompletePasswordLogin()
        {
            try
            {
                this.IsLoggingIn = true;

                HasLoginErrors = false;
                ErrorText = "";

                RefreshDeviceUsersList = false;

                LoginResult result = await Login(this.UserName, this.Password, PasswordIsHashed);
                if (result.Success)
                {
                    await PermissionService.CheckPermissions();

                    if (!result.TermsOfUseAccepted)
                    {
                        ClientDeviceUserDB client = await navigationState.navigationCoordinator.DisplayTermsOfUse2Screen();
                        await navigationState.navigationCoordinator.PopModal();
                        if (client != null && client.acceptlicense == 1)
                        {
                            // Signs in to SignInToMiveNex with the current fields only after the
                            // terms have been accepted on this first showing.
                            await LoginLogic.SignInToMiveNex(this.UserName, this.Password);
                            await navigationState.navigationCoordinator.LoginSucceededCheckForFarms(true, false, null);
                        }
                        else
                        {
                            await navigationState.navigationCoordinator.DisplayMessage("Error", "You cannot proceed until you accept the terms of use");
                            while (client == null || client.acceptlicense != 1)
                            {
                                client = await navigationState.navigationCoordinator.DisplayTermsOfUse2Screen();
                                await navigationState.navigationCoordinator.PopModal();
                            }

                            await navigationState.navigationCoordinator.LoginSucceededCheckForFarms(true, false, null);
                        }
                    }
                    else
                    {
                        await navigationState.navigationCoordinator.LoginSucceededCheckForFarms(true, false, null);
                    }


                }
                else
                {
                    // Only the failure path clears IsLoggingIn here. On success it stays true.
                    HasLoginErrors = true;
                    ErrorText = "Invalid User Name or password";

                    IsLoggingIn = false;
                }
                // Restores rebuilding of the device user list. If an exception skips this line,
                // the next RefreshData skips one rebuild and then resets the flag itself.
                RefreshDeviceUsersList = true;
            }
            catch (Exception ex)
            {
                Global.Logger?.LogError("Login_ViewModel Complete Password Login " + ex.ToString());
            }
        }

        /// <summary>
        /// Resets every panel flag and then lets RefreshData pick one: the device user panel when
        /// stored users exist, otherwise the login panel.
        /// </summary>
        public void SetStartTab()
        {
            AccountSetupInProgress = false;
            LoginEnabled = false;
            WantsSignup = false;

            DeviceUsersEnabled = false;

            // Deal with first start up
            RefreshData();
        }


        /// <summary>
        /// True only while Password holds the stored value assigned in RefreshData. Any later
        /// assignment through the Password setter clears it.
        /// </summary>
        bool PasswordIsHashed;


        bool deviceUsersEnabled;
        public bool DeviceUsersEnabled
        {
            get { return deviceUsersEnabled; }
            set { deviceUsersEnabled = value; OnPropertyChanged("DeviceUsersEnabled"); }
        }

        bool hasDeviceUsers;
        public bool HasDeviceUsers
        {
            get { return hasDeviceUsers; }
            set { hasDeviceUsers = value; OnPropertyChanged("HasDeviceUsers"); }
        }

        bool _hasLoginErrors;
        public bool HasLoginErrors
        {
            get { return _hasLoginErrors; }
            set { _hasLoginErrors = value; OnPropertyChanged("HasLoginErrors"); }
        }

        string _errorText;
        public string ErrorText
        {
            get { return _errorText; }
            set { _errorText = value; OnPropertyChanged("ErrorText"); }
        }

        /// <summary>
        /// Rebuilds the screen state from the global database. Exceptions are written to the
        /// console and the state stays as far as it got.
        /// </summary>
        public override void RefreshData()
        {
            try
            {
                this.IsLoggingIn = false;

                DeviceUserList.Clear();

                LoginInfo info = getPreviousLoginInfo();
                // Prefills the login fields from the last user recorded on the device, when one
                // exists.
                if (info != null && info.UserName.Length > 0)
                {
                    UserName = info.UserName;
                    Password = info.Password;
                    // This must follow the Password assignment, because that setter clears the
                    // flag.
                    PasswordIsHashed = true;
                }

                // For each stored device user, opens that user's database to find the contact and
                // then the company. The company name stays empty when either lookup finds nothing.
                List<ClientDeviceUserDB> clientdblist = Global.navigationState.globalDatabase.GetAllClientDeviceUserDBs();
                if (clientdblist.Count > 0)
                {
                    if (RefreshDeviceUsersList == true)
                    {
                        foreach (ClientDeviceUserDB clientdb in clientdblist)
                        {
                            var userdb = new UserDatabase(clientdb, Global.navigationState, Global.dataDirectory);
                            var contact = ClientDeviceUserDB_Manager.ContactDB(clientdb, userdb);

                            CompanyDB comp = null;
                            if (contact != null)
                            {
                                comp = CompanyDB_Manager.getCompany(userdb, contact.companyID);
                            }

                            DeviceUserList.Add(new PreviousLogin()
                            {
                                userName = clientdb.username,
                                company = comp != null ? comp.companyName : "",
                                contactIDString = clientdb.contactid.ToString(),
                                tag = clientdb
                            });
                        }

                        // When stored users exist, the device user panel is shown by default.
                        HasDeviceUsers = true;
                        DeviceUsersEnabled = true;
                    }
                    else
                    {
                        // The rebuild was skipped this time, so the flag is re-armed for the next
                        // refresh.
                        RefreshDeviceUsersList = true;
                    }
                }
                else
                {
                    // No stored users, so the password panel is shown.
                    LoginEnabled = true;
                }
            }
            catch(System.Exception ex)
            {
                Console.WriteLine("Exception during LoginViewModel.RefreshData()" + ex.Message);
            }
        }

        /// <summary>
        /// Always returns a LoginInfo object. If a database read throws, the fields not yet read
        /// keep their default values and the error is written to the console.
        /// </summary>
        public LoginInfo getPreviousLoginInfo()
        {
            LoginInfo info = new LoginInfo();

            try
            {
                info.UserName = Global.navigationState.globalDatabase.getPreviousUser();
                info.Password = Global.navigationState.globalDatabase.getPreviousPassword2();
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("TROUBLE FINDING PREV USERNAME/PASSWORD: " + ex.Message);
            }

            return info;
        }

        /// <summary>
        /// Trims both inputs, so " bob " is sent as "bob". When either is empty after trimming, it
        /// returns Success false without calling loginLogic. A user-not-found or incorrect-password
        /// result shows a dialog. A successful result also records whether the terms of use are
        /// accepted.
        /// </summary>
        async Task<LoginResult> Login(String _UserName, String _Password, bool passwordIsHashed)
        {

            LoginResult retval = new LoginResult();
            retval.Success = false;
            retval.Failed = false;


            String userName = _UserName.Trim();
            String password = _Password.Trim();


            if (userName.Length > 0 && password.Length > 0)
            {
                LoginResult result = await loginLogic.login(userName, password, passwordIsHashed);

                if (result.UserNotFound)
                {
                    Console.WriteLine("login: authentication failed and no user exists (create local database)");
                    string title = "Login Failure";
                    string message = "Unable to log in with specified Username/Password.";
                    message += "\n\nIf you should have an account on the server, you may have entered an incorrect password.";
                    message += " Please try again, and if you still have problems, please contact your service representative.";

                    await navigationState.navigationCoordinator.DisplayMessage(title, message, "Okay", null);
                }
                else if (result.IncorrectPassword)
                {

                    Console.WriteLine("login: username found but password incorrect");
                    string title = "Warning!";
                    string message = "Incorrect password";

                    await navigationState.navigationCoordinator.DisplayMessage(title, message, "Cancel", "");
                }
                else if (result.Success)
                {

                    // The terms state comes from the navigation coordinator, not from the login
                    // result.
                    retval.TermsOfUseAccepted = navigationState.navigationCoordinator.CheckTermsOfUse();
                    retval.Failed = false;
                    retval.Success = true;
                }
                else //fail
                {
                    // Any other result leaves retval at its defaults, with Success false and no
                    // dialog.
                    System.Console.WriteLine("login error");
                }

            }

            return retval;
        }

        /// <summary>
        /// Farm name sent to CreateFarm during sign-up, and required to be non-empty.
        /// </summary>
        string _farmname = "";
        public string FarmName
        {
            get { return _farmname; }
            set { _farmname = value; OnPropertyChanged("FarmName"); }
        }


        /// <summary>
        /// Location sent to CreateFarm during sign-up, and required to be non-empty.
        /// </summary>
        string _location = "";
        public string Location
        {
            get { return _location; }
            set { _location = value; OnPropertyChanged("Location"); }
        }

        /// <summary>
        /// Country picked from Countries. CreateUserAccount rejects it when null or empty.
        /// </summary>
        string _selectedcountry = "";
        public string SelectedCountry
        {
            get { return _selectedcountry; }
            set
            {
                _selectedcountry = value;
                OnPropertyChanged("SelectedCountry");

            }
        }
        /// <summary>
        /// Fixed list of six countries filled in the constructor.
        /// </summary>
        ObservableListCollection<String> countries;
        public ObservableListCollection<String> Countries
        {
            get { return countries; }
            set { countries = value; OnPropertyChanged("Countries"); }
        }

        /// <summary>
        /// Sets every panel flag off. The visible panel is chosen later by SetStartTab or
        /// RefreshData.
        /// </summary>
        public Login_ViewModel(NavigationState navigationState) : base(navigationState)
        {
            AccountSetupInProgress = false;
            IsLoggingIn = false;

            LoginEnabled = false;
            WantsSignup = false;

            DeviceUsersEnabled = false;

            VersionString = "Version " + Global.version;

            HasLoginErrors = false;

            Countries = new ObservableListCollection<string>();
            Countries.Add("Canada");
            Countries.Add("USA");
            Countries.Add("Australia");
            Countries.Add("New Zealand");
            Countries.Add("South Africa");
            Countries.Add("Brazil");

            LoginBottomBannerImage = Xamarin.Forms.ImageSource.FromFile("JALMEDORBottomBannerwithwhite72ppi.png");

            try
            {
                loginLogic = new LoginLogic();
                loginLogic.Init(true);
            }
            catch (Exception ex)
            {
                // A failure while creating or initialising loginLogic is logged, not rethrown, so
                // the view model is still constructed.
                Global.Logger?.LogError("NavigationCoordinator:OnCreate loginLogic.init error : " + ex.ToString());
            }

        }

        /// <summary>
        /// Image shown in the login page's bottom banner, set once in the constructor.
        /// </summary>
        Xamarin.Forms.ImageSource _loginBottomBannerImage;
        public Xamarin.Forms.ImageSource LoginBottomBannerImage
        {
            get { return _loginBottomBannerImage; }
            set { _loginBottomBannerImage = value; OnPropertyChanged("LoginBottomBannerImage"); }
        }
    }
}
