/*
 * Drives the main user settings screen: it routes menu choices to other settings screens, offers a
 * sync before logout, and manages file sync settings. RefreshData builds the file sync cells from
 * the stored file sync settings and is called once from the constructor. Each file sync command
 * loads the settings object from the repository on DataContext and creates a default one when none
 * exists. Long operations show a processing overlay through ShowingProcessingOverlay and
 * ProcessingOverlayText. RemoveFileSyncFiles clears that overlay from a continuation on the
 * captured synchronization context.
 */
using RenraTec.Models.FileSync;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BelroVan
{
	public class UserSettingsPage_ViewModel : ViewModel_Base
	{
		private FarmDB _FarmDB;

		public int RowHeight { get { return 40; } }

		public bool ShowingProcessingOverlay
		{
			get
			{
				return showingProcessingOverlay;
			}
			set
			{
				showingProcessingOverlay = value;
				OnPropertyChanged("ShowingProcessingOverlay");
			}
		}
		bool showingProcessingOverlay;

		public String ProcessingOverlayText
		{
			get
			{
				return processingOverlayText;
			}
			set
			{
				processingOverlayText = value;
				OnPropertyChanged("ProcessingOverlayText");
			}
		}
		String processingOverlayText;

		public bool FileSyncIsActivated
		{
			get
			{
				return fileSyncIsActivated;
			}
			set
			{
				fileSyncIsActivated = value;
				OnPropertyChanged("FileSyncIsActivated");
			}
		}
		bool fileSyncIsActivated;

		public bool AutoFileDownloadEnabled
		{
			get
			{
				return _autoFileDownloadEnabled;
			}
			set
			{
				_autoFileDownloadEnabled = value;
				OnPropertyChanged("AutoFileDownloadEnabled");
			}
		}
		bool _autoFileDownloadEnabled;


		/// <summary>
		/// RefreshData runs here, so the cells and AutoFileDownloadEnabled are filled as soon as
		/// the object exists. FileSyncIsActivated starts false and becomes true only when
		/// RefreshData finds settings that are activated and enabled.
		/// </summary>
		public UserSettingsPage_ViewModel( NavigationState navigationState):base( navigationState)
		{
            FileSyncIsActivated = false;
            _FarmDB = navigationState.theFarm;
            ShowingProcessingOverlay = false;
            RefreshData();
		}

		public ICommand NavigateCommand
		{
            get
            {
                // CommandHandlerIsRunning drops any further menu tap while one is being handled.
                // The overlay is shown, and a fixed 1000 ms wait passes before the chosen action
                // starts.
                return new Command<Object>(  async (menuParameter) =>
                {
                    if( this.CommandHandlerIsRunning)
                    {
                        return;
                    }
                    this.CommandHandlerIsRunning = true;

                    this.ShowingProcessingOverlay = true;
                    await System.Threading.Tasks.Task.Delay( 1000);

                    // A non-string parameter becomes null and matches no action, so only the
                    // overlay and the guard are reset.
                    String sAction = menuParameter as String;
                    // The checks are separate ifs, but each compares against a different string,
                    // so at most one action runs per tap.
                    if ( sAction == "contactinfo") {
                        await navigationState.navigationCoordinator.DisplayUserSettingsContactInfoScreen();
                    }
                    if ( sAction == "password") {
                        await navigationState.navigationCoordinator.DisplayUserSettingsPasswordScreen();
                    }
                    if ( sAction == "filestorage") {
                        await navigationState.navigationCoordinator.DisplayUserSettingsFileCleanUpOptionsScreen();
                    }
                    if ( sAction == "removefilesyncfiles") {
                        await this.RemoveAllFileSyncFilesAction();
                    }
                    if ( sAction == "pickfarmstosync") {
                        await navigationState.navigationCoordinator.DisplaySelectFarmsToSyncScreen();
                        // A sync runs straight after farm selection. Error and UpdateErrors both
                        // produce the failure text, and any other state keeps the "Sync Complete"
                        // defaults set below.
                        var syncStatus = await navigationState.navigationCoordinator.DisplaySynchronizeScreen(  false, false);

                        var title = "Sync";
                        var message = "Sync Complete";
                        var button = "Ok";

                        switch(syncStatus.state)
                        {
                            case SyncState.Error:
                                title = "Sync Failed";
                                message = "Please contact tech support";
                                button = "Continue";
                                break;
                            case SyncState.UpdateErrors:
                                title = "Sync Failed";
                                message = "Please contact tech support";
                                button = "Continue";
                                break;
                        }

                        // The message has a single button, and its callback pops a modal from the
                        // navigation coordinator.
                        await navigationState.navigationCoordinator.DisplayMessage(title, message, button, "", 
                            async delegate () { 
                                await navigationState.navigationCoordinator.PopModal(); 
                            },
                            null  
                        );
                    }
                    if ( sAction == "databaseoptions") {
                        await navigationState.navigationCoordinator.DisplayUserSettingsDatabaseOptionsScreen();
                    }
                    if ( sAction == "fieldoperationoptions") {
                        await navigationState.navigationCoordinator.DisplayUserSettingsWorkOrderJobOptionsScreen();
                    }
                    if ( sAction == "imagecleanup") {
                        await navigationState.navigationCoordinator.DisplayUserSettingsCleanupImagesScreen();
                    }
                    if ( sAction == "combyne") {
                        await this.navigationState.navigationCoordinator.DisplayCombyneSettingsScreen();
                    }
                    if ( sAction == "cropintelligence") {
                        await this.navigationState.navigationCoordinator.DisplayCropIntelligenceSettingsScreen();
                    }
                    // Cleared only after the chosen action has been awaited, so the guard blocks
                    // new taps for the whole action.
                    this.ShowingProcessingOverlay = false;
                    this.CommandHandlerIsRunning = false;
                });
            }

		}

		public ICommand LogOutCommand
		{
            get
            {
                return new Command(  async () =>
                {
                    // "No" means no sync is needed, so the user is logged out at once; "Yes" runs
                    // PerformSync first.
                    await navigationState.navigationCoordinator.DisplayMessage("Attention", "Do you need to sync before logout?", "No", "Yes", 
                        delegate()
                        {
                            // logout
                            navigationState.navigationCoordinator.Logout();
                        },
                
                        async delegate ()
                        {
                            // If the sync fails or there is no internet, a second prompt appears;
                            // "Yes" logs out anyway and "No" leaves the user logged in.
                            if( await PerformSync())
                            {
                                navigationState.navigationCoordinator.Logout();
                            }
                            else
                            {
                                await navigationState.navigationCoordinator.DisplayMessage("Error", "Sync Failed. Logout anyway?", "No", "Yes", 
                                    null,
                                    delegate ()
                                    {
                                        navigationState.navigationCoordinator.Logout();
                                    }
                                );
                            }
                        }
                    );
                });
            }
		}

		/// <summary>
		/// Returns false at once, with no message, when the device lacks internet access. Otherwise
		/// it shows the sync screen, reports the outcome, and returns false only for Error or
		/// UpdateErrors.
		/// </summary>
		private async Task<bool> PerformSync()
		{
			if( Connectivity.NetworkAccess != NetworkAccess.Internet)
			{
				return false;
			}

			var syncStatus = await navigationState.navigationCoordinator.DisplaySynchronizeScreen( false, false);

			var title = "Sync";
			var message = "Sync Complete";
			var button = "Ok";
			bool returnCode = true;

			switch(syncStatus.state)
			{
				case SyncState.Error:
					title = "Sync Failed";
					message = "Please contact tech support";
					button = "Continue";
					returnCode = false;
					break;
				case SyncState.UpdateErrors:
					title = "Sync Failed";
					message = "Please contact tech support";
					button = "Continue";
					returnCode = false;
					break;
			}

			// As after farm selection, the result message's button pops a modal.
			await navigationState.navigationCoordinator.DisplayMessage(title, message, button, "", 
				async delegate () { 
					await navigationState.navigationCoordinator.PopModal(); 
				},
				null  
			);

			return returnCode;
		}

        public override void RefreshData()
        {
            // Mirrors the stored integer flag, where 1 means on and any other value means off.
            AutoFileDownloadEnabled = Global.navigationState.ClientDeviceUserDB.automaticfiledownload == 1;

            var _fileSyncSettingHeader = new CRCell_Heading1() { title = "File Sync Settings" };
            // _cells is not cleared first, so each call to RefreshData appends another header and
            // another set of rows.
            _cells.Add( _fileSyncSettingHeader);

            var _db = this.navigationState.DataContext;
			var _fileSyncSetingRepo = _db.GetFileSyncSettingRepository();
			// Blocks the calling thread until the repository returns the settings.
			var settings = _fileSyncSetingRepo.FileSyncSettings().GetAwaiter().GetResult();
			// Unlike the commands below, a record from CreateNew is used here without setting any
			// defaults and without saving it.
			if( settings == null)
			{
				// Create the default file sync settings
				settings = _fileSyncSetingRepo.CreateNew();
			}

			// Activated settings show a notice and a checkbox reflecting Enabled; otherwise only
			// an "Activate Now" button cell is added.
			if( settings.Activated)
			{
				var _fileSyncEnabledMultiLineTextView = new CRCell_MultiLineTextView() { Text = "File Sync has been activated." };
				_cells.Add( _fileSyncEnabledMultiLineTextView);
				var _fileSyncEnabledCheckBox = new CRCell_CheckBox() { Text="File Sync Enabled", Checked=settings.Enabled };
				this.FileSyncIsActivated = settings.Enabled;
				_cells.Add( _fileSyncEnabledCheckBox);
			}
			else
			{
				var _fileSyncNotActivatedButton = new CRCell_MenuButton() { ButtonText = "Activate Now"};
				_cells.Add( _fileSyncNotActivatedButton);

			}
		}

		

		/// <summary>
		/// Flips the stored Enabled value instead of reading the checkbox, so the two stay in step
		/// only if each switch change runs this command once. A missing record is first created
		/// with the Standard filter and Activated set.
		/// </summary>
		public ICommand FileSyncEnabledCheckBox_onSwitchChanged
		{
            get
            {
                return new Command(  () =>
                {
                    var _db = this.navigationState.DataContext;
                    var _fileSyncSetingRepo = _db.GetFileSyncSettingRepository();
                    var settings = _fileSyncSetingRepo.FileSyncSettings().GetAwaiter().GetResult();
                    if( settings == null)
                    {
                        // Create the default file sync settings
                        settings = _fileSyncSetingRepo.CreateNew();
                        settings.DefaultFilterType = "Standard";
                        settings.Activated = true;
                    }   
                    settings.Enabled = !settings.Enabled;
                    settings.Save();
				});
            }
		}

		/// <summary>
		/// Reads AutoFileDownloadEnabled, so it sees the new value only if the binding has already
		/// set it. It writes to the device user record only when that value differs from the stored
		/// 1/0 flag.
		/// </summary>
		public ICommand FileStorageEnabledCheckBox_onSwitchChanged
		{
			get
            {
                return new Command(() =>
				{
					bool newValue = this.AutoFileDownloadEnabled;
					bool origValue = Global.navigationState.ClientDeviceUserDB.automaticfiledownload == 1;

					if( newValue != origValue)
					{
						ClientDeviceUserDB_Manager.setAutomaticFileDownload( Global.navigationState.ClientDeviceUserDB, Global.navigationState.globalDatabase, newValue);
					}
				});
            }
		}

		/// <summary>
		/// Removal runs only from the second callback, which goes with the "OK" label; "CANCEL" has
		/// a null callback.
		/// </summary>
		private async Task RemoveAllFileSyncFilesAction()
		{
            await navigationState.navigationCoordinator.DisplayMessage("Confirm?", "Are you sure you want to remove all file sync files from this device?  You will still be able to download them on demand.", "CANCEL", "OK", null,
                delegate()
                {
                    RemoveFileSyncFiles();
                }
              );
		}

		void RemoveFileSyncFiles()
		{
			// Overlay text and visibility are set on the calling thread before the background work
			// starts; the continuation hides the overlay again.
			this.ProcessingOverlayText = "Removing File Sync Files, Please Wait...";
			this.ShowingProcessingOverlay = true;

			Task.Factory.StartNew( async () => {
				var _db = this.navigationState.DataContext;
				var fileSyncSettingRepository = _db.GetFileSyncSettingRepository();
				var settings = await fileSyncSettingRepository.FileSyncSettings().ConfigureAwait(false);
				if( settings == null)
				{
					// Create the default file sync settings
					settings = fileSyncSettingRepository.CreateNew();
					settings.DefaultFilterType = "Standard";
					settings.Activated = true;
				}
				// Files are removed only when sync is enabled, at least one cache directory exists
				// and default filters were created. Otherwise nothing is deleted, but the
				// completion message still appears.
				if( settings.Enabled)
				{
					var cacheDirectories = await _db.GetFileSyncCacheDirectoryRepository().FileSyncCacheDirectories().ConfigureAwait(false);
					if( cacheDirectories.Count > 0 &&
						settings.DefaultFiltersCreated)
					{
						// Waited on synchronously; the client is then read from
						// navigationState.FileSyncClient and the deletion is skipped when it is
						// null.
						this.navigationState.GetFileSyncClient( false).GetAwaiter().GetResult();
						if( this.navigationState.FileSyncClient != null)
						{
							try{
								await this.navigationState.FileSyncClient.DeleteAllFileSyncFilesAndConvertToDownloadNothing().ConfigureAwait(false);
							}
							catch ( Exception ex) {
								// Errors are written to the data context's logger and are not
								// shown to the user.
								_db.Logger.Error("UserSettings_ViewModel-->RemoveFileSyncFiles(); ERROR:" + ex.ToString());
							}
						}
					}
				}
			}).ContinueWith( async (t) =>
            {
				// Runs on the captured synchronization context, so the overlay property and the
				// message change on that context.
				this.ShowingProcessingOverlay = false;
				await navigationState.navigationCoordinator.DisplayMessage("Complete", "Removed File Sync Files", "OK", "",
					null,
					null
				);
			}, TaskScheduler.FromCurrentSynchronizationContext());
		}

		public ICommand ActivateButtonPressed
		{
            get
            {
                return new Command( async () => {
                    var _db = this.navigationState.DataContext;
                    var _fileSyncSetingRepo = _db.GetFileSyncSettingRepository();
                    var settings = _fileSyncSetingRepo.FileSyncSettings().GetAwaiter().GetResult();
                    // A record created here is already Activated and has the Standard filter, so
                    // the activation block below skips it.
                    if( settings == null)
                    {
                        // Create the default file sync settings
                        settings = _fileSyncSetingRepo.CreateNew();
                        settings.DefaultFilterType = "Standard";
                        settings.Activated = true;
                    }
                    // Only a record not yet activated is switched to Activated and Enabled and
                    // then saved.
                    if( !settings.Activated)
                    {
                        settings.Activated = true;
                        settings.Enabled = true;
                        await settings.Save();
                    }

                    // "No" sets the DownloadNothing filter and "Yes" sets Standard; each saves
                    // only when the filter actually changes.
                    await navigationState.navigationCoordinator.DisplayMessage("Activated File Sync", "Download Files Automatically?", "No", "Yes", 
                        delegate()
                        {
                            if( settings.DefaultFilterType != "DownloadNothing")
                            {
                                settings.DefaultFilterType = "DownloadNothing";
                                settings.Save();
                            }
                        },
                        delegate()
                        {
                            if( settings.DefaultFilterType != "Standard")
                            {
                                settings.DefaultFilterType = "Standard";
                                settings.Save();
                            }
                        }
                    );
                });
            }
		}
	}
}
