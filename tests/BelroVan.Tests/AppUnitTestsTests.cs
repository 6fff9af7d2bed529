// Runs the app's own fixtures and its sync insert. Global, NavigationState and the rest of the data
// layer build only together with NavigationCoordinator and the few screen types they name (see the
// report of the BelroVan data-layer issue); until those are in the build these tests are compiled
// out. Remove the #if when they are.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RenraTec.Sync;
using Xunit;

namespace BelroVan.Tests
{
    public class AppUnitTestsTests
    {
        /// <summary>
        /// Signed in as the app is after login: data folders in a new temp folder, the global
        /// database, then a device user whose user database starts from the bundled one.
        /// </summary>
        internal static async Task<GlobalDatabase> SignIn()
        {
            string root = Path.Combine(Path.GetTempPath(), "BelroVanTests", Guid.NewGuid().ToString());
            Directory.CreateDirectory(root);
            Global.dataDirectory = root;
            Global.dataUnitTestDirectory = Path.Combine(root, "UnitTests");
            Global.TempDirectory = Path.Combine(root, "Temp");
            // This machine's file system is case-sensitive, as iOS's is: the fixtures check the
            // case-insensitive lookups on that branch.
            Global.platform = "iOS";
            Global.dbGlobal = null;
            Global.navigationState = new NavigationState();

            GlobalDatabase globalDatabase = new GlobalDatabase();
            await globalDatabase.init(true);
            Global.navigationState.globalDatabase = globalDatabase;
            Global.navigationState.ClientDeviceUserDB = ClientDeviceUserDB_Manager.getClientDeviceUserDB(globalDatabase, "grower", "secret", "localhost", true, Guid.NewGuid());
            return globalDatabase;
        }

        /// <summary>
        /// Runs every fixture of the app's own test framework through CRUnit_TestController, one
        /// fixture at a time as the Unit Tests page does. The controller keeps only a fixture's
        /// last result, so every test's line on the console is checked.
        /// </summary>
        [Fact]
        public async Task AppFixturesAllPassThroughTheTestController()
        {
            await SignIn();

            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            List<string> fixtures;
            try
            {
                CRUnit_TestController controller = new CRUnit_TestController();
                fixtures = controller.GetTestFixtures();
                foreach (string fixture in fixtures)
                {
                    await controller.RunTest(fixture);
                }
            }
            finally
            {
                Console.SetOut(console);
            }

            string[] lines = output.ToString().Split('\n');
            List<string> ran = lines.Where(l => l.StartsWith("Class= ")).ToList();
            List<string> failures = new List<string>();
            for (int i = 0; i < lines.Length; i++)
            {
                if (lines[i].StartsWith("Test Failed") || lines[i].StartsWith("Test Exception"))
                {
                    failures.Add(lines.Take(i).Last(l => l.StartsWith("Class= ")) + ": " + lines[i]);
                }
            }
            Assert.True(failures.Count == 0, string.Join("\n", failures));
            Assert.Equal(25, fixtures.Count);
            Assert.Equal(46, ran.Count);
        }

        /// <summary>
        /// A downloaded batch as the sync queues it: a farm change is written to the user database
        /// and the batch's SyncAck moves both sync points of a MostChanges download.
        /// </summary>
        [Fact]
        public async Task DownloadedChangesAreInsertedAndTheSyncPointMoves()
        {
            GlobalDatabase globalDatabase = await SignIn();
            ClientDeviceUserDB user = Global.navigationState.ClientDeviceUserDB;
            string farmID = Guid.NewGuid().ToString();

            Queue queue = new Queue();
            queue.Enqueue(new InsertionQueueItem
            {
                itemType = InsertionQueueItemType.Changes,
                changesType = ChangesType.MostChanges,
                changes = new List<string>
                {
                    "{\"Version\":{\"ObjectType\":\"farm\",\"ObjectVersion\":1,\"Deleted\":false,\"PreviousDateChanged\":\"0\",\"DateChanged\":\"5\"}," +
                    "\"VersionedObject\":{\"FarmID\":\"" + farmID + "\",\"FarmName\":\"North Quarter\",\"Location\":\"\",\"Acres\":\"160.5\",\"OwnedByCompanyID\":\"\",\"TimeZone\":\"\"}}",
                    "{\"Version\":{\"ObjectType\":\"SyncAck\"},\"VersionedObject\":{\"QueueSeq\":\"42\"}}",
                },
            });
            InsertDataThread insertDataThread = new InsertDataThread(queue, new AutoResetEvent(false), new SyncStatus(), globalDatabase, user, CancellationToken.None);
            insertDataThread.StopWhenDone = true;
            insertDataThread.insertData();

            FarmDB farm = FarmDB_Manager.getFarm(farmID, Global.navigationState.userDatabase);
            Assert.Equal("North Quarter", farm.farmName);
            Assert.Equal(160.5, farm.acres);
            Assert.Equal("42", user.getLastSyncTime(globalDatabase, ChangesType.Agronomic));
            Assert.Equal("42", user.getLastSyncTime(globalDatabase, ChangesType.GeneralInformation));
        }
    }
}
