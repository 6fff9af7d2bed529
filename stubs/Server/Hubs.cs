// Stands in for the back end's two SignalR hubs: the login hub (/hubs1/weltetoOAuthLoginHub: account
// creation, password reset, partner sign-in) and the main hub (/hubs1/weltetoHub: the signed-in user's
// contact, users, conversations, calls and farms). Each main-hub method takes one JSON request string and
// answers a JSON string.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.SignalR;
using MiveNex.SignalR;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Server
{
    /// <summary>
    /// The login client's request and answer for account creation (internal to MiveNex, so
    /// declared here in the same shape).
    /// </summary>
    public class CreateAccountRequest
    {
        public string Email { get; set; } = "";
        public string FirstName { get; set; } = "";
        public string LastName { get; set; } = "";
        public string AddressLine1 { get; set; } = "";
        public string AddressLine2 { get; set; } = "";
        public string BusinessPhone { get; set; } = "";
        public string Cellular { get; set; } = "";
        public string City { get; set; } = "";
        public string Fax { get; set; } = "";
        public string HomePhone { get; set; } = "";
        public string PostalCode { get; set; } = "";
        public string Province { get; set; } = "";
        public string Password { get; set; } = "";
        public string TimeZone { get; set; } = "";
        public bool ShowInDirectory { get; set; }
        public string FarmName { get; set; } = "";
        public string Country { get; set; } = "";
    }

    public class CreateAccountResult
    {
        public bool Success { get; set; }
        public Guid UserID { get; set; } = Guid.Empty;
        public string UserName { get; set; } = "";
        public string TempPassword { get; set; } = "";
        public string ErrorMessage { get; set; } = "";
        public bool UserAlreadyExists { get; set; }
        public bool InvalidUserName { get; set; }
    }

    /// <summary>
    /// Open to anyone: signing up and resetting a password come before any sign-in.
    /// </summary>
    public class LoginHub : Hub
    {
        public async Task<string> TestHub(string msg)
        {
            await Clients.Caller.SendAsync("TestHubMessage", msg);
            return msg;
        }

        public string CreateWelteToAccount(string requestJson)
        {
            CreateAccountRequest r = JsonConvert.DeserializeObject<CreateAccountRequest>(requestJson) ?? new CreateAccountRequest();
            CRContactDetails_V1 contact = new CRContactDetails_V1()
            {
                FirstName = r.FirstName, LastName = r.LastName, AddressLine1 = r.AddressLine1, AddressLine2 = r.AddressLine2, City = r.City, Province = r.Province,
                PostalCode = r.PostalCode, Email1 = r.Email, HomePhone = r.HomePhone, BusinessPhone = r.BusinessPhone, Cellular = r.Cellular, Fax = r.Fax
            };
            Accounts.NewUser created = Accounts.CreateUser(r.Email, r.Password, contact, r.TimeZone, "Farmer", r.ShowInDirectory, r.Country);
            CreateAccountResult result = new CreateAccountResult()
            {
                Success = created.User != null, UserAlreadyExists = created.AlreadyExists, InvalidUserName = created.InvalidUserName,
                UserID = created.User?.G("userid") ?? Guid.Empty, UserName = created.User?.S("username") ?? r.Email ?? "",
                ErrorMessage = created.User != null ? "" : created.AlreadyExists ? "User Already Exists" : created.InvalidUserName ? "Invalid User Name" : "Could not create the account"
            };
            if (created.User != null && !string.IsNullOrWhiteSpace(r.FarmName))
            {
                Accounts.CreateFarm(created.User, r.FarmName, "", r.TimeZone, r.Country);
            }
            return JsonConvert.SerializeObject(result);
        }

        public string ResetWelteToPassword(string email) => Accounts.ResetPassword(email);

        /// <summary>
        /// Partner sign-in is a plain stand-in: the address opens this server's page, which
        /// reports the sign-in as failed to this connection.
        /// </summary>
        public string GetJohnDeereLoginURL() => Back.BaseUrl + "/partners/johndeere/signin?connection=" + Uri.EscapeDataString(Context.ConnectionId);
    }

    /// <summary>
    /// Needs a bearer token from /login/connect/token (checked before the hub is reached, see
    /// Program); each connection joins its user's group so changes reach all of the user's devices.
    /// </summary>
    public class MainHub : Hub
    {
        Row User => Accounts.UserByToken(Program.Token(Context.GetHttpContext()));

        public override async Task OnConnectedAsync()
        {
            Row user = User;
            if (user == null)
            {
                Context.Abort();
                return;
            }
            await Groups.AddToGroupAsync(Context.ConnectionId, Messaging.Group(user.S("userid")));
            await base.OnConnectedAsync();
        }

        static T Read<T>(string json) where T : new() => JsonConvert.DeserializeObject<T>(json ?? "") ?? new T();

        static string Json(object value) => JsonConvert.SerializeObject(value);

        public async Task<string> TestHub(string msg)
        {
            await Clients.Caller.SendAsync("TestHubMessage", msg);
            return msg;
        }

        public string Test4(string requestJson) => "Test4 " + User.S("username");

        public string GetContactDetails(string requestJson)
        {
            Row user = User;
            CRContactDetails_V1 contact = Accounts.Contact(user);
            contact.UserID = user.G("userid");
            return Json(contact);
        }

        /// <summary>
        /// The user's own details change; the user, company and pictures stay as they are.
        /// </summary>
        public string SaveContactDetails(string requestJson)
        {
            Row user = User;
            CRContactDetails_V1 saved = Accounts.Contact(user);
            CRContactDetails_V1 r = Read<CRContactDetails_V1>(requestJson);
            saved.FirstName = r.FirstName; saved.LastName = r.LastName; saved.AddressLine1 = r.AddressLine1; saved.AddressLine2 = r.AddressLine2; saved.City = r.City;
            saved.Province = r.Province; saved.PostalCode = r.PostalCode; saved.Email1 = r.Email1; saved.Email2 = r.Email2; saved.HomePhone = r.HomePhone;
            saved.BusinessPhone = r.BusinessPhone; saved.Cellular = r.Cellular; saved.Fax = r.Fax;
            Back.Db.Exec("update users set contact=@contact where userid=@id", new { contact = Json(saved), id = user.S("userid") });
            user = Accounts.FindUser(user.S("userid"));
            foreach (Row farm in Accounts.Farms(user))
            {
                Feed.Add("contact", user.S("contactid"), farm.S("farmid"), user, "", Accounts.ContactObject(user));
            }
            return Json(saved);
        }

        public string SetFirebaseToken(string requestJson)
        {
            JObject r = JObject.Parse(requestJson);
            int n = Back.Db.Exec("update devices set firebasetoken=@token, platform=@platform where clientdeviceid=@device and userid=@userID",
                new { token = (string)r["Token"] ?? "", platform = (string)r["Platform"] ?? "", device = (string)r["DeviceID"] ?? "", userID = User.S("userid") });
            return Json(n > 0);
        }

        /// <summary>
        /// Users who share a farm or a conversation with this user.
        /// </summary>
        public string GetOtherUsers(string requestJson)
        {
            Row user = User;
            List<Row> others = Back.Db.Query("select distinct u.* from users u where u.userid<>@id and (u.userid in (select m2.userid from farmusers m1 join farmusers m2 on m1.farmid=m2.farmid where m1.userid=@id) " +
                "or u.userid in (select c2.userid from conversationusers c1 join conversationusers c2 on c1.conversationid=c2.conversationid where c1.userid=@id))", new { id = user.S("userid") });
            return Json(others.Select(Messaging.OtherUser).ToList());
        }

        /// <summary>
        /// Users listed in the directory whose name or company holds the search text.
        /// </summary>
        public string GetOtherPublicUsers(string requestJson)
        {
            string search = ((string)JObject.Parse(requestJson)["SearchString"] ?? "").Trim();
            List<OtherUser_V1> users = Back.Db.Query("select * from users where showindirectory=1 and userid<>@id", new { id = User.S("userid") }).Select(Messaging.OtherUser)
                .Where(u => search == "" || (u.firstname + " " + u.lastname + " " + u.companyname).Contains(search, StringComparison.OrdinalIgnoreCase)).ToList();
            return Json(users);
        }

        public string GetConversations(string requestJson)
        {
            JObject r = JObject.Parse(requestJson);
            return Json(Messaging.Conversations(User, (bool?)r["IncludeArchived"] ?? false, 0, (int?)r["StartIndex"] ?? 0, (int?)r["Count"] ?? 0));
        }

        public string AddEditConversation(string requestJson) => Json(Messaging.AddEdit(User, Read<AddEditConversation_Request_V1>(requestJson)));

        public string GetConversationPosts(string requestJson)
        {
            JObject r = JObject.Parse(requestJson);
            return Json(Messaging.Posts(User, (Guid?)r["ConversationID"] ?? Guid.Empty, 0, (int?)r["StartIndex"] ?? 0, (int?)r["Count"] ?? 0));
        }

        public string AddEditConversationPost(string requestJson) => Json(Messaging.AddEditPost(User, Read<AddEditConversationPost_Request_V1>(requestJson)));

        /// <summary>
        /// The attachment's bytes come with the call; the post names them by SHA-1 and size.
        /// </summary>
        public async Task<string> AddEditConversationPostWithAttachment(string requestJson, string base64)
        {
            AddEditConversationPost_Request_V1 r = Read<AddEditConversationPost_Request_V1>(requestJson);
            byte[] bytes = Convert.FromBase64String(base64 ?? "");
            r.Sha1Checksum = await Messaging.Keep(bytes);
            r.FileSize = bytes.LongLength;
            return Json(Messaging.AddEditPost(User, r));
        }

        public string AddEditConversationUser(string requestJson)
        {
            AddEditConversationUser_Request_V1 r = Read<AddEditConversationUser_Request_V1>(requestJson);
            return Json(new AddEditConversationUser_Result_V1() { ConversationUser = Messaging.AddEditUser(User, r.ConversationID, r.UserID, r.Deleted) });
        }

        public string InviteAnotherUser(string requestJson)
        {
            JObject r = JObject.Parse(requestJson);
            return Json(Messaging.AddEditUser(User, (Guid?)r["ConversationID"] ?? Guid.Empty, (Guid?)r["OtherUserID"] ?? Guid.Empty, false,
                (bool?)r["GrantAdminPermissions"] ?? false, (bool?)r["GrantReadOnlyPermissions"] ?? false) != null);
        }

        public string SetPostsRead(string requestJson)
        {
            JObject r = JObject.Parse(requestJson);
            return Json(Messaging.SetRead(User, (Guid?)r["ConversationID"] ?? Guid.Empty, r["ConversationPostIDs"]?.ToObject<List<Guid>>(), true));
        }

        public string DeleteConversation(string requestJson) =>
            Json(new DeleteConversation_Result_V1() { Success = Messaging.Delete(User, Read<DeleteConversation_Request_V1>(requestJson).ConversationID) });

        public string MakeConversationPublic(string requestJson)
        {
            MakeConversationPublic_Request_V1 r = Read<MakeConversationPublic_Request_V1>(requestJson);
            return Json(new MakeConversationPublic_Result_V1() { Success = Messaging.MakePublic(User, r.ConversationID, r.IsPublic) });
        }

        /// <summary>
        /// Rings the called users on their hub connections. The call service itself (Agora,
        /// TokBox) cannot be had, so the connection details carry no service keys.
        /// </summary>
        public async Task<string> StartConferenceCall(string requestJson)
        {
            Row user = User;
            StartConferenceCall_Request_V1 r = Read<StartConferenceCall_Request_V1>(requestJson);
            Guid callID = Guid.NewGuid();
            List<string> called = r.Users.Select(u => u.UserID.ToString()).Where(id => Accounts.FindUser(id) != null && id != user.S("userid")).Distinct().ToList();
            Back.Db.Exec("insert into calls(conferencecallid, fromuserid, provider, video, status, created) values(@callID, @userID, @provider, @video, 'Ringing', @now)",
                new { callID, userID = user.S("userid"), provider = r.Provider ?? "", video = r.Video, now = Wire.Now });
            foreach (string id in called.Append(user.S("userid")))
            {
                Back.Db.Exec("insert into callusers(conferencecallid, userid, status, changed) values(@callID, @id, @status, @now)",
                    new { callID, id, status = id == user.S("userid") ? "Calling" : "Ringing", now = Wire.Now });
            }
            StartConferenceCall_ConnectionDetails_Agora details = new StartConferenceCall_ConnectionDetails_Agora() { ConferenceCallID = callID, CallFrom = Accounts.ContactName(user), CallType = r.Video ? "Video" : "Audio" };
            ConferenceCallMessage_V1 ring = new ConferenceCallMessage_V1()
            {
                MessageType = "Ring", ConferenceCallID = callID, CallProvider = r.Provider ?? "", ConnectionDetailsJson = Json(details), TimeStamp = Wire.Now,
                FromUser = Accounts.ContactName(user), FromUserID = user.G("userid")
            };
            foreach (string id in called)
            {
                ring.UserID = Guid.Parse(id);
                await Clients.Group(Messaging.Group(id)).SendAsync("ConferenceCallMessage", Json(ring));
            }
            return Json(new StartConferenceCall_Result_V1() { CallStatus = called.Count > 0 ? "Ringing" : "NoOneToCall", ConferenceCallID = callID, CallProvider = r.Provider ?? "", ConnectionDetailsJson = Json(details) });
        }

        /// <summary>
        /// After a call, a user reviews each other user who answered and is not yet reviewed.
        /// </summary>
        public string CheckIfReviewsRequired(string requestJson)
        {
            Row user = User;
            Guid callID = Read<CheckIfReviewsRequired_Request_V1>(requestJson).ConferenceCallID;
            Row other = Back.Db.One("select userid from callusers where conferencecallid=@callID and userid<>@userID and status in ('Answered', 'CallEnded') " +
                "and exists(select 1 from callusers where conferencecallid=@callID and userid=@userID) " +
                "and userid not in (select revieweduserid from reviews where conferencecallid=@callID and userid=@userID) limit 1", new { callID, userID = user.S("userid") });
            Row reviewed = other != null ? Accounts.FindUser(other.S("userid")) : null;
            return Json(new CheckIfReviewsRequired_Result_V1() { ReviewRequired = reviewed != null, ReviewedUserID = reviewed?.G("userid") ?? Guid.Empty, ContactName = reviewed != null ? Accounts.ContactName(reviewed) : "" });
        }

        public string AddConferenceCallReview(string requestJson)
        {
            Row user = User;
            AddConferenceCallReview_Request_V1 r = Read<AddConferenceCallReview_Request_V1>(requestJson);
            bool inCall = Back.Db.One("select 1 from callusers where conferencecallid=@callID and userid=@userID", new { callID = r.ConferenceCallID, userID = user.S("userid") }) != null;
            if (inCall)
            {
                Back.Db.Exec("insert or replace into reviews(conferencecallid, userid, revieweduserid, stars, review, created) values(@callID, @userID, @reviewed, @stars, @review, @now)",
                    new { callID = r.ConferenceCallID, userID = user.S("userid"), reviewed = r.ReviewedUserID, stars = (int)r.Stars, review = r.Review ?? "", now = Wire.Now });
            }
            return Json(new AddConferenceCallReview_Result_V1() { Success = inCall });
        }

        /// <summary>
        /// The picture is kept by SHA-1 and serves as its own thumbnail.
        /// </summary>
        public async Task<string> UploadProfilePicture_CRAPI(string requestJson, string base64)
        {
            Row user = User;
            JObject r = JObject.Parse(requestJson);
            byte[] bytes = Convert.FromBase64String(base64 ?? "");
            string sha1 = await Messaging.Keep(bytes);
            string extension = System.IO.Path.GetExtension((string)r["FileName"] ?? "");
            CRContactDetails_V1 contact = Accounts.Contact(user);
            contact.ProfilePicture_Key = contact.ProfilePictureThumbnail_Key = sha1;
            contact.ProfilePicture_Size = contact.ProfilePictureThumbnail_Size = bytes.LongLength;
            contact.ProfilePicture_Extension = contact.ProfilePictureThumbnail_Extension = extension;
            Back.Db.Exec("update users set contact=@contact where userid=@id", new { contact = Json(contact), id = user.S("userid") });
            return Json(true);
        }

        /// <summary>
        /// Answers the address as plain text, empty when the file is not kept.
        /// </summary>
        public async Task<string> GetFileSyncFileDownloadPath(string requestJson)
        {
            string sha1 = (string)JObject.Parse(requestJson)["Sha1Checksum"] ?? "";
            bool kept = sha1 != "" && Back.Db.One("select 1 from fsfiles where sha1=@sha1 and uploaded=1", new { sha1 }) != null && await Back.S3.Exists(FileSync.Key(sha1));
            return kept ? Back.S3.GetURL(FileSync.Key(sha1)) : "";
        }

        public string GetUsersCompany(string requestJson)
        {
            Row company = Accounts.Company(User);
            return Json(company == null ? null : new Company_V1() { companyid = company.G("companyid"), companyname = company.S("name") });
        }

        public string GetFarms_CRAPI(string requestJson) => Json(Accounts.Farms(User).Select(f => new CRFarm() { FarmID = f.G("farmid"), FarmName = f.S("name") }).ToList());

        public string CreateGrowerAndFarmForThisUser(string requestJson)
        {
            JObject r = JObject.Parse(requestJson);
            return Json(Accounts.CreateFarm(User, (string)r["FarmName"], "", "", (string)r["Country"]).Success);
        }
    }
}
