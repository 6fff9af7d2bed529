// Farm management and field jobs, run the way the app joins them: NavigationCoordinator opens the
// page, the test presses its view model's commands, and the user database is then read back.
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.OS;
using Xamarin.Forms;
using Xunit;

// The app keeps its signed-in state in statics (Global), so the tests of this assembly run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BelroVan.Tests
{
    /// <summary>
    /// Each test goes through OnFarm, which signs a farmer in on a new temp data folder and a new
    /// navigation stack and then hands the NavigationState to the test's job; Shown&lt;T&gt; waits
    /// for the page that the job expects.
    /// </summary>
    public class FarmScreensTests
    {
        /// <summary>
        /// A farmer signed in on a farm, with the app's pages on a navigation stack. Runs on the
        /// stand-in platform's main looper, as the app's pages do on a phone.
        /// </summary>
        static Task OnFarm(Func<NavigationState, Task> job)
        {
            // The job runs on its own looper thread, so the test awaits this source, which gets
            // either the job's completion or its exception.
            var done = new TaskCompletionSource<bool>();
            new Thread(() =>
            {
                // This makes the new thread the main looper, so posted work and Forms run on it;
                // Looper.Loop below blocks the thread until Quit is called.
                Looper.PrepareMainLooper();
                Forms.Init(new Android.Content.ContextWrapper(), null);
                // The job is posted rather than run directly, so it starts only once Looper.Loop
                // is running, and its awaits can resume on this thread.
                new Handler(Looper.MainLooper).Post(async () =>
                {
                    try
                    {
                        string root = Path.Combine(Path.GetTempPath(), "BelroVanTests", Guid.NewGuid().ToString());
                        Directory.CreateDirectory(root);
                        Global.dataDirectory = root;
                        Global.TempDirectory = Path.Combine(root, "Temp");
                        Global.navigationState = new NavigationState();
                        // A fresh start of the app: no global database connection cached yet.
                        Global.dbGlobal = null;
                        GlobalDatabase globalDatabase = new GlobalDatabase();
                        await globalDatabase.init(true);
                        Global.navigationState.globalDatabase = globalDatabase;
                        Guid contactID = Guid.NewGuid();
                        Global.navigationState.ClientDeviceUserDB = ClientDeviceUserDB_Manager.getClientDeviceUserDB(globalDatabase, "grower", "secret", "localhost", true, contactID);

                        // The contact, the farm and the FarmContactDB that links them with
                        // isFarmer true all exist before any page opens; only the farm is saved
                        // with an explicit database.
                        new ContactDB { contactID = contactID.ToString(), firstName = "Pat", lastName = "Grower" }.Save();
                        FarmDB farm = new FarmDB { farmName = "Home Farm" };
                        farm.Save(Global.navigationState.userDatabase);
                        new FarmContactDB { farmContactID = Guid.NewGuid().ToString(), farmID = farm.farmID, contactID = contactID.ToString(), isFarmer = true }.Save();
                        Global.navigationState.theFarm = farm;

                        // The root page is an empty ContentPage, so any page the coordinator
                        // pushes ends up last on the stack, where Shown<T> looks.
                        Application.Current = new App { MainPage = new NavigationPage(new ContentPage()) };
                        Global.navigationState.navigationCoordinator = new NavigationCoordinator(Application.Current.MainPage.Navigation, Global.navigationState);
                        await job(Global.navigationState);
                        done.SetResult(true);
                    }
                    catch (Exception e)
                    {
                        done.SetException(e);
                    }
                    // These steps run after success and after failure alike, so connections are
                    // closed and the looper quits even when the job throws; without Quit,
                    // Looper.Loop would never return.
                    Global.dbGlobal?.Close();
                    Global.dbGlobal = null;
                    DatabaseWrapper_Controller.CloseAllConnections();
                    Looper.MainLooper.Quit();
                });
                Looper.Loop();
            }) { IsBackground = true }.Start();
            // The task is returned at once and completes only when the posted job has finished on
            // the looper thread.
            return done.Task;
        }

        static async Task<T> Shown<T>(NavigationState state) where T : class
        {
            // Pushes finish asynchronously after a command returns, so the top page's
            // BindingContext is polled every 20 ms, up to 100 times (about 2 seconds).
            for (int i = 0; i < 100 && !(state.navigationCoordinator.AppNavigation.NavigationStack.Last().BindingContext is T); i++)
            {
                await Task.Delay(20);
            }
            // The cast still runs after the last try: a page of another type gives an
            // InvalidCastException, and a null BindingContext gives null.
            return (T)state.navigationCoordinator.AppNavigation.NavigationStack.Last().BindingContext;
        }

        [Fact]
        public Task FieldAddedInFarmManagementIsSavedOnTheFarm() => OnFarm(async state =>
        {
            await state.navigationCoordinator.DisplayEditFarmFieldsScreen();
            var fields = await Shown<Views.FarmManagement.ManageFieldsList_ViewModel>(state);
            fields.AddFieldPressed.Execute(null);
            // The field is named by setting _FieldDB directly, in place of typing on the page.
            var field = await Shown<AddEditField_ViewModel>(state);
            field._FieldDB.fieldName = "North Quarter";
            field._FieldDB.active = true;
            field.AcceptButtonPressed.Execute(null);
            // Waiting for the list again means the editor has been popped after Accept, so the
            // save is done before the checks.
            await Shown<Views.FarmManagement.ManageFieldsList_ViewModel>(state);

            // fields is the view model fetched before the add, so RefreshData is needed for
            // FarmFields to hold the new field.
            fields.RefreshData();
            Assert.Equal("North Quarter", Assert.Single(fields.FarmFields).FieldName);
            // The field is also read back from the database through FarmDB_Manager, apart from the
            // view model.
            Assert.Equal("North Quarter", Assert.Single(FarmDB_Manager.Fields(state.theFarm, state.userDatabase, true)).fieldName);
        });

        [Fact]
        public Task SprayJobAcceptedAsCompleteRecordsItsSprayOperation() => OnFarm(async state =>
        {
            FieldDB field = new FieldDB { fieldName = "South Half", active = true, acresUnit = "acres" };
            field.Save();
            // The field must be on the farm and have an active planting for this crop year, so the
            // crop page has exactly one planting and the Single below finds it.
            state.theFarm.addFarmFieldSetting(field);
            new CropPlantingDB { cropPlantingID = Guid.NewGuid().ToString(), fieldID = field.fieldID, farmID = state.theFarm.farmID, acres = 160, cropYear = DateTime.Now.Year, active = true }.Save();
            // The user's option that a job added from now on is already done.
            state.ClientDeviceUserDB.defaultnewjobstocomplete = 1;

            await state.navigationCoordinator.DisplaySprayWorkOrdersScreen();
            var jobs = await Shown<FieldWorkOrdersList_ViewModel>(state);
            jobs.LeftButtonPressed.Execute(null);
            var crops = await Shown<FieldWorkOrderSelectCropPlanting_ViewModel>(state);
            crops.CellPressed.Execute(state.theFarm.CropPlantingStubsForCropYear(state.userDatabase, DateTime.Now.Year).Single());
            var job = await Shown<FieldWorkOrder_ViewModel>(state);
            // With defaultnewjobstocomplete set to 1, Accept saves the new job as already
            // complete, which should record its spray operation.
            job.AcceptButtonPressed.Execute(null);

            // The work order is read straight from the user database's connection, so exactly one
            // must have been saved.
            FieldWorkOrderDB saved = Assert.Single(state.userDatabase.getCon().Query<FieldWorkOrderDB>("select * from FieldWorkOrderDB"));
            Assert.True(saved.isSprayWorkOrder && saved.completed);
            FieldOperationDB operation = Assert.Single(saved.FieldOperations());
            Assert.Equal(saved.cropPlantingID, operation.cropPlantingID);
            // The operation's 160 acres are those of the planting chosen for the job.
            Assert.Equal(160, operation.acres);
        });
    }
}
