// The login job through LoginLogic, against the back end's replacement that .ci/run starts
// (SERVER_ADDRESS, localhost:5443 by default).
using System;
using System.IO;
using System.Threading.Tasks;
using RenraTec.Sync;
using Xunit;

namespace BelroVan.Tests
{
    public class LoginScreensTests
    {
        /// <summary>
        /// A sign-up as the login page makes it, then a password login: the device keeps the user
        /// with the password's hash, which later logins on this device are checked against; a wrong
        /// password for that user is told apart from a user the device has never seen.
        /// </summary>
        [Fact]
        public async Task LoginKeepsTheHashAndTellsAWrongPasswordFromAnUnknownUser()
        {
            string root = Path.Combine(Path.GetTempPath(), "BelroVanTests", Guid.NewGuid().ToString());
            Directory.CreateDirectory(root);
            Global.dataDirectory = root;
            Global.TempDirectory = Path.Combine(root, "Temp");
            Global.dbGlobal = null;
            Global.navigationState = new NavigationState();
            GlobalDatabase globalDatabase = new GlobalDatabase();
            await globalDatabase.init(true);
            Global.navigationState.globalDatabase = globalDatabase;
            Global.navigationState.ServerAddress = Environment.GetEnvironmentVariable("SERVER_ADDRESS") ?? "localhost:5443";

            string user = "login-" + Guid.NewGuid().ToString("N") + "@farm.example";
            Assert.True(new SyncServer(Global.navigationState.CropRecordsServer).CreateUserAccount(user, "Barley#7", "Ann", "Lee").Result.Success);

            LoginLogic loginLogic = new LoginLogic();
            LoginResult result = await loginLogic.login(user, "Barley#7", false);
            Assert.True(result.Success);
            Assert.Equal(PasswordHelper.sha256hash("Barley#7"), Global.navigationState.ClientDeviceUserDB.password);
            Assert.True(globalDatabase.CheckClientDeviceUserPassword(user, PasswordHelper.sha256hash("Barley#7")));

            LoginResult wrongPassword = await loginLogic.login(user, "Oats#7", false);
            Assert.True(wrongPassword.Failed && wrongPassword.IncorrectPassword && !wrongPassword.UserNotFound);
            LoginResult unknownUser = await loginLogic.login("nobody-" + user, "Barley#7", false);
            Assert.True(unknownUser.Failed && unknownUser.UserNotFound);
        }
    }
}
