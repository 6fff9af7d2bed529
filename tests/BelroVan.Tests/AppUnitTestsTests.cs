// Runs the app's own fixtures. Global, NavigationState and the rest of the data layer build only
// together with NavigationCoordinator and the few screen types they name (see the report of the
// BelroVan data-layer issue); until those are in the build the test is compiled out. Remove the
// #if when they are.
#if BELROVAN_DATA_BUILT
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace BelroVan.Tests
{
    public class AppUnitTestsTests
    {
        /// <summary>
        /// Runs every fixture of the app's own test framework through CRUnit_TestController, one
        /// fixture at a time as the Unit Tests page does, with the app's data folders in a temp
        /// folder. The controller keeps only a fixture's last result, so every test's line on
        /// the console is checked.
        /// </summary>
        [Fact]
        public async Task AppFixturesAllPassThroughTheTestController()
        {
            string root = Path.Combine(Path.GetTempPath(), "BelroVanTests", Guid.NewGuid().ToString());
            Directory.CreateDirectory(root);
            Global.dataDirectory = root;
            Global.dataUnitTestDirectory = Path.Combine(root, "UnitTests");
            Global.TempDirectory = Path.Combine(root, "Temp");
            // This machine's file system is case-sensitive, as iOS's is: the fixtures check the
            // case-insensitive lookups on that branch.
            Global.platform = "iOS";
            Global.navigationState = new NavigationState();

            // Signed in as the page would be: the global database, then a device user whose
            // user database starts from the bundled one.
            GlobalDatabase globalDatabase = new GlobalDatabase();
            await globalDatabase.init(true);
            Global.navigationState.globalDatabase = globalDatabase;
            Global.navigationState.ClientDeviceUserDB = ClientDeviceUserDB_Manager.getClientDeviceUserDB(globalDatabase, "grower", "secret", "localhost", true, Guid.NewGuid());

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
    }
}
#endif
