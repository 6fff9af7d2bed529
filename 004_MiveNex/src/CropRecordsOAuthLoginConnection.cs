/*
 * Drives a temporary hub session used before a normal user session exists. It serves login URLs,
 * logged-in results that carry a user name and temporary password, account creation and password
 * reset. Connect builds a temporary user with its own login hub, gets an access token from that
 * hub with no arguments, starts the connection and attaches relays that re-raise the hub's login
 * events. As in the main connection, a background poll reports connection success or failure
 * later. The account methods pass the temporary user to the manager and turn thrown exceptions
 * into empty results.
 */
using MiveNex.Models;
using MiveNex.SignalR;
using System;
using System.Diagnostics;
using System.Threading.Tasks;

namespace MiveNex
{
    /// <summary>
    /// Returned by CreateCropRecordsAccount. When the call throws or returns null, the defaults
    /// remain, so Success false with empty strings and Guid.Empty marks a failure.
    /// </summary>
    public class CreateCropRecordsAccountResult
    {
        public bool Success { get; set; } = false;
        public Guid UserID { get; set; } = Guid.Empty;
        public String UserName { get; set; } = "";
        public String TempPassword { get; set; } = "";
        public String ErrorMessage { get; set; } = "";
        public bool UserAlreadyExists { get; set; } = false;
        public bool InvalidUserName { get; set; } = false;
    }
    public class CropRecordsOAuthLoginConnection
    {
        /// <summary>
        /// Set by Connect, and passed to the manager by every other public method.
        /// </summary>
        CropRecordsTemporaryLoginUser cropRecordsTemporaryLoginUser;

        public CropRecordsOAuthLoginConnection()
        {

        }


        /// <summary>
        /// Each call replaces the temporary user and its hub. Blazor sends the token in the query
        /// string, while other platforms get automatic reconnect. The method returns without
        /// waiting for a final connection state.
        /// </summary>
        public async Task Connect(string baseURL = "", Platform platform = Platform.Windows)
        {
            cropRecordsTemporaryLoginUser = new CropRecordsTemporaryLoginUser();

            cropRecordsTemporaryLoginUser.Hub = new CropRecordsOAuthLoginSignalRHub(baseURL);

            String accessToken = await cropRecordsTemporaryLoginUser.Hub.GetAccessToken();

            await cropRecordsTemporaryLoginUser.Hub.Connect(accessToken, platform == Platform.Blazor);

            cropRecordsTemporaryLoginUser.Hub.onLoginFailed -= Hub_onLoginFailed;
            cropRecordsTemporaryLoginUser.Hub.onLoginFailed += Hub_onLoginFailed;
            cropRecordsTemporaryLoginUser.Hub.OnLoggedIn -= Hub_OnLoggedIn;
            cropRecordsTemporaryLoginUser.Hub.OnLoggedIn += Hub_OnLoggedIn;
            cropRecordsTemporaryLoginUser.Hub.OnTestHubMessage -= Hub_TestHubMessage;
            cropRecordsTemporaryLoginUser.Hub.OnTestHubMessage += Hub_TestHubMessage;

            //  waiting for the connection to connect.
            Task.Run(WaitforConnection);




        }
        /// <summary>
        /// Checks every 1000 ms, writing a debug line each time, while the state is Disconnected or
        /// Connecting. Connected raises OnHubConnected and any other final state raises
        /// OnHubConnectionFailed, both on a thread-pool thread.
        /// </summary>
        private async Task WaitforConnection()
        {
            while (cropRecordsTemporaryLoginUser.ConnectionState == SignalR.HubConnectionState.Disconnected || cropRecordsTemporaryLoginUser.ConnectionState == SignalR.HubConnectionState.Connecting)
            {
                Debug.WriteLine("waiting for OAuth Login connection to connect");
                await Task.Delay(1000);
            }

            if (cropRecordsTemporaryLoginUser.ConnectionState == SignalR.HubConnectionState.Connected)
            {               
                Debug.WriteLine("WelteToOAuthLoginConnection-ConnectedSuccessfully");
                OnHubConnected?.Invoke();
            }
            else
            {
                OnHubConnectionFailed?.Invoke();
                Debug.WriteLine("WelteToOAuthLoginConnection-Could not connect");
            }
        }

        /// <summary>
        /// Passes the user name and temporary password on exactly as the hub delivers them.
        /// </summary>
        private  void Hub_OnLoggedIn(string userName, string tempPassword)
        {
            OnLoggedIn?.Invoke(userName, tempPassword);
        }

        private  void Hub_onLoginFailed(string errorMessage)
        {
            OnLoginFailed?.Invoke(errorMessage);
        }
        private void Hub_TestHubMessage(String msg)
        {
            OnTestHubMessageReceived?.Invoke(msg);
        }


        public event JohnDeereLoggedInHandler OnLoggedIn;
        public delegate void JohnDeereLoggedInHandler(string userName, string tempPassword);

        public event JohnDeereLoginFailedHandler OnLoginFailed;
        public delegate void JohnDeereLoginFailedHandler(string errorMessage);

        public event HubConnectedHandler OnHubConnected;
        public delegate void HubConnectedHandler();

        public event HubConnectionFailedHandler OnHubConnectionFailed;
        public delegate void HubConnectionFailedHandler();

        public event TestHubMessageHandler OnTestHubMessageReceived;
        public delegate void TestHubMessageHandler(string msg);



        /// <summary>
        /// TestHub, GetJohnDeereLoginURL, CreateCropRecordsAccount and ResetCropRecordsPassword use the
        /// user created by Connect, so Connect must be called first.
        /// </summary>
        public async Task<String> TestHub(String msg)
        {
            return await CropRecordsTemporaryLoginUser_Manager.TestHub(cropRecordsTemporaryLoginUser, msg);
        }


        public async Task<String> GetJohnDeereLoginURL()
        {
            return await CropRecordsTemporaryLoginUser_Manager.GetJohnDeereLoginURL(cropRecordsTemporaryLoginUser);
        }

        /// <summary>
        /// Only email, first and last name, password, time zone, directory flag, country and farm
        /// name are sent. A null result or any exception leaves retval at its defaults, so callers
        /// must check Success rather than rely on an exception. The exception text goes only to
        /// debug output.
        /// </summary>
        public async Task<CreateCropRecordsAccountResult> CreateCropRecordsAccount(String email, String firstName, String lastName, String password,
            String timeZone, bool showInDirectory, String country, String farmName)
        {
            CreateCropRecordsAccountResult retval = new CreateCropRecordsAccountResult();
            try
            {
                CreateCropRecordsAccount_Result createAccountResult = await CropRecordsTemporaryLoginUser_Manager.CreateCropRecordsAccount(cropRecordsTemporaryLoginUser, email,
                    firstName, lastName, password, timeZone, showInDirectory, country, farmName);

                if (createAccountResult != null)
                {
                    retval.Success = createAccountResult.Success;
                    retval.UserID = createAccountResult.UserID;
                    retval.UserName = createAccountResult.UserName;
                    retval.TempPassword = createAccountResult.TempPassword;
                    retval.ErrorMessage = createAccountResult.ErrorMessage;
                    retval.UserAlreadyExists = createAccountResult.UserAlreadyExists;
                    retval.InvalidUserName = createAccountResult.InvalidUserName;
                }
            }
            catch (Exception exc)   //.Net Exceptions
            {
                Debug.WriteLine("CreateWelteToAccount Error=" + exc.ToString());
            }
            return retval;
        }

        /// <summary>
        /// Returns the manager's string, or an empty string when the call throws.
        /// </summary>
        public async Task<String> ResetCropRecordsPassword(String email)
        {
            String retval = "";
            try
            {
                retval = await CropRecordsTemporaryLoginUser_Manager.ResetCropRecordsPassword(cropRecordsTemporaryLoginUser, email);
            }
            catch (Exception exc)   //.Net Exceptions
            {
                Debug.WriteLine("ResetWelteToPassword Error=" + exc.ToString());
            }
            return retval;
        }
    }
}
