/*
 * Wraps a SignalR login hub for a client app. GetAccessToken posts a password-grant form to the
 * token endpoint and keeps the returned bearer token. Connect builds the hub connection with a
 * token the caller passes in, and registers lifecycle handlers that copy connection changes into
 * ConnectionState. It also registers server-message handlers that turn login status pushes into
 * the class's C# events. The other async methods call named hub methods and return their replies,
 * so Connect must complete before any of them runs.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Cache;
using System.Net.Http;
using System.Threading.Tasks;

using Newtonsoft.Json;
using Microsoft.AspNetCore.SignalR.Client;


namespace MiveNex.SignalR
{
    internal class CropRecordsOAuthLoginSignalRHub
    {
        /// <summary>
        /// Stays null until Connect assigns it; TestHub, GetJohnDeereLoginURL,
        /// CreateCropRecordsAccount and ResetCropRecordsPassword all dereference it.
        /// </summary>
        private HubConnection connection;


        public delegate void LoggedInHandler(string userName,string tempPassword);
        public event LoggedInHandler OnLoggedIn;
        public delegate void LoginFailedHandler(string errorMessage);
        public event LoginFailedHandler onLoginFailed;
        public delegate void TestHubMessageHandler(string msg);
        public event TestHubMessageHandler OnTestHubMessage;
        public delegate void UserEmailVerifiedHandler();
        public event UserEmailVerifiedHandler OnEmailVerified;

        /// <summary>
        /// Uses the class's own state values (NotStarted, Connecting, Connected, Closed), separate
        /// from connection.State, which the handlers in Connect only check through Debug.Assert.
        /// </summary>
        internal HubConnectionState ConnectionState { get; set; } = HubConnectionState.NotStarted;


        private string baseURL = "https://app.harvestlog.example";
        private string accessToken = "";




        /// <summary>
        /// A null or empty argument keeps the default base URL in the field.
        /// </summary>
        public CropRecordsOAuthLoginSignalRHub(string baseURL)
        {
            if (baseURL != "" && baseURL != null)
            {
                this.baseURL = baseURL;
            } 
        }


        /// <summary>
        /// Returns the access_token from the JSON reply and also stores it in accessToken. Only
        /// WebException is caught, giving "" and a cleared field; other exceptions from sending or
        /// parsing reach the caller.
        /// </summary>
        public async Task<string> GetAccessToken()
        {
            string userName = "OAuthLogin";
            string password = "YOUR_PASSWORD";
            string retval = "";


            try
            {
                // Cleared first so a failed request does not leave an earlier token in the field.
                accessToken = "";

                string url = baseURL + "/login/connect/token";

                // This sets the process-wide default proxy for WebRequest, not just for this call.
                WebRequest.DefaultWebProxy = null;

                using (HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, url))
                {
                    request.Headers.Add("KeepAlive", "true");


                    // The values are joined as they are, with no URL-encoding, so a value holding
                    // & or = would be read by the server as extra fields.
                    string postData = "grant_type=password" + "&username=" + userName + "&password=" + password + "&scope=weltetoAPI" + "&client_id=YOUR_CLIENT_ID";
                    System.Net.Http.StringContent stringContent = new StringContent(postData, System.Text.Encoding.ASCII, "application/x-www-form-urlencoded");

                    request.Content = stringContent;

                    HttpClient client = HttpClientFactory.getHttpClient();

                    using (HttpResponseMessage response = await client.SendAsync(request).ConfigureAwait(false))
                    {
                        Stream ResponseStream = await response.Content.ReadAsStreamAsync();
                        string responseBody = new StreamReader(ResponseStream).ReadToEnd();

                        // If the body is not valid JSON, the deserializer throws, and that
                        // exception is not a WebException.
                        GetTokenResponse getTokenResponse = JsonConvert.DeserializeObject<GetTokenResponse>(responseBody);
                        Console.WriteLine(getTokenResponse);

                        retval = getTokenResponse.access_token;
                        accessToken = retval;

                        response.Dispose();
                    }

                    request.Dispose();
                }
            }
            catch (WebException ex)
            {
                System.Diagnostics.Debug.WriteLine(ex.ToString());
                accessToken = "";
            }

            return retval;
        }



                

        /// <summary>
        /// Sends msg to the hub's TestHub method and returns its string reply, or "" if a
        /// WebException is caught.
        /// </summary>
        public async Task<string> TestHub(string msg)
        {
            string retval = "";

            try
            {
                retval = await connection.InvokeAsync<string>("TestHub", msg);
            }
            catch (WebException ex)
            {
                System.Diagnostics.Debug.WriteLine(ex.ToString());
            }

            return retval;
        }




        /// <summary>
        /// Takes no arguments and returns the hub's string reply as it is, or "" if a WebException
        /// is caught.
        /// </summary>
        public async Task<string> GetJohnDeereLoginURL()
        {
            string retval = "";

            try
            {
                retval = await connection.InvokeAsync<string>("GetJohnDeereLoginURL");
            }
            catch (WebException ex)
            {
                System.Diagnostics.Debug.WriteLine(ex.ToString());
            }

            return retval;
        }







        /// <summary>
        /// Packs the arguments into a request object and sends it as one JSON string to the hub
        /// method CreateWelteToAccount. The reply string is then deserialized into the result.
        /// Returns null if a WebException is caught.
        /// </summary>
        public async Task<CreateCropRecordsAccount_Result> CreateCropRecordsAccount(string email, 
                                                                                    string firstName, 
                                                                                    string lastName, 
                                                                                    string password,
                                                                                    string timeZone,
                                                                                    bool showInDirectory, 
                                                                                    string country, 
                                                                                    string farmName)
        {
            CreateCropRecordsAccount_Result retval = null;

            CreateCropRecordsAccount_Request createAccountRequest = new CreateCropRecordsAccount_Request()
            {
                Email = email,
                Password = password,
                FirstName = firstName,
                LastName = lastName,
                TimeZone = timeZone,
                ShowInDirectory = showInDirectory,
                Country = country,
                FarmName = farmName
            };

            try
            {
                string createAccountRequestSerialized = JsonConvert.SerializeObject(createAccountRequest);
                string functionResult = await connection.InvokeAsync<string>("CreateWelteToAccount", createAccountRequestSerialized);
                retval = JsonConvert.DeserializeObject<CreateCropRecordsAccount_Result>(functionResult);
            }
            catch (WebException ex)
            {
                System.Diagnostics.Debug.WriteLine("Error at CreateWelteToAccount - " + ex.ToString());
            }

            return retval;
        }



        /// <summary>
        /// Returns the hub's reply to ResetWelteToPassword verbatim, or "" if a WebException is
        /// caught.
        /// </summary>
        public async Task<string> ResetCropRecordsPassword(string email)
        {
            string retval = "";

            try
            {
                retval = await connection.InvokeAsync<string>("ResetWelteToPassword",email);
            }
            catch (WebException ex)
            {
                System.Diagnostics.Debug.WriteLine("Error at ResetPassword - " + ex.ToString());
            }

            return retval;
        }






        /// <summary>
        /// The parameter accessToken hides the field of the same name, so the token stored by
        /// GetAccessToken is used only if the caller passes it here. Exceptions are logged, not
        /// rethrown, so callers learn the outcome from ConnectionState.
        /// </summary>
        public async System.Threading.Tasks.Task Connect(string accessToken, bool isBlazorWebAssembly)
        {
            try
            {
                // In the WebAssembly branch the token travels in the query string and no automatic
                // reconnect is set, so a dropped connection goes straight to Closed. The other
                // branch sends the token through AccessTokenProvider. Its reconnect policy retries
                // at once, then at once again, then after 10 seconds, and after that the
                // connection closes.
                if (isBlazorWebAssembly)                
                    connection = new HubConnectionBuilder().WithUrl(baseURL + "/hubs1/weltetoOAuthLoginHub?access_token=" + accessToken).Build();                
                else                
                    connection = new HubConnectionBuilder().WithUrl(baseURL + "/hubs1/weltetoOAuthLoginHub", options => {
                                                // Captures the parameter, so every reconnect attempt
                                                // reuses the token passed to this call.
                                                options.AccessTokenProvider = () => Task.FromResult(accessToken); 
                                            }).WithAutomaticReconnect(new[] { TimeSpan.Zero, TimeSpan.Zero, TimeSpan.FromSeconds(10) }).Build();
                

              
                connection.Reconnecting += error =>
                {
                    System.Diagnostics.Debug.WriteLine("Reconnecting WelteToOAuthLoginHub");

                    System.Diagnostics.Debug.Assert(connection.State == Microsoft.AspNetCore.SignalR.Client.HubConnectionState.Reconnecting);
                    // Reconnecting is shown as Connecting because the class's own state set has no
                    // separate reconnecting value.
                    ConnectionState = HubConnectionState.Connecting;

                    return System.Threading.Tasks.Task.CompletedTask;
                };


                connection.Reconnected += connectionID =>
                {
                    System.Diagnostics.Debug.WriteLine("Reconnected WelteToOAuthLoginHub");

                    System.Diagnostics.Debug.Assert(connection.State == Microsoft.AspNetCore.SignalR.Client.HubConnectionState.Connected);
                    ConnectionState = HubConnectionState.Connected;

                    return System.Threading.Tasks.Task.CompletedTask;
                };


                connection.Closed += error =>
                {                    
                    System.Diagnostics.Debug.Assert(connection.State == Microsoft.AspNetCore.SignalR.Client.HubConnectionState.Disconnected);
                    // Raised when the connection stops for good, including after the reconnect
                    // delays run out or when a WebAssembly connection drops.
                    ConnectionState = HubConnectionState.Closed;

                    return System.Threading.Tasks.Task.CompletedTask;
                };




                // Only logs the three strings; no event is raised.
                connection.On<string, string, string>("SendMessage1", (title, user, message) =>
                {                    
                    System.Diagnostics.Debug.WriteLine(title + ": " + user + ": " + message);
                });


                // The payload is JSON in the shape of JohnDeereLoginStatusMessage. "LoggedIn"
                // raises OnLoggedIn with UserID and TempPassword, and "LoginFailed" raises
                // onLoginFailed with ErrorMessage. Any other status is ignored. Parse errors, and
                // exceptions thrown by subscribers, are caught and logged so they do not reach the
                // connection.
                connection.On<string>("SendStatusMessage", (msgjson) =>
                {
                    System.Diagnostics.Debug.WriteLine("SendStatusMessage Received " + msgjson);
                    try
                    {
                        JohnDeereLoginStatusMessage retval = JsonConvert.DeserializeObject<JohnDeereLoginStatusMessage>(msgjson);
                        if (retval.Status == "LoggedIn")
                        {
                            OnLoggedIn?.Invoke(retval.UserID, retval.TempPassword);
                        }
                        else  if (retval.Status == "LoginFailed")
                        {
                            onLoginFailed?.Invoke(retval.ErrorMessage);
                        }
                    }
                    catch (Exception ex)
                    {
                        System.Diagnostics.Debug.WriteLine(ex.ToString());
                    }
                });




                connection.On<string>("TestHubMessage", (msg) =>
                {                    
                    OnTestHubMessage?.Invoke(msg);
                });



                // The JSON payload is not read; only the fact that the message arrived is passed
                // on.
                connection.On<string>("EmailVerified", async (msgjson) =>
                {
                    OnEmailVerified?.Invoke();
                });



                // Set before StartAsync so handlers and callers can see a start in progress. A
                // failed start sets Closed and is swallowed rather than rethrown.
                ConnectionState = HubConnectionState.Connecting;

                try
                {
                    await connection.StartAsync();
                    ConnectionState = HubConnectionState.Connected;
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Debug.WriteLine(ex.ToString());
                    ConnectionState = HubConnectionState.Closed;
                }              
                


            }
            catch (Exception Ex)
            {
                System.Diagnostics.Debug.WriteLine(Ex.ToString());
            }

        }


    }







    /// <summary>
    /// Property defaults of "" mean a field missing from the JSON reads as empty rather than null,
    /// so the Status comparisons never see null for a missing field.
    /// </summary>
    public class JohnDeereLoginStatusMessage
    {
        public string Status { get; set; } = "";
        public string UserID { get; set; } = "";
        public string TempPassword { get; set; } = "";
        public string ErrorMessage { get; set; } = "";
    }



    /// <summary>
    /// Pairs a token string with a TokenExpiryTicks value, which defaults to 0.
    /// </summary>
    public class AccessTokenDetails
    {        
        public string Token { get; set; } = "";
        public long TokenExpiryTicks { get; set; } = 0;
    }




}
