/*
 * Routes the app from screen to screen. Most methods build a page and its view model, give the
 * view model the shared NavigationState, set it as the page's binding context, and push the page
 * onto the Xamarin.Forms INavigation held in AppNavigation. The login flow is the main multi-step
 * path: LoginSucceededCheckForFarms counts the stored global farms, may ask the server about
 * membership and farms, and then chains the Home, farm-selection and sync screens, with
 * _SyncRequired telling a later SelectFarm that it must sync. Screens that return a value are
 * pushed modally and awaited through a completion task on their view model; in the flows shown
 * here the caller then pops the modal. DisplayFileSyncFiles gathers companion files, sends any
 * that are not downloaded through a download screen, and picks a viewer from the 3D mode or the
 * file extension.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.CommunityToolkit.Extensions;
using BelroVan.Interfaces;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.UI.Views;
using BelroVan.Views;
using BelroVan.Views.Home;
using BelroVan.Views.UserSettings;
using BelroVan.Views.Sync;
using BelroVan.Views.Support;
using BelroVan.Views.Login;
using BelroVan.Views.Chat;
using BelroVan.Views.FarmManagement;
using BelroVan.ViewModels.UnitTests;
using BelroVan.Views.MapsAndFiles;
using BelroVan.ViewModels.FieldOperations;
using BelroVan.ViewModels.CropSummary;
using BelroVan.ViewModels.CropPlantings;
using BelroVan.ViewModels.Blends;
using BelroVan.ViewModels.Fields;
using BelroVan.ViewModels.Notes;
using BelroVan.ViewModels.Debug;
using BelroVan.Views.Reports;
using BelroVan.ViewModels;
using BelroVan.ViewModels.Map3D;
using BelroVan.Views.SoilSampling;
using BelroVan.Models.Enums;
using BelroVan.Views.Menu;
using BelroVan.ViewModels.WeedObservations;
using BelroVan.ViewModels.EquipmentMaintenance;
using BelroVan.Views.History;
using BelroVan.ViewModels.CreateUserAccount;
using BelroVan.ViewModels.SeedRateCalc;
using JalmeDor.Views;
using JalmeDor.View_Models;
using BelroVan.Views.GroundTruth;
using BelroVan.Views.JalmeDor;
using BelroVan.Views.FarmView;
using BelroVan.Views.Resources;
using BelroVan.ViewModels.TissueTests;
using BelroVan.Views.Image;
using BelroVan.Views.Components;
using BelroVan.ViewModels.PlantStandObservations;
using BelroVan.ViewModels.VRZoneObservations;
using JalmeDor.ViewModels;
using BelroVan.Views.Messaging;
using SlideOverKit;
using BelroVan.ViewModels.SoilTests;
using BelroVan.ViewModels.SoilSurvey;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Logging;
using BelroVan.ViewModels.Navigation;
using CyvaVan.ViewModels;
using CyvaVan.Views.FieldOperations;
using BelroVan.ViewModels.EditFarm;
using BelroVan.CallController;
using CyvaVan.Pages;
using RenraTec.Models;
using RenraTec.Models.FileSync;
using RenraTec.Sync;
using RenraTec.TD;
using Xamarin.Essentials;

namespace BelroVan
{
    //The methods in this do not have access to: GlobalFarmDB,FarmDB, FieldDB and UserSettings
    //The purpose of this is to be the method all modules use to navigate from screen to screen

    public class NavigationCoordinator
    {
        /// <summary>
        /// Pending-sync flag. GetFarmsFromServer (when it stores a single farm) and
        /// SelectedFarmsToSync set it; SelectFarm reads it and clears it. It belongs to this
        /// instance only, so a new coordinator starts with no sync pending even if farms were
        /// stored earlier.
        /// </summary>
        bool _SyncRequired = false;
        /// <summary>
        /// Shared application state handed to every view model built here. The login methods read
        /// the device user, the server settings and the global database from it, and write the
        /// selected global farm into it; Logout clears its current farm.
        /// </summary>
        private NavigationState _NavigationState;


        /// <summary>
        /// The stack that every push and pop in this class goes through. It has a public setter, so
        /// it can be replaced after construction, and every later call then uses the new stack.
        /// </summary>
        public Xamarin.Forms.INavigation AppNavigation { get; set; }

        /// <summary>
        /// Takes the navigation stack and the shared state together, because nearly every method
        /// needs both to build a page and put it on screen.
        /// </summary>
        public NavigationCoordinator(Xamarin.Forms.INavigation _iNavigation, NavigationState navigationState)
        {
            AppNavigation = _iNavigation;
            _NavigationState = navigationState;
        }


        /// <summary>
        /// Clearing theFarm before going back to the root means the next SelectFarm finds no loaded
        /// farm and runs the sync screen, even when _SyncRequired is false. The pop task is not
        /// returned, so callers cannot wait for the return to the root to finish.
        /// </summary>
        public void Logout()
        {
            _NavigationState.theFarm = null;
            AppNavigation.PopToRootAsync();
        }
        /// <summary>
        /// Closing the app is left to whatever ICloseApplication the platform registered with
        /// DependencyService. If none is registered, Get returns null and the call does nothing.
        /// </summary>
        public void StopThisApplication()
        {
            var closeApplication = DependencyService.Get<ICloseApplication>();
            if (closeApplication != null)
                closeApplication.closeApplication();
        }
        /// <summary>
        /// Unlike Logout, this keeps theFarm, so a later SelectFarm only syncs if _SyncRequired has
        /// been set.
        /// </summary>
        public void ReturnToLogin()
        {
            AppNavigation.PopToRootAsync();
        }
        /// <summary>
        /// Pops only the top page of the normal stack. The pop task is dropped, so the method
        /// returns before the pop has finished.
        /// </summary>
        public void Back()
        {
            AppNavigation.PopAsync();
        }
        /// <summary>
        /// Returns the task so callers can await the modal transition. Modal pages sit on a stack
        /// separate from NavigationStack, so Home and RemoveXPagesAndPop do not touch them.
        /// </summary>
        public Task PushModal(ContentPage page)
        {
            return AppNavigation.PushModalAsync(page);
        }
        public Task PopModal()
        {
            return AppNavigation.PopModalAsync();
        }

        /// <summary>
        /// ShowPopup is the Xamarin Community Toolkit extension on INavigation. The popup shows
        /// over the current page and is not pushed onto NavigationStack.
        /// </summary>
        public void DisplayPopup(Popup popup)
        {
            AppNavigation.ShowPopup(popup);
        }

        /// <summary>
        /// Removes every page between the second page and the top, then pops the top, leaving the
        /// first two pages. Example: with [Login, Home, A, B, C], Count 5 gives n = 3. The loop
        /// runs for i = 1 and 2, removing B and then A, and PopAsync removes C, leaving [Login,
        /// Home]. With three pages the loop does not run and only the pop happens; with two pages
        /// the pop leaves only the root.
        /// </summary>
        public async Task Home()
        {
            int n = AppNavigation.NavigationStack.Count - 2;
            for (int i = 1; i < n; i++)
            {
                // Count - 2 is read again on each pass, so it names whichever page is currently
                // just below the top. The top page stays in place until the final pop.
                AppNavigation.RemovePage(AppNavigation.NavigationStack[AppNavigation.NavigationStack.Count - 2]);

            }
            await AppNavigation.PopAsync();
        }
        /// <summary>
        /// Drops removalCount pages from below the top and then pops the top itself, so
        /// removalCount + 1 pages leave the stack in total.
        /// </summary>
        public async Task RemoveXPagesAndPop(int removalCount)
        {
            // The guard makes sure at least one page remains after the removals and the pop;
            // otherwise nothing is removed or popped. Example: Count 5 with removalCount 2 passes
            // (3 > 1). Count 3 with removalCount 2 does not (1 > 1 is false). With removalCount 0
            // this is a plain pop whenever at least two pages are stacked.
            if (AppNavigation.NavigationStack.Count - removalCount > 1)
            {
                for (int i = 0; i < removalCount; i++)
                {
                    // Each pass removes the page under the top. [P0, P1, P2, P3, P4] with
                    // removalCount 2 becomes [P0, P1, P2, P4], then [P0, P1, P4], and the pop
                    // below leaves [P0, P1].
                    AppNavigation.RemovePage(AppNavigation.NavigationStack[AppNavigation.NavigationStack.Count - 2]);
                }
                
                await AppNavigation.PopAsync();
            }
        }



        /// <summary>
        /// True only when the device user's acceptlicense field equals 1. Any other stored value,
        /// including 0, counts as not accepted.
        /// </summary>
        public bool CheckTermsOfUse()
        {
            return _NavigationState.ClientDeviceUserDB.acceptlicense == 1;
        }
        /// <summary>
        /// Sends a logged-in user to the right screens based on how many global farms are stored
        /// locally for the device user. With none, it checks company membership on the server: a
        /// member gets farms fetched, a non-member goes to the add-farm screen. With one farm, Home
        /// is shown and that farm is selected. With several, the first farm is selected directly
        /// when a screen request came along, otherwise the user chooses. The direct selections then
        /// broadcast "NewFarmSelected"; the choose-from-list path does not.
        /// </summary>
        public async Task LoginSucceededCheckForFarms(bool FromLogin, bool replaceCurrent, OpenScreenRequest openScreenRequest)
        {
            String clientDeviceID = _NavigationState.ClientDeviceUserDB.clientdeviceid.ToString();
            // The farm list is read from the global database held by Global.navigationState,
            // filtered for the device user held by this instance's state.
            List<GlobalFarmDB> globalFarmList = ClientDeviceUserDB_Manager.GlobalFarms(_NavigationState.ClientDeviceUserDB, Global.navigationState.globalDatabase);
            int count = globalFarmList.Count;

            // No local farms does not mean none exist: the server may still know the user, so
            // membership is checked before any screen is pushed.
            if (count == 0)
            {
                Console.WriteLine("login: user exists on server but server has no farm associated with user");
                CheckUserMembershipResult theCheckUserMembershipResult =  CheckForUserMembership();
                // If the membership call fails, the flow stops here with no screen pushed and no
                // message shown.
                if (theCheckUserMembershipResult.Result.Success)
                {
                    if (theCheckUserMembershipResult.Result.BelongsToCompany == true)
                    {
                        Global.Logger?.LogInformation("Check Membership - Belongs To Company = true");

                        //fill db with  farms list
                        int farmCount = GetFarmsFromServer();

                        // GetFarmsFromServer stores farms only when the server returns exactly
                        // one. A zero count skips this block, so a member with no farms on the
                        // server gets no screen from this method.
                        if (farmCount > 0)
                        {
                            //show select farm screen for farm subscription
                            
                            if (farmCount == 1)
                            {
                                // The single farm is now in the global database and _SyncRequired
                                // is set. Running the check again with FromLogin and
                                // replaceCurrent false re-reads the stored list; if it now holds
                                // one farm, the one-farm branch below shows Home and syncs it.
                                LoginSucceededCheckForFarms(false, false, openScreenRequest);
                            } else {
                                // Several server farms: Home is pushed first so it lies under the
                                // modal farm-selection screen, where the user picks which farms to
                                // store and subscribe to.
                                await DisplayHomeScreen(openScreenRequest);
                            
                                await DisplaySelectFarmsToSyncScreen();
                                //show/reload screen so farms load

                                globalFarmList = ClientDeviceUserDB_Manager.GlobalFarms(_NavigationState.ClientDeviceUserDB, Global.navigationState.globalDatabase);
                                // The list is re-read after the selection screen has stored the
                                // chosen farms, and the first one is selected. _SyncRequired, set
                                // by SelectedFarmsToSync, makes SelectFarm run the sync.
                                await SelectFarm(globalFarmList[0], replaceCurrent, openScreenRequest);
                                MessagingCenter.Send<NavigationCoordinator>(this, "NewFarmSelected");
                            }
                            
                        }
                    }
                    else
                    {
                        // The add-farm modal is popped here whatever the result. Only a true
                        // result runs the farm check again, so the newly added farm is picked up
                        // by the branches above.
                        bool addFarmResult = await DisplayAddFarmScreen();
                        //true = add farm done
                        //false = cancel login
                        await AppNavigation.PopModalAsync();
                        if(addFarmResult == true)
                        {
                            LoginSucceededCheckForFarms(false, false, openScreenRequest);
                        }

                    }
                }
            }
            else if (count == 1)
            {
                //user has only one farm
                await DisplayHomeScreen(openScreenRequest);
                // Home is pushed before the farm is selected, so any sync modal that SelectFarm
                // opens appears over Home. The message goes out only after SelectFarm has
                // returned, so listeners run once the sync screen has been popped.
                await SelectFarm(globalFarmList[0], replaceCurrent, openScreenRequest);
                MessagingCenter.Send<NavigationCoordinator>(this, "NewFarmSelected");
            }
            else if (count > 1)//user has more than one farm
            {
                Console.WriteLine("login: multiple farms exists for user");

                // A pending screen request skips the farm picker and selects the first stored
                // farm; no Home page is pushed on this path. Without a request, the user picks a
                // farm and Home is pushed afterwards.
                if(openScreenRequest != null)
                {
                    await SelectFarm(globalFarmList[0], replaceCurrent, openScreenRequest);
                    MessagingCenter.Send<NavigationCoordinator>(this, "NewFarmSelected");
                }
                else
                {
                    // The picker and any sync modal it triggers are both popped inside
                    // LoginSucceededMultipleFarms before Home is pushed, so Home lands on the
                    // normal stack with no modal above it.
                    await LoginSucceededMultipleFarms(FromLogin);
                    await DisplayHomeScreen(openScreenRequest);
                }
            }
        }

        /// <summary>
        /// Switches the selected global farm without touching _SyncRequired or theFarm and without
        /// showing any screen.
        /// </summary>
        public void SelectFarmWithoutSyncing(GlobalFarmDB selectedFarm)
        {
            _NavigationState.theGlobalFarm = selectedFarm;
        }

        /// <summary>
        /// Records the chosen global farm, then syncs only when a sync is pending or no farm is
        /// loaded yet (theFarm null, as after Logout). Otherwise the farm is switched with no
        /// screen shown. replaceCurrent and openScreenRequest are accepted for the callers'
        /// signatures.
        /// </summary>
        public async Task SelectFarm(GlobalFarmDB selectedFarm, bool replaceCurrent, OpenScreenRequest openScreenRequest = null)
        {
            _NavigationState.theGlobalFarm = selectedFarm;
            if (_SyncRequired || _NavigationState.theFarm == null)
            {
                // The flag is cleared before the sync starts, whatever the sync then returns. The
                // next SelectFarm syncs again only if the flag is set anew or theFarm is still
                // null.
                _SyncRequired = false;

                // The sync screen is a modal that ends through its completion task. The pop that
                // follows pairs with the modal push inside DisplaySynchronizeScreen.
                SyncState result = (await DisplaySynchronizeScreen(false, true)).state;
                await AppNavigation.PopModalAsync();
            }

        }

        /// <summary>
        /// Shows the modal farm picker and syncs the chosen farm if one was returned. It pops the
        /// picker in every case, including a null result. If SelectFarm opened a sync modal, that
        /// modal sat above the picker and was already popped, so this pop removes the picker
        /// itself.
        /// </summary>
        async Task LoginSucceededMultipleFarms(bool FromLogin)
        {
            GlobalFarmDB result = await DisplaySelectFarmScreen();
            if (result != null)
            {
                //Sync this farm
                await SelectFarm(result, false, null);
            }
            await AppNavigation.PopModalAsync();
        }


        /// <summary>
        /// Asks the sync server whether the device user belongs to a company, sending the stored
        /// username and password. The server call returns a result object rather than a task, so
        /// the calling thread waits for the answer.
        /// </summary>
        public CheckUserMembershipResult CheckForUserMembership()
        {
            Global.Logger?.LogInformation("Check Membership - Belongs To Company = true");
            // A new SyncServer is built from CropRecordsServer on each call; this class keeps no
            // server connection between calls.
            SyncServer syncServer = new SyncServer(_NavigationState.CropRecordsServer);

            CheckUserMembershipResult theResult = syncServer.CheckUserMembership(_NavigationState.ClientDeviceUserDB.username, _NavigationState.ClientDeviceUserDB.password);
            return theResult;
        }

        /// <summary>
        /// Fetches the user's farms from the server and stores them only when there is exactly one.
        /// That farm goes into the global database, _SyncRequired is set so the next SelectFarm
        /// syncs, and automatic file download is turned on. Zero or several farms are only logged.
        /// The server count is returned, so 3 farms return 3 with nothing stored, and the caller
        /// lets the user choose.
        /// </summary>
        int GetFarmsFromServer()
        {
            SyncServer syncServer = new SyncServer(_NavigationState.CropRecordsServer);
            List<GlobalFarmDB> theFarms = syncServer.getFarmsForUser().Farms;

            if (theFarms.Count == 0)
            {
                Global.Logger?.LogInformation("Server has no farms for this user");
            }
            else if (theFarms.Count == 1)
            {
                _NavigationState.globalDatabase.insertGlobalFarms(theFarms);
                _SyncRequired = true;
                // Automatic file download is enabled twice: once for the device user held by
                // Global.navigationState and once for the user in this instance's state, each
                // against its own global database.
                ClientDeviceUserDB_Manager.setAutomaticFileDownload(Global.navigationState.ClientDeviceUserDB, Global.navigationState.globalDatabase, true);
                ClientDeviceUserDB_Manager.setAutomaticFileDownload(_NavigationState.ClientDeviceUserDB, _NavigationState.globalDatabase, true);
            }
            else if (theFarms.Count > 1)
            {
                Global.Logger?.LogInformation("Server has more than one farm for this user");
            }

            return theFarms.Count;
        }



        /// <summary>
        /// The binding context is set before the push, so the page's bindings resolve against the
        /// view model when it first appears. Most screen methods below follow the same order.
        /// </summary>
        public async Task ShowFarmViewSelectorPage()
        {
             FarmViewPage farmViewSelectorPage = new FarmViewPage();
             FarmViewPage_ViewModel vm = new FarmViewPage_ViewModel(_NavigationState);
             farmViewSelectorPage.BindingContext = vm;
             await AppNavigation.PushAsync(farmViewSelectorPage);
        }

        /// <summary>
        /// Here the page receives its view model through its constructor. InitializeCropYear runs
        /// only after the push has completed, so the page is already on the stack when the crop
        /// year is set up.
        /// </summary>
        public async Task DisplayFarmViewScreen(List<FarmView_FarmAndFields> fieldList)
        {
            FarmViewFieldPage_ViewModel vm = new FarmViewFieldPage_ViewModel(_NavigationState, fieldList);
            FarmViewFieldPage farmViewFieldPage = new FarmViewFieldPage(vm);
            await AppNavigation.PushAsync(farmViewFieldPage);
            vm.InitializeCropYear();
        }


        /// <summary>
        /// Pushed modally, so the page sits on the modal stack and is removed with PopModal rather
        /// than Back.
        /// </summary>
        public async Task DisplayManualSoilSampleLocationPage(FieldDB fieldDB, List<GenericMap_FileSyncFile> filesToDisplay)
        {
            ManualSamplePointMapPage_ViewModel vm = new ManualSamplePointMapPage_ViewModel(_NavigationState, fieldDB, filesToDisplay);
            ManualSamplePointMapPage soilSampleLocationMapPage = new ManualSamplePointMapPage();
            soilSampleLocationMapPage.BindingContext = vm;
            await AppNavigation.PushModalAsync(soilSampleLocationMapPage);
        }


        /// <summary>
        /// Returns the farms picked on the modal list once the view model completes its task. This
        /// method does not pop the modal itself.
        /// </summary>
        public async Task<List<GlobalFarmDB>> SelectFarmList()
        {
            SelectListOfFarms childPage = new SelectListOfFarms();
            SelectListOfFarms_ViewModel vm = new SelectListOfFarms_ViewModel(_NavigationState);

            childPage.BindingContext = vm;
            await AppNavigation.PushModalAsync(childPage);
            return await vm.CompletionResult;
        }


        /// <summary>
        /// Builds a new Home page and view model on every call, so calling it twice pushes two Home
        /// pages.
        /// </summary>
        public async Task DisplayHomeScreen(OpenScreenRequest openScreenRequest)//open screens is for when a button was the intended selectFarm result
        {
            HomePage homePage = new HomePage();
            HomePage_ViewModel vm = new HomePage_ViewModel(_NavigationState);
            homePage.BindingContext = vm;

            await AppNavigation.PushAsync(homePage);
        }

        /// <summary>
        /// The support page goes onto the normal stack with a view model built from the shared
        /// state alone.
        /// </summary>
        public async Task DisplaySupportScreen(bool fromLoginScreen)
        {
            SupportPage supportPage = new SupportPage();
            SupportPage_ViewModel vm = new SupportPage_ViewModel(_NavigationState);

            supportPage.BindingContext = vm;
            await AppNavigation.PushAsync(supportPage);

        }


        /// <summary>
        /// Same page-then-view-model pattern as the support screen, pushed onto the normal stack.
        /// </summary>
        public async Task DisplayForgotPasswordScreen(bool fromLoginScreen)
        {
            ForgotPassword forgotPassword = new ForgotPassword();
            ForgotPassword_ViewModel vm = new ForgotPassword_ViewModel(_NavigationState);

            forgotPassword.BindingContext = vm;
            await AppNavigation.PushAsync(forgotPassword);
        }


        /// <summary>
        /// The user settings page is built fresh on each call and pushed onto the normal stack.
        /// </summary>
        public async Task ShowUserSettings()
        {
            UserSettingsPage userSettingsPage = new UserSettingsPage();
            UserSettingsPage_ViewModel vm = new UserSettingsPage_ViewModel(_NavigationState);

            userSettingsPage.BindingContext = vm;
            await AppNavigation.PushAsync(userSettingsPage);
        }


        /// <summary>
        /// Opens the sync modal with SyncScreenExitTarget.Pop and starts its data refresh only
        /// after the push, so the page is showing while the refresh runs. Returns the status the
        /// view model completes with. The caller pops the modal, as SelectFarm does right after
        /// this returns.
        /// </summary>
        public async Task<SyncStatus> DisplaySynchronizeScreen(bool LogoutAfterSynching, bool FromLoginScreen)
        {
            SyncPage syncPage = new SyncPage();
            Sync2_ViewModel vm = new Sync2_ViewModel(_NavigationState, SyncScreenExitTarget.Pop);

            syncPage.BindingContext = vm;
            await AppNavigation.PushModalAsync(syncPage);
            vm.RefreshData();

            return await vm.CompletionResult;
        }


        /// <summary>
        /// Shows a platform alert on the application's main page rather than through AppNavigation.
        /// With a non-null AcceptButtonText the alert has two buttons, and DisplayAlert returns
        /// true for accept and false for cancel; the matching delegate runs if one was supplied.
        /// Without accept text only the cancel button appears, labelled "OK" by default, and
        /// neither delegate runs.
        /// </summary>
        public async Task DisplayMessage(string Title, string Message, string CancelButtonText = "OK", string AcceptButtonText = null, DisplayMessageButtonPressedDelegate CancelButtonAction = null, DisplayMessageButtonPressedDelegate AcceptButtonAction = null)
        {

            if (AcceptButtonText != null)
            {
                // DisplayAlert takes the accept label before the cancel label, which is why the
                // arguments are in the opposite order from this method's parameters.
                bool answer = await Application.Current.MainPage.DisplayAlert(Title, Message, AcceptButtonText, CancelButtonText);
                if (answer == true)
                {
                    if (AcceptButtonAction != null)
                    {
                        AcceptButtonAction();
                    }
                }
                // The answer is a bool, so exactly one of the two checks is true and at most one
                // delegate runs.
                if (answer == false)
                {
                    if (CancelButtonAction != null)
                    {
                        CancelButtonAction();
                    }
                }
            }
            else
            {
                await Application.Current.MainPage.DisplayAlert(Title, Message, CancelButtonText);
            }

        }

        /// <summary>
        /// GenericMenuPage is reused for several menus in this class; each gets a different view
        /// model as its binding context.
        /// </summary>
        public async Task DisplayJalmeDorScreen()
        {
            JalmeDorMenu_ViewModel vm = new JalmeDorMenu_ViewModel(_NavigationState);

            GenericMenuPage jalmeDorMenu = new GenericMenuPage();
            jalmeDorMenu.BindingContext = vm;
            await AppNavigation.PushAsync(jalmeDorMenu);
        }
        /// <summary>
        /// Another GenericMenuPage, bound to the farm management view model.
        /// </summary>
        public async Task DisplayFarmManagementScreen()
        {
            FarmManagement_ViewModel vm = new FarmManagement_ViewModel(_NavigationState);

            GenericMenuPage page = new GenericMenuPage();
            page.BindingContext = vm;
            await AppNavigation.PushAsync(page);
        }
        /// <summary>
        /// Menu for field operations, built the same way on a GenericMenuPage.
        /// </summary>
        public async Task DisplayFieldOperationScreen()
        {
            FieldOperations_ViewModel vm = new FieldOperations_ViewModel(_NavigationState);

            GenericMenuPage page = new GenericMenuPage();
            page.BindingContext = vm;
            await AppNavigation.PushAsync(page);
        }
        /// <summary>
        /// Resources menu, again a GenericMenuPage with its own view model.
        /// </summary>
        public async Task DisplayResourcesScreen()
        {
            ResourcesMenu_ViewModel vm = new ResourcesMenu_ViewModel(_NavigationState);

            GenericMenuPage page = new GenericMenuPage();
            page.BindingContext = vm;
            await AppNavigation.PushAsync(page);
        }
        /// <summary>
        /// Returns as soon as the list page is pushed, before any field is chosen, so the choice
        /// arrives only through the callback handed to the view model.
        /// </summary>
        public async Task DisplayFieldListScreen(FieldSelectedEvent _callback, bool placeholder)
        {
            //_callback - receives the selected field
            FieldList_ViewModel vm = new FieldList_ViewModel(_NavigationState, _callback);

            FieldListPage page = new FieldListPage();
            page.BindingContext = vm;
            await AppNavigation.PushAsync(page);
        }
        /// <summary>
        /// As with the field list, the selection comes back through the callback, not through the
        /// returned task.
        /// </summary>
        public async Task DisplayVRReportSelectFieldScreen(BelroVan.Views.Reports.VRReportFieldSelectedEvent _callback)
        {
            VRReportFieldAndCropListPage_ViewModel vm = new VRReportFieldAndCropListPage_ViewModel(_NavigationState, _callback);

            VRReportFieldAndCropListPage page = new VRReportFieldAndCropListPage();
            page.BindingContext = vm;

            await AppNavigation.PushAsync(page);

        }

        /// <summary>
        /// The farm and the fromFarmManagement flag go to the view model exactly as given.
        /// </summary>
        public async Task DisplayFertilityPlanListScreen(FarmDB theFarm, bool fromFarmManagement)
        {
            FertilityPlanListPage_ViewModel vm = new FertilityPlanListPage_ViewModel(_NavigationState, theFarm, fromFarmManagement);
            FertilityPlanListPage page = new FertilityPlanListPage();

            page.BindingContext = vm;
            await AppNavigation.PushAsync(page);
        }
        /// <summary>
        /// Opens a single fertility plan record on the normal stack.
        /// </summary>
        public async Task DisplayFertilityPlanPage(FertilityPlanDB fertilityPlanDB)
        {
            FertilityPlanPage_ViewModel vm = new FertilityPlanPage_ViewModel(_NavigationState, fertilityPlanDB);
            FertilityPlanPage page = new FertilityPlanPage();

            page.BindingContext = vm;
            await AppNavigation.PushAsync(page);
        }

        /// <summary>
        /// A plain ContentPage holding a WebView loads a fixed address; no view model is involved.
        /// </summary>
        public async Task DisplayTorbeRo()
        {
            ContentPage myContentPage = new ContentPage { Content = new WebView { Source = "https://academy.company.example" } };
            await AppNavigation.PushAsync(myContentPage);
        }
        /// <summary>
        /// Same bare WebView page, with a different fixed address.
        /// </summary>
        public async Task DisplayTwitter()
        {
            ContentPage myContentPage = new ContentPage { Content = new WebView { Source = "https://twitter.com/ExampleCompany" } };
            await AppNavigation.PushAsync(myContentPage);
        }
        /// <summary>
        /// The caller's url is set directly as the WebView source.
        /// </summary>
        public async Task DisplayAdvertisedLinkPage(string url) {
            ContentPage myContentPage = new ContentPage { Content = new WebView { Source = url} };
            await AppNavigation.PushAsync(myContentPage);
        }

        /// <summary>
        /// File list for one field of the given farm, pushed onto the normal stack.
        /// </summary>
        public async Task DisplayFieldFilesListScreen(FarmDB farmDB, FieldDB fieldDB)
        {
            FieldFileList_ViewModel vm = new FieldFileList_ViewModel(_NavigationState, farmDB, fieldDB);

            FieldFileListPage page = new FieldFileListPage();
            page.BindingContext = vm;
            await AppNavigation.PushAsync(page);
        }

        /// <summary>
        /// The report view model gets the farm, the field and the crop year exactly as passed.
        /// </summary>
        public async Task DisplayVRReport(FarmDB farmDB, FieldDB fieldDB, int cropYear)
        {
            VRReportPage_ViewModel vm = new VRReportPage_ViewModel(_NavigationState, farmDB, fieldDB, cropYear);

            VRReportPage page = new VRReportPage();
            page.BindingContext = vm;
            await AppNavigation.PushAsync(page);
        }


        /// <summary>
        /// Opens the requested synced files in a suitable viewer. First it collects companion files
        /// that must be on disk with them, looked up by relative path in the same sync topic. If
        /// any collected file is not downloaded, they go to the download screen, and on success
        /// this method runs again. Once everything is local, the viewer type and the first file's
        /// extension choose between the 3D model screen, a map, an image screen or a message.
        /// </summary>
        public async Task DisplayFileSyncFiles(List<GenericMap_FileSyncFile> fileSyncFiles, GenericMap_ViewerType mapViewerType, GenericMap_FileSyncFile elevationGridFile, int utmZone)//has references to FileSyncFile a class in RP_NET
        {
            CRDataContext dataContext = _NavigationState.DataContext;

            // Only requested files count toward showLayers: two KML files give true and one gives
            // false, even though companions are added later.
            bool showLayers = fileSyncFiles.Count > 1;

            // Starts as a copy of the requested files and grows with companions. Only this
            // combined list is checked for downloads; the viewers later receive just the requested
            // files.
            List<GenericMap_FileSyncFile> allFileSyncFiles = new List<GenericMap_FileSyncFile>();
            allFileSyncFiles.AddRange(fileSyncFiles);

            foreach (GenericMap_FileSyncFile genericMapFileSyncFile in fileSyncFiles){
                IFileSyncFile fileSyncFile = genericMapFileSyncFile.FileSyncFile;
                List<FilePathApp> otherRelativeFilePaths = new List<FilePathApp>();
                // The extension is taken from the full FilePath and lower-cased, so ".SHP" and
                // ".shp" are treated alike.
                string extension = _NavigationState.DataContext.IO.Path.GetExtension(fileSyncFile.FilePath).ToLower();
                // A shapefile is read together with its .dbf and .shx sidecars, and .GKT_VAF is
                // collected as well. A .jgw world file goes with its .jpg image and a .prj.
                if (extension == ".shp")
                {
                    FilePathApp relativePath = fileSyncFile.RelativePath;
                    otherRelativeFilePaths.Add(dataContext.IO.Path.ReplaceExtension(relativePath, ".dbf"));
                    otherRelativeFilePaths.Add(dataContext.IO.Path.ReplaceExtension(relativePath, ".GKT_VAF"));
                    otherRelativeFilePaths.Add(dataContext.IO.Path.ReplaceExtension(relativePath, ".shx"));
                }else if(extension == ".jgw") {
                    FilePathApp relativePath = fileSyncFile.RelativePath;
                    otherRelativeFilePaths.Add(dataContext.IO.Path.ReplaceExtension(relativePath, ".prj"));
                    otherRelativeFilePaths.Add(dataContext.IO.Path.ReplaceExtension(relativePath, ".jpg"));
                }

                var topicRepository = dataContext.GetFileSyncTopicRepository();
                // ConfigureAwait(true) resumes on the captured context, so the pages pushed later
                // in this method are pushed from the same context that called it.
                IFileSyncTopic topic = await topicRepository.GetByID(fileSyncFile.FileSyncTopicID).ConfigureAwait(true);
                // Every non-directory file in the topic is loaded once for each requested file;
                // the companion paths are then matched against this list.
                List<IFileSyncFile> otherFileSyncFiles = (await topicRepository.GetFileSyncFiles(topic, false).ConfigureAwait(true)).Where(t => !t.IsDirectory).ToList();

                List<GenericMap_FileSyncFile> otherGenericMapFileSyncFiles = new List<GenericMap_FileSyncFile>();

                foreach(FilePathApp otherRelativeFilePath in otherRelativeFilePaths)
                {
                    // A companion is added only when some file passes the equality check on its
                    // path and a case-insensitive text comparison then finds it. Companion paths
                    // with no matching file in the topic are skipped without notice.
                    if(otherFileSyncFiles.Any(t => t.RelativePath == otherRelativeFilePath)){
                        IFileSyncFile otherFileSyncFile = otherFileSyncFiles.FirstOrDefault(t => string.Compare(t.RelativePath.ToString(), otherRelativeFilePath.ToString(), ignoreCase: true) == 0);
                        if(otherFileSyncFile != null)
                        {
                            otherGenericMapFileSyncFiles.Add(new GenericMap_FileSyncFile(otherFileSyncFile));
                        }
                    }
                        
                }
                // Companions are appended per requested file, so two requested shapefiles each add
                // the sidecars found for their own paths.
                allFileSyncFiles.AddRange(otherGenericMapFileSyncFiles);
            }


            // The elevation grid joins the download check whenever one is given. Its .COL_TAB and
            // .gdw companions are added only for the 3D viewer, matched case-insensitively within
            // the grid's own topic.
            if (elevationGridFile != null)
            {
                allFileSyncFiles.Add(elevationGridFile);
                
                if (mapViewerType == GenericMap_ViewerType.Type3D)
                {
                    IFileSyncFile fileSyncFile = elevationGridFile.FileSyncFile;
                    FilePathApp relativePath = fileSyncFile.RelativePath;

                    var colTabPath = dataContext.IO.Path.ReplaceExtension(relativePath, ".COL_TAB");
                    var gdwPath = dataContext.IO.Path.ReplaceExtension(relativePath, ".gdw");


                    var topicRepository = dataContext.GetFileSyncTopicRepository();
                    var topic = await topicRepository.GetByID(fileSyncFile.FileSyncTopicID);
                    var otherFileSyncFiles = (await topicRepository.GetFileSyncFiles(topic, false)).Where(t => !t.IsDirectory).ToList();
                    var colTabFileSyncFile = otherFileSyncFiles.FirstOrDefault(t => string.Compare(t.RelativePath.ToString(), colTabPath.ToString(), ignoreCase: true) == 0);
                    if(colTabFileSyncFile != null)
                    {
                        allFileSyncFiles.Add(new GenericMap_FileSyncFile(colTabFileSyncFile));
                    }

                    var gdwFileSyncFile = otherFileSyncFiles.FirstOrDefault(t => string.Compare(t.RelativePath.ToString(), gdwPath.ToString(), ignoreCase: true) == 0);
                    if (gdwFileSyncFile != null)
                    {
                        allFileSyncFiles.Add(new GenericMap_FileSyncFile(gdwFileSyncFile));
                    }
                }
            }





            // If any requested or companion file is not yet downloaded, the download modal handles
            // them and is popped here. A true result runs this method again with the same
            // arguments so the now-local files reach a viewer; false shows an error message
            // instead.
            if (allFileSyncFiles.Any(t => !t.FileSyncFile.Downloaded)) //for (or with) Viewer3D, we may have to download some extra files to make this work
            {
                bool downloadResult = await DisplayFilesNotDownloadedScreen(dataContext, fileSyncFiles, allFileSyncFiles, mapViewerType, elevationGridFile);
                await AppNavigation.PopModalAsync();
                if (downloadResult)
                {
                    DisplayFileSyncFiles(fileSyncFiles, mapViewerType, elevationGridFile, utmZone);
                }else{
                    await DisplayMessage("Error", "File Was not Available", "Ok", "", null, null);
                }
            }else{

                // For the 3D viewer, only requested files whose lower-cased extension is in
                // TDExtensionHelper's supported list become layers; the others are skipped. The
                // elevation grid is passed on separately, not as a layer.
                if (mapViewerType == GenericMap_ViewerType.Type3D)
                {

                    List<GenericMap_File> layers = new List<GenericMap_File>();
                    foreach (GenericMap_FileSyncFile genericMapFileSyncFile2 in fileSyncFiles){
                        string extension = System.IO.Path.GetExtension(genericMapFileSyncFile2.FileSyncFile.FileName).ToLower();

                        if (!TDExtensionHelper.GetSupportedFileTypes().Contains(extension))
                        {
                            continue;
                        }
                        // GetFilePathOnDisk turns the synced path into a location on disk, and
                        // each layer keeps the FileMode of the requested file it came from.
                        var filePath = dataContext.IO.File.GetFilePathOnDisk(genericMapFileSyncFile2.FileSyncFile.FilePath).ToString();
                        layers.Add(new GenericMap_File(filePath, genericMapFileSyncFile2.FileMode));
                    }

                    // The grid path is resolved with GetFilePathDevice, unlike the layer paths,
                    // which use GetFilePathOnDisk.
                    var elevationGridPath = dataContext.IO.Path.GetFilePathDevice(elevationGridFile.FileSyncFile.FilePath).ToString();
                    await Display3dModelScreen(elevationGridPath, layers, utmZone);

                }
                else
                {
                    // Outside 3D, the first requested file's extension chooses the viewer for all
                    // of them. For example, [a.kml, b.kml] opens one map titled "kml" with both
                    // files as layers.
                    IFileSyncFile fileSyncFile = fileSyncFiles[0].FileSyncFile;
                    string extension = System.IO.Path.GetExtension(fileSyncFile.FileName).ToLower();

                    if (extension == ".txt")
                    {
                        string filePathOnDisk = dataContext.IO.File.GetFilePathOnDisk(fileSyncFile.FilePath).ToString();
                        DisplayTextFileScreen(filePathOnDisk);
                    }
                    else if (extension == ".kmz")
                    {
                        List<GenericMap_File> layers = new List<GenericMap_File>();
                        foreach (GenericMap_FileSyncFile genericMapFileSyncFile2 in fileSyncFiles){
                            string filePathOnDisk = dataContext.IO.File.GetFilePathOnDisk(genericMapFileSyncFile2.FileSyncFile.FilePath).ToString();
                            layers.Add(new GenericMap_File(filePathOnDisk, genericMapFileSyncFile2.FileMode));
                            // The extra path logging runs only while
                            // Global.DebugGoogleMapsSAProblem is set.
                            if(Global.DebugGoogleMapsSAProblem) Global.Logger.LogError("IAppNavigation DisplayFileSyncFiles DEBUG0119294 filePathOnDisk=" + filePathOnDisk);
                        }
                        // Map viewers get an empty point list and the navigate button. The layers
                        // button appears only when more than one file was requested, and map
                        // clicks stay off.
                        await DisplayXAMLMapScreen(dataContext, "kmz", layers, new List<CRGIS_Point>(), true, showLayers, false);
                    }
                    else if (extension == ".kml")
                    {
                        List<GenericMap_File> layers = new List<GenericMap_File>();
                        foreach (GenericMap_FileSyncFile genericMapFileSyncFile2 in fileSyncFiles)
                        {
                            var filePathOnDisk = dataContext.IO.File.GetFilePathOnDisk(genericMapFileSyncFile2.FileSyncFile.FilePath).ToString();
                            layers.Add(new GenericMap_File(filePathOnDisk, genericMapFileSyncFile2.FileMode));
                        }
                        await DisplayXAMLMapScreen(dataContext, "kml", layers, new List<CRGIS_Point>(), true, showLayers, false);
                    }
                    else if (extension == ".shp")
                    {
                        List<GenericMap_File> layers = new List<GenericMap_File>();
                        foreach (GenericMap_FileSyncFile genericMapFileSyncFile2 in fileSyncFiles)
                        {
                            var filePathOnDisk = dataContext.IO.File.GetFilePathOnDisk(genericMapFileSyncFile2.FileSyncFile.FilePath).ToString();
                            layers.Add(new GenericMap_File(filePathOnDisk, genericMapFileSyncFile2.FileMode));
                        }
                        await DisplayXAMLMapScreen(dataContext, "shp", layers, new List<CRGIS_Point>(), true, showLayers, false);
                    }
                    
                    else if (extension == ".bmp" || extension == ".png" || extension == ".jpg")
                    {
                        // Images open on their own screen titled "View Image"; only the first file
                        // is shown even when several were requested.
                        string filePathOnDisk = dataContext.IO.File.GetFilePathOnDisk(fileSyncFile.FilePath).ToString();
                        await DisplayImageScreen(filePathOnDisk, "View Image");
                    }
                    else if (extension == ".jgw")
                    {
                        // World-file images open on the map like KML and shapefiles, but with the
                        // navigate button hidden and no FileMode passed to the layers.
                        List<GenericMap_File> layers = new List<GenericMap_File>();

                        foreach (IFileSyncFile readFile in fileSyncFiles)
                        {
                            string filePathOnDisk = dataContext.IO.File.GetFilePathOnDisk(readFile.FilePath).ToString();
                            layers.Add(new GenericMap_File(filePathOnDisk));
                        }
                        await DisplayXAMLMapScreen(dataContext, "jgw", layers, new List<CRGIS_Point>(), false, showLayers, false);
                    }
                    else
                    {
                        // Any other extension gets a message that names it; for example ".pdf"
                        // produces "No viewer is available for .pdf files ".
                        await DisplayMessage("Sorry", string.Format("No viewer is available for {0} files ", extension), "Ok", "", null, null);
                    }
                }
            }
        }


        /// <summary>
        /// Convenience overload that supplies an empty tagged-point list and passes everything else
        /// through unchanged.
        /// </summary>
        public async Task DisplayXAMLMapScreen(ICRDataContext dataContext, string title, List<GenericMap_File> files, List<CRGIS_Point> points, bool showNavigateButton, bool showLayersButton, bool allowMapClick = false)
        {
            await DisplayXAMLMapScreen(dataContext, title, files, points, new List<TaggedPointDB_MapDisplay>(), showNavigateButton, showLayersButton, allowMapClick);
        }

        /// <summary>
        /// Packs every argument into XF_GoogleMap_Args and builds the map page with a fresh marker
        /// controller. The view model and the page are linked before the push, so the view model
        /// can drive the map once the page appears.
        /// </summary>
        public async Task DisplayXAMLMapScreen(ICRDataContext dataContext, string title, List<GenericMap_File> files, List<CRGIS_Point> points, List<TaggedPointDB_MapDisplay> taggedPoints, bool showNavigateButton, bool showLayersButton, bool allowMapClick = false)
        {
            XF_GoogleMap_Args args = new XF_GoogleMap_Args();
            args.DataContext = dataContext;
            args.Files = files;
            args.points = points;
            args.Title = title;
            args.taggedPoints = taggedPoints;
            args.showNavigateButton = showNavigateButton;
            args.showLayersButton = showLayersButton;
            args.allowMapClick = allowMapClick;

            XF_GoogleMapPage page = new XF_GoogleMapPage();
            XF_GoogleMapMarkerController markerControler = new XF_GoogleMapMarkerController();
            XF_GoogleMapPageViewModel vm = new XF_GoogleMapPageViewModel(_NavigationState, markerControler, args);

            page.BindingContext = vm;
            vm.SetCRMapView(page); //set the page's map view so the view model can control it

            AppNavigation.PushAsync(page);
        }


        /// <summary>
        /// Android and iOS get the same page and view model. On any other runtime platform nothing
        /// is pushed and the call just returns.
        /// </summary>
        public async Task Display3dModelScreen(string elevationGridPath, List<GenericMap_File> layers, int fieldUtmZone)
        {
            if (Xamarin.Forms.Device.RuntimePlatform == Device.Android)
            {
                BelroVan.ViewModels.Map3D.Model3DScreenPage_ViewModel vm = new BelroVan.ViewModels.Map3D.Model3DScreenPage_ViewModel(_NavigationState, elevationGridPath, layers, fieldUtmZone);
                Model3DScreenPage page = new Model3DScreenPage();
                page.BindingContext = vm;
                AppNavigation.PushAsync(page);
            }
            else if (Xamarin.Forms.Device.RuntimePlatform == Device.iOS)
            {
                BelroVan.ViewModels.Map3D.Model3DScreenPage_ViewModel vm = new BelroVan.ViewModels.Map3D.Model3DScreenPage_ViewModel(_NavigationState, elevationGridPath, layers, fieldUtmZone);
                Model3DScreenPage page = new Model3DScreenPage();
                page.BindingContext = vm;
                AppNavigation.PushAsync(page);
            }
        }

        public void DisplayTextFileScreen(string fileName)
        {
        }

        /// <summary>
        /// The image view model receives the file path and the screen title as given.
        /// </summary>
        public async Task DisplayImageScreen(string fileName, string screenTitle)
        {
            ImageDisplay imageScreen = new ImageDisplay();
            ImageDisplay_ViewModel vm = new ImageDisplay_ViewModel(_NavigationState, fileName, screenTitle);
            imageScreen.BindingContext = vm;

            await AppNavigation.PushAsync(imageScreen);
        }

        /// <summary>
        /// Soil sampling entry screen, with a view model built from the shared state only.
        /// </summary>
        public async Task DisplaySoilSamplingScreen()
        {
            SoilSamplingPage_ViewModel vm = new SoilSamplingPage_ViewModel(_NavigationState);
            SoilSamplingPage page = new SoilSamplingPage();
            page.BindingContext = vm;

            await AppNavigation.PushAsync(page);
        }


        /// <summary>
        /// Reports menu on the shared GenericMenuPage.
        /// </summary>
        public async Task DisplayReportsMenu()
        {
            ReportsMenu_ViewModel vm = new ReportsMenu_ViewModel(_NavigationState);

            GenericMenuPage reportsMenu = new GenericMenuPage();
            reportsMenu.BindingContext = vm;

            await AppNavigation.PushAsync(reportsMenu);
        }

        /// <summary>
        /// Sampling screen for one field of the given farm.
        /// </summary>
        public async Task DisplaySoilSamplingFieldScreen(FarmDB farmDB, FieldDB fieldDB)
        {
            SoilSamplingFieldPage_ViewModel vm = new SoilSamplingFieldPage_ViewModel(_NavigationState, farmDB, fieldDB);
            SoilSamplingFieldPage page = new SoilSamplingFieldPage();

            page.BindingContext = vm;
            await AppNavigation.PushAsync(page);
        }

        public void DisplayNewXamarinFormsTest()
        {
        }


        /// <summary>
        /// A blank NoteDB marks a new note; it is tagged with the given company ID and
        /// addingNewNote is true. The edit variant below passes the stored note with addingNewNote
        /// false and sets no company ID.
        /// </summary>
        public async Task DisplayXFAddNoteScreen(String companyID)
        {
            XF_EditNotePage xfEditNotePage = new XF_EditNotePage();
            XFEditNote_Args editNoteArgs = new XFEditNote_Args();
            editNoteArgs.noteDB = new NoteDB();
            editNoteArgs.companyID = companyID;
            editNoteArgs.addingNewNote = true;
            XF_EditNotePage_ViewModel vm = new XF_EditNotePage_ViewModel(_NavigationState, editNoteArgs);
            xfEditNotePage.BindingContext = vm;

            await AppNavigation.PushAsync(xfEditNotePage);
        }



        /// <summary>
        /// Edits an existing note, using the same page and view model as the add path.
        /// </summary>
        public async Task DisplayXFEditNoteScreen(NoteDB noteDB)
        {
            XF_EditNotePage xfEditNotePage = new XF_EditNotePage();
            XFEditNote_Args editNoteArgs = new XFEditNote_Args();
            editNoteArgs.noteDB = noteDB;
            editNoteArgs.addingNewNote = false;
            XF_EditNotePage_ViewModel vm = new XF_EditNotePage_ViewModel(_NavigationState, editNoteArgs);
            xfEditNotePage.BindingContext = vm;

            await AppNavigation.PushAsync(xfEditNotePage);
        }


        public void DisplayXFSupportScreen()
        {
        }

        /// <summary>
        /// Read-only note page, bound to a view model holding the note as passed.
        /// </summary>
        public async Task DisplayXFNoteViewOnlyScreen(NoteDB noteDB)
        {
            XF_ViewOnlyNotePage page = new XF_ViewOnlyNotePage();
            XF_ViewOnlyNotePage_ViewModel vm = new XF_ViewOnlyNotePage_ViewModel(_NavigationState, noteDB);

            page.BindingContext = vm;
            await AppNavigation.PushAsync(page);
        }

        /// <summary>
        /// Shown modally. The entered text comes back through onGetTextInputClosedAction, and the
        /// push is not awaited, so this method returns before the dialog appears.
        /// </summary>
        public void DisplayTextInputDialog(string Title, string Message, string DefaultText, bool MaskText, DisplayTextInputDialogClosedDelegate onGetTextInputClosedAction)
        {
            TextInputDialog textInputDialog = new TextInputDialog();
            TextInputDialog_ViewModel vm = new TextInputDialog_ViewModel(_NavigationState, Title, Message, DefaultText, MaskText, onGetTextInputClosedAction);
            textInputDialog.BindingContext = vm;

            AppNavigation.PushModalAsync(textInputDialog);
        }
 
        /// <summary>
        /// Opens the device email composer through Xamarin.Essentials with one To address and one
        /// Cc address. Failures, including FeatureNotSupportedException on devices without email
        /// support, are logged and not passed on. Because the method is async void, callers get
        /// nothing to await.
        /// </summary>
        public async void DisplayEmail(string emailAddress, string emailCC, string subject, string text)
        {
            List<string> emailAddresses = new List<string>();
            emailAddresses.Add(emailAddress);

            List<string> cc = new List<string>();
            cc.Add(emailCC);


            try
            {
                await Email.ComposeAsync(new EmailMessage
                {
                    Subject = subject,
                    Body = text,
                    To = emailAddresses,
                    Cc = cc

                });
            }
            catch (FeatureNotSupportedException fbsEx)
            {
                Global.Logger?.LogError("Error in DisplayEmail(): " + fbsEx.Message);
            }
            catch (Exception ex)
            {
                Global.Logger?.LogError("Error in DisplayEmail(): " + ex.Message);
            }

        }

        /// <summary>
        /// Attaches each given path as an EmailAttachment and addresses the message to a fixed
        /// support mailbox. The composer opens for the user, who still has to send the message.
        /// Errors are logged the same way as in DisplayEmail.
        /// </summary>
        public async Task SendLogsViaEmail(List<string> filePaths)
        {
            List<EmailAttachment> attachments = new List<EmailAttachment>();
            foreach (string file in filePaths)
            {
                EmailAttachment attachment = new EmailAttachment(file);
                attachments.Add(attachment);
            }

            List<string> recipiants = new List<string>();
            recipiants.Add("support@company.example");

            try
            {
                await Email.ComposeAsync(new EmailMessage
                {
                    Subject = "Log files",
                    Body = "Log files attached",
                    To = recipiants,
                    Attachments = attachments

                });
            }
            catch (FeatureNotSupportedException fbsEx)
            {
                Global.Logger?.LogError("Error in SendLogsViaEmail(): " + fbsEx.Message);
            }
            catch (Exception ex)
            {
                Global.Logger?.LogError("Error in SendLogsViaEmail(): " + ex.Message);
            }
        }


        /// <summary>
        /// About screen with a view model built from the shared state.
        /// </summary>
        public async Task DisplayAboutUsScreen()
        {
            AboutUs_ViewModel vm = new AboutUs_ViewModel(_NavigationState);
            AboutUs aboutUs = new AboutUs();
            aboutUs.BindingContext = vm;

            await AppNavigation.PushAsync(aboutUs);
        }

        /// <summary>
        /// Same pattern for the system description page.
        /// </summary>
        public async Task DisplayAboutCropRecordsSystemScreen()
        {
            AboutCropRecordsSystem_ViewModel vm = new AboutCropRecordsSystem_ViewModel(_NavigationState);
            AboutCropRecordsSystem aboutCropRecordsSystemPage = new AboutCropRecordsSystem();
            aboutCropRecordsSystemPage.BindingContext = vm;

            await AppNavigation.PushAsync(aboutCropRecordsSystemPage);
        }


        /// <summary>
        /// The blend record goes to the view model as given.
        /// </summary>
        public async Task DisplayAddEditBlendScreen(BlendDB blendDB)
        {
            AddEditBlend_ViewModel vm = new AddEditBlend_ViewModel(_NavigationState, blendDB);
            AddEditBlend page = new AddEditBlend();
            page.BindingContext = vm;

            await AppNavigation.PushAsync(page);
        }

        /// <summary>
        /// async void, so callers cannot await the push. The field and the crop year are wrapped in
        /// the args object the plantings view model takes.
        /// </summary>
        public async void DisplayAddEditCropScreen(FieldDB fieldDB, int cropYear)
        {
            FieldCropPlantings_ViewModel_Args viewModel_args = new FieldCropPlantings_ViewModel_Args();
            viewModel_args.fieldDB = fieldDB;
            viewModel_args.cropYear = cropYear;
            FieldCropPlantings_ViewModel vm = new FieldCropPlantings_ViewModel(_NavigationState, viewModel_args);
            FieldCropPlantings page = new FieldCropPlantings();
            page.BindingContext = vm;

            await AppNavigation.PushAsync(page);
        }

        /// <summary>
        /// The field is wrapped in FieldVRDefaults_Args before the view model is built.
        /// </summary>
        public async Task DisplayFieldVRDefaultsScreen(FieldDB fieldDB)
        {
            FieldVRDefaults_Args viewModel_args = new FieldVRDefaults_Args();
            viewModel_args.fieldDB = fieldDB;
            FieldVRDefaults_ViewModel vm = new FieldVRDefaults_ViewModel(_NavigationState, viewModel_args);
            FieldVRDefaults page = new FieldVRDefaults();

            page.BindingContext = vm;

            await AppNavigation.PushAsync(page);
        }

        /// <summary>
        /// The list item, the accept callback and the isAdd flag all travel in one args object, so
        /// the variety screen gets everything through its view model.
        /// </summary>
        public async Task DisplayAddEditCropVarietyScreen(CropPlantingsListObjectEditItem cropPlantingsListObjectEditItem, CropPlantingVarietyCallback acceptCallback, bool isAdd)
        {
            AddEditCropVariety_ViewModel_Args viewModel_args = new AddEditCropVariety_ViewModel_Args();
            viewModel_args.cropPlantingsListObjectEditItem = cropPlantingsListObjectEditItem;
            viewModel_args.acceptCallback = acceptCallback;
            viewModel_args.isAdd = isAdd;

            AddEditCropVariety_ViewModel vm = new AddEditCropVariety_ViewModel(_NavigationState, viewModel_args);
            AddEditCropVariety page = new AddEditCropVariety();

            page.BindingContext = vm;

            await AppNavigation.PushAsync(page);
        }


        /// <summary>
        /// The plantings list object is wrapped in its args and pushed on the normal stack.
        /// </summary>
        public async Task DisplayAddEditCropPlantingScreen(CropPlantingsListObject cropPlantingsListObject)
        {
            CropPlanting_ViewModel_Args viewModel_args = new CropPlanting_ViewModel_Args();
            viewModel_args.cropPlantingsListObject = cropPlantingsListObject;

            CropPlanting_ViewModel vm = new CropPlanting_ViewModel(_NavigationState, viewModel_args);
            CropPlantingPage page = new CropPlantingPage();

            page.BindingContext = vm;

            await AppNavigation.PushAsync(page);
        }


        /// <summary>
        /// Pushes the add-farm screen modally and returns the view model's AddFarmCompletionResult.
        /// The caller pops the modal, as LoginSucceededCheckForFarms does.
        /// </summary>
        public async Task<bool> DisplayAddFarmScreen()
        {
            #pragma warning disable 0219
            CreateUserAccount_AddFarm2_ViewModel_Args viewModel_args = new CreateUserAccount_AddFarm2_ViewModel_Args();
            #pragma warning restore 0219

            CreateUserAccount_AddFarm2_ViewModel vm = new CreateUserAccount_AddFarm2_ViewModel(_NavigationState);
            CreateUserAccount_AddFarm2 createUserAccount_AddFarm2 = new CreateUserAccount_AddFarm2();
            createUserAccount_AddFarm2.BindingContext = vm;



            await AppNavigation.PushModalAsync(createUserAccount_AddFarm2);

            return await vm.AddFarmCompletionResult;
        }

        /// <summary>
        /// Uses the same page and view model as DisplayEditFieldScreen, but with addingNewField set
        /// to true.
        /// </summary>
        public async Task DisplayAddFieldScreen(FieldDB fieldDB)
        {
            AddEditField_Args viewModel_args = new AddEditField_Args();
            viewModel_args.fieldDB = fieldDB;
            viewModel_args.addingNewField = true;
            AddEditField_ViewModel vm = new AddEditField_ViewModel(_NavigationState, viewModel_args);
            AddEditField page = new AddEditField();
            page.BindingContext = vm;

            await AppNavigation.PushAsync(page);
        }

        /// <summary>
        /// async void; the soil survey view model receives the field through its args.
        /// </summary>
        public async void DisplayFieldSoilSurveyScreen(FieldDB fieldDB)
        {
            FieldSoilSurvey_ViewModel_Args viewModel_args = new FieldSoilSurvey_ViewModel_Args();
            viewModel_args.fieldDB = fieldDB;
            FieldSoilSurvey_ViewModel vm = new FieldSoilSurvey_ViewModel(_NavigationState, viewModel_args);
            FieldSoilSurvey page = new FieldSoilSurvey();
            page.BindingContext = vm;

            await AppNavigation.PushAsync(page);
        }



        /// <summary>
        /// Fills the observation args with the observation ID and the field, asks
        /// Xamarin.Essentials for the current location on the main thread, and pushes the
        /// observation screen on the normal stack.
        /// </summary>
        public async Task DisplayAddObservationScreen2(String weedObsID, FieldDB fieldDB)
        {
            WeedObservation_ViewModel_Args viewModel_args = new WeedObservation_ViewModel_Args();
            viewModel_args.weedObservationID = weedObsID;
            viewModel_args.fieldDB = fieldDB;

            try {
                // BeginInvokeOnMainThread queues the lambda for the main thread instead of running
                // it inline, and the location lookup is awaited inside that lambda.
                MainThread.BeginInvokeOnMainThread(async () =>
                {
                    Location location = await Geolocation.GetLocationAsync();

                    // A location found is copied into a new GPSLocationDB holding only latitude
                    // and longitude; no location leaves currentLocation null.
                    if (location != null)
                    {
                        GPSLocationDB onLoadGPSLocationDB = new GPSLocationDB();
                        onLoadGPSLocationDB.latitude = location.Latitude;
                        onLoadGPSLocationDB.longitude = location.Longitude;
                        viewModel_args.currentLocation = onLoadGPSLocationDB;

                    }
                    else
                    {
                        viewModel_args.currentLocation = null;
                    }
                });
            }catch(Exception ex){
                // If queuing the lookup throws, the location is set to null and the error is
                // logged, and the screen is still pushed.
                viewModel_args.currentLocation = null;
                Global.Logger?.LogError("Error in DisplayAddObservationScreen2(): "+ex.Message);
            }

            WeedObservation_ViewModel vm = new WeedObservation_ViewModel(_NavigationState, viewModel_args);
            var page = new BelroVan.ViewModels.WeedObservations.WeedObservation();
            page.BindingContext = vm;
 
            await AppNavigation.PushAsync(page);
        }

        /// <summary>
        /// The crop year is the only value the field selection view model receives.
        /// </summary>
        public async Task DisplayBatchCropPlantingSelectFieldsScreen(int cropYear)
        {
            BatchCropPlantingSelectFields_ViewModel_Args viewModel_args = new BatchCropPlantingSelectFields_ViewModel_Args();
            viewModel_args.CropYear = cropYear;
            BatchCropPlantingSelectFields_ViewModel vm = new BatchCropPlantingSelectFields_ViewModel(_NavigationState, viewModel_args);
            BelroVan.ViewModels.CropPlantings.BatchCropPlanting.BatchCropPlantingSelectFields page = new BelroVan.ViewModels.CropPlantings.BatchCropPlanting.BatchCropPlantingSelectFields();
            page.BindingContext = vm;
 
            await AppNavigation.PushAsync(page);
        }


        public async Task DisplayBatchCropPlantingScreen(List<CropPlantingsListObject> cropPlantings)
        {
            //It is good to pass in a new object to any screen we’re going to batch even for editing.
            BatchCropPlanting_Args viewModel_args = new BatchCropPlanting_Args();
            // The plantings list is placed in a fresh args object before the view model is built.
            viewModel_args.cropPlantings = cropPlantings;
            BatchCropPlanting_ViewModel vm = new BatchCropPlanting_ViewModel(_NavigationState, viewModel_args);
            var page = new BelroVan.ViewModels.CropPlantings.BatchCropPlanting.BatchCropPlanting();
            page.BindingContext = vm;
 
            await AppNavigation.PushAsync(page);
        }


        /// <summary>
        /// The blend list needs only the shared state.
        /// </summary>
        public async Task DisplayBlendListScreen()
        {
            BlendList_ViewModel vm = new BlendList_ViewModel(_NavigationState);
            BelroVan.ViewModels.Blends.BlendList page = new BelroVan.ViewModels.Blends.BlendList();

            page.BindingContext = vm;
            await AppNavigation.PushAsync(page);
        }


        /// <summary>
        /// Read-only blend screen for the record passed in.
        /// </summary>
        public async Task DisplayBlendViewOnlyScreen(BlendDB blendDB)
        {
            BlendViewOnly_ViewModel vm = new BlendViewOnly_ViewModel(_NavigationState, blendDB);
            BelroVan.ViewModels.Blends.BlendViewOnly page = new BelroVan.ViewModels.Blends.BlendViewOnly();

            page.BindingContext = vm;
            await AppNavigation.PushAsync(page);
        }

        /// <summary>
        /// Crop-year chooser for the crop acreage summary.
        /// </summary>
        public async Task DisplayCropAcreageCropYearScreen()
        {
            CropSummaryCropYearList_ViewModel vm = new CropSummaryCropYearList_ViewModel(_NavigationState);
            BelroVan.ViewModels.CropSummary.CropSummaryCropYearList page = new BelroVan.ViewModels.CropSummary.CropSummaryCropYearList();
            page.BindingContext = vm;

            await AppNavigation.PushAsync(page);
        }
        /// <summary>
        /// The chosen crop year goes in CropSummary_Args.
        /// </summary>
        public async Task DisplayCropAcreageScreen(int CropYear)
        {
            CropSummary_Args args = new CropSummary_Args();
            args.cropYear = CropYear;
            CropSummary_ViewModel vm = new CropSummary_ViewModel(_NavigationState, args);
            BelroVan.ViewModels.CropSummary.CropSummary page = new BelroVan.ViewModels.CropSummary.CropSummary();
            page.BindingContext = vm;

            await AppNavigation.PushAsync(page);
        }

        /// <summary>
        /// The crop-health, disease and insect detail screens share one pattern: the observation
        /// object, the detail record and the FieldScoutingCallback go in the args unchanged, and
        /// the page is pushed on the normal stack.
        /// </summary>
        public async Task DisplayCropHealthObservationDetailScreen(WeedObservationObject weedObservationObject, CropHealthObservationDetailDB cropHealthObservationDetailDB, FieldScoutingCallback _callback)
        {
            CropHealthObservationDetail_ViewModel_Args viewModel_args = new CropHealthObservationDetail_ViewModel_Args();
            viewModel_args.weedObservationObject = weedObservationObject;
            viewModel_args.cropHealthObservationDetailDB = cropHealthObservationDetailDB;
            viewModel_args.callback = _callback;

            CropHealthObservationDetail_ViewModel vm = new CropHealthObservationDetail_ViewModel(_NavigationState, viewModel_args);
            BelroVan.ViewModels.WeedObservations.CropHealthObservationDetail page = new BelroVan.ViewModels.WeedObservations.CropHealthObservationDetail();
 
            page.BindingContext = vm;

            await AppNavigation.PushAsync(page);
        }

        /// <summary>
        /// Disease detail, built the same way as the crop-health screen above.
        /// </summary>
        public async Task DisplayDiseaseObservationDetailScreen(WeedObservationObject weedObservationObject, DiseaseObservationDetailDB diseaseObservationDetailDB, FieldScoutingCallback _callback)
        {
            DiseaseObservationDetail_ViewModel_Args viewModel_args = new DiseaseObservationDetail_ViewModel_Args();
            viewModel_args.weedObservationObject = weedObservationObject;
            viewModel_args.diseaseObservationDetailDB = diseaseObservationDetailDB;
            viewModel_args.callback = _callback;

            DiseaseObservationDetail_ViewModel vm = new DiseaseObservationDetail_ViewModel(_NavigationState, viewModel_args);
            BelroVan.ViewModels.WeedObservations.DiseaseObservationDetail page = new BelroVan.ViewModels.WeedObservations.DiseaseObservationDetail();
 
            page.BindingContext = vm;

            await AppNavigation.PushAsync(page);
        }


        /// <summary>
        /// The admin flag and the crop year are copied into the args for the plantings list.
        /// </summary>
        public async Task DisplayFarmCropPlantingsListScreen(bool isAdmin, int cropYear)
        {
            CropPlantingsList_Args args = new CropPlantingsList_Args();
            args.IsAdministrator = isAdmin;
            args.CropYear = cropYear;

            CropPlantingsList_ViewModel vm = new CropPlantingsList_ViewModel(_NavigationState, args);
            BelroVan.ViewModels.CropPlantings.CropPlantingsList page = new BelroVan.ViewModels.CropPlantings.CropPlantingsList();
            page.BindingContext = vm;

            await AppNavigation.PushAsync(page);
        }

        public void DisplayDatePickerScreen(DateTime date, DatePickerChangedEvent callback)
        {
        }

        /// <summary>
        /// Debug menu on the shared GenericMenuPage.
        /// </summary>
        public async Task DisplayDebugMenuScreen()
        {
            DebugMenuPage_ViewModel vm = new DebugMenuPage_ViewModel(_NavigationState);
            GenericMenuPage debugMenu = new GenericMenuPage();
            debugMenu.BindingContext = vm;
            await AppNavigation.PushAsync(debugMenu);
        }

        /// <summary>
        /// Debug page with its own view model.
        /// </summary>
        public async Task DisplayDebugPage()
        {
            DebugPage_ViewModel vm = new DebugPage_ViewModel(_NavigationState);
            DebugPage debugPage = new DebugPage();
            debugPage.BindingContext = vm;
            await AppNavigation.PushAsync(debugPage);
        }

        /// <summary>
        /// Debug file viewer, built the same way.
        /// </summary>
        public async Task ViewDebugFilePage()
        {
            DebugFileViewer_ViewModel vm = new DebugFileViewer_ViewModel(_NavigationState);
            DebugFileViewer debugFileViewer = new DebugFileViewer();
            debugFileViewer.BindingContext = vm;
            await AppNavigation.PushAsync(debugFileViewer);
        }

        /// <summary>
        /// Unit test page with a view model built from the shared state.
        /// </summary>
        public async Task DisplayUnitTestPage()
        {
            UnitTests_ViewModel vm = new UnitTests_ViewModel(_NavigationState);
            UnitTestsPage page = new UnitTestsPage();
            page.BindingContext = vm;
            await AppNavigation.PushAsync(page);
        }

        /// <summary>
        /// Field management list for the current farm's state.
        /// </summary>
        public async Task DisplayEditFarmFieldsScreen()
        {
            ManageFieldsListPage manageFieldsListPage = new ManageFieldsListPage();
            ManageFieldsList_ViewModel vm = new ManageFieldsList_ViewModel(_NavigationState);
            manageFieldsListPage.BindingContext = vm;
            await AppNavigation.PushAsync(manageFieldsListPage);
        }

        /// <summary>
        /// Edit-farm page with a view model built from the shared state.
        /// </summary>
        public async Task DisplayEditFarmScreen()
        {
            EditFarm editFarm = new EditFarm();
            EditFarm_ViewModel vm = new EditFarm_ViewModel(_NavigationState);
            editFarm.BindingContext = vm;

            await AppNavigation.PushAsync(editFarm);
        }
        /// <summary>
        /// Same page and view model as DisplayAddFieldScreen, with addingNewField false.
        /// </summary>
        public async Task DisplayEditFieldScreen(FieldDB fieldDB)
        {
            AddEditField_Args viewModel_args = new AddEditField_Args();
            viewModel_args.fieldDB = fieldDB;
            viewModel_args.addingNewField = false;
            AddEditField page = new AddEditField();
            AddEditField_ViewModel vm = new AddEditField_ViewModel(_NavigationState, viewModel_args);
            page.BindingContext = vm;
            await AppNavigation.PushAsync(page);
        }

        /// <summary>
        /// The edit path sets only the observation ID; fieldDB and currentLocation stay unset in
        /// the args, unlike the add path.
        /// </summary>
        public async Task DisplayEditObservationScreen2(String weedObservationID)
        {
            WeedObservation_ViewModel_Args viewModel_args = new WeedObservation_ViewModel_Args();
            viewModel_args.weedObservationID = weedObservationID;

            WeedObservation_ViewModel vm = new WeedObservation_ViewModel(_NavigationState, viewModel_args);
            BelroVan.ViewModels.WeedObservations.WeedObservation page = new BelroVan.ViewModels.WeedObservations.WeedObservation();
            page.BindingContext = vm;

            await AppNavigation.PushAsync(page);
        }

        /// <summary>
        /// The equipment record is passed in its args; the view model decides what to show.
        /// </summary>
        public async Task DisplayAddEditEquipmentScreen(EquipmentDB equipmentDB)
        {
            Equipment_ViewModel_Args viewModel_args = new Equipment_ViewModel_Args();
            viewModel_args.equipmentDB = equipmentDB;

            Equipment_ViewModel vm = new Equipment_ViewModel(_NavigationState, viewModel_args);
            EquipmentPage page = new EquipmentPage();
            page.BindingContext = vm;

            await AppNavigation.PushAsync(page);

        }


        /// <summary>
        /// Equipment list page for the current state.
        /// </summary>
        public async Task DisplayEquipmentScreen()
        {
            EquipmentList_ViewModel vm = new EquipmentList_ViewModel(_NavigationState);
            EquipmentList page = new EquipmentList();
            page.BindingContext = vm;

            await AppNavigation.PushAsync(page);

        }

        /// <summary>
        /// The view model receives the equipment record itself.
        /// </summary>
        public async Task DisplayEquipmentViewOnlyScreen(EquipmentDB equipmentDB)
        {
            Equipment_ViewOnly_Args fieldOperationsMenuViewModel_Args = new Equipment_ViewOnly_Args();
            fieldOperationsMenuViewModel_Args.equipmentDB = equipmentDB;

            EquipmentViewOnly_ViewModel vm = new EquipmentViewOnly_ViewModel(_NavigationState, equipmentDB);
            EquipmentViewOnly page = new EquipmentViewOnly();
            page.BindingContext = vm;

            await AppNavigation.PushAsync(page);
        }

        public void DisplayChildEquipmentListScreen(ChildOperations op)
        {
        }

        public void DisplayEquipmentFuelScreen(EquipmentFuelDB equipmentFuelDB, String equipmentID)
        {
        }

        public void DisplayEquipmentFuelListScreen(String equipmentID)
        {
        }

        public void DisplayEquipmentMaintenanceScreen(EquipmentMaintenanceDB equipmentMaintenanceDB, String equipmentID)
        {
        }

        public void DisplayEquipmentMaintenanceListScreen(String equipmentID)
        {
        }

        public void DisplayFarmFilesListScreen()
        {
        }

        /// <summary>
        /// Farm list used for the navigation feature.
        /// </summary>
        public async Task Display_Navigation_FarmList_Screen()
        {
            Navigation_FarmList_ViewModel vm = new Navigation_FarmList_ViewModel(_NavigationState);
            BelroVan.ViewModels.Navigation.Navigation_FarmList page = new BelroVan.ViewModels.Navigation.Navigation_FarmList();
            page.BindingContext = vm;

            await AppNavigation.PushAsync(page);
        }

        /// <summary>
        /// The chosen farm goes in Navigation_Farm_Args.
        /// </summary>
        public async Task Display_Navigation_Farm_Screen(FarmDB farmDB)
        {
            Navigation_Farm_Args args = new Navigation_Farm_Args();
            args.farm = farmDB;

            Navigation_Farm_ViewModel vm = new Navigation_Farm_ViewModel(_NavigationState, args);
            BelroVan.ViewModels.Navigation.Navigation_Farm page = new BelroVan.ViewModels.Navigation.Navigation_Farm();
            page.BindingContext = vm;

            await AppNavigation.PushAsync(page);
        }

        public void DisplayFieldKmzScreen(FarmDB farmDB, FieldDB fieldDB)
        {
        }

        /// <summary>
        /// With ReplaceCurrent, the page under the top and then the top itself are removed before
        /// the new page is pushed: [List, Detail, Old] becomes [List, Old], then [List], then
        /// [List, New]. Without it the new page is simply pushed on top.
        /// </summary>
        public async Task DisplayFieldOperationScreen(FieldOperationObject fieldOperationObject, bool ReplaceCurrent)
        {
            FieldOperation_Args args = new FieldOperation_Args();
            args.fieldOperationDB = null;
            args.fieldOperationObject = fieldOperationObject;

            FieldOperation_ViewModel vm = new FieldOperation_ViewModel(_NavigationState, args);
            BelroVan.ViewModels.FieldOperations.FieldOperation page = new BelroVan.ViewModels.FieldOperations.FieldOperation();
            page.BindingContext = vm;
            if (ReplaceCurrent == true)
            {
                AppNavigation.RemovePage(AppNavigation.NavigationStack[AppNavigation.NavigationStack.Count - 2]);
                await AppNavigation.PopAsync();
            }
            await AppNavigation.PushAsync(page);
        }

        /// <summary>
        /// Same as the overload above, but it starts from a stored FieldOperationDB instead of an
        /// in-memory object, and it returns void, so callers cannot await it.
        /// </summary>
        public async void DisplayFieldOperationScreen(FieldOperationDB fieldOperationDB, bool ReplaceCurrent)
        {
            FieldOperation_Args args = new FieldOperation_Args();
            args.fieldOperationDB = fieldOperationDB;
            args.fieldOperationObject = null;

            FieldOperation_ViewModel vm = new FieldOperation_ViewModel(_NavigationState, args);
            BelroVan.ViewModels.FieldOperations.FieldOperation page = new BelroVan.ViewModels.FieldOperations.FieldOperation();
            page.BindingContext = vm;
            if (ReplaceCurrent == true)
            {
                AppNavigation.RemovePage(AppNavigation.NavigationStack[AppNavigation.NavigationStack.Count - 2]);
                await AppNavigation.PopAsync();
            }
            await AppNavigation.PushAsync(page);

        }

        /// <summary>
        /// The blend, fertilizer, product, seed-rate and yield screens share one pattern: the
        /// record being edited and an accept callback go unchanged in the args, and the page is
        /// pushed on the normal stack.
        /// </summary>
        public async Task DisplayFieldOperationBlendScreen(FieldOperationBlendDB fieldOperationBlendDB, FieldOperationBlendCallback acceptCallback)
        {
            FieldOperation_Blend_Args args = new FieldOperation_Blend_Args();
            args.fieldOperationBlendDB = fieldOperationBlendDB;
            args.acceptCallback = acceptCallback;

            FieldOperation_Blend_ViewModel vm = new FieldOperation_Blend_ViewModel(_NavigationState, args);
            BelroVan.ViewModels.FieldOperations.FieldOperation_Blend page = new BelroVan.ViewModels.FieldOperations.FieldOperation_Blend();
            page.BindingContext = vm;

            await AppNavigation.PushAsync(page);
        }

        /// <summary>
        /// Fertilizer line for a field operation, following the pattern above.
        /// </summary>
        public async Task DisplayFieldOperationFertilizerScreen(FieldOperationFertilizerDB fieldOperationFertilizerDB, FieldOperationFertilizerCallback acceptCallback)
        {
            FieldOperation_Fertilizer_Args args = new FieldOperation_Fertilizer_Args();
            args.fieldOperationFertilizerDB = fieldOperationFertilizerDB;
            args.acceptCallback = acceptCallback;

            FieldOperation_Fertilizer_ViewModel vm = new FieldOperation_Fertilizer_ViewModel(_NavigationState, args);
            BelroVan.ViewModels.FieldOperations.FieldOperation_Fertilizer page = new BelroVan.ViewModels.FieldOperations.FieldOperation_Fertilizer();
            page.BindingContext = vm;

            await AppNavigation.PushAsync(page);
        }

        /// <summary>
        /// Product line for a field operation, following the same pattern.
        /// </summary>
        public async Task DisplayFieldOperationProductScreen(FieldOperationProductDB fieldOperationProductDB, FieldOperationProductCallback acceptCallback)
        {
            FieldOperation_Product_Args args = new FieldOperation_Product_Args();
            args.fieldOperationProductDB = fieldOperationProductDB;
            args.acceptCallback = acceptCallback;

            FieldOperation_Product_ViewModel vm = new FieldOperation_Product_ViewModel(_NavigationState, args);
            BelroVan.ViewModels.FieldOperations.FieldOperation_Product page = new BelroVan.ViewModels.FieldOperations.FieldOperation_Product();
            page.BindingContext = vm;

            await AppNavigation.PushAsync(page);
        }

        /// <summary>
        /// Seed-rate line, same pattern.
        /// </summary>
        public async Task DisplayFieldOperationSeedRateScreen(FieldOperationSeedRateDB fieldOperationSeedRateDB, FieldOperationSeedRateCallback acceptCallback)
        {
            FieldOperation_SeedRate_Args args = new FieldOperation_SeedRate_Args();
            args.fieldOperationSeedRateDB = fieldOperationSeedRateDB;
            args.acceptCallback = acceptCallback;

            FieldOperation_SeedRate_ViewModel vm = new FieldOperation_SeedRate_ViewModel(_NavigationState, args);
            BelroVan.ViewModels.FieldOperations.FieldOperation_SeedRate page = new BelroVan.ViewModels.FieldOperations.FieldOperation_SeedRate();
            page.BindingContext = vm;

            await AppNavigation.PushAsync(page);
        }

        /// <summary>
        /// Yield screen; here the record is a CropPlantingYieldDB rather than a field-operation
        /// record.
        /// </summary>
        public async Task DisplayFieldOperationYieldScreen(CropPlantingYieldDB cropPlantingYieldDB, FieldOperationYieldCallback acceptCallback)
        {
            FieldOperation_Yield_Args args = new FieldOperation_Yield_Args();
            args.cropPlantingYieldDB = cropPlantingYieldDB;
            args.acceptCallback = acceptCallback;

            FieldOperation_Yield_ViewModel vm = new FieldOperation_Yield_ViewModel(_NavigationState, args);
            BelroVan.ViewModels.FieldOperations.FieldOperation_Yield page = new BelroVan.ViewModels.FieldOperations.FieldOperation_Yield();
            page.BindingContext = vm;

            await AppNavigation.PushAsync(page);
        }

        /// <summary>
        /// Completed work orders get a menu on the shared GenericMenuPage.
        /// </summary>
        public async Task DisplayFieldWorkOrderCompletedMenuScreen(FieldWorkOrderDB fieldWorkOrderDB)
        {

            GenericMenuPage page = new GenericMenuPage();

            FieldWorkOrder_CompletedMenu_Args args = new FieldWorkOrder_CompletedMenu_Args();
            args.fieldWorkOrderDB = fieldWorkOrderDB;

            FieldWorkOrder_CompletedMenu_ViewModel vm = new FieldWorkOrder_CompletedMenu_ViewModel(_NavigationState, args);
            page.BindingContext = vm;

            await AppNavigation.PushAsync(page);
        }

        /// <summary>
        /// Only the work order's ID is passed, so the view-only screen works from that ID rather
        /// than from the record object.
        /// </summary>
        public async Task DisplayFieldWorkOrderViewOnlyScreen(FieldWorkOrderDB fieldWorkOrderDB)
        {
            BelroVan.ViewModels.FieldOperations.FieldWorkOrder_ViewOnly page = new BelroVan.ViewModels.FieldOperations.FieldWorkOrder_ViewOnly();
            FieldWorkOrder_ViewOnly_Args args = new FieldWorkOrder_ViewOnly_Args();
            args.fieldWorkOrderID = fieldWorkOrderDB.fieldWorkOrderID;

            FieldWorkOrder_ViewOnly_ViewModel vm = new FieldWorkOrder_ViewOnly_ViewModel(_NavigationState, args);
            page.BindingContext = vm;

            await AppNavigation.PushAsync(page);
        }

        /// <summary>
        /// The work-order list screens differ only in ListType and SortOrder. The field work,
        /// scouting, harvest, fertilize and seed lists sort by field name; the spray list sorts by
        /// priority.
        /// </summary>
        public async Task DisplayFieldWorkWorkOrdersScreen()
        {
            BelroVan.ViewModels.FieldOperations.FieldWorkOrdersList page = new BelroVan.ViewModels.FieldOperations.FieldWorkOrdersList();

            FieldWorkOrdersList_Args args = new FieldWorkOrdersList_Args();
            args.ListType = FieldWorkOrdersListType.FieldWork;
            args.SortOrder = FieldWorkOrderList_SortOrder.FieldName;

            FieldWorkOrdersList_ViewModel vm = new FieldWorkOrdersList_ViewModel(_NavigationState, args);
            page.BindingContext = vm;

            await AppNavigation.PushAsync(page);
        }

        /// <summary>
        /// Scouting list, sorted by field name.
        /// </summary>
        public async Task DisplayFieldScoutingWorkOrdersScreen()
        {
            BelroVan.ViewModels.FieldOperations.FieldWorkOrdersList page = new BelroVan.ViewModels.FieldOperations.FieldWorkOrdersList();

            FieldWorkOrdersList_Args args = new FieldWorkOrdersList_Args();
            args.ListType = FieldWorkOrdersListType.Scouting;
            args.SortOrder = FieldWorkOrderList_SortOrder.FieldName;

            FieldWorkOrdersList_ViewModel vm = new FieldWorkOrdersList_ViewModel(_NavigationState, args);
            page.BindingContext = vm;

            await AppNavigation.PushAsync(page);
        }

        /// <summary>
        /// The page is pushed before the old one is removed, so the stack always has a page to
        /// show. With replaceCurrent, [List, Old] becomes [List, Old, New] and then [List, New].
        /// </summary>
        public async Task DisplayFieldWorkOrderScreen(FieldWorkOrderDB fieldWorkOrderDB, bool isAdd, bool replaceCurrent)
        {
            BelroVan.ViewModels.FieldOperations.FieldWorkOrder page = new BelroVan.ViewModels.FieldOperations.FieldWorkOrder();

            FieldWorkOrder_Args args = new FieldWorkOrder_Args();
            args.fieldWorkOrderDB = fieldWorkOrderDB;
            args.isAdd = isAdd;

            FieldWorkOrder_ViewModel vm = new FieldWorkOrder_ViewModel(_NavigationState, args);
            page.BindingContext = vm;

            await AppNavigation.PushAsync(page);

            if (replaceCurrent == true)
            {
                AppNavigation.RemovePage(AppNavigation.NavigationStack[AppNavigation.NavigationStack.Count - 2]);
            }

        }

        /// <summary>
        /// Blend line for a work order, with the record and accept callback passed unchanged.
        /// </summary>
        public async Task DisplayFieldWorkOrderBlendScreen(FieldWorkOrderBlendDB fieldWorkOrderBlendDB, FieldWorkOrderBlendCallback acceptCallback)
        {
            FieldWorkOrder_Blend_Args args = new FieldWorkOrder_Blend_Args();
            args.fieldWorkOrderBlendDB = fieldWorkOrderBlendDB;
            args.acceptCallback = acceptCallback;

            FieldWorkOrder_Blend_ViewModel vm = new FieldWorkOrder_Blend_ViewModel(_NavigationState, args);
            BelroVan.ViewModels.FieldOperations.FieldWorkOrder_Blend page = new BelroVan.ViewModels.FieldOperations.FieldWorkOrder_Blend();
            page.BindingContext = vm;

            await AppNavigation.PushAsync(page);
        }

        /// <summary>
        /// Passes the crops, the company and the callback that receives the chosen mix.
        /// </summary>
        public async Task DisplayFieldWorkOrder_SelectMix_Screen(List<CropDB> crops, CompanyDB companyDB, FieldWorkOrder_SelectMix_Callback acceptCallback)
        {
            FieldWorkOrder_SelectMix_ViewModel_Args args = new FieldWorkOrder_SelectMix_ViewModel_Args();
            args.crops = crops;
            args.company = companyDB;
            args.acceptCallback = acceptCallback;

            FieldWorkOrder_SelectMix_ViewModel vm = new FieldWorkOrder_SelectMix_ViewModel(_NavigationState, args);
            BelroVan.ViewModels.FieldOperations.FieldWorkOrder_SelectMix page = new BelroVan.ViewModels.FieldOperations.FieldWorkOrder_SelectMix();
            page.BindingContext = vm;

            await AppNavigation.PushAsync(page);
        }
        /// <summary>
        /// Fertilizer line for a work order, same pattern.
        /// </summary>
        public async Task DisplayFieldWorkOrderFertilizerScreen(FieldWorkOrderFertilizerDB fieldWorkOrderFertilizerDB, FieldWorkOrderFertilizerCallback acceptCallback)
        {
            FieldWorkOrder_Fertilizer_Args args = new FieldWorkOrder_Fertilizer_Args();
            args.fieldWorkOrderFertilizerDB = fieldWorkOrderFertilizerDB;
            args.acceptCallback = acceptCallback;

            FieldWorkOrder_Fertilizer_ViewModel vm = new FieldWorkOrder_Fertilizer_ViewModel(_NavigationState, args);
            BelroVan.ViewModels.FieldOperations.FieldWorkOrder_Fertilizer page = new BelroVan.ViewModels.FieldOperations.FieldWorkOrder_Fertilizer();
            page.BindingContext = vm;

            await AppNavigation.PushAsync(page);
        }

        /// <summary>
        /// Job status screen for the work order passed in.
        /// </summary>
        public async Task DisplayFieldWorkOrderJobStatusScreen(FieldWorkOrderDB fieldWorkOrderDB)
        {
            BelroVan.ViewModels.FieldOperations.FieldWorkOrder_JobStatus page = new BelroVan.ViewModels.FieldOperations.FieldWorkOrder_JobStatus();

            FieldWorkOrder_JobStatus_Args args = new FieldWorkOrder_JobStatus_Args();
            args.fieldWorkOrderDB = fieldWorkOrderDB;

            FieldWorkOrder_JobStatus_ViewModel vm = new FieldWorkOrder_JobStatus_ViewModel(_NavigationState, args);
            page.BindingContext = vm;

            await AppNavigation.PushAsync(page);
        }

        /// <summary>
        /// Also passes whether totals are shown and the field's acres, which the product screen
        /// receives with the record.
        /// </summary>
        public async Task DisplayFieldWorkOrderProductScreen(FieldWorkOrderProductDB fieldWorkOrderProductDB, FieldWorkOrderProductCallback acceptCallback, bool showTotalQuantities, double fieldAcres)
        {
            FieldWorkOrder_Product_Args args = new FieldWorkOrder_Product_Args();
            args.fieldWorkOrderProductDB = fieldWorkOrderProductDB;
            args.acceptCallback = acceptCallback;
            args.showTotalQuantities = showTotalQuantities;
            args.fieldAcres = fieldAcres;

            FieldWorkOrder_Product_ViewModel vm = new FieldWorkOrder_Product_ViewModel(_NavigationState, args);
            BelroVan.ViewModels.FieldOperations.FieldWorkOrder_Product page = new BelroVan.ViewModels.FieldOperations.FieldWorkOrder_Product();
            page.BindingContext = vm;

            await AppNavigation.PushAsync(page);
        }

        /// <summary>
        /// Seed-rate line for a work order.
        /// </summary>
        public async Task DisplayFieldWorkOrderSeedRateScreen(FieldWorkOrderSeedRateDB fieldWorkOrderSeedRateDB, FieldWorkOrderSeedRateCallback acceptCallback)
        {
            FieldWorkOrder_SeedRate_Args args = new FieldWorkOrder_SeedRate_Args();
            args.fieldWorkOrderSeedRateDB = fieldWorkOrderSeedRateDB;
            args.acceptCallback = acceptCallback;

            FieldWorkOrder_SeedRate_ViewModel vm = new FieldWorkOrder_SeedRate_ViewModel(_NavigationState, args);
            BelroVan.ViewModels.FieldOperations.FieldWorkOrder_SeedRate page = new BelroVan.ViewModels.FieldOperations.FieldWorkOrder_SeedRate();
            page.BindingContext = vm;

            await AppNavigation.PushAsync(page);
        }

        /// <summary>
        /// Crop planting selection for the given work order.
        /// </summary>
        public async Task DisplayFieldWorkOrderSelectCropPlantingScreen(FieldWorkOrderDB fieldWorkOrderDB)
        {
            FieldWorkOrderSelectCropPlanting_ViewModel_Args args = new FieldWorkOrderSelectCropPlanting_ViewModel_Args();
            args.fieldWorkOrderDB = fieldWorkOrderDB;

            FieldWorkOrderSelectCropPlanting_ViewModel vm = new FieldWorkOrderSelectCropPlanting_ViewModel(_NavigationState, args);
            BelroVan.ViewModels.FieldOperations.FieldWorkOrder_SelectCropPlanting page = new BelroVan.ViewModels.FieldOperations.FieldWorkOrder_SelectCropPlanting();
            page.BindingContext = vm;

            await AppNavigation.PushAsync(page);
        }

        public void DisplayFileSyncFileBrowserScreen(ICRDataContext dataContext)
        {
            FileSyncFileBrowser_Args args = new FileSyncFileBrowser_Args();
        }

        /// <summary>
        /// async void; the reference list is forwarded as-is in FileDownload_Args.
        /// </summary>
        public async void DisplayFileDownloadScreen(List<FileDownload_FileReferenceDB> fileDownload_FileReferenceDBList)//has reference to FileDownload_FileReferenceDB, a class from RP_NET
        {
            FileDownload_Args args = new FileDownload_Args();
            args.fileDownload_FileReferenceDBList = fileDownload_FileReferenceDBList;

            FileDownload_ViewModel vm = new FileDownload_ViewModel(_NavigationState, args);
            BelroVan.ViewModels.FileDownload page = new BelroVan.ViewModels.FileDownload();
            page.BindingContext = vm;

            await AppNavigation.PushAsync(page);
        }

        /// <summary>
        /// Splits the collected files into the requested ones and the extra ones, shows the
        /// download modal with both lists, and returns the view model's
        /// FileDownloadCompletionResult. The caller pops the modal, as DisplayFileSyncFiles does.
        /// </summary>
        public async Task<bool> DisplayFilesNotDownloadedScreen(ICRDataContext dataContext, List<GenericMap_FileSyncFile> fileSyncFiles, List<GenericMap_FileSyncFile> allFileSyncFiles, GenericMap_ViewerType mapViewerType, GenericMap_FileSyncFile elevationGridFile)
        { //has reference to FileSyncFile a class in RP_NET
            List<GenericMap_FileSyncFile> otherFileSyncFiles = new List<GenericMap_FileSyncFile>();
            foreach (GenericMap_FileSyncFile allFileSyncFile in allFileSyncFiles){
                // A file counts as extra when no requested file has the same FileSyncFileID.
                // Example: requested [a.shp (ID 1)] and collected [a.shp (1), a.dbf (2), a.shx
                // (3)] give extras [a.dbf, a.shx].
                if(!fileSyncFiles.Any(t => t.FileSyncFile.FileSyncFileID == allFileSyncFile.FileSyncFile.FileSyncFileID)){
                    otherFileSyncFiles.Add(allFileSyncFile);
                }
            }
            FileNotDownloaded_Args args = new FileNotDownloaded_Args();
            args.fileSyncFiles = fileSyncFiles;//these are the only files we are supposed to open
            args.otherFileSyncFiles = otherFileSyncFiles;
            args.mapViewerType = mapViewerType;
            args.elevationGridFile = elevationGridFile;
            FileNotDownloaded_ViewModel vm = new FileNotDownloaded_ViewModel(_NavigationState, args);
            BelroVan.ViewModels.FilesNotDownloadedPage page = new BelroVan.ViewModels.FilesNotDownloadedPage();
            page.BindingContext = vm;

            // Pushed modally so the download screen sits above whatever page asked to open the
            // file.
            await AppNavigation.PushModalAsync(page);
            return await vm.FileDownloadCompletionResult;
        }


        public void DisplayFileSyncFileBrowser2Screen(ICRDataContext dataContext)
        {
        }

        /// <summary>
        /// The chat page's view model gets the conversation as passed.
        /// </summary>
        public async void DisplayChatPage(MiveNex.Models.Conversation conversation)
        {
            ChatPage page = new ChatPage();
            ChatPage_ViewModel vm = new ChatPage_ViewModel(_NavigationState, conversation);

            page.BindingContext = vm;
            await AppNavigation.PushAsync(page);
        }

        /// <summary>
        /// Ground truth menu on the shared GenericMenuPage.
        /// </summary>
        public async Task DisplayGroundTruthScreen()
        {
            GenericMenuPage ground = new GenericMenuPage();
            GroundTruthPage_ViewModel vm = new GroundTruthPage_ViewModel(_NavigationState);

            ground.BindingContext = vm;
            await AppNavigation.PushAsync(ground);
        }

        /// <summary>
        /// async void field list for ground truth.
        /// </summary>
        public async void DisplayGroundTruthFieldListScreen()
        {
            GroundTruthFieldList page = new GroundTruthFieldList();
            GroundTruthFieldList_ViewModel vm = new GroundTruthFieldList_ViewModel(_NavigationState);

            page.BindingContext = vm;
            await AppNavigation.PushAsync(page);
        }
        /// <summary>
        /// Harvest work-order list, sorted by field name.
        /// </summary>
        public async Task DisplayHarvestWorkOrdersScreen()
        {
            BelroVan.ViewModels.FieldOperations.FieldWorkOrdersList page = new BelroVan.ViewModels.FieldOperations.FieldWorkOrdersList();

            FieldWorkOrdersList_Args args = new FieldWorkOrdersList_Args();
            args.ListType = FieldWorkOrdersListType.Harvest;
            args.SortOrder = FieldWorkOrderList_SortOrder.FieldName;

            FieldWorkOrdersList_ViewModel vm = new FieldWorkOrdersList_ViewModel(_NavigationState, args);
            page.BindingContext = vm;

            await AppNavigation.PushAsync(page);
        }

        /// <summary>
        /// async void history screen for the given field.
        /// </summary>
        public async void DisplayHistoryScreen(FieldDB fieldDB)
        {
            HistoryPage page = new HistoryPage();
            HistoryPage_ViewModel vm = new HistoryPage_ViewModel(_NavigationState, fieldDB);

            page.BindingContext = vm;
            await AppNavigation.PushAsync(page);
        }

        /// <summary>
        /// History detail is keyed by the crop planting ID string.
        /// </summary>
        public async Task DisplayHistoryDetailScreen(string cropPlantingID)
        {
            HistoryDetailPage page = new HistoryDetailPage();
            HistoryDetail_ViewModel vm = new HistoryDetail_ViewModel(_NavigationState, cropPlantingID);

            page.BindingContext = vm;
            await AppNavigation.PushAsync(page);
        }

        /// <summary>
        /// Field chooser for history.
        /// </summary>
        public async Task DisplayHistoryFieldListScreen()
        {
            HistorySelectField page = new HistorySelectField();
            HistorySelectField_ViewModel vm = new HistorySelectField_ViewModel(_NavigationState);

            page.BindingContext = vm;
            await AppNavigation.PushAsync(page);
        }

        public void DisplayImageCameraScreen(ViewModel_Base viewModel)
        {
            DisplayImageCameraScreen(viewModel, 0, 0, 0);
        }

        public void DisplayImageCameraScreen(ViewModel_Base viewModel, long maxSize, long maxWidth, long maxHeight)
        {
        }

        public void DisplayImagePickerScreen(ViewModel_Base viewModel)
        {
        }

        public void DisplayImagePickerScreen(ViewModel_Base viewModel, long maxSize, long maxWidth, long maxHeight)
        {
        }

        public void DisplayXFImagePickerScreen(BelroVan.ViewModels.Notes.XF_NoteViewModel viewModel, long maxSize, long maxWidth, long maxHeight)
        {
        }

        public void DisplayVideoCameraScreen(ViewModel_Base viewModel)
        {
        }

        /// <summary>
        /// Insect detail, following the same pattern as the crop-health and disease screens.
        /// </summary>
        public async Task DisplayInsectObservationDetailScreen(WeedObservationObject weedObservationObject, InsectObservationDetailDB insectObservationDetailDB, FieldScoutingCallback _callback)
        {
            InsectObservationDetail_ViewModel_Args viewModel_args = new InsectObservationDetail_ViewModel_Args();
            viewModel_args.weedObservationObject = weedObservationObject;
            viewModel_args.insectObservationDetailDB = insectObservationDetailDB;
            viewModel_args.callback=_callback;

            var page = new BelroVan.ViewModels.WeedObservations.InsectObservationDetail();
            InsectObservationDetail_ViewModel vm = new InsectObservationDetail_ViewModel(_NavigationState, viewModel_args);
            page.BindingContext = vm;
 
            await AppNavigation.PushAsync(page);

        }

        public void DisplayMapsAndFilesScreen()
        {
        }

        /// <summary>
        /// The 3D map list gets empty args and is pushed without waiting, since the method returns
        /// void.
        /// </summary>
        public void DisplayMap3DListScreen()
        {
            BelroVan.ViewModels.Map3D.Map3DList pg = new BelroVan.ViewModels.Map3D.Map3DList();
            Map3DList_Args args = new Map3DList_Args();
            Map3DList_ViewModel vm = new Map3DList_ViewModel(_NavigationState, args);
            pg.BindingContext = vm;
 
            AppNavigation.PushAsync(pg);
        }

        /// <summary>
        /// The map record goes in Map3DViewOnly_Args, and the push is not awaited.
        /// </summary>
        public void DisplayMap3DViewOnlyScreen(Map3DDB map3DDB)
        {
            BelroVan.ViewModels.Map3D.Map3DViewOnly pg = new BelroVan.ViewModels.Map3D.Map3DViewOnly();
            Map3DViewOnly_Args args = new Map3DViewOnly_Args();
            args.map3DDB = map3DDB;
            Map3DViewOnly_ViewModel vm = new Map3DViewOnly_ViewModel(_NavigationState, args);
            pg.BindingContext = vm;
 
            AppNavigation.PushAsync(pg);
        }

        public void DisplayUrhoMapsScreen(string kmzPath, bool replaceCurrent)
        {
        }

        public void DisplayNotesScreen()
        {
        }

        public void DisplayNoteFilterScreen(NoteListFilterObject noteListFilter)
        {
        }

        /// <summary>
        /// Opening the PDF is handed to Global.FileLauncher. Any exception raised while awaiting it
        /// is caught and logged rather than passed to the caller.
        /// </summary>
        public async Task DisplayPDFScreen(string fileName)
        {
            try
            {
                await Global.FileLauncher?.DisplayPDFScreen(fileName);

            }
            catch (Exception e)
            {
                Global.Logger?.LogError("Displaying PDF in Notes: " + e.Message);
            }
        }

        /// <summary>
        /// Privacy policy page with a view model built from the shared state.
        /// </summary>
        public async Task DisplayPrivacyPolicyScreen()
        {
            BelroVan.ViewModels.PrivacyPolicy.PrivacyPolicy page = new BelroVan.ViewModels.PrivacyPolicy.PrivacyPolicy();
            PrivacyPolicy_ViewModel vm = new PrivacyPolicy_ViewModel(_NavigationState);

            page.BindingContext = vm;
            await AppNavigation.PushAsync(page);
        }

        /// <summary>
        /// Picker for key/value items, so each entry carries an ID with its text. It is async void,
        /// unlike DisplayPickerScreen2, which builds the same screen but returns a task.
        /// </summary>
        public async void DisplayPickerScreen(List<KeyValuePair<String, String>> items, String ScreenTitle, bool ShowSearch, PickerChangedEvent callback)
        {
            BelroVan.ViewModels.CRPicker pg = new BelroVan.ViewModels.CRPicker();
            Picker_Args args = new Picker_Args();
            args.ScreenTitle = ScreenTitle;
            args.PickerAndIDItems = items;
            args.callback = callback;
            args.ShowSearchBar = ShowSearch;
            Picker_ViewModel vm = new Picker_ViewModel(_NavigationState, args);
            pg.BindingContext = vm;
 
            await AppNavigation.PushAsync(pg);
        }

        /// <summary>
        /// Picker for plain strings; the items go in PickerItems instead of PickerAndIDItems.
        /// </summary>
        public async Task DisplayPickerScreen(List<String> items, String ScreenTitle, bool ShowSearch, PickerChangedEvent callback)
        {
            BelroVan.ViewModels.CRPicker pg = new BelroVan.ViewModels.CRPicker();
            Picker_Args args = new Picker_Args();
            args.ScreenTitle = ScreenTitle;
            args.PickerItems = items;
            args.callback = callback;
            args.ShowSearchBar = ShowSearch;
            Picker_ViewModel vm = new Picker_ViewModel(_NavigationState, args);
            pg.BindingContext = vm;
 
            await AppNavigation.PushAsync(pg);
        }

        /// <summary>
        /// Same as the key/value overload, but awaitable.
        /// </summary>
        public async Task DisplayPickerScreen2(List<KeyValuePair<String, String>> items, String ScreenTitle, bool ShowSearch, PickerChangedEvent callback)
        {
            BelroVan.ViewModels.CRPicker pg = new BelroVan.ViewModels.CRPicker();
            Picker_Args args = new Picker_Args();
            args.ScreenTitle = ScreenTitle;
            args.PickerAndIDItems = items;
            args.callback = callback;
            args.ShowSearchBar = ShowSearch;
            Picker_ViewModel vm = new Picker_ViewModel(_NavigationState, args);
            pg.BindingContext = vm;
 
            await AppNavigation.PushAsync(pg);
        }

        /// <summary>
        /// Release notes page built the same way.
        /// </summary>
        public async Task DisplayReleaseNotesScreen()
        {
            BelroVan.ViewModels.ReleaseNotes.ReleaseNotes page = new BelroVan.ViewModels.ReleaseNotes.ReleaseNotes();
            ReleaseNotes_ViewModel vm = new ReleaseNotes_ViewModel(_NavigationState);

            page.BindingContext = vm;
            await AppNavigation.PushAsync(page);
        }

        /// <summary>
        /// Pushes the list first, then, with replaceCurrent, removes the page that was on top
        /// before: [Field, Old] becomes [Field, Old, List] and then [Field, List].
        /// </summary>
        public async Task DisplayWeedObservationsForSingleFieldListScreen(FieldDB fieldDB, bool replaceCurrent)
        {
            WeedObservationList_Args args = new WeedObservationList_Args();
            args.fieldDB = fieldDB;

            WeedObservationList_ViewModel vm = new WeedObservationList_ViewModel(_NavigationState, args);
            BelroVan.ViewModels.WeedObservations.WeedObservationList page = new BelroVan.ViewModels.WeedObservations.WeedObservationList();
            page.BindingContext = vm;
 
            await AppNavigation.PushAsync(page);

            if (replaceCurrent)
            {
                AppNavigation.RemovePage(AppNavigation.NavigationStack[AppNavigation.NavigationStack.Count - 2]);
            }
        }

        /// <summary>
        /// The scout list gets args with no field set, unlike the single-field version above.
        /// </summary>
        public async Task DisplayScoutFieldScreen()
        {
            WeedObservationList_Args args = new WeedObservationList_Args();

            var page = new BelroVan.ViewModels.WeedObservations.WeedObservationList();
            WeedObservationList_ViewModel vm = new WeedObservationList_ViewModel(_NavigationState, args);
            page.BindingContext = vm;

            await AppNavigation.PushAsync(page);
        }



        /// <summary>
        /// Fertilize work-order list, sorted by field name.
        /// </summary>
        public async Task DisplayFertilizerWorkOrdersScreen()
        {
            BelroVan.ViewModels.FieldOperations.FieldWorkOrdersList page =  new BelroVan.ViewModels.FieldOperations.FieldWorkOrdersList();

            FieldWorkOrdersList_Args args = new FieldWorkOrdersList_Args();
            args.ListType = FieldWorkOrdersListType.Fertilize;
            args.SortOrder = FieldWorkOrderList_SortOrder.FieldName;

            FieldWorkOrdersList_ViewModel vm = new FieldWorkOrdersList_ViewModel(_NavigationState, args);
            page.BindingContext = vm;

            await AppNavigation.PushAsync(page);
        }

        /// <summary>
        /// The record and the isAdd flag go in the args.
        /// </summary>
        public async Task DisplaySeedRateCalcScreen(FarmSeedRateCalcDB seedRateCalcDB, bool isAdd)
        {
            BelroVan.ViewModels.SeedRateCalc.SeedRateCalc seedRateCalc = new BelroVan.ViewModels.SeedRateCalc.SeedRateCalc();

            SeedRateCalc_Args args = new SeedRateCalc_Args();
            args.seedRateDB = seedRateCalcDB;
            args.isAdd = isAdd;

            SeedRateCalc_ViewModel vm = new SeedRateCalc_ViewModel(_NavigationState, args);

            seedRateCalc.BindingContext = vm;
            await AppNavigation.PushAsync(seedRateCalc);
        }

        /// <summary>
        /// List of saved seed rate calculations.
        /// </summary>
        public async Task DisplaySeedRateCalcListScreen()
        {
            SeedRateCalcList_ViewModel vm = new SeedRateCalcList_ViewModel(_NavigationState);
            BelroVan.ViewModels.SeedRateCalc.SeedRateCalcList page = new BelroVan.ViewModels.SeedRateCalc.SeedRateCalcList();

            page.BindingContext = vm;
            await AppNavigation.PushAsync(page);
        }

        /// <summary>
        /// Seed work-order list, sorted by field name.
        /// </summary>
        public async Task DisplaySeedFertilizeWorkOrdersScreen()
        {
            BelroVan.ViewModels.FieldOperations.FieldWorkOrdersList page = new BelroVan.ViewModels.FieldOperations.FieldWorkOrdersList();

            FieldWorkOrdersList_Args args = new FieldWorkOrdersList_Args();
            args.ListType = FieldWorkOrdersListType.Seed;
            args.SortOrder = FieldWorkOrderList_SortOrder.FieldName;

            FieldWorkOrdersList_ViewModel vm = new FieldWorkOrdersList_ViewModel(_NavigationState, args);
            page.BindingContext = vm;

            await AppNavigation.PushAsync(page);
        }

        /// <summary>
        /// The observation, the admin flag and the callback are passed to the planting selection
        /// screen.
        /// </summary>
        public async Task DisplaySelectCropPlantingsScreen(WeedObservationObject weedObservationObject, bool isAdministrator, FieldScoutingCallback _callback)
        {
            SelectCropPlantings_ViewModel_Args viewModel_args = new SelectCropPlantings_ViewModel_Args();
            viewModel_args.weedObservationObject = weedObservationObject;
            viewModel_args.IsAdministrator = isAdministrator;
            viewModel_args.callback = _callback;

            SelectCropPlantings_ViewModel vm = new SelectCropPlantings_ViewModel(_NavigationState, viewModel_args);
            BelroVan.ViewModels.WeedObservations.SelectCropPlantings page = new BelroVan.ViewModels.WeedObservations.SelectCropPlantings();

            page.BindingContext = vm;
            await AppNavigation.PushAsync(page);
        }

        /// <summary>
        /// async void plant-stand variant; it takes no callback.
        /// </summary>
        public async void DisplaySelectPlantStandCropPlantingsScreen(PlantStandObservationObject plantStandObservationObject, bool isAdministrator)
        {
            SelectPlantStandCropPlantings_ViewModel_Args viewModel_args = new SelectPlantStandCropPlantings_ViewModel_Args();
            viewModel_args.plantStandObservationObject = plantStandObservationObject;
            viewModel_args.IsAdministrator = isAdministrator;

            SelectPlantStandCropPlantings_ViewModel vm = new SelectPlantStandCropPlantings_ViewModel(_NavigationState, viewModel_args);
            BelroVan.ViewModels.PlantStandObservations.SelectPlantStandCropPlantings page = new BelroVan.ViewModels.PlantStandObservations.SelectPlantStandCropPlantings();
            page.BindingContext = vm;
 
            await AppNavigation.PushAsync(page);
        }

        public void DisplaySelectMap3DCropPlantingsScreen(Map3DObject map3DObject, bool isAdministrator)
        {
        }

        /// <summary>
        /// VR zone variant of the planting selection screen, also without a callback.
        /// </summary>
        public async Task DisplaySelectVRZoneCropPlantingsScreen(VRZoneObservationObject vrZoneObservationObject, bool isAdministrator)
        {
            SelectVRZoneCropPlantings_ViewModel_Args viewModel_args = new SelectVRZoneCropPlantings_ViewModel_Args();
            viewModel_args.vrZoneObservationObject = vrZoneObservationObject;
            viewModel_args.IsAdministrator = isAdministrator;

            SelectVRZoneCropPlantings_ViewModel vm = new SelectVRZoneCropPlantings_ViewModel(_NavigationState, viewModel_args);
            BelroVan.ViewModels.VRZoneObservations.SelectVRZoneCropPlantings page = new BelroVan.ViewModels.VRZoneObservations.SelectVRZoneCropPlantings();
            page.BindingContext = vm;

            await AppNavigation.PushAsync(page);              
        }

        /// <summary>
        /// Modal farm picker. It returns the chosen farm, or null if none was chosen;
        /// LoginSucceededMultipleFarms pops it afterwards.
        /// </summary>
        public async Task<GlobalFarmDB> DisplaySelectFarmScreen()
        {
            BelroVan.ViewModels.Farm.SelectFarm page = new BelroVan.ViewModels.Farm.SelectFarm();
            SelectFarm2_ViewModel vm = new SelectFarm2_ViewModel(_NavigationState);
            page.BindingContext = vm;

            await AppNavigation.PushModalAsync(page);

            return await vm.CompletionResult;
        }

        /// <summary>
        /// Modal company picker that returns the chosen contact from the list passed in.
        /// </summary>
        public async Task<ServerSync_GetUserContacts_Contact_V1> DisplaySelectCompanyScreen(List<ServerSync_GetUserContacts_Contact_V1> contactList)
        {
            BelroVan.Views.Login.SelectCompanyPage page = new BelroVan.Views.Login.SelectCompanyPage();
            BelroVan.ViewModels.SelectCompanyPage_ViewModel vm = new BelroVan.ViewModels.SelectCompanyPage_ViewModel(_NavigationState, contactList);
            page.BindingContext = vm;

            await AppNavigation.PushModalAsync(page);
            return await vm.CompletionResult;
        }



        /// <summary>
        /// Stores the chosen global farms and, when some farms were already synced, subscribes to
        /// the new ones on the server with the device user's ID and password. It then resets the
        /// stored file-sync change timestamp to 0 if a saved status exists, sets _SyncRequired so
        /// the next SelectFarm syncs, and enables automatic file download.
        /// </summary>
        async Task SelectedFarmsToSync(List<GlobalFarmDB> globalFarmsToInsert, bool SomeAlreadyFarmsSynched)
        {

            _NavigationState.globalDatabase.insertGlobalFarms(globalFarmsToInsert);

            if (SomeAlreadyFarmsSynched)
            {
                SyncServer syncServer = new SyncServer(_NavigationState.CropRecordsServer);
                syncServer.subscribeToFarms(_NavigationState.ClientDeviceUserDB.userid, _NavigationState.ClientDeviceUserDB.password, false, globalFarmsToInsert);
            }


            // ConfigureAwait(false) lets the rest run off the captured context; only database work
            // and field updates follow, with no page pushes.
            IFileSyncSavedStatus fileSyncSavedStatus = await _NavigationState.DataContext.GetFileSyncSavedStatusRepository().Get().ConfigureAwait(false);
            // With no saved status record there is nothing to reset, and the method goes on to set
            // the flag.
            if (fileSyncSavedStatus != null)
            {
                fileSyncSavedStatus.LastClientDeviceChangedTimeStamp = 0;
                await fileSyncSavedStatus.Save().ConfigureAwait(false);
            }

            _SyncRequired = true;
            ClientDeviceUserDB_Manager.setAutomaticFileDownload(Global.navigationState.ClientDeviceUserDB, Global.navigationState.globalDatabase, true);
        }

        /// <summary>
        /// Modal screen for choosing farms to sync; it returns the selection, or null.
        /// </summary>
        async Task<FarmSyncSelectionResult> SelectListOfFarmsToSync()
        {
            SelectFarmsToSync page = new SelectFarmsToSync();
            SelectFarmsToSync2_ViewModel vm = new SelectFarmsToSync2_ViewModel(_NavigationState);
            page.BindingContext = vm;

            await AppNavigation.PushModalAsync(page);

            return await vm.CompletionResult;
        }




        /// <summary>
        /// Runs the farm-sync selection and stores the chosen farms, then pops the selection modal.
        /// </summary>
        public async Task DisplaySelectFarmsToSyncScreen()
        {
            FarmSyncSelectionResult results = await SelectListOfFarmsToSync();

            // A null result or an empty SyncList stores nothing, and _SyncRequired is left as it
            // was.
            if (results != null)
            {
                if (results.SyncList.Count > 0)
                {
                    await SelectedFarmsToSync(results.SyncList, results.SomeFarmsAlreadySynced);
                }
            }


            // The pop runs in every case, so the selection modal is gone before the caller
            // continues.
            await AppNavigation.PopModalAsync();
        }

        /// <summary>
        /// The settings sub-screens below each pair one page with a view model built from the
        /// shared state and push it on the normal stack.
        /// </summary>
        public async Task DisplayUserSettingsDatabaseOptionsScreen()
        {
            UserSettingsDatabaseOptions page = new UserSettingsDatabaseOptions();
            UserSettingsDatabaseOptions_ViewModel vm = new UserSettingsDatabaseOptions_ViewModel(_NavigationState);
            page.BindingContext = vm;

            await AppNavigation.PushAsync(page);
        }


        /// <summary>
        /// Work order job options settings.
        /// </summary>
        public async Task DisplayUserSettingsWorkOrderJobOptionsScreen()
        {
            UserSettingsFieldOperationOptions page = new UserSettingsFieldOperationOptions();
            UserSettingsFieldOperationOptions_ViewModel vm = new UserSettingsFieldOperationOptions_ViewModel(_NavigationState);
            page.BindingContext = vm;

            await AppNavigation.PushAsync(page);
        }

        /// <summary>
        /// File storage cleanup settings.
        /// </summary>
        public async Task DisplayUserSettingsFileCleanUpOptionsScreen()
        {
            UserSettingsFileStorage page = new UserSettingsFileStorage();
            UserSettingsFileStorage_ViewModel vm = new UserSettingsFileStorage_ViewModel(_NavigationState);
            page.BindingContext = vm;

            await AppNavigation.PushAsync(page);
        }
        /// <summary>
        /// Image cleanup settings.
        /// </summary>
        public async Task DisplayUserSettingsCleanupImagesScreen()
        {
            UserSettingsCleanupImagesPage page = new UserSettingsCleanupImagesPage();
            UserSettingsCleanupImagesPage_ViewModel vm = new UserSettingsCleanupImagesPage_ViewModel(_NavigationState);
            page.BindingContext = vm;

            await AppNavigation.PushAsync(page);
        }



        /// <summary>
        /// Combyne settings page.
        /// </summary>
        public async Task DisplayCombyneSettingsScreen()
        {
            CombyneSettingsPage page = new CombyneSettingsPage();
            CombyneSettingsPage_ViewModel vm = new CombyneSettingsPage_ViewModel(_NavigationState);
            page.BindingContext = vm;

            await AppNavigation.PushAsync(page);
        }

        /// <summary>
        /// Crop intelligence settings page.
        /// </summary>
        public async Task DisplayCropIntelligenceSettingsScreen()
        {
            CropIntelligenceSettingsPage page = new CropIntelligenceSettingsPage();
            CropIntelligenceSettingsPage_ViewModel vm = new CropIntelligenceSettingsPage_ViewModel(_NavigationState);
            page.BindingContext = vm;

            await AppNavigation.PushAsync(page);
        }

        /// <summary>
        /// The field and the component ID go in the args for the component screen.
        /// </summary>
        public async Task DisplaySoilSurveyComponentScreen(FieldDB fieldDB, int componentID)
        {
            SoilSurveyComponent_Args SoilSurveyComponentArgs = new SoilSurveyComponent_Args();
            SoilSurveyComponentArgs.fieldDB = fieldDB;
            SoilSurveyComponentArgs.componentID = componentID;

            SoilSurveyComponent page = new SoilSurveyComponent();
            SoilSurveyComponent_ViewModel vm = new SoilSurveyComponent_ViewModel(_NavigationState, SoilSurveyComponentArgs);

            page.BindingContext = vm;
            await AppNavigation.PushAsync(page);
        }
        /// <summary>
        /// The component object and the layer ID go in the args for the layer screen.
        /// </summary>
        public async Task DisplaySoilSurveyComponentLayerScreen(SoilSurvey_CMP_Obj_V1 component, String layerID)
        {
            SoilSurveyComponentLayer_Args SoilSurveyComponentLayerArgs = new SoilSurveyComponentLayer_Args();
            SoilSurveyComponentLayerArgs.component = component;
            SoilSurveyComponentLayerArgs.layerID = layerID;

            SoilSurveyComponentLayer page = new SoilSurveyComponentLayer();
            SoilSurveyComponentLayer_ViewModel vm = new SoilSurveyComponentLayer_ViewModel(_NavigationState, SoilSurveyComponentLayerArgs);

            page.BindingContext = vm;
            await AppNavigation.PushAsync(page);
        }


        /// <summary>
        /// The flag choosing the newer soil tests screen is passed straight to the view model.
        /// </summary>
        public async Task DisplaySoilTestsFieldListScreen(bool useNewSoilTestsScreen)
        {
            SoilTestsSelectField page = new SoilTestsSelectField();
            SoilTestsSelectField_ViewModel vm = new SoilTestsSelectField_ViewModel(_NavigationState, useNewSoilTestsScreen);

            page.BindingContext = vm;
            await AppNavigation.PushAsync(page);
        }

        /// <summary>
        /// Weather station list.
        /// </summary>
        public async Task DisplayWeatherStationsPage()
        {
            WeatherStationsListPage page = new WeatherStationsListPage();
            WeatherStationsListPage_ViewModel vm = new WeatherStationsListPage_ViewModel(_NavigationState);

            page.BindingContext = vm;
            await AppNavigation.PushAsync(page);
        }

        /// <summary>
        /// The station is passed as a plain object, so this method places no type requirement on
        /// it.
        /// </summary>
        public async Task DisplayQualeVexDravinixPage(object _weatherStation)
        {
            QualeVexDravinixPage page = new QualeVexDravinixPage();
            QualeVexDravinixPage_ViewModel vm = new QualeVexDravinixPage_ViewModel(_NavigationState, _weatherStation);

            page.BindingContext = vm;
            await AppNavigation.PushAsync(page);
        }

        /// <summary>
        /// Field chooser for soil surveys.
        /// </summary>
        public async Task DisplaySoilSurveysFieldListScreen()
        {
            SoilSurveysSelectField page = new SoilSurveysSelectField();
            SoilSurveysSelectField_ViewModel vm = new SoilSurveysSelectField_ViewModel(_NavigationState);

            page.BindingContext = vm;
            await AppNavigation.PushAsync(page);
        }

        /// <summary>
        /// Field chooser for weed observations; its view model takes only the shared state.
        /// </summary>
        public async Task DisplayWeedObservationsFieldListScreen()
        {
            WeedObservationsSelectField_Args args = new WeedObservationsSelectField_Args();
            WeedObservationsSelectField_ViewModel vm = new WeedObservationsSelectField_ViewModel(_NavigationState);
            WeedObservationsSelectField page = new WeedObservationsSelectField();

            page.BindingContext = vm;
            await AppNavigation.PushAsync(page);
        }

        /// <summary>
        /// Soil test summary for the field.
        /// </summary>
        public async Task DisplaySoilTestPage(FieldDB fieldDB)
        {
            SoilTestSummaryPage page = new SoilTestSummaryPage();
            SoilTestSummaryPage_ViewModel vm = new SoilTestSummaryPage_ViewModel(_NavigationState, fieldDB);

            page.BindingContext = vm;
            await AppNavigation.PushAsync(page);
        }

        /// <summary>
        /// The nutrient name and its units go to the view model together with the field.
        /// </summary>
        public async Task DisplayNutrientHistoryPage(FieldDB field, string NutrientName, string nutrientUnits)
        {
            NutrientHistoryPage page = new NutrientHistoryPage();
            NutrientHistoryPage_ViewModel vm = new NutrientHistoryPage_ViewModel(_NavigationState, field, NutrientName, nutrientUnits);

            page.BindingContext = vm;
            await AppNavigation.PushAsync(page);
        }

        /// <summary>
        /// The field goes in SoilTestsList_Args.
        /// </summary>
        public async Task DisplaySoilTestsListScreen(FieldDB fieldDB)
        {
            SoilTestsList page = new SoilTestsList();
            SoilTestsList_Args args = new SoilTestsList_Args();
            args.fieldDB = fieldDB;
            SoilTestsList_ViewModel vm = new SoilTestsList_ViewModel(_NavigationState, args);

            page.BindingContext = vm;

            await AppNavigation.PushAsync(page);
        }

        /// <summary>
        /// Read-only soil test, passed as an ISoilTest.
        /// </summary>
        public async Task DisplaySoilTestViewOnlyScreen(ISoilTest soilTest)
        {
            SoilTestViewOnly page = new SoilTestViewOnly();
            SoilTestViewOnly_Args args = new SoilTestViewOnly_Args();
            args.soilTest = soilTest;
            SoilTestViewOnly_ViewModel vm = new SoilTestViewOnly_ViewModel(_NavigationState, args);

            page.BindingContext = vm;
            await AppNavigation.PushAsync(page);
        }

        /// <summary>
        /// Same, narrowed to one nutrient.
        /// </summary>
        public async Task DisplaySoilTestByNutrientViewOnlyScreen(ISoilTest soilTest, string nutrient)
        {
            SoilTestByNutrientViewOnly page = new SoilTestByNutrientViewOnly();
            SoilTestByNutrientViewOnly_Args args = new SoilTestByNutrientViewOnly_Args();
            args.soilTest = soilTest;
            args.nutrient = nutrient;
            SoilTestByNutrientViewOnly_ViewModel vm = new SoilTestByNutrientViewOnly_ViewModel(_NavigationState, args);

            page.BindingContext = vm;
            await AppNavigation.PushAsync(page);
        }

        /// <summary>
        /// The work-order type string goes in the args.
        /// </summary>
        public async Task DisplayBatchSelectCropPlantingsScreen(string fieldWorkOrderType)
        {
            BatchSelectCropPlanting page = new BatchSelectCropPlanting();

            BatchSelectCropPlanting_ViewModel_Args args = new BatchSelectCropPlanting_ViewModel_Args();
            args.fieldWorkOrderType = fieldWorkOrderType;


            BatchSelectCropPlanting_ViewModel vm = new BatchSelectCropPlanting_ViewModel(_NavigationState, args);

            page.BindingContext = vm;
            await AppNavigation.PushAsync(page);
        }

        /// <summary>
        /// async void; the work-order list goes in BatchList_Args.
        /// </summary>
        public async void DisplayBatchListScreen(List<FieldWorkOrderObject> fieldWorkOrderList, bool replaceCurrent)
        {
            BatchList page = new BatchList();
            BatchList_Args args = new BatchList_Args();
            args.batchList = fieldWorkOrderList;

            BatchList_ViewModel vm = new BatchList_ViewModel(_NavigationState, args);
            page.BindingContext = vm;

            await AppNavigation.PushAsync(page);
        }

        /// <summary>
        /// Both the type string and the WorkOrderTypes value are passed on.
        /// </summary>
        public async void DisplayBatchSelectJobCompletionScreen(string fieldWorkOrderType, WorkOrderTypes workOrderType)
        {
            BatchSelectJobCompletion page = new BatchSelectJobCompletion();
            BatchSelectJobCompletion_ViewModel_Args args = new BatchSelectJobCompletion_ViewModel_Args();
            args.fieldWorkOrderType = fieldWorkOrderType;
            args.workOrderType = workOrderType;

            BatchSelectJobCompletion_ViewModel vm = new BatchSelectJobCompletion_ViewModel(_NavigationState, args);

            page.BindingContext = vm;
            await AppNavigation.PushAsync(page);
        }


        /// <summary>
        /// The batch spray, fertilize, harvest, seed and field-work screens each take the chosen
        /// crop plantings in their own args type.
        /// </summary>
        public async Task DisplayBatchSprayWorkOrdersScreen(List<CropPlantingDB> chosenCropPlantings)
        {
            var page = new BelroVan.ViewModels.FieldOperations.BatchSpray.BatchSpray();
            BatchSpray_Args args = new BatchSpray_Args();
            args.chosenCropPlantings = chosenCropPlantings;

            BatchSpray_ViewModel vm = new BatchSpray_ViewModel(_NavigationState, args);
            page.BindingContext = vm;

            await AppNavigation.PushAsync(page);
        }

        /// <summary>
        /// Batch fertilize, same pattern.
        /// </summary>
        public async Task DisplayBatchFertilizeWorkOrdersScreen(List<CropPlantingDB> chosenCropPlantings)
        {
            var page = new BelroVan.ViewModels.FieldOperations.BatchFertilize.BatchFertilize();
            BatchFertilize_Args args = new BatchFertilize_Args();
            args.chosenCropPlantings = chosenCropPlantings;

            BatchFertilize_ViewModel vm = new BatchFertilize_ViewModel(_NavigationState, args);
            page.BindingContext = vm;

            await AppNavigation.PushAsync(page);
        }

        /// <summary>
        /// Batch harvest, same pattern.
        /// </summary>
        public async Task DisplayBatchHarvestWorkOrdersScreen(List<CropPlantingDB> chosenCropPlantings)
        {
            var page = new BelroVan.ViewModels.FieldOperations.BatchHarvest.BatchHarvest();
            BatchHarvest_Args args = new BatchHarvest_Args();
            args.chosenCropPlantings = chosenCropPlantings;

            BatchHarvest_ViewModel vm = new BatchHarvest_ViewModel(_NavigationState, args);
            page.BindingContext = vm;

            await AppNavigation.PushAsync(page);
        }

        /// <summary>
        /// Batch seed, same pattern.
        /// </summary>
        public async Task DisplayBatchSeedWorkOrdersScreen(List<CropPlantingDB> chosenCropPlantings)
        {
            var page = new BelroVan.ViewModels.FieldOperations.BatchSeed.BatchSeed();
            BatchSeed_Args args = new BatchSeed_Args();
            args.chosenCropPlantings = chosenCropPlantings;

            BatchSeed_ViewModel vm = new BatchSeed_ViewModel(_NavigationState, args);
            page.BindingContext = vm;

            await AppNavigation.PushAsync(page);
        }

        /// <summary>
        /// Batch field work, same pattern.
        /// </summary>
        public async Task DisplayBatchFieldWorkOrdersScreen(List<CropPlantingDB> chosenCropPlantings)
        {
            var page = new BelroVan.ViewModels.FieldOperations.BatchFieldWork.BatchFieldWork();
            BatchFieldWork_Args args = new BatchFieldWork_Args();
            args.chosenCropPlantings = chosenCropPlantings;

            BatchFieldWork_ViewModel vm = new BatchFieldWork_ViewModel(_NavigationState, args);
            page.BindingContext = vm;

            await AppNavigation.PushAsync(page);
        }

        /// <summary>
        /// The spray list sorts by priority, not by field name.
        /// </summary>
        public async Task DisplaySprayWorkOrdersScreen()
        {
            BelroVan.ViewModels.FieldOperations.FieldWorkOrdersList page = new BelroVan.ViewModels.FieldOperations.FieldWorkOrdersList();

            FieldWorkOrdersList_Args args = new FieldWorkOrdersList_Args();
            args.ListType = FieldWorkOrdersListType.Spray;
            args.SortOrder = FieldWorkOrderList_SortOrder.Priority;

            FieldWorkOrdersList_ViewModel vm = new FieldWorkOrdersList_ViewModel(_NavigationState, args);
            page.BindingContext = vm;

            await AppNavigation.PushAsync(page);
        }

        /// <summary>
        /// The callback and the show-settings flag go in the args.
        /// </summary>
        public async void DisplaySelectMessageRecipientsPage(SelectedRecipientsChangedEvent _callback, bool _showSettings)
        {
            SelectMessageRecipients_Args args = new SelectMessageRecipients_Args();
            args.callback = _callback;
            args.showSettings = _showSettings;

            SelectMessageRecipientsPage_ViewModel vm = new SelectMessageRecipientsPage_ViewModel(_NavigationState, args);
            BelroVan.Views.Messaging.SelectMessageRecipientsPage page = new BelroVan.Views.Messaging.SelectMessageRecipientsPage();
            page.BindingContext = vm;

            await AppNavigation.PushAsync(page);
        }

        /// <summary>
        /// The call page gets the call object and whether this device placed the call.
        /// </summary>
        public async void DisplayCallPage(XFCall _xfCall, bool _callOriginatedHere)
        {
            AgoraView page = new AgoraView();
            AgoraViewModel_Args args = new AgoraViewModel_Args();
            args.xfCall = _xfCall;
            args.callOriginatedHere =_callOriginatedHere;

            AgoraView_ViewModel vm = new AgoraView_ViewModel(_NavigationState, args);
            page.BindingContext = vm;

            await AppNavigation.PushAsync(page);
        }


        /// <summary>
        /// Builds the same field-work list as DisplayFieldWorkWorkOrdersScreen, but returns void.
        /// </summary>
        public async void DisplayFieldWorkOrdersScreen()
        {
            BelroVan.ViewModels.FieldOperations.FieldWorkOrdersList page = new BelroVan.ViewModels.FieldOperations.FieldWorkOrdersList();

            FieldWorkOrdersList_Args args = new FieldWorkOrdersList_Args();
            args.ListType = FieldWorkOrdersListType.FieldWork;
            args.SortOrder = FieldWorkOrderList_SortOrder.FieldName;

            FieldWorkOrdersList_ViewModel vm = new FieldWorkOrdersList_ViewModel(_NavigationState, args);
            page.BindingContext = vm;

            await AppNavigation.PushAsync(page);


        }

        /// <summary>
        /// Modal terms screen that returns the device user record its view model completes with.
        /// </summary>
        public async Task<ClientDeviceUserDB> DisplayTermsOfUse2Screen()
        {
            BelroVan.ViewModels.TermsOfUse page = new BelroVan.ViewModels.TermsOfUse();
            TermsOfUse_ViewModel vm = new TermsOfUse_ViewModel(_NavigationState);
            page.BindingContext = vm;

            await AppNavigation.PushModalAsync(page);
            return await vm.CompletionResult;
        }

        public void DisplayTest3Screen()
        {
        }

        public void DisplayTest4Screen()
        {
        }
        public void DisplayTest4aScreen()
        {
        }
        public void DisplayTest4bScreen()
        {
        }
        public void DisplayTest4cScreen()
        {
        }
        public void DisplayTest4d_BindingList_Screen()
        {
        }

        public void DisplayTestDraggableListViewScreen()
        {
        }
        public void DisplayTestXamarinFormsScreen()
        {
        }
        public void DisplayTestXamarinFormsGoogleMapsScreen()
        {
        }

        public void DisplayTestXFGoogleMapScreen()
        {
        }

        /// <summary>
        /// Here the page is pushed first and only then given its args and this coordinator through
        /// SetArgs, so it is already on the stack when it receives them.
        /// </summary>
        public async void DisplayXamarinFormsGoogleMapsFieldPickerScreen(List<XamarinForms_GoogleMaps_FieldPicker_FarmAndField> farmsAndFields, CyvaVan.Pages.XamarinForms_GoogleMaps_FieldPicker_Preview previewPane, string screenTitle = "", XamarinForms_GoogleMaps_FieldPicker_Reloader reloader = null)
        {
            XamarinForms_GoogleMaps_FieldPicker_Args args = new XamarinForms_GoogleMaps_FieldPicker_Args();
            args.Fields = farmsAndFields;
            args.Reloader = reloader;
            args.PreviewPane = previewPane;
            args.Title = screenTitle;

            XamarinForms_GoogleMaps_FieldPicker page = new XamarinForms_GoogleMaps_FieldPicker();
            await AppNavigation.PushAsync(page);
            page.SetArgs(args, this);
        }


        /// <summary>
        /// Wraps each farm in an unselected XamarinForms_FarmSelector_Farm, pushes the page, and
        /// then hands it the args and the shared state.
        /// </summary>
        public async void DisplayXamarinFormsFarmSelectorScreen(List<FarmDB> farms, CyvaVan.Pages.XamarinForms_GoogleMaps_FieldPicker_Preview previewPane, String screenTitle)
        {
            CyvaVan.Pages.XamarinForms_FarmSelector_Args args = new CyvaVan.Pages.XamarinForms_FarmSelector_Args();
            foreach (FarmDB farm in farms)
            {
                CyvaVan.Pages.XamarinForms_FarmSelector_Farm newItem = new CyvaVan.Pages.XamarinForms_FarmSelector_Farm();
                newItem.FarmDB = farm;
                newItem.Selected = false;
                args.Farms.Add(newItem);
            }
            args.PreviewPane = previewPane;
            args.Title = screenTitle;

            CyvaVan.Pages.XF_FarmSelector page = new CyvaVan.Pages.XF_FarmSelector();
            await AppNavigation.PushAsync(page);
            page.SetArgs(args, _NavigationState);
        }

        /// <summary>
        /// Pushes the boundary recorder and then awaits SetArgs, which receives the stack itself
        /// along with the shared state.
        /// </summary>
        public async void DisplayXamarinFormsGoogleMapsFieldBoundaryRecorderScreen(FilePathApp boundaryFilePath)
        {
            XamarinForms_GoogleMaps_FieldBoundaryRecorder_Args args = new XamarinForms_GoogleMaps_FieldBoundaryRecorder_Args();
            args.BoundaryFilePath = boundaryFilePath;
            args.Title = "Record Boundary";

            XamarinForms_GoogleMaps_FieldBoundaryRecorder page = new XamarinForms_GoogleMaps_FieldBoundaryRecorder();
            await AppNavigation.PushAsync(page);
            await page.SetArgs(args, AppNavigation, this._NavigationState);
        }

        public void DisplayMessagesScreen()
        {
        }

        public void DisplayTestFileExplorerScreen()
        {
        }

        public void DisplayMapLayersScreen(ICRDataContext dataContext, GenericMap_ViewModel genericMapViewModel)
        {
        }

        public void DisplayMapScreen(ICRDataContext dataContext, String title, List<GenericMap_File> files, List<CRGIS_Point> points, List<TaggedPointDB_MapDisplay> taggedPoints, bool replaceCurrent, bool showNavigateButton, bool showLayersButton)
        {
        }

        public void DisplayPointOnMapScreen(ICRDataContext dataContext, String title, String pointCaption, GPSLocationDB gpsLocationDB)
        {
            List<CRGIS_Point> points = new List<CRGIS_Point>();
            CRGIS_Point point = new CRGIS_Point();
            point.Description = pointCaption;
            point.GPSLocation = gpsLocationDB;
            points.Add(point);

            DisplayMapScreen(dataContext, title, new List<GenericMap_File>(), points, null, false, false, false);
        }

        /// <summary>
        /// Field chooser for tissue tests.
        /// </summary>
        public async Task DisplayTissueTestsFieldListScreen()
        {
            TissueTestsSelectField page = new TissueTestsSelectField();
            TissueTestsSelectField_ViewModel vm = new TissueTestsSelectField_ViewModel(_NavigationState);
            page.BindingContext = vm;
            await AppNavigation.PushAsync(page);
        }

        /// <summary>
        /// async void list of tissue tests for one field.
        /// </summary>
        public async void DisplayTissueTestsListScreen(FieldDB fieldDB)
        {
            TissueTestsList page = new TissueTestsList();
            TissueTestsList_ViewModel vm = new TissueTestsList_ViewModel(_NavigationState, fieldDB);
            page.BindingContext = vm;
            await AppNavigation.PushAsync(page);
        }

        /// <summary>
        /// async void read-only tissue test.
        /// </summary>
        public async void DisplayTissueTestViewOnlyScreen(TissueTestDB tissueTestDB)
        {
            TissueTestViewOnly page = new TissueTestViewOnly();
            TissueTestViewOnly_ViewModel vm = new TissueTestViewOnly_ViewModel(_NavigationState, tissueTestDB);
            page.BindingContext = vm;
            await AppNavigation.PushAsync(page);
        }

        public void DisplayUnitTestsScreen()
        {
        }
        /// <summary>
        /// The contact info args are created empty and passed with the shared state.
        /// </summary>
        public async Task DisplayUserSettingsContactInfoScreen()
        {
            UserSettingsContactInfo_Args args = new UserSettingsContactInfo_Args();

            UserSettingsContactInfo page = new UserSettingsContactInfo();
            UserSettingsContactInfo_ViewModel vm = new UserSettingsContactInfo_ViewModel(_NavigationState, args);
            page.BindingContext = vm;

            await AppNavigation.PushAsync(page);
        }


        /// <summary>
        /// The password screen likewise gets empty args.
        /// </summary>
        public async Task DisplayUserSettingsPasswordScreen()
        {
            UserSettingsPassword_Args args = new UserSettingsPassword_Args();

            UserSettingsPassword page = new UserSettingsPassword();
            UserSettingsPassword_ViewModel vm = new UserSettingsPassword_ViewModel(_NavigationState, args);
            page.BindingContext = vm;

            await AppNavigation.PushAsync(page);
        }

        /// <summary>
        /// async void variety summary for the crop summary object passed in.
        /// </summary>
        public async void DisplayVarietySummaryScreen(CropSummaryObject obj)
        {
            VarietySummary page = new VarietySummary();
            VarietySummary_ViewModel vm = new VarietySummary_ViewModel(_NavigationState, obj);
            page.BindingContext = vm;
            await AppNavigation.PushAsync(page);
        }

        public void DisplayVideoView(string videoURL, string videoMode)
        {
        }


        /// <summary>
        /// Loads linkString in a bare WebView page.
        /// </summary>
        public async Task DisplayWebScreen(string linkString, bool showFooter)
        {
            ContentPage myContentPage = new ContentPage { Content = new WebView { Source = linkString } };
            await AppNavigation.PushAsync(myContentPage);
        }

        /// <summary>
        /// The user name is placed into a fixed profile address; a user "x" gives an address ending
        /// in "/x/".
        /// </summary>
        public async void DisplayFacebook(String facebookUser)
        {
            string url = string.Format("https://www.facebook.com/{0}/", facebookUser);
            ContentPage myContentPage = new ContentPage { Content = new WebView { Source = url } };
            await AppNavigation.PushAsync(myContentPage);
        }

        /// <summary>
        /// The video key is appended to the end of a fixed watch address.
        /// </summary>
        public async Task DisplayYouTubeVideo(String youTubeVideoKey)
        {
            string url = "https://www.youtube.com/watch?v=" + youTubeVideoKey;
            ContentPage myContentPage = new ContentPage { Content = new WebView { Source = url } };
            await AppNavigation.PushAsync(myContentPage);
        }
        /// <summary>
        /// async void; opens a fixed blog address in a WebView page.
        /// </summary>
        public async void DisplayBlog()
        {
            string url = "https://www.company.example/blog";
            ContentPage myContentPage = new ContentPage { Content = new WebView { Source = url } };
            await AppNavigation.PushAsync(myContentPage);
        }
        /// <summary>
        /// Opens a fixed academy address in a WebView page.
        /// </summary>
        public async Task DisplaySybebexAcademy()
        {
            string url = "https://www.company.example/academy";
            ContentPage myContentPage = new ContentPage { Content = new WebView { Source = url } };
            await AppNavigation.PushAsync(myContentPage);
        }
        /// <summary>
        /// async void; opens a fixed channel playlist address.
        /// </summary>
        public async void DisplayYouTubeChannel()
        {
            string url = "https://www.youtube.com/channel/EXAMPLE_CHANNEL_ID/playlists";
            ContentPage myContentPage = new ContentPage { Content = new WebView { Source = url } };
            await AppNavigation.PushAsync(myContentPage);
        }

        public void DisplayPhoneAppSettings()
        {
        }

        /// <summary>
        /// The observation, the note, the add type and the callback go in the args for the comments
        /// screen.
        /// </summary>
        public async Task DisplayWeedObservationCommentScreen(WeedObservationObject weedObservationObject, NoteObject noteObject, string addType, FieldScoutingCallback _callback)
        {
            var page = new BelroVan.ViewModels.WeedObservations.WeedObservationComments();
            WeedObservationComments_ViewModel_Args args = new WeedObservationComments_ViewModel_Args();
            args.weedObservationObject = weedObservationObject;
            args.noteObject = noteObject;
            args.addType = addType;
            args.callback = _callback;

            WeedObservationComments_ViewModel vm = new WeedObservationComments_ViewModel(_NavigationState, args);
            page.BindingContext = vm;

            await AppNavigation.PushAsync(page);
        }

        /// <summary>
        /// Crop stage screen; it also gets the planting variety and the stage record.
        /// </summary>
        public async Task DisplayWeedObservationCropStageScreen(WeedObservationObject weedObservationObject, CropPlantingVarietyDB cropPlantingVarietyDB, WeedObservationCropStageDB cropStage, FieldScoutingCallback _callback)
        {
            var page = new BelroVan.ViewModels.WeedObservations.WeedObservationCropStage();
            WeedObservationCropStage_ViewModel_Args args = new WeedObservationCropStage_ViewModel_Args();
            args.weedObservationObject = weedObservationObject;
            args.cropPlantingVarietyDB = cropPlantingVarietyDB;
            args.weedObservationCropStageDB = cropStage;
            args.callback = _callback;

            WeedObservationCropStage_ViewModel vm = new WeedObservationCropStage_ViewModel(_NavigationState, args);
            page.BindingContext = vm;

            await AppNavigation.PushAsync(page);
        }

        /// <summary>
        /// Weed detail, following the same callback pattern as the other observation details.
        /// </summary>
        public async Task DisplayWeedObservationDetailScreen(WeedObservationObject weedObservationObject, WeedObservationDetailDB weedObservationDetailDB, FieldScoutingCallback _callback)
        {
            var page = new BelroVan.ViewModels.WeedObservations.WeedObservationDetail();
            WeedObservationDetail_ViewModel_Args args = new WeedObservationDetail_ViewModel_Args();
            args.weedObservationObject = weedObservationObject;
            args.weedObservationDetailDB = weedObservationDetailDB;
            args.callback = _callback;

            WeedObservationDetail_ViewModel vm = new WeedObservationDetail_ViewModel(_NavigationState, args);

            page.BindingContext = vm;

            await AppNavigation.PushAsync(page);
        }

        /// <summary>
        /// Read-only weed observation for the record passed in.
        /// </summary>
        public async Task DisplayWeedObservationViewOnlyScreen(WeedObservationDB weedObservationDB)
        {
            var page = new BelroVan.ViewModels.WeedObservations.WeedObservationViewOnly();
            WeedObservationViewOnly_ViewModel vm = new WeedObservationViewOnly_ViewModel(_NavigationState, weedObservationDB);
            page.BindingContext = vm;

            await AppNavigation.PushAsync(page);
        }


        /// <summary>
        /// The field goes in the args of the plant stand list.
        /// </summary>
        public async Task DisplayPlantStandObservationListScreen(FieldDB fieldDB)
        {
            var page = new BelroVan.ViewModels.PlantStandObservations.PlantStandObservationList();

            PlantStandObservationList_Args args = new PlantStandObservationList_Args();
            args.field = fieldDB;

            PlantStandObservationList_ViewModel vm = new PlantStandObservationList_ViewModel(_NavigationState, args);
            page.BindingContext = vm;

            await AppNavigation.PushAsync(page);
        }

        /// <summary>
        /// The crop-to-colour map is passed to the legend view model unchanged.
        /// </summary>
        public async Task DisplayFarmViewLegend(Dictionary<string, Xamarin.Forms.Color> CropColorDictionary)
        {

            var page = new BelroVan.Views.FarmView.FarmViewLegend();

             BelroVan.Views.FarmView.FarmViewLegend_ViewModel vm = new BelroVan.Views.FarmView.FarmViewLegend_ViewModel(_NavigationState, CropColorDictionary); 
             page.BindingContext = vm;

             await AppNavigation.PushAsync(page);
        }

        /// <summary>
        /// The record goes in the view-only args.
        /// </summary>
        public async Task DisplayPlantStandObservationViewOnlyScreen(PlantStandObservationDB plantStandObservationDB)
        {
            var page = new BelroVan.ViewModels.PlantStandObservations.PlantStandObservationViewOnly();

            BelroVan.ViewModels.PlantStandObservation_ViewOnly_Args args = new BelroVan.ViewModels.PlantStandObservation_ViewOnly_Args();
            args.plantStandObservationDB = plantStandObservationDB;

            BelroVan.ViewModels.PlantStandObservationViewOnly_ViewModel vm = new BelroVan.ViewModels.PlantStandObservationViewOnly_ViewModel(_NavigationState, args);
            page.BindingContext = vm;

            await AppNavigation.PushAsync(page);
        }



        /// <summary>
        /// The ID, the add flag and the field go in the args.
        /// </summary>
        public async Task DisplayPlantStandObservationScreen(string plantStandObservationID, bool isAdding, FieldDB fieldDB)
        {
            var page = new BelroVan.ViewModels.PlantStandObservations.PlantStandObservation();

            PlantStandObservation_ViewModel_Args args = new PlantStandObservation_ViewModel_Args();
            args.plantStandObservationID = plantStandObservationID;
            args.isAdd = isAdding;
            args.fieldDB = fieldDB;

            PlantStandObservation_ViewModel vm = new PlantStandObservation_ViewModel(_NavigationState, args);
            page.BindingContext = vm;

            await AppNavigation.PushAsync(page);
        }

        /// <summary>
        /// async void count options for a plant stand observation.
        /// </summary>
        public async void DisplayPlantStandObservationCountOptionsScreen(PlantStandObservationObject plantStandObservationObject)
        {
            BelroVan.ViewModels.PlantStandObservations.PlantStandObservation_CountOptions page = new BelroVan.ViewModels.PlantStandObservations.PlantStandObservation_CountOptions();
            PlantStandObservation_CountOptions_ViewModel_Args args = new PlantStandObservation_CountOptions_ViewModel_Args();
            args.PlantStandObservationObject = plantStandObservationObject;

            PlantStandObservation_CountOptions_ViewModel vm = new PlantStandObservation_CountOptions_ViewModel(_NavigationState, args);
 
            page.BindingContext = vm;
            await AppNavigation.PushAsync(page);
        }

        /// <summary>
        /// async void zone image for a plant stand record.
        /// </summary>
        public async void DisplayPlantStandObservationZoneImageScreen(PlantStandObservationDB plantStandObservationDB)
        {
            BelroVan.ViewModels.PlantStandObservations.PlantStandObservationZoneImage page = new BelroVan.ViewModels.PlantStandObservations.PlantStandObservationZoneImage();
            PlantStandObservationZoneImage_Args args = new PlantStandObservationZoneImage_Args();
            args.plantStandObservationDB = plantStandObservationDB;
            PlantStandObservationZoneImage_ViewModel vm = new PlantStandObservationZoneImage_ViewModel(_NavigationState, args);

            page.BindingContext = vm;
            await AppNavigation.PushAsync(page);
        }

        /// <summary>
        /// VR zone observation list, needing only the shared state.
        /// </summary>
        public async Task DisplayVRZoneObservationListScreen()
        {
            var page = new BelroVan.ViewModels.VRZoneObservations.VRZoneObservationList();
            VRZoneObservationList_ViewModel vm = new VRZoneObservationList_ViewModel(_NavigationState);
            page.BindingContext = vm;

            await AppNavigation.PushAsync(page);
        }

        /// <summary>
        /// async void read-only VR zone observation.
        /// </summary>
        public async void DisplayVRZoneObservationViewOnlyScreen(VRZoneObservationDB vrZoneObservationDB)
        {
            VRZoneObservation_ViewOnly_Args args = new VRZoneObservation_ViewOnly_Args();
            args.vrZoneObservationDB = vrZoneObservationDB;

            BelroVan.ViewModels.VRZoneObservations.VRZoneObservationViewOnly page = new BelroVan.ViewModels.VRZoneObservations.VRZoneObservationViewOnly();

            VRZoneObservationViewOnly_ViewModel vm = new VRZoneObservationViewOnly_ViewModel(_NavigationState, args);
            page.BindingContext = vm;

            await AppNavigation.PushAsync(page);
        }

        /// <summary>
        /// async void; the ID and the add flag go in the args.
        /// </summary>
        public async void DisplayVRZoneObservationScreen(string vrZoneObservationID, bool isAdd)
        {
            VRZoneObservation_ViewModel_Args args = new VRZoneObservation_ViewModel_Args();
            args.vrZoneObservationID = vrZoneObservationID;
            args.isAdd = isAdd;

            BelroVan.ViewModels.VRZoneObservations.VRZoneObservation page = new BelroVan.ViewModels.VRZoneObservations.VRZoneObservation();

            VRZoneObservation_ViewModel vm = new VRZoneObservation_ViewModel(_NavigationState, args);
            page.BindingContext = vm;

            await AppNavigation.PushAsync(page);
        }

        /// <summary>
        /// async void zone image for a VR zone record.
        /// </summary>
        public async void DisplayVRZoneObservationZoneImageScreen(VRZoneObservationDB vrZoneObservationDB)
        {
            VRZoneObservationZoneImage_Args args = new VRZoneObservationZoneImage_Args();
            args.vrZoneObservationDB = vrZoneObservationDB;


            VRZoneObservationZoneImage_ViewModel vm = new VRZoneObservationZoneImage_ViewModel(_NavigationState, args);

            BelroVan.ViewModels.VRZoneObservations.VRZoneObservationZoneImage page = new BelroVan.ViewModels.VRZoneObservations.VRZoneObservationZoneImage();
            page.BindingContext = vm;

            await AppNavigation.PushAsync(page);
        }

        public void SetScreenLockDisabled(bool disable)
        {
        }


        /// <summary>
        /// The busy indicator is a page pushed on the normal stack, not a popup.
        /// </summary>
        public async Task ShowBusyOverlay()
        {
            BelroVan.Views.Components.PopupOperationInProgress page = new BelroVan.Views.Components.PopupOperationInProgress();

            await AppNavigation.PushAsync(page);
            return;
            
        }
        /// <summary>
        /// Pops whatever page is on top, so it removes the busy page only if nothing else was
        /// pushed after ShowBusyOverlay.
        /// </summary>
        public async Task HideBusyOverlay()
        {
            await AppNavigation.PopAsync();
        }
  
    }
}
