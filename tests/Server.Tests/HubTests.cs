/*
 * Drives the real-time hub through its client library against running servers. Each test signs up
 * fresh users with random e-mails, then signs in through a connection whose outcome arrives by
 * event. SignIn turns the success and failure events into one awaitable result and can attach
 * listeners before the connection opens. The tests cover sign-up and farms, refused sign-ins and
 * duplicate accounts, and a post with an attachment reaching a second member.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using MiveNex;
using MiveNex.Models;
using Xunit;

namespace Server.Tests
{
    /// <summary>
    /// Shares the one Servers fixture with every class in the collection, so the servers are
    /// started at most once.
    /// </summary>
    [Collection("Servers")]
    public class HubTests
    {
        readonly Servers servers;

        public HubTests(Servers servers)
        {
            this.servers = servers;
        }

        /// <summary>
        /// Eight hex digits from a new GUID keep each test's account distinct across runs against
        /// the same server.
        /// </summary>
        static string NewEmail() => "grower" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@example.com";

        async Task<CreateCropRecordsAccountResult> SignUp(string email, string password, string farmName)
        {
            CropRecordsOAuthLoginConnection login = new CropRecordsOAuthLoginConnection();
            await login.Connect(servers.BaseURL, Platform.Android);
            return await login.CreateCropRecordsAccount(email, "Ann", "Lee", password, "UTC", false, "Canada", farmName);
        }

        /// <summary>
        /// Resolves to the signed-in user, or null when the hub refuses the sign-in.
        /// </summary>
        async Task<CropRecordsUser> SignIn(string email, string password, Action<CropRecordsConnection> listen = null)
        {
            // Whichever event fires first sets the result; TrySetResult ignores any later one.
            TaskCompletionSource<CropRecordsUser> signedIn = new TaskCompletionSource<CropRecordsUser>();
            CropRecordsConnection connection = new CropRecordsConnection(Guid.NewGuid(), email, "crWebAppClient", Platform.Android);
            // Runs before connecting so listeners are attached before any message can arrive.
            listen?.Invoke(connection);
            connection.OnHubConnected += user => signedIn.TrySetResult(user);
            connection.OnHubConnectionFailed += () => signedIn.TrySetResult(null);
            await connection.ConnectWithPassword(password, servers.BaseURL, servers.BaseURL + "/login");
            // Throws after 30 seconds if neither event fires, instead of hanging the test.
            return await signedIn.Task.WaitAsync(TimeSpan.FromSeconds(30));
        }

        [Fact]
        public async Task NewUserSignsUpSignsInAndGetsTheFarmBack()
        {
            string email = NewEmail();
            CreateCropRecordsAccountResult created = await SignUp(email, "Wheat#1", "Home Farm");
            Assert.True(created.Success, created.ErrorMessage);

            CropRecordsUser user = await SignIn(email, "Wheat#1");

            Assert.NotNull(user);
            Assert.Equal("Ann", (await user.GetContactDetails()).FirstName);
            Assert.True(await user.CreateGrowerAndFarmForThisUser("Second Farm", "Canada"));
            // The farm named at sign-up is expected first, ahead of the one added later.
            Assert.Equal(new[] { "Home Farm", "Second Farm" }, (await user.Farms()).Select(f => f.FarmName));
        }

        [Fact]
        public async Task WrongPasswordAndTakenNameAreRefused()
        {
            string email = NewEmail();
            Assert.True((await SignUp(email, "Barley#2", "")).Success);

            // The password differs only in its first letter's case and must be refused.
            Assert.Null(await SignIn(email, "barley#2"));
            // The same e-mail with another password still counts as an existing user.
            Assert.True((await SignUp(email, "Other#3", "")).UserAlreadyExists);
        }

        [Fact]
        public async Task PostWithAttachmentReachesTheOtherMember()
        {
            string ann = NewEmail(), bob = NewEmail();
            await SignUp(ann, "Canola#4", "");
            await SignUp(bob, "Canola#5", "");
            TaskCompletionSource<string> heard = new TaskCompletionSource<string>();
            // Bob listens before signing in, and Ann signs in only afterwards, so Ann's post
            // cannot arrive before the handler is attached.
            CropRecordsUser bobUser = await SignIn(bob, "Canola#5", c => c.OnConversationPostChangedMessageReceived += posts => heard.TrySetResult(posts[0].PostText));
            CropRecordsUser annUser = await SignIn(ann, "Canola#4");
            string attachment = System.IO.Path.GetTempFileName();
            System.IO.File.WriteAllText(attachment, "sprayer calibration");

            Conversation conversation = await annUser.AddNewConversation(false);
            await conversation.AddConversationUser((await bobUser.GetContactDetails()).UserID);
            await conversation.AddConversationPost("Spraying Tuesday", attachment);

            // Waits for the pushed post text itself, not just for the send to finish.
            Assert.Equal("Spraying Tuesday", await heard.Task.WaitAsync(TimeSpan.FromSeconds(30)));
            ConversationPost post = (await (await bobUser.GetConversations()).Single().GetConversationPosts()).Single();
            // Downloads to a separate file so the content read back comes from the server, not the
            // local original.
            string received = attachment + ".received";
            Assert.True(await post.GetAttachment(received));
            Assert.Equal("sprayer calibration", System.IO.File.ReadAllText(received));
        }
    }
}
