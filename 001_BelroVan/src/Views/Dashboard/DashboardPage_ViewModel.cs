/*
 * Dashboard view model that exposes bound display strings and images and navigation commands,
 * which route through navigationState.navigationCoordinator. RefreshData recounts pending jobs,
 * sets the active farm label and toggles the webinar banner. It also runs an occasional background
 * app update check and may prompt for a sync. Sync freshness lives in LastSyncTime and
 * SyncRequired, which MessagingCenter messages from farm selection and sync screens update. Most
 * commands share the inherited CommandHandlerIsRunning flag, so only one handler runs at a time
 * and repeated taps during an await are dropped.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using System.Windows.Input;
using SkiaSharp;
using Xamarin.Essentials;
using BelroVan.Interfaces;
using Xamarin.CommunityToolkit.UI.Views;

namespace BelroVan.Views.Dashboard
{   
	public class DashboardPage_ViewModel : ViewModel_Base
	{    
		/// <summary>
		/// Each setter raises OnPropertyChanged with its own name unconditionally, so bound views
		/// re-read the value even when it has not changed.
		/// </summary>
		public ImageSource IconImage
		{
			get => iconImage;
            set
            {
                iconImage = value;
                OnPropertyChanged("IconImage");
            }
		}
        public ImageSource JalmeDorImageSource
        {
            get => jalmeDorImageSource;
            set
            {
                jalmeDorImageSource = value;
                OnPropertyChanged("JalmeDorImageSource");
            }
        }
        public ImageSource FarmRecordsImageSource
        {
            get => farmRecordsImageSource;
            set
            {
                farmRecordsImageSource = value;
                OnPropertyChanged("FarmRecordsImageSource");
            }
        }
        /// <summary>
        /// Holds the full display text, for example "3 Pending Jobs", not a bare number.
        /// </summary>
        public String NumberOfPendingJobs
        {
            get => numberOfPendingJobs;
            set
            {
                numberOfPendingJobs = value;
                OnPropertyChanged("NumberOfPendingJobs");
            }
        }
        public String NumberOfNotifications
        {
            get => numberOfNotifications;
            set
            {
                numberOfNotifications = value;
                OnPropertyChanged("NumberOfNotifications");
            }
        }
        public String AdURL { 
            get => adURL;
            set 
            {
                adURL = value;
                OnPropertyChanged("AdURL");
            }
        }
        /// <summary>
        /// Holds the active farm's name, or "Select Farm" when RefreshData finds no active farm.
        /// </summary>
        public String ActiveFarmString
        {
            get => activeFarmString;
            set
            {
                activeFarmString = value;
                OnPropertyChanged("ActiveFarmString");
            }
        }

        public bool AppUpdateAvailable
        {
            get => _appUpdateAvailable;
            set 
            {
                _appUpdateAvailable = value;
                OnPropertyChanged("AppUpdateAvailable");
            }
        }

        public bool ShowCombyneWebinarRegistation {
            get => _showCombyneWebinarRegistation;
            set
            {
                _showCombyneWebinarRegistation = value;
                OnPropertyChanged("ShowCombyneWebinarRegistation");
            }
        }


        /// <summary>
        /// Minimum whole minutes since LastSyncTime before a sync counts as due, both when
        /// switching farms and in CheckSyncRequired.
        /// </summary>
        const int SYNC_TIME_INTERVAL_MINUTES = 30;

        /// <summary>
        /// Starts three days in the past, so the first interval check already finds a sync overdue.
        /// </summary>
        DateTime LastSyncTime;

        ImageSource iconImage;
        ImageSource jalmeDorImageSource;
        ImageSource farmRecordsImageSource;
        String numberOfPendingJobs;
        String numberOfNotifications;
        String adURL;

        String activeFarmString;

        /// <summary>
        /// Starts five days back, so the first RefreshData with internet access passes the
        /// three-day test and checks for an update.
        /// </summary>
        DateTime _lastAppUpdateCheck = DateTime.Now.AddDays(-5);

        bool _appUpdateAvailable = false;

        bool _showCombyneWebinarRegistation = false;

        /// <summary>
        /// Starts true, so the first CheckSyncRequired with an active farm and internet prompts
        /// regardless of elapsed time.
        /// </summary>
        bool SyncRequired = true;
        public DashboardPage_ViewModel(NavigationState nav) : base(nav)
        {
            LastSyncTime = DateTime.Now.AddDays(-3);

            IconImage = ImageSource.FromFile("ic_menu_home.png");
            JalmeDorImageSource = ImageSource.FromFile("sybebex_map_transparent_background");

            // Built once from the server address held at construction; a later change to
            // ServerAddress does not rebuild it.
            AdURL = "https://" + navigationState.ServerAddress + "/ads/croppro_ad.aspx?size=large";

                NumberOfNotifications = "0 Notifications";

                // The bool payload from the farm selection view model replaces SyncRequired, so
                // the next CheckSyncRequired prompts only when it was true. The message is ignored
                // while no farm is active.
                MessagingCenter.Subscribe<SelectFarm2_ViewModel, bool>(this, "NewFarmSelected", (sender, needsSync) =>
                {
                    if (navigationState != null && navigationState.theFarm != null)
                    {
                        OnPropertyChanged("ActiveFarmString");
                        SyncRequired = needsSync;
                    }
                });
                // Same message name from the coordinator, without a payload: this one assigns the
                // label from the active farm's name.
                MessagingCenter.Subscribe<BelroVan.NavigationCoordinator>(this, "NewFarmSelected", (sender) =>
                {
                    if (navigationState != null && navigationState.theFarm != null)
                    {
                        ActiveFarmString = navigationState.theFarm.farmName;
                    }
                });

                // A finished sync restarts the interval from the reported completion time and
                // clears the pending flag.
                MessagingCenter.Subscribe<Sync2_ViewModel, DateTime>(this, "SyncCompletedTime", (sender, completedTime) =>
                {
                    LastSyncTime = completedTime;
                    SyncRequired = false;
                });
                
        }


        public ICommand ShowDeveloperMenu
        {
            get => new Command(async () =>
            {
                // A second tap while a handler is still awaiting returns at once instead of
                // opening a duplicate screen.
                if (CommandHandlerIsRunning)
                {
                    return;
                }
                CommandHandlerIsRunning = true;
                await navigationState.navigationCoordinator.DisplayDebugMenuScreen();
                CommandHandlerIsRunning = false;
            });
        }
        // Navigate to the JalmeDor View
        public ICommand ShowSybebexMenu
        {
            get => new Command(async () =>
            {
                // Screens that depend on a farm do nothing until one is active.
                if (navigationState.theFarm == null)
                {
                    return;
                }
                if (CommandHandlerIsRunning)
                {
                    return;
                }
                CommandHandlerIsRunning = true;
                // Display the JalmeDor screen
                await navigationState.navigationCoordinator.DisplayJalmeDorScreen();

                CommandHandlerIsRunning = false;

            });

        }
        // Navigate to the field operations screen
        public ICommand ShowFieldOperationsMenu
        {
            get => new Command(async () =>
            {
                if (navigationState.theFarm == null)
                {
                    return;
                }
                if (CommandHandlerIsRunning)
                {
                    return;
                }
                CommandHandlerIsRunning = true;
                // Display the field operations screen
                await navigationState.navigationCoordinator.DisplayFieldOperationScreen();

                CommandHandlerIsRunning = false;

            });
        }
        // Navigate to the farm management screen
        public ICommand ShowFarmRecordsMenu
        {
            get => new Command(async () =>
            {
                if (navigationState.theFarm == null)
                {
                    return;
                }
                if (CommandHandlerIsRunning)
                {
                    return;
                }
                CommandHandlerIsRunning = true;
                // Display the farm management screen
                await navigationState.navigationCoordinator.DisplayFarmManagementScreen();
                CommandHandlerIsRunning = false;
            });
        }
        // Navigate to the resources screen
        public ICommand ShowResourcesMenu
        {
            get => new Command(async () =>
            {
                if (CommandHandlerIsRunning)
                {
                    return;
                }
                CommandHandlerIsRunning = true;
                // Display the resources screen
                await navigationState.navigationCoordinator.DisplayResourcesScreen();

                CommandHandlerIsRunning = false;

            });
        }
        // Select a new farm to make active
        public ICommand ActiveFarmClicked
        {
            get => new Command(async () =>
            {
                if (CommandHandlerIsRunning)
                {
                    return;
                }
                CommandHandlerIsRunning = true;

                // When the picker returns null, the selection steps are skipped, but PopModal and
                // the flag reset still run.
                GlobalFarmDB newFarm = (GlobalFarmDB)await navigationState.navigationCoordinator.DisplaySelectFarmScreen();
                if (newFarm != null && navigationState != null)
                {
                    // Ticks divided by TicksPerMinute gives whole minutes since the last sync. For
                    // example, 45 minutes is at least 30, so SelectFarm is awaited; 10 minutes
                    // takes the SelectFarmWithoutSyncing path instead.
                    if ((DateTime.Now.Ticks - LastSyncTime.Ticks) / TimeSpan.TicksPerMinute >= SYNC_TIME_INTERVAL_MINUTES)
                    {
                        await navigationState.navigationCoordinator.SelectFarm(newFarm, false);
                    } else {
                        navigationState.navigationCoordinator.SelectFarmWithoutSyncing(newFarm);
                    }
                    // The label is read back from navigationState after selection rather than from
                    // newFarm, so it reflects whatever farm the coordinator actually made active.
                    if (navigationState.theFarm != null)
                    {
                        ActiveFarmString = navigationState.theFarm.farmName;
                    }
                }
                
                await navigationState.navigationCoordinator.PopModal();

                CommandHandlerIsRunning = false;

            });
        }

        public override void RefreshData()
        {
            if (navigationState.theFarm != null)
            {
                // Refresh Pending Job count
                var pwo = FarmDB_Manager.OpenWorkOrders(navigationState.theFarm, navigationState.userDatabase);
                int count = pwo.Count;
                // For example, three open work orders give "3 Pending Jobs".
                NumberOfPendingJobs = count.ToString() + " Pending Jobs";
                ActiveFarmString = navigationState.theFarm.farmName;
                
            } else
            {
                NumberOfPendingJobs = "0 Pending Jobs";
                ActiveFarmString = "Select Farm";
            }

            // Combyne Webinar validation
            DateTime now = DateTime.UtcNow;
            // Sep 29th, 2021 15:30 UTC
            DateTime target = new DateTime(2021, 9, 29, 15, 30, 0, DateTimeKind.Utc);
            // The banner shows only until a fixed UTC moment; comparing against UtcNow keeps the
            // cutoff independent of the device's time zone.
            if (now > target)
            {
                ShowCombyneWebinarRegistation = false;
            }
            else
            {
                ShowCombyneWebinarRegistation = true;
            }

            // Check for app update
            if (DateTime.Now - _lastAppUpdateCheck > TimeSpan.FromDays(3) && Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                // we should check for app updates
                _ = Task.Run(async () =>
                {
                    // Runs on a worker thread; the dialog is marshalled back with
                    // BeginInvokeOnMainThread because UI calls must run on the main thread.
                    if (await DependencyService.Get<ICheckForUpdate>().appNeedsUpdate())
                    {
                        MainThread.BeginInvokeOnMainThread(async () => {
                            await navigationState.navigationCoordinator.DisplayMessage("App Update Available", "A new version of JALMEDOR is available. Please visit the app store to install the newest version.", "Ok", "", null, null);
                        });
                    }
                    // The timestamp is updated whether or not an update was found, which holds off
                    // the next check for three days.
                    _lastAppUpdateCheck = DateTime.Now;
                });
            }

            // RefreshData does not wait for the sync prompt, so tab icons are updated right away.
            CheckSyncRequired();
            UpdateTabIcons();

        }


        public ICommand ShowAdvertisement
        {
            get => new Command(async () =>
            {
                await navigationState.navigationCoordinator.DisplayAdvertisedLinkPage("https://www.fieldmaps.example/connect-to-combyne");

            });
        }

        public ICommand ShowCombyneLaunch
        {
            get => new Command(async () =>
            {
                await navigationState.navigationCoordinator.DisplayAdvertisedLinkPage("https://fieldmaps.example/register");
            });
        }

        public ICommand SyncCommand
        {
            get => new Command(async () =>
            {
                if (CommandHandlerIsRunning)
                {
                    return;
                }
                CommandHandlerIsRunning = true;
                // Defaults to true; only the callback handed to the no-internet warning clears it,
                // which skips the sync screen entirely.
                bool TryToSync = true;
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    await navigationState.navigationCoordinator.DisplayMessage("Warning", "You do not appear to have internet access at the present time. Synchronize data may not succeed. Continue?", "Do Not Sync", "Try to Sync Anyway", () => { TryToSync = false; });
                }
                if (TryToSync)
                {
                    SyncStatus status = await navigationState.navigationCoordinator.DisplaySynchronizeScreen(false, true);

                    String displayTitle = "Sync";
                    String displayMessage = "Sync Complete";
                    String displayOkButtonMessage = "Ok";
                    // Error and UpdateErrors produce the same failure text; any other state keeps
                    // the "Sync Complete" defaults.
                    switch (status.state)
                    {
                        case SyncState.Error:
                            {
                                displayTitle = "Sync Failed";
                                displayMessage = "Please contact tech support";
                                displayOkButtonMessage = "Continue";
                            }
                            break;
                        case SyncState.UpdateErrors:
                            displayTitle = "Sync Failed"; 
                            displayMessage = "Please contact tech support";
                            displayOkButtonMessage = "Continue";
                            break;
                    }
                    // Either button on the result dialog pops one modal.
                    await navigationState.navigationCoordinator.DisplayMessage(displayTitle, displayMessage, displayOkButtonMessage, "", CancelButtonAction: async () => await navigationState.navigationCoordinator.PopModal(), AcceptButtonAction: async () => await navigationState.navigationCoordinator.PopModal());

                }
                CommandHandlerIsRunning = false;
            });
        }

        public async Task CheckSyncRequired()
        {
            // A prompt needs an active farm, internet access, and either the pending flag or an
            // elapsed interval. For example, with SyncRequired false and the last sync 20 minutes
            // ago, nothing shows; at 31 minutes the prompt appears.
            if (navigationState.theFarm != null && Connectivity.NetworkAccess == NetworkAccess.Internet && (SyncRequired || (DateTime.Now.Ticks - LastSyncTime.Ticks) / TimeSpan.TicksPerMinute >= SYNC_TIME_INTERVAL_MINUTES))
            {
            	// One action defers the sync by moving LastSyncTime to now, so no prompt appears
            	// for another 30 minutes. The other clears the flag, shows the sync screen and
            	// then pops a modal.
            	await navigationState.navigationCoordinator.DisplayMessage(ResX.AppResources.ButtonText_Confirm, ResX.AppResources.Synch_SynchronizeToServerQuestion, ResX.AppResources.ButtonText_Cancel, ResX.AppResources.ButtonText_Ok, () => {
                    LastSyncTime = DateTime.Now;
                    SyncRequired = false;
                }, async () =>
                {
                    SyncRequired = false;
                    await navigationState.navigationCoordinator.DisplaySynchronizeScreen(false, false);
					await navigationState.navigationCoordinator.PopModal();
                });
                
            }
        }

        public void UpdateTabIcons()
        {
            // Sends a message with no payload, sent by this view model; any subscriber registered
            // for this sender type and message name reacts.
            MessagingCenter.Send(this, "UpdateTabIcon");
        }

    }
}
