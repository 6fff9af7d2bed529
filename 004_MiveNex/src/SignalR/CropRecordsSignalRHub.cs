/*
 * Wraps a SignalR HubConnection to the main hub, plus the identity server's token endpoint. A
 * token comes from GetAccessTokenAsync or from the caller. Connect builds and starts the
 * connection, registers receive handlers that re-raise server pushes as typed events, and keeps
 * ConnectionState current through start, reconnect and close. Nearly every request method packs
 * its arguments into one object and sends it as a single JSON string through Call. It then
 * deserializes the string reply, and some methods return just one property of a result type. File
 * uploads go through CallWithFile, which adds the file's Base64 contents as a second argument.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR.Client;
using Newtonsoft.Json;

namespace MiveNex.SignalR
{ 
    /// <summary>
    /// If serialized with Newtonsoft.Json defaults, property names become the JSON keys. The
    /// empty-string and false defaults mean unset fields go out as those values rather than null.
    /// </summary>
    internal class CreateCropRecordsAccount_Request
    {
        public String Email { get; set; } = "";
        public String FirstName { get; set; } = "";
        public String LastName { get; set; } = "";
        public String AddressLine1 { get; set; } = "";
        public String AddressLine2 { get; set; } = "";
        public String BusinessPhone { get; set; } = "";
        public String Cellular { get; set; } = "";
        public String City { get; set; } = "";
        public String Fax { get; set; } = "";
        public String HomePhone { get; set; } = "";
        public String PostalCode { get; set; } = "";
        public String Province { get; set; } = "";
        public String Password { get; set; } = "";
        public String TimeZone { get; set; } = "";
        public bool ShowInDirectory { get; set; } = false;
        public String FarmName { get; set; } = "";
        public String Country { get; set; } = "";
    }

    /// <summary>
    /// Mirrors the public CreateCropRecordsAccountResult field for field, so the wrapper can copy it
    /// one property at a time.
    /// </summary>
    internal class CreateCropRecordsAccount_Result
    {
        public bool Success { get; set; } = false;
        public Guid UserID { get; set; } = Guid.Empty;
        public String UserName { get; set; } = "";
        public String TempPassword { get; set; } = "";
        public String ErrorMessage { get; set; } = "" ;
        public bool UserAlreadyExists { get; set; } = false;
        public bool InvalidUserName { get; set; } = false;
    }

    /// <summary>
    /// Client for the main hub. Call Connect before any hub method. Each call sends its arguments
    /// as one JSON request string and reads the hub's JSON answer, as the login hub does for
    /// CreateWelteToAccount; answers that are plain text come back as they are.
    /// </summary>
    internal class CropRecordsSignalRHub
    {
        /// <summary>
        /// Joined to baseURL by plain concatenation, so baseURL is expected without a trailing
        /// slash.
        /// </summary>
        internal const string HubPath = "/hubs1/weltetoHub";

        /// <summary>
        /// Built by Connect and used by every request method, so none of them can run before
        /// Connect has created it.
        /// </summary>
        private HubConnection connection;
        private string baseURL = "";
        private string identityServerBaseURL = "";

        /// <summary>
        /// These events are raised from the receive handlers registered in Connect, after any JSON
        /// payload has been deserialized.
        /// </summary>
        public event Action<string> OnJohnDeereAccountLinked;
        public event Action<string> OnJohnDeereAccountLinkingFailed;
        public event Action<string> OnTestHubMessage;
        public event Action<List<Conversation_V1>> OnConversationChangedMessageReceived;
        public event Action<List<ConversationPost_V1>> OnConversationPostChangedMessageReceived;
        public event Action<ConferenceCallMessage_V1> OnConferenceCallMessageReceived;
        public event Action OnEmailVerified;

        /// <summary>
        /// NotStarted until Connect runs. In this class it is written only by Connect and by the
        /// connection's reconnect and close callbacks.
        /// </summary>
        internal HubConnectionState ConnectionState { get; set; } = HubConnectionState.NotStarted;

        public CropRecordsSignalRHub(string baseURL, string identityServerBaseURL)
        {
            this.baseURL = baseURL;
            this.identityServerBaseURL = identityServerBaseURL;
        }

        /// <summary>
        /// Password grant at the identity server's token endpoint, form-encoded like the login
        /// hub's request; apiKey is the client ID.
        /// </summary>
        public async Task<AccessTokenDetails> GetAccessTokenAsync(string userName, string password, string apiKey, HttpMessageHandler handler)
        {
            FormUrlEncodedContent form = new FormUrlEncodedContent(new Dictionary<string, string>() { { "grant_type", "password" }, { "username", userName },
                { "password", password }, { "scope", "weltetoAPI" }, { "client_id", apiKey } });
            using (HttpClient client = new HttpClient(handler))
            using (HttpResponseMessage response = await client.PostAsync(identityServerBaseURL + "/connect/token", form).ConfigureAwait(false))
            {
                GetTokenResponse getTokenResponse = JsonConvert.DeserializeObject<GetTokenResponse>(await response.Content.ReadAsStringAsync().ConfigureAwait(false));
                return new AccessTokenDetails() { Token = getTokenResponse.access_token, TokenExpiryTicks = DateTime.UtcNow.AddSeconds(getTokenResponse.expires_in).Ticks };
            }
        }

        /// <summary>
        /// Same states as the login hub: Connecting while starting, then Connected or Closed.
        /// </summary>
        public async Task Connect(string accessToken, bool isBlazorWebAssembly)
        {
            // The outer catch covers failures while building the connection. It leaves
            // ConnectionState unchanged and keeps the exception from the caller.
            try
            {
                // The Blazor WebAssembly path passes the token in the query string and adds no
                // automatic reconnect. The other path supplies the same captured token on every
                // connect and reconnect, and retries after 0, 0 and 10 seconds before closing.
                if (isBlazorWebAssembly)
                    connection = new HubConnectionBuilder().WithUrl(baseURL + HubPath + "?access_token=" + accessToken).Build();
                else
                    connection = new HubConnectionBuilder().WithUrl(baseURL + HubPath, options => { options.AccessTokenProvider = () => Task.FromResult(accessToken); })
                        .WithAutomaticReconnect(new[] { TimeSpan.Zero, TimeSpan.Zero, TimeSpan.FromSeconds(10) }).Build();

                // Keep ConnectionState current after the start: Connecting during a retry,
                // Connected when a retry succeeds, and Closed when retries run out or the
                // connection stops.
                connection.Reconnecting += error => { ConnectionState = HubConnectionState.Connecting; return Task.CompletedTask; };
                connection.Reconnected += connectionID => { ConnectionState = HubConnectionState.Connected; return Task.CompletedTask; };
                connection.Closed += error => { ConnectionState = HubConnectionState.Closed; return Task.CompletedTask; };

                // Handlers are registered before StartAsync so no push arriving right after the
                // start is missed. Every push carries one string, and the conversation, post and
                // call pushes hold JSON that is parsed here.
                connection.On<string>("JohnDeereAccountLinked", userName => OnJohnDeereAccountLinked?.Invoke(userName));
                connection.On<string>("JohnDeereAccountLinkingFailed", errorMessage => OnJohnDeereAccountLinkingFailed?.Invoke(errorMessage));
                connection.On<string>("TestHubMessage", msg => OnTestHubMessage?.Invoke(msg));
                connection.On<string>("ConversationChanged", json => OnConversationChangedMessageReceived?.Invoke(JsonConvert.DeserializeObject<ConversationChangedMessage>(json).Conversations));
                connection.On<string>("ConversationPostChanged", json => OnConversationPostChangedMessageReceived?.Invoke(JsonConvert.DeserializeObject<ConversationPostChangedMessage>(json).ConversationPosts));
                connection.On<string>("ConferenceCallMessage", json => OnConferenceCallMessageReceived?.Invoke(JsonConvert.DeserializeObject<ConferenceCallMessage_V1>(json)));
                // The payload is ignored; only the event fires.
                connection.On<string>("EmailVerified", msgjson => OnEmailVerified?.Invoke());

                // Set before the await so any reader sees Connecting during the start. Connected
                // is set only after StartAsync completes, and a start failure sets Closed instead.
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

        /// <summary>
        /// Sends one string argument, the request object as JSON; an empty new { } goes as "{}".
        /// The hub's reply is expected to be a string.
        /// </summary>
        private async Task<string> Call(string method, object request) => await connection.InvokeAsync<string>(method, JsonConvert.SerializeObject(request));
        /// <summary>
        /// Parses the string reply into T. A reply of "null" gives null for a class T.
        /// </summary>
        private async Task<T> Call<T>(string method, object request) => JsonConvert.DeserializeObject<T>(await Call(method, request));

        /// <summary>
        /// Uploads travel inside the call: the request, made with the file's name, size and SHA-1,
        /// then the file's bytes as Base64.
        /// </summary>
        private async Task<T> CallWithFile<T>(string method, string filePath, Func<string, long, string, object> request)
        {
            // The whole file is read into memory, and Base64 adds a third to its size: a 3 MB file
            // travels as a 4 MB string. The checksum is SHA-1 over the bytes, as uppercase hex
            // from Convert.ToHexString.
            byte[] bytes = File.ReadAllBytes(filePath);
            // The request delegate receives the file name without its directory, the byte length
            // and the checksum, in that order.
            string requestJson = JsonConvert.SerializeObject(request(Path.GetFileName(filePath), bytes.LongLength, Convert.ToHexString(SHA1.HashData(bytes))));
            // The hub method takes two strings, the request JSON and then the file data, unlike
            // the single argument Call sends.
            return JsonConvert.DeserializeObject<T>(await connection.InvokeAsync<string>(method, requestJson, Convert.ToBase64String(bytes)));
        }

        /// <summary>
        /// Sends msg as it is, without wrapping it in JSON.
        /// </summary>
        public async Task<string> TestHub(string msg) => await connection.InvokeAsync<string>("TestHub", msg);
        public async Task<string> Test4() => await Call("Test4", new { });
        /// <summary>
        /// SendAsync waits for no hub reply, so the task completes once the message is sent.
        /// </summary>
        public Task SendMessage(string userName, string message) => connection.SendAsync("SendMessage", userName, message);

        public async Task<List<CRFarm>> GetFarms_CRAPI() => await Call<List<CRFarm>>("GetFarms_CRAPI", new { });
        /// <summary>
        /// Deserializes a result type and returns only its Fields list, a pattern several methods
        /// below share.
        /// </summary>
        public async Task<List<CRField>> GetFieldsForFarm(Guid farmID) => (await Call<CRFields_Result_V1>("GetFieldsForFarm", new { FarmID = farmID })).Fields;
        public async Task<List<CRJDMachine>> GetJDMachines_CRAPI(Guid farmID) => (await Call<CRJDMachines_Result_V1>("GetJDMachines_CRAPI", new { FarmID = farmID })).Machines;
        /// <summary>
        /// Uses a named request type instead of an anonymous object; either way the request goes
        /// out as one JSON string.
        /// </summary>
        public async Task<List<CRJDMachineDailyStats>> GetJDMachineDailyStats(Guid farmID, string machineID, List<int> statDates) =>
            (await Call<CRJDMachineDailyStats_Result_V1>("GetJDMachineDailyStats", new CRJDMachineDailyStats_Request_V1() { FarmID = farmID, MachineID = machineID, StatDates = statDates })).MachineDailyStats;

        public async Task<CRJDOrg_Result_V1> GetJDOrg() => await Call<CRJDOrg_Result_V1>("GetJDOrg", new { });
        public async Task<List<CRJDOrgStats>> GetJDOrgWeeklyStats(int startDate, int endDate) => await Call<List<CRJDOrgStats>>("GetJDOrgWeeklyStats", new { StartDate = startDate, EndDate = endDate });
        public async Task<List<CRJDOrgStats>> GetJDOrgMonthlyStats(int startDate, int endDate) => await Call<List<CRJDOrgStats>>("GetJDOrgMonthlyStats", new { StartDate = startDate, EndDate = endDate });
        public async Task<List<CRJDOrgStats>> GetJDOrgYearlyStats(int startDate, int endDate) => await Call<List<CRJDOrgStats>>("GetJDOrgYearlyStats", new { StartDate = startDate, EndDate = endDate });
        public async Task<List<CRJDOrgLeaderboardStats>> GetJDOrgWeeklyLeaderboard(int statsDate) => await Call<List<CRJDOrgLeaderboardStats>>("GetJDOrgWeeklyLeaderboard", new { StatsDate = statsDate });
        public async Task<List<CRJDOrgLeaderboardStats>> GetJDOrgMonthlyLeaderboard(int statsDate) => await Call<List<CRJDOrgLeaderboardStats>>("GetJDOrgMonthlyLeaderboard", new { StatsDate = statsDate });
        public async Task<List<CRJDOrgLeaderboardStats>> GetJDOrgYearlyLeaderboard(int statsDate) => await Call<List<CRJDOrgLeaderboardStats>>("GetJDOrgYearlyLeaderboard", new { StatsDate = statsDate });
        /// <summary>
        /// The weekly, monthly and yearly variants differ only in hub method name, request and
        /// result types, and the property they return: WeeklyStats, MonthlyStats or YearlyStats.
        /// </summary>
        public async Task<List<CRJDMachineLeaderboardStats>> GetJDOrgWeeklyMachineLeaderboard(int statsDate, string category, string sortBy) =>
            (await Call<CRJDMachineWeeklyLeaderboard_Result_V1>("GetJDOrgWeeklyMachineLeaderboard", new CRJDMachineWeeklyLeaderboard_Request_V1() { StatsDate = statsDate, Category = category, SortBy = sortBy })).WeeklyStats;
        public async Task<List<CRJDMachineLeaderboardStats>> GetJDOrgMonthlyMachineLeaderboard(int statsDate, string category, string sortBy) =>
            (await Call<CRJDMachineMonthlyLeaderboard_Result_V1>("GetJDOrgMonthlyMachineLeaderboard", new CRJDMachineMonthlyLeaderboard_Request_V1() { StatsDate = statsDate, Category = category, SortBy = sortBy })).MonthlyStats;
        public async Task<List<CRJDMachineLeaderboardStats>> GetJDOrgYearlyMachineLeaderboard(int statsDate, string category, string sortBy) =>
            (await Call<CRJDMachineYearlyLeaderboard_Result_V1>("GetJDOrgYearlyMachineLeaderboard", new CRJDMachineYearlyLeaderboard_Request_V1() { StatsDate = statsDate, Category = category, SortBy = sortBy })).YearlyStats;
        public async Task<GetLinkedAccounts_Result_V1> GetLinkedAccounts() => await Call<GetLinkedAccounts_Result_V1>("GetLinkedAccounts", new { });
        /// <summary>
        /// Returns the hub's reply string unparsed.
        /// </summary>
        public async Task<string> GetLinkJohnDeereAccountURL() => await Call("GetLinkJohnDeereAccountURL", new { });

        public async Task<CRContactDetails_V1> GetContactDetails() => await Call<CRContactDetails_V1>("GetContactDetails", new { });
        /// <summary>
        /// Sends the whole object and returns the contact details parsed from the reply.
        /// </summary>
        public async Task<CRContactDetails_V1> SaveContactDetails(CRContactDetails_V1 contactDetails) => await Call<CRContactDetails_V1>("SaveContactDetails", contactDetails);
        /// <summary>
        /// The request holds FileName, FileSize and Sha1Checksum, and the picture bytes travel as
        /// the second argument.
        /// </summary>
        public async Task<bool> UploadProfilePicture_CRAPI(string filePath) => await CallWithFile<bool>("UploadProfilePicture_CRAPI", filePath, (name, size, sha1) => new { FileName = name, FileSize = size, Sha1Checksum = sha1 });
        /// <summary>
        /// Identifies the file by checksum and size, and returns the reply string unparsed.
        /// </summary>
        public async Task<string> GetFileSyncFileDownloadPath(string sha1Checksum, long fileSize) => await Call("GetFileSyncFileDownloadPath", new { Sha1Checksum = sha1Checksum, FileSize = fileSize });
        public async Task<List<OtherUser_V1>> GetOtherUsers() => await Call<List<OtherUser_V1>>("GetOtherUsers", new { });
        public async Task<List<OtherUser_V1>> GetOtherPublicUsers(string searchString) => await Call<List<OtherUser_V1>>("GetOtherPublicUsers", new { SearchString = searchString });
        public async Task<List<GetEmailAddresses_EmailAddress>> GetEmailAddresses() => await Call<List<GetEmailAddresses_EmailAddress>>("GetEmailAddresses", new { });
        public async Task<bool> ResendVerifyAccountEmail(string email) => await Call<bool>("ResendVerifyAccountEmail", new { Email = email });
        /// <summary>
        /// platform is a plain string here, not the Platform enum.
        /// </summary>
        public async Task<bool> SetFirebaseToken(Guid clientDeviceID, string platform, string token, Guid deviceID) =>
            await Call<bool>("SetFirebaseToken", new { ClientDeviceID = clientDeviceID, Platform = platform, Token = token, DeviceID = deviceID });

        /// <summary>
        /// startIndex and count page the results and are sent as given.
        /// </summary>
        public async Task<List<OtherConversation_V1>> GetOtherConversations(int startIndex, int count, string searchString) =>
            await Call<List<OtherConversation_V1>>("GetOtherConversations", new { StartIndex = startIndex, Count = count, SearchString = searchString });
        public async Task<List<Channel_V1>> GetChannels(int startIndex, int count) => await Call<List<Channel_V1>>("GetChannels", new { StartIndex = startIndex, Count = count });
        public async Task<List<Conversation_V1>> GetConversations(int startIndex, int count, bool includeArchived) =>
            await Call<List<Conversation_V1>>("GetConversations", new { StartIndex = startIndex, Count = count, IncludeArchived = includeArchived });
        public async Task<List<ConversationInvite_V1>> GetConversationInvites() => await Call<List<ConversationInvite_V1>>("GetConversationInvites", new { });
        public async Task<bool> AcceptConversationInvite(Guid conversationInviteID) =>
            (await Call<AcceptConversationInvite_Result_V1>("AcceptConversationInvite", new { ConversationInviteID = conversationInviteID })).Success;
        public async Task<Conversation_V1> AddEditConversation(Guid conversationID, string description, bool archived, bool locked, bool channel) =>
            await Call<Conversation_V1>("AddEditConversation", new AddEditConversation_Request_V1() { ConversationID = conversationID, Description = description, Archived = archived, Locked = locked, Channel = channel });
        public async Task<List<ConversationPost_V1>> GetConversationPosts(Guid conversationID, int startIndex, int count) =>
            await Call<List<ConversationPost_V1>>("GetConversationPosts", new { ConversationID = conversationID, StartIndex = startIndex, Count = count });
        /// <summary>
        /// Sends only file metadata and a file reference ID. No file bytes travel with this call,
        /// unlike the next method.
        /// </summary>
        public async Task<ConversationPost_V1> AddEditConversationPost(Guid conversationPostID, Guid conversationID, bool deleted, string fileName, Guid fileReferenceID, long fileSize, bool modified, string postText, string sha1Checksum, Guid parentConversationPostID) =>
            await Call<ConversationPost_V1>("AddEditConversationPost", new AddEditConversationPost_Request_V1() { ConversationPostID = conversationPostID, ConversationID = conversationID, Deleted = deleted, FileName = fileName,
                FileReferenceID = fileReferenceID, FileSize = fileSize, Modified = modified, PostText = postText, Sha1Checksum = sha1Checksum, ParentConversationPostID = parentConversationPostID });
        /// <summary>
        /// Uploads the file at filePath with the post. Name, size and checksum are taken from the
        /// file itself rather than from the caller.
        /// </summary>
        public async Task<ConversationPost_V1> AddEditConversationPostWithAttachment(Guid conversationPostID, Guid conversationID, bool deleted, bool modified, string postText, string filePath, Guid parentConversationPostID) =>
            await CallWithFile<ConversationPost_V1>("AddEditConversationPostWithAttachment", filePath, (name, size, sha1) => new AddEditConversationPost_Request_V1() { ConversationPostID = conversationPostID,
                ConversationID = conversationID, Deleted = deleted, Modified = modified, PostText = postText, ParentConversationPostID = parentConversationPostID, FileName = name, FileSize = size, Sha1Checksum = sha1 });
        public async Task<ConversationUser_V1> AddEditConversationUser(Guid userID, Guid conversationID, bool deleted) =>
            (await Call<AddEditConversationUser_Result_V1>("AddEditConversationUser", new AddEditConversationUser_Request_V1() { UserID = userID, ConversationID = conversationID, Deleted = deleted })).ConversationUser;
        public async Task<bool> InviteAnotherUser(Guid conversationID, Guid otherUserID, bool grantAdminPermissions, bool grantReadOnlyPermissions) =>
            await Call<bool>("InviteAnotherUser", new { ConversationID = conversationID, OtherUserID = otherUserID, GrantAdminPermissions = grantAdminPermissions, GrantReadOnlyPermissions = grantReadOnlyPermissions });
        public async Task<bool> InviteAnotherUserByEmail(Guid conversationID, string otherUsersEmail, bool grantAdminPermissions, bool grantReadOnlyPermissions) =>
            await Call<bool>("InviteAnotherUserByEmail", new { ConversationID = conversationID, OtherUsersEmail = otherUsersEmail, GrantAdminPermissions = grantAdminPermissions, GrantReadOnlyPermissions = grantReadOnlyPermissions });
        public async Task<bool> MakeConversationPublic(Guid conversationID, bool isPublic) =>
            (await Call<MakeConversationPublic_Result_V1>("MakeConversationPublic", new MakeConversationPublic_Request_V1() { ConversationID = conversationID, IsPublic = isPublic })).Success;
        public async Task<bool> SetPostsRead(Guid conversationID, List<Guid> conversationPostIDs) =>
            await Call<bool>("SetPostsRead", new { ConversationID = conversationID, ConversationPostIDs = conversationPostIDs });
        public async Task<bool> DeleteConversation(Guid conversationID) =>
            (await Call<DeleteConversation_Result_V1>("DeleteConversation", new DeleteConversation_Request_V1() { ConversationID = conversationID })).Success;

        /// <summary>
        /// Converts the result through its GetConnectionDetails method before returning it.
        /// </summary>
        public async Task<StartConferenceCall_ConnectionDetails> StartConferenceCall(List<StartConferenceCall_Request_User_V1> users, bool video, List<Guid> supportCallGroupIDs, string provider) =>
            (await Call<StartConferenceCall_Result_V1>("StartConferenceCall", new StartConferenceCall_Request_V1() { Users = users, Video = video, SupportCallGroupIDs = supportCallGroupIDs, Provider = provider })).GetConnectionDetails();
        public async Task<CheckIfReviewsRequired_Result_V1> CheckIfReviewsRequired(Guid conferenceCallID) =>
            await Call<CheckIfReviewsRequired_Result_V1>("CheckIfReviewsRequired", new CheckIfReviewsRequired_Request_V1() { ConferenceCallID = conferenceCallID });
        public async Task<bool> AddConferenceCallReview(Guid conferenceCallID, Guid reviewedUserID, short stars, string review) =>
            (await Call<AddConferenceCallReview_Result_V1>("AddConferenceCallReview", new AddConferenceCallReview_Request_V1() { ConferenceCallID = conferenceCallID, ReviewedUserID = reviewedUserID, Stars = stars, Review = review })).Success;
        /// <summary>
        /// Any nonzero int becomes true: 0 sends false, and 1 or 2 sends true.
        /// </summary>
        public async Task<List<SupportCallGroup_V1>> GetSupportCallGroups(int onlyPublic) =>
            (await Call<GetSupportCallGroups_Result_V1>("GetSupportCallGroups", new GetSupportCallGroups_Request_V1() { OnlyPublic = onlyPublic != 0 })).SupportCallGroups;
        public async Task<List<SupportCallGroup_V1>> GetSupportCallGroupsForUsersOrganization(int onlyPublic) =>
            (await Call<GetSupportCallGroupsForUsersOrganization_Result_V1>("GetSupportCallGroupsForUsersOrganization", new GetSupportCallGroupsForUsersOrganization_Request_V1() { OnlyPublic = onlyPublic != 0 })).SupportCallGroups;
        public async Task<bool> JoinOrLeaveSupportCallGroup(Guid supportCallGroupID, string operation) =>
            (await Call<JoinOrLeaveSupportCallGroup_Result_V1>("JoinOrLeaveSupportCallGroup", new JoinOrLeaveSupportCallGroup_Request_V1() { SupportCallGroupID = supportCallGroupID, Operation = operation })).Success;

        public async Task<Company_V1> GetUsersCompany() => await Call<Company_V1>("GetUsersCompany", new { });
        public async Task<InviteSomeoneToJoinCompany_Result_V1> InviteSomeoneToJoinCompany(string email, string accessLevel, string invitationText) =>
            await Call<InviteSomeoneToJoinCompany_Result_V1>("InviteSomeoneToJoinCompany", new InviteSomeoneToJoinCompany_Request_V1() { email = email, accessLevel = accessLevel, invitationText = invitationText });
        public async Task<List<CompanyInvitation_V1>> GetCompanyInvitations() => await Call<List<CompanyInvitation_V1>>("GetCompanyInvitations", new { });
        public async Task<bool> CreateGrowerAndFarmForThisUser(string farmName, string country) => await Call<bool>("CreateGrowerAndFarmForThisUser", new { FarmName = farmName, Country = country });
        public async Task<List<WelreZaDataShare_V1>> GetWelreZaDataShares() => await Call<List<WelreZaDataShare_V1>>("GetWelreZaDataShares", new { });
        /// <summary>
        /// The request reuses the share record type itself, filling only the company ID and the
        /// share flag.
        /// </summary>
        public async Task<bool> AddEditWelreZaDataShare(Guid withCompanyID, bool share) => await Call<bool>("AddEditWelreZaDataShare", new WelreZaDataShare_V1() { withcompanyid = withCompanyID, share = share });
    }
}
