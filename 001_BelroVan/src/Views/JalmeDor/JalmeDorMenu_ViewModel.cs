/*
 * Builds the menu for one section of the app: the constructor sets MenuTitle and fills MenuItems,
 * pairing each label with an ICommand that asks NavigationState.navigationCoordinator to open a
 * screen. Most commands share the CommandHandlerIsRunning flag as a re-entry guard. Each one
 * checks and sets the flag before its first await and clears it after the navigation task
 * completes. So while one guarded navigation is pending, every other guarded tap on this view
 * model is ignored. The flag is cleared only when the awaited call returns normally; if it throws,
 * the flag stays true. ShowFarmView differs: it is cached in a field and has no guard.
 */
using System;
using BelroVan.Views.Menu;
using BelroVan.ResX;
using System.Windows.Input;
using Xamarin.Forms;

namespace BelroVan.Views.JalmeDor
{
    public class JalmeDorMenu_ViewModel : GenericMenu_ViewModel
    {
        /// <summary>
        /// Filled lazily by ShowFarmView, so that property always hands out the same Command
        /// instance. The other command properties build a new Command on every read.
        /// </summary>
        private ICommand _showFarmView;
        /// <summary>
        /// Items appear in the order added. Each MenuItemObject stores the Command its property
        /// returned at this moment, so later reads of those properties yield different instances
        /// from the ones held in the items.
        /// </summary>
        public JalmeDorMenu_ViewModel(NavigationState nav) : base(nav)
        {
            MenuTitle = AppResources.ScreenTitle_SybebexMenu;
            MenuItems.Add(new MenuItemObject()
            {
                item = "Reports",
                command = ShowReportsMenu
            });

            MenuItems.Add(new MenuItemObject()
            {
                item = AppResources.MenuItem_MapsAndFiles,
                command = ShowMapsAndFiles
            });

            MenuItems.Add(new MenuItemObject()
            { 
                item = AppResources.MenuItem_SoilSampling,
                command = ShowSoilSampling
            });

            MenuItems.Add(new MenuItemObject()
            { 
                item = AppResources.MenuItem_SoilTests,
                command = ShowSoilTests
            });

            MenuItems.Add(new MenuItemObject()
            {
                item = AppResources.MenuItem_PlantStands,
                command = ShowPlantStands
            });

            MenuItems.Add(new MenuItemObject()
            { 
                item = AppResources.MenuItem_VRZones,
                command = ShowVRZones
            });

            MenuItems.Add(new MenuItemObject()
            {
                item = AppResources.MenuItem_SoilSurveys,
                command = ShowSoilSurveys
            });

            MenuItems.Add(new MenuItemObject()
            {
                item = AppResources.MenuItem_TissueTests,
                command = TissueTestsButtonPressed
            });

            MenuItems.Add(new MenuItemObject()
            {
                item = AppResources.MenuItem_FarmView,
                command = ShowFarmView
            });

            // Weather Stations is appended last and only when IsConsultant() is true, so
            // non-consultants get nine items and consultants ten.
            if (NavigationState.IsConsultant())
            {
                MenuItems.Add(new MenuItemObject()
                {
                    item = AppResources.MenuItem_WeatherStations,
                    command = ShowWeatherStations
                });
            }
        }

        public ICommand ShowReportsMenu
        {
            get => new Command(async () => {
                // Returning here drops the tap instead of queuing it. The check and the set below
                // both happen before any await, so a second tap during the pending navigation
                // finds the flag already true.
                if (CommandHandlerIsRunning)
                {
                    return;
                }
                CommandHandlerIsRunning = true;
                await NavigationState.navigationCoordinator.DisplayReportsMenu();
                CommandHandlerIsRunning = false; 
                return;
            });
        }

        public ICommand ShowMapsAndFiles
        {
            get => new Command(async () => {
                if (CommandHandlerIsRunning == true)
                {
                    return;
                }
                CommandHandlerIsRunning = true;
                // The field list screen receives a callback that takes the chosen farm and field
                // and opens that field's files list. The flag is cleared once
                // DisplayFieldListScreen's own task completes.
                await NavigationState.navigationCoordinator.DisplayFieldListScreen(async (FarmDB farm, FieldDB field) =>
                {
                    await NavigationState.navigationCoordinator.DisplayFieldFilesListScreen(farm, field);
                }, true);
                CommandHandlerIsRunning = false;
            });
        }

        public ICommand ShowSoilSampling
        {
            get => new Command(async () =>
            {
                if (CommandHandlerIsRunning == true)
                {
                    return;
                }
                CommandHandlerIsRunning = true;
                await NavigationState.navigationCoordinator.DisplaySoilSamplingScreen();
                CommandHandlerIsRunning = false;
            });
        }

        public ICommand ShowSoilTests
        {
            get => new Command(async () => {
                if (CommandHandlerIsRunning == true)
                {
                    return;
                }
                CommandHandlerIsRunning = true;
                // Passes false. ShowNewSoilTestsScreen is the same command with true, and it is
                // not placed in MenuItems.
                await NavigationState.navigationCoordinator.DisplaySoilTestsFieldListScreen(false);
                CommandHandlerIsRunning = false;
            });
        }

        public ICommand ShowNewSoilTestsScreen
        {
            get => new Command(async () => {
                if (CommandHandlerIsRunning == true)
                {
                    return;
                }
                CommandHandlerIsRunning = true;
                await NavigationState.navigationCoordinator.DisplaySoilTestsFieldListScreen(true);
                CommandHandlerIsRunning = false;
            });
        }

        public ICommand ShowPlantStands
        {
            get => new Command(async () => {
                if (CommandHandlerIsRunning == true)
                {
                    return;
                } 
                CommandHandlerIsRunning = true;
                // Passes null as the screen's argument.
                await NavigationState.navigationCoordinator.DisplayPlantStandObservationListScreen(null);
                CommandHandlerIsRunning = false;
            });
        }

        public ICommand ShowVRZones
        {
            get => new Command(async () => {
                if (CommandHandlerIsRunning)
                {
                    return;
                }
                CommandHandlerIsRunning = true;
                await NavigationState.navigationCoordinator.DisplayVRZoneObservationListScreen();
                CommandHandlerIsRunning = false;
            });
        }

        public ICommand ShowSoilSurveys
        {
            get => new Command(async () => {
                if (CommandHandlerIsRunning)
                {
                    return;
                }
                CommandHandlerIsRunning = true;
                await NavigationState.navigationCoordinator.DisplaySoilSurveysFieldListScreen();
                CommandHandlerIsRunning = false;
            });
        }

        public ICommand ShowWeatherStations
        {
            get => new Command(async () => {
                if (CommandHandlerIsRunning)
                {
                    return;
                }
                CommandHandlerIsRunning = true;
                await NavigationState.navigationCoordinator.DisplayQualeVexDravinixPage(null);
                CommandHandlerIsRunning = false;
            });
        }

        public ICommand TissueTestsButtonPressed
        {
            get => new Command(async () => {
                if (CommandHandlerIsRunning == true)
                {
                    return;
                } 
                CommandHandlerIsRunning = true;
                await NavigationState.navigationCoordinator.DisplayTissueTestsFieldListScreen();
                CommandHandlerIsRunning = false;
            });
        }

        public ICommand ShowFarmView
        {
            get
            {
                // The command is built on first read and reused afterward. It awaits
                // ShowFarmViewSelectorPage without checking or setting CommandHandlerIsRunning, so
                // taps are not dropped while an earlier one is still pending.
                if(_showFarmView == null)
                {
                    _showFarmView = new Command(async () =>
                    {
                        await NavigationState.navigationCoordinator.ShowFarmViewSelectorPage();
                    });
                }
                return _showFarmView;
            }
        }
    }
}
