/*
 * Sets up a user session on the main SignalR hub and relays the hub's pushes to the application as
 * typed public events. Each connect method that takes arguments builds a new CropRecordsUser with
 * a fresh CropRecordsSignalRHub. It gets an access token, either by a password grant or from the
 * caller, and hands it to ConnectHub, which starts the hub and attaches the private relay
 * handlers. A background poll reports success or failure later through OnHubConnected or
 * OnHubConnectionFailed, not the return of the connect call. The user from the latest connect is
 * shared by the relays and TestHub, so a connect method must run before those are used.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Net.Http;
using MiveNex.Models;
using MiveNex.SignalR;

namespace MiveNex
{
    public class CropRecordsConnection
    {

        /// <summary>
        /// Replaced by each connect method except the parameterless Connect. Relays and TestHub
        /// always use whichever user was built last.
        /// </summary>
        CropRecordsUser cropRecordsUser;
        /// <summary>
        /// userName and apiKey feed the password grant as username and client ID. The third
        /// constructor leaves them empty.
        /// </summary>
        string userName = "";
        string accessKey = "";
        string apiKey = "";
        /// <summary>
        /// Platform.Blazor selects the hub's query-string connection style. Any other value uses
        /// the default style with automatic reconnect.
        /// </summary>
        Platform platform = Platform.Windows;
        Guid clientDeviceID = Guid.Empty;

        public CropRecordsConnection(Guid clientDeviceID, string userName, string apiKey, Platform platform)
        {
            this.userName = userName;
            this.apiKey = apiKey;
            this.platform = platform;
            this.clientDeviceID = clientDeviceID;
        }

        public CropRecordsConnection(Guid clientDeviceID, string userName, string apiKey, Platform platform, string accessKey)
        {
            this.userName = userName;
            this.accessKey = accessKey;
            this.apiKey = apiKey;
            this.platform = platform;
            this.clientDeviceID = clientDeviceID;
        }


        /// <summary>
        /// Leaves user name and API key empty. It fits Connect(accessToken) and ConnectWithToken,
        /// since neither sends a password grant.
        /// </summary>
        public CropRecordsConnection(Guid clientDeviceID, Platform platform)
        {
            userName = String.Empty;
            apiKey = String.Empty;
            this.platform = platform;
            this.clientDeviceID = clientDeviceID;
        }

        public String Connect()
        {
            return "";
        }

        /// <summary>
        /// Runs a password grant through a new HttpClientHandler and returns the token details from
        /// the identity server.
        /// </summary>
        public async Task<AccessTokenDetails> ConnectWithPassword(string password, string baseURL = "", String identityServerBaseURL = "")
        {
            return await Connect(password, "", baseURL, identityServerBaseURL);
        }

        /// <summary>
        /// Uses the token as given. The task's result is null, because no token request is made on
        /// this path.
        /// </summary>
        public async Task<AccessTokenDetails> ConnectWithToken(string token, string baseURL = "", String identityServerBaseURL = "")
        {
            return await Connect("", token, baseURL, identityServerBaseURL);
        }

        /// <summary>
        /// Connects with a ready token and returns the new user instead of token details. No
        /// identity server is contacted, so its URL is left empty.
        /// </summary>
        public async Task<CropRecordsUser> Connect(string accessToken, string apiBaseURL = "")
        {
            cropRecordsUser = new CropRecordsUser(platform, clientDeviceID);         

            cropRecordsUser.Hub = new CropRecordsSignalRHub(apiBaseURL, String.Empty);

            await ConnectHub(accessToken);

            return cropRecordsUser;
        }

        /// <summary>
        /// Works like ConnectWithPassword but with a caller-supplied handler. The token request's
        /// HttpClient disposes that handler when it finishes, so the same handler cannot serve a
        /// second call.
        /// </summary>
        public async Task<AccessTokenDetails> Connect(String password, HttpMessageHandler handler, string baseURL = "", String identityServerBaseURL = "")
        {
            cropRecordsUser = new CropRecordsUser(platform, clientDeviceID);

            cropRecordsUser.Hub = new CropRecordsSignalRHub(baseURL, identityServerBaseURL);

            String accessToken = "";
            AccessTokenDetails accessTokenDetails = await cropRecordsUser.Hub.GetAccessTokenAsync(userName, password, apiKey, handler);
            accessToken = accessTokenDetails.Token;

            await ConnectHub(accessToken);

            return accessTokenDetails;
        }


        /// <summary>
        /// An empty password selects the token path. Any other password requests a new token and
        /// ignores token. For example, ConnectWithToken("abc") passes password "", so accessToken
        /// becomes "abc" and accessTokenDetails stays null.
        /// </summary>
        private async Task<AccessTokenDetails> Connect(string password, string token, string baseURL = "", String identityServerBaseURL = "")
        {
            cropRecordsUser = new CropRecordsUser(platform, clientDeviceID);

            cropRecordsUser.Hub = new CropRecordsSignalRHub(baseURL, identityServerBaseURL);

            AccessTokenDetails accessTokenDetails = null;
            String accessToken = "";
            if (password != "")
            {
                accessTokenDetails = await cropRecordsUser.Hub.GetAccessTokenAsync(userName, password, apiKey, new HttpClientHandler());
                accessToken = accessTokenDetails.Token;
            }
            else
            {
                accessToken = token;
            }
         
            await ConnectHub(accessToken);

            return accessTokenDetails;
        }

        /// <summary>
        /// The hub start is awaited before the relays are attached. Removing each handler before
        /// adding it keeps it attached once if this runs again on the same hub. The wait for a
        /// final state then runs on Task.Run without being awaited, so this method returns before
        /// either connection event fires.
        /// </summary>
        private async Task ConnectHub(string accessToken)
        {
            await cropRecordsUser.Hub.Connect(accessToken, platform==Platform.Blazor);

            cropRecordsUser.Hub.OnJohnDeereAccountLinked -= Hub_OnJohnDeereAccountLinked;
            cropRecordsUser.Hub.OnJohnDeereAccountLinked += Hub_OnJohnDeereAccountLinked;

            cropRecordsUser.Hub.OnJohnDeereAccountLinkingFailed -= Hub_OnJohnDeereAccountLinkingFailed;
            cropRecordsUser.Hub.OnJohnDeereAccountLinkingFailed += Hub_OnJohnDeereAccountLinkingFailed;

            cropRecordsUser.Hub.OnTestHubMessage -= Hub_TestHubMessage;
            cropRecordsUser.Hub.OnTestHubMessage += Hub_TestHubMessage;

            cropRecordsUser.Hub.OnConversationChangedMessageReceived -= Hub_OnConversationChangedMessageReceived;
            cropRecordsUser.Hub.OnConversationChangedMessageReceived += Hub_OnConversationChangedMessageReceived;

            cropRecordsUser.Hub.OnConversationPostChangedMessageReceived -= Hub_OnConversationPostChangedMessageReceived;
            cropRecordsUser.Hub.OnConversationPostChangedMessageReceived += Hub_OnConversationPostChangedMessageReceived;

            cropRecordsUser.Hub.OnConferenceCallMessageReceived -= Hub_OnConferenceCallMessageReceived;
            cropRecordsUser.Hub.OnConferenceCallMessageReceived += Hub_OnConferenceCallMessageReceived;

            cropRecordsUser.Hub.OnEmailVerified -= Hub_OnEmailVerified;
            cropRecordsUser.Hub.OnEmailVerified += Hub_OnEmailVerified;

            //  waiting for the connection to connect.
            Task.Run(WaitforConnection);

        }

        private async Task WaitforConnection()
        {
            // Polls once a second while the user's state is Disconnected or Connecting; any other
            // state ends the loop. Only Connected counts as success, so Closed, for example,
            // raises OnHubConnectionFailed.
            while (cropRecordsUser.ConnectionState == SignalR.HubConnectionState.Disconnected || cropRecordsUser.ConnectionState == SignalR.HubConnectionState.Connecting)
            {
                await Task.Delay(TimeSpan.FromSeconds(1));
            }

            if (cropRecordsUser.ConnectionState == SignalR.HubConnectionState.Connected)
            {
                System.Diagnostics.Debug.WriteLine("WelteToConnection-ConnectedSuccessfully");
                OnHubConnected?.Invoke(cropRecordsUser);
            }
            else
            {
                OnHubConnectionFailed?.Invoke();
                System.Diagnostics.Debug.WriteLine("WelteToConnection-Could not connect");
            }
        }
     
        private void Hub_TestHubMessage(String msg)
        {
            OnTestHubMessageReceived?.Invoke(msg);
        }

        /// <summary>
        /// Wraps each received V1 record with the current user so the application gets
        /// session-bound model objects. An empty push still raises the event with an empty list.
        /// </summary>
        private void Hub_OnConversationChangedMessageReceived(List<Conversation_V1> conversationv1s)
        {
            List<Conversation> conversations = new List<Conversation>();
            foreach(Conversation_V1 c in conversationv1s)
            {
                conversations.Add(new Conversation(cropRecordsUser, c));
            }
            OnConversationChangedMessageReceived?.Invoke(conversations);
        }

        private void Hub_OnConversationPostChangedMessageReceived(List<ConversationPost_V1> conversationPostv1s)
        {
            List<ConversationPost> conversationPosts = new List<ConversationPost>();
            foreach (ConversationPost_V1 c in conversationPostv1s)
            {
                conversationPosts.Add(new ConversationPost(cropRecordsUser, c));
            }
            OnConversationPostChangedMessageReceived?.Invoke(conversationPosts);
        }

        /// <summary>
        /// Only a MessageType of exactly "Ring" is raised, since the comparison is case-sensitive.
        /// Every other type stops here.
        /// </summary>
        private void Hub_OnConferenceCallMessageReceived(ConferenceCallMessage_V1 conferenceCallMessage)
        {
            if(conferenceCallMessage.MessageType=="Ring")
            {
                OnConferenceCallRinging?.Invoke(conferenceCallMessage);
            }
        }

        private void Hub_OnJohnDeereAccountLinked(String userName)
        {
            OnJohnDeereAccountLinked?.Invoke(userName);
        }

        private void Hub_OnJohnDeereAccountLinkingFailed(string errorMessage)
        {
            OnJohnDeereAccountLinkingFailed?.Invoke(errorMessage);
        }

        private void Hub_OnEmailVerified()
        {
            OnEmailVerified?.Invoke();
        }


        /// <summary>
        /// Forwards to the manager with the current user, so it needs an earlier connect.
        /// </summary>
        public async Task<String> TestHub(String msg)
        {
            return await CropRecordsUser_Manager.TestHub(cropRecordsUser, msg);
        }

        public event JohnDeereAccountLinkedHandler OnJohnDeereAccountLinked;
        public delegate void JohnDeereAccountLinkedHandler(String userName);

        public event OnJohnDeereAccountLinkingFailedHandler OnJohnDeereAccountLinkingFailed;
        public delegate void OnJohnDeereAccountLinkingFailedHandler(string errorMessage);

        /// <summary>
        /// OnHubConnected and OnHubConnectionFailed are raised on a thread-pool thread from
        /// Task.Run, not on the caller's context.
        /// </summary>
        public event HubConnectedHandler OnHubConnected;
        public delegate void HubConnectedHandler(CropRecordsUser cropRecordsUser);

        public event HubConnectionFailedHandler OnHubConnectionFailed;
        public delegate void HubConnectionFailedHandler();

        public event TestHubMessageHandler OnTestHubMessageReceived;
        public delegate void TestHubMessageHandler(string msg);

        /// <summary>
        /// Carries the wrapped Conversation objects rather than the raw V1 records.
        /// </summary>
        public event ConversationChangedMessageHandler OnConversationChangedMessageReceived;
        public delegate void ConversationChangedMessageHandler(List<Conversation> conversations);

        public event ConversationPostChangedMessageHandler OnConversationPostChangedMessageReceived;
        public delegate void ConversationPostChangedMessageHandler(List<ConversationPost> conversationPosts);

        /// <summary>
        /// Raised only for ring messages, with the raw V1 message.
        /// </summary>
        public event ConferenceCallRingingHandler OnConferenceCallRinging;
        public delegate void ConferenceCallRingingHandler(ConferenceCallMessage_V1 conferenceCallMessage);

        public event UserEmailVerifiedHandler OnEmailVerified;
        public delegate void UserEmailVerifiedHandler();
    }
}
