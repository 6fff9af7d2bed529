/*
 * Runs one synchronization session behind a sync screen: the chain is login, optional password
 * re-entry, update check, then SyncProgressLogic.Run on a background task. The first RefreshData
 * makes sure a file-sync setting exists, starts a once-per-second refresh loop and starts that
 * chain. The shared syncStatus object is handed to SyncProgressLogic and copied into bound
 * properties by UpdateScreen. Completion and failure paths end in LeaveThisScreen, which cancels
 * both token sources, sends "SyncCompletedTime" and completes CompletionResult with the final
 * status.
 */
using System;

using System.Windows.Input;
using System.Threading.Tasks;
using RenraTec;
using RenraTec.Sync;
using System.Threading;
using SkiaSharp;
using Xamarin.Forms;
using System.Diagnostics;
using TimeZoneConverter;
using RenraTec.Models.FileSync;
using RenraTec.Models;
using Microsoft.Extensions.Logging;

namespace BelroVan
{
	public class Sync2_ViewModel : ViewModel_Base
	{
		/// <summary>
		/// Remaining password attempts: set to 3 on ChangePasswordRequired and decremented on each
		/// wrong password; the value 3 also marks the first prompt.
		/// </summary>
		int _ChangePasswordRetries = 0;
		/// <summary>
		/// Lets the body of LeaveThisScreen run once; it is never reset, so an instance can finish
		/// only once.
		/// </summary>
		bool _Leaving = false;

		/// <summary>
		/// Set when the view model is built, so the elapsed time shown counts from construction
		/// rather than from Synchronize.
		/// </summary>
		public System.DateTime syncStartTimeStamp = DateTime.UtcNow;

		/// <summary>
		/// Callers await this for the outcome; it resolves in LeaveThisScreen with the syncStatus
		/// object itself.
		/// </summary>
		public Task<SyncStatus> CompletionResult { get { return _CompletionSource.Task; } }

		CRDataContext dataContext;
		ClientDeviceUser cdu;
		bool fileSyncRequired = false;
        public bool FileSyncRequired
        {
            get => fileSyncRequired;
            set
            {

                fileSyncRequired = value;
                this.OnPropertyChanged("FileSyncRequired");

            }
        }

		/// <summary>
		/// Passed to SyncProgressLogic.Run and replaced at each StartSynching, so StopSynching
		/// cancels the latest run.
		/// </summary>
		CancellationTokenSource cancellationTokenSource;
		/// <summary>
		/// Null until the first RefreshData; that null check is what starts the refresh loop and
		/// the sync only once.
		/// </summary>
		CancellationTokenSource refreshLoopCancellationTokenSource;

		SyncProgressLogic syncProgressLogic;
		SyncScreenExitTarget _ScreenExitTarget = SyncScreenExitTarget.Pop;
		/// <summary>
		/// Handed to SyncProgressLogic when it is created and read by UpdateScreen every second;
		/// its state decides what SyncComplete does.
		/// </summary>
		SyncStatus syncStatus = new SyncStatus();

		string timeCounter = "";
		public string TimeCounter
		{
			get { return timeCounter; }
			set
			{
				timeCounter = value;
                this.OnPropertyChanged("TimeCounter");
			}
		}

		string syncStringStatus = "";
		public string SyncStringStatus
		{
			get { return syncStringStatus; }
			set
			{
				syncStringStatus = value;
                this.OnPropertyChanged("SyncStringStatus");
			}
		}

		string recordsUploaded = "";
		public string RecordsUploaded
		{
			get { return recordsUploaded; }
			set 
			{
				recordsUploaded = value;
                this.OnPropertyChanged("RecordsUploaded");
			}
		}

		int recordsDownloaded = 0;
		public int RecordsDownloaded
		{
			get { return recordsDownloaded; }
			set 
			{
				recordsDownloaded = value;
                this.OnPropertyChanged("RecordsDownloaded");
			}
		}

		int recordsProcessed = 0;
		public int RecordsProcessed
		{
			get { return recordsProcessed; }
			set 
			{
				recordsProcessed = value;
                this.OnPropertyChanged("RecordsProcessed");
			}
		}


		string filesDownloaded = "";
		public string FilesDownloaded
		{
			get { return filesDownloaded; }
			set 
			{
				filesDownloaded = value;
                this.OnPropertyChanged("FilesDownloaded");
			}
		}

		string filesUploaded = "";
		public string FilesUploaded
		{
			get { return filesUploaded; }
			set 
			{
				filesUploaded = value;
                this.OnPropertyChanged("FilesUploaded");
			}
		}

		string stage;
		public string Stage
		{
			get { return stage; }
			set 
			{
				stage = value;
                this.OnPropertyChanged("Stage");
			}
		}

        long step2Downloaded;
		public long Step2Downloaded
		{
			get { return step2Downloaded; }
			set 
			{
				step2Downloaded = value;
                this.OnPropertyChanged("Step2Downloaded");
			}
		}

        long step2Uploaded;
		public long Step2Uploaded
		{
			get { return step2Uploaded; }
			set 
			{
				step2Uploaded = value;
                this.OnPropertyChanged("Step2Uploaded");
			}
		}

		/// <summary>
		/// Resolved only by SetResult in LeaveThisScreen; a second SetResult would throw, which the
		/// _Leaving flag keeps from happening.
		/// </summary>
		TaskCompletionSource<SyncStatus> _CompletionSource = new TaskCompletionSource<SyncStatus>();

		public Sync2_ViewModel(NavigationState navigationState, SyncScreenExitTarget _exitTarget)
			: base(navigationState)
		{
			cancellationTokenSource = new CancellationTokenSource();
			_ScreenExitTarget = _exitTarget;
			
		}

		/// <summary>
		/// Resolves dataContext and cdu on first call only; later calls do nothing because
		/// dataContext stays set.
		/// </summary>
		void Setup()
		{
			if (dataContext == null)
			{
				dataContext = navigationState.DataContext;
				ClientDeviceUserDB cduDB = navigationState.ClientDeviceUserDB;
				cdu = new ClientDeviceUser(dataContext, cduDB.clientdeviceuserid);
			}
		}

		public override void RefreshData()
		{

			Setup();

			// Blocks on the repository call; when no setting exists, one is created and saved with
			// both Activated and Enabled true.
			IFileSyncSettingRepository fileSyncSettingRepository = dataContext.GetFileSyncSettingRepository();
			IFileSyncSetting fileSyncSetting = fileSyncSettingRepository.FileSyncSettings().GetAwaiter().GetResult();
			if (fileSyncSetting == null)
			{
                fileSyncSetting = fileSyncSettingRepository.CreateNew();
                fileSyncSetting.Activated = true;
                fileSyncSetting.Enabled = true;
                fileSyncSetting.DefaultFilterType = "Standard";
				fileSyncSetting.Save();
			}

			FileSyncRequired = fileSyncSetting.Activated && fileSyncSetting.Enabled;

			// Later refreshes only recompute FileSyncRequired; they neither restart the loop nor
			// start another sync.
			if (refreshLoopCancellationTokenSource == null)
			{
				refreshLoopCancellationTokenSource = new CancellationTokenSource();
				CancellationToken refreshLoopCancellationToken = refreshLoopCancellationTokenSource.Token;

				// The loop is not awaited; it runs until its token is cancelled.
				Task.Run(async () =>
				{
					await StartUpdateScreen(refreshLoopCancellationToken).ConfigureAwait(true);
				}).ConfigureAwait(true);

				Synchronize();
			}
		}

		public ICommand CancelSyncCommand
		{
			get
			{
				// A new Command object is built on every get of this property.
				return new Command(() => // Not async because this screen has to come down (pop) before starting modal navigation to next screen.
				{
					LeaveThisScreen();
				});
			}
		}


		async Task StartUpdateScreen(CancellationToken cancellationToken)
		{
			// Cancellation is checked only between ticks and Task.Delay gets no token, so one more
			// update can run after cancel.
			while (!cancellationToken.IsCancellationRequested)
			{
				await Task.Delay(1000).ConfigureAwait(true);
				UpdateScreen();
			}
		}

		void UpdateScreen()
		{
			TimeSpan ElapsedSyncTime = DateTime.UtcNow - syncStartTimeStamp;				
			// 65 seconds formats as "00:01:05"; hh is the hours component only, so whole days are
			// dropped.
			string elapsedTimeString = String.Format("{0:hh\\:mm\\:ss}", ElapsedSyncTime);

			// Once state is Complete the timer text freezes at its last value.
			if (elapsedTimeString != TimeCounter && syncStatus.state != SyncState.Complete)
			{
                TimeCounter = elapsedTimeString;
			}

			SyncStringStatus = syncStatus.stateString;

			// Shown as "done of pending", e.g. 3 and 10 give "3 of 10".
			RecordsUploaded = syncStatus.recordsUploaded.ToString() + " of " + syncStatus.recordsUploadPending.ToString();
			RecordsDownloaded = syncStatus.recordsDownloaded;
			RecordsProcessed = syncStatus.recordsProcessed;

			FilesDownloaded = syncStatus.filesDownloaded.ToString() + " of " + syncStatus.filesDownloadPending.ToString();
			FilesUploaded = syncStatus.filesUploaded.ToString() + " of " + syncStatus.filesToUploadPending.ToString();

			// Stage and step-2 counters come from navigationState.FileSyncStatus, not syncStatus,
			// and are read only when file sync is on.
			if (FileSyncRequired)
			{
				Stage = navigationState.FileSyncStatus.FileSyncStageString();
				Step2Uploaded = navigationState.FileSyncStatus.GetValueOfCounter("NumberOfFilesUploaded");
				Step2Downloaded = navigationState.FileSyncStatus.GetValueOfCounter("NumberOfFilesDownloaded");
			}
		}
		
		void SyncComplete()
		{
			Global.Logger?.LogInformation(
				   "STARTING SyncComplete() syncStatusState.state is " + syncStatus.state.ToString());

			// Only the Complete branch cancels the token sources here and logs Cancel errors to
			// the console; every branch leaves the screen, and LeaveThisScreen cancels them again.
			if (syncStatus.state == SyncState.Complete)
			{
				try
				{
					cancellationTokenSource.Cancel();
					if (refreshLoopCancellationTokenSource != null)
					{
						refreshLoopCancellationTokenSource.Cancel();
					}
				}
				catch (Exception ex)
				{
					Console.WriteLine(ex.Message);
				}
				LeaveThisScreen();
			}
			else if(syncStatus.state == SyncState.UpdateErrors )
			{ 
                LeaveThisScreen();
			}
			else
			{
				LeaveThisScreen();
			}			
		}

		void StopSynching()
		{
			cancellationTokenSource.Cancel();
		}

		/// <summary>
		/// Marks Initializing, builds the server client from Global.navigationState's server and
		/// hands it to the login step.
		/// </summary>
		public void Synchronize()
		{
			Global.Logger?.LogInformation("BEGIN SYNCHRONIZE");
			syncStatus.state = SyncState.Initializing;

			SyncServer ss = new SyncServer(Global.navigationState.CropRecordsServer);
			Sync_CheckIfUserCanLogin(ss);
		}

		/// <summary>
		/// async void, so the caller cannot await it or see its exceptions; the Login call is
		/// synchronous and blocks until the server answers.
		/// </summary>
		public async void Sync_CheckIfUserCanLogin(SyncServer ss)
		{

			// Take timestamp before login.
			Stopwatch stopLoginStopwatch = new Stopwatch();
			stopLoginStopwatch.Start();
			Global.Logger?.LogInformation("BEGIN Sync_CheckIfUserCanLogin: Calling ss.Login with credentials: user:" + navigationState.ClientDeviceUserDB.username);
			Global.Logger?.LogInformation("Global username is:" + navigationState.ClientDeviceUserDB.username);

			// This is the server call.  It may hang around for some time if it doesnt get a response.
			LoginResultEnum loginResult = ss.Login(navigationState.ClientDeviceUserDB.username, navigationState.ClientDeviceUserDB.password);

			// Now take te current timestamp and compute elpased time.
			stopLoginStopwatch.Stop();
			TimeSpan ts = stopLoginStopwatch.Elapsed;
			// Milliseconds / 10 gives hundredths, so 1.234 seconds logs as "00:00:01.23".
			string LoginElapsedTimeString = String.Format("{0:00}:{1:00}:{2:00}.{3:00}",
				ts.Hours, ts.Minutes, ts.Seconds, ts.Milliseconds / 10);
			Global.Logger?.LogInformation("FINISH LOGIN in Sync_CheckIfUserCanLogin: Elapsed Time:" + LoginElapsedTimeString + "; Login result was " + loginResult.ToString());

			// Success goes on to the update check, ChangePasswordRequired opens the password
			// prompt and any other result fails the sync.
			if (loginResult == LoginResultEnum.Success)
			{
				Sync_CheckForUpdates(ss);
			}
			else if (loginResult == LoginResultEnum.ChangePasswordRequired)
			{
				// Allows three password attempts; Sync_RequestPasswordFromUser reads 3 as the
				// first prompt.
				_ChangePasswordRetries = 3;

				Global.Logger?.LogInformation("CALLING Sync_RequestPasswordFromUser");
				Sync_RequestPasswordFromUser(ss);
			}
			else
			{
				string title = "Sync Failed!";
				string message = "Could not connect To server!  Check your internet connection."; 
				// SyncFailed runs from the first button's callback, closing the screen with
				// UpdateErrors.
				await navigationState.navigationCoordinator.DisplayMessage(title, message, "Ok", "", delegate
				{
					SyncFailed();
				}, null);
			}
		}

		/// <summary>
		/// Branch order matters: a required update blocks sync, an optional one offers a choice,
		/// errors fail, and only a clean result starts syncing.
		/// </summary>
		async void Sync_CheckForUpdates(SyncServer ss)
		{
			Global.Logger?.LogInformation("STARTING Sync_CheckForUpdates");
			// Take timestamp before login.
			Stopwatch stopCheckForUpdatesStopwatch = new Stopwatch();
			stopCheckForUpdatesStopwatch.Start();

			// Synchronous server call, timed only for the log.
			CheckForUpdatesResult checkForUpdatesResult = ss.CheckForUpdates();

			// Now take te current timestamp and compute elpased time.
			stopCheckForUpdatesStopwatch.Stop();
			TimeSpan ts = stopCheckForUpdatesStopwatch.Elapsed;
			string CheckForUpdatesElapsedTimeString = String.Format("{0:00}:{1:00}:{2:00}.{3:00}",
				ts.Hours, ts.Minutes, ts.Seconds, ts.Milliseconds / 10);

			Global.Logger?.LogInformation("FINISHED ss.CheckForUpdates Elapsed Time:{0}", CheckForUpdatesElapsedTimeString);

			if (checkForUpdatesResult.UpdateRequired)
			{
				Console.WriteLine("sync: updates required");
				string title = "Sync Failed!";
				string message = "Updated client software version is available.\n\nSynchronization to the server is disabled until client software is updated.";
				Global.Logger?.LogInformation(message);

				await navigationState.navigationCoordinator.DisplayMessage(title, message, "Ok", "", delegate
				{
					SyncFailed();
				}, null);
			}
			else if (checkForUpdatesResult.UpdatesAvailable)
			{
				Console.WriteLine("sync: optional updates");
				string title = "Updates Available!";
				string message = "Optional client software version is available.";
				Global.Logger?.LogInformation(message);

				// "Cancel Sync" fails the sync, while "Update Later" carries on syncing with the
				// current version.
				await navigationState.navigationCoordinator.DisplayMessage(title, message, "Cancel Sync", "Update Later", delegate
				{
					SyncFailed();
				}, async delegate
				{
					await StartSynching();
				});

			}
			else if (checkForUpdatesResult.Errors)
			{
				string title = "Sync Failed!";
				string message = "Could Not Connect To Update Server.";
				Global.Logger?.LogError("checkForUpdatesResult.Errors == true : " + message);

				await navigationState.navigationCoordinator.DisplayMessage(title, message, "Ok", "", delegate
				{
					SyncFailed();
				}, null);
			}
			else
			{
				await StartSynching();
			}
		}

		/// <summary>
		/// Prompt text depends on whether the counter is still 3, meaning no wrong password yet.
		/// </summary>
		void Sync_RequestPasswordFromUser(SyncServer ss)
		{
			string header = "";
			string msg = "";
			if (_ChangePasswordRetries == 3)
			{
				header = "Could Not Login to Server";
				msg = "Enter Password";
			}
			else
			{
				header = "Could Not Login to Server";
				msg = "Your Password Is Wrong, Please try again, You have " + _ChangePasswordRetries.ToString() +" Chances";
			}
			navigationState.navigationCoordinator.DisplayTextInputDialog(header, msg, "", true, async (Password, Cancelled) =>
			{
				// The input dialog is popped before the result is handled, so later dialogs do not
				// stack on it.
				await navigationState.navigationCoordinator.PopModal();

				if (Cancelled == true)
				{
					SyncFailed();
					return;
				}

				// A server-accepted password must also be stored locally through
				// ChangePasswordLogic; if that fails the sync fails.
				LoginResultEnum loginResult = ss.LoginWithPassword(Password);
				if (loginResult == LoginResultEnum.Success)
				{
					if (ChangePasswordLogic.updateLocalPassword(Password) == true)
					{
						Sync_CheckForUpdates(ss);
						return;
					}
					else
					{
						SyncFailed();
						return;
					}
				}
				else
				{
					// E.g. 3 becomes 2 and the user is asked again with "You have 2 Chances";
					// after the third wrong password it reaches 0 and the failure dialog shows.
					_ChangePasswordRetries--;
					if (_ChangePasswordRetries > 0)
					{
						Sync_RequestPasswordFromUser(ss);
						return;
					}
					else
					{
						string title = "Sync Failed!";
						string message = "Could Not Login!";
						await navigationState.navigationCoordinator.DisplayMessage(title, message, "Ok", "", delegate
						{
							SyncFailed();
						}, null);
					}
				}
			});
		}

		/// <summary>
		/// Teardown shared by success and failure paths; the _Leaving check makes repeat calls only
		/// log.
		/// </summary>
		void LeaveThisScreen()
		{
			Global.Logger?.LogInformation(
							"STARTING LeaveThisScreen() syncStatus.fileSyncState is " + syncStatus.fileSyncState.ToString());
			Global.Logger?.LogInformation(
				"syncStatus.state is " + syncStatus.state.ToString());
			if (_Leaving == false)
			{
				// Set before the work, so a call that throws still counts as having left.
				_Leaving = true; // To prevent double calls.
				try
				{
					if (refreshLoopCancellationTokenSource != null)
					{
						refreshLoopCancellationTokenSource.Cancel();
					}
					
					StopSynching();
		
					// Carries local time via DateTime.Now, while the elapsed timer uses UtcNow.
					MessagingCenter.Send(this, "SyncCompletedTime", DateTime.Now);
					// Resolving this hands the final syncStatus to whoever awaits
					// CompletionResult.
					_CompletionSource.SetResult(syncStatus);
				}
				catch (Exception e)
				{
					Global.Logger?.LogError(e.ToString());
				}
			}
		}

		/// <summary>
		/// Sets UpdateErrors before leaving so CompletionResult carries the failure state.
		/// </summary>
		void SyncFailed()
		{
			Global.Logger?.LogInformation("STARTED StartedSyncFailed()");
			syncStatus.state = SyncState.UpdateErrors;
			LeaveThisScreen();
		}

		async Task StartSynching()
		{
			Global.Logger?.LogInformation("STARTED StartSynching()");
			// SyncProgressLogic is built once, after blocking on GetFileSyncClient(true); later
			// calls only refresh its clientDeviceUser.
			if (syncProgressLogic == null)
			{
				navigationState.GetFileSyncClient(true).GetAwaiter().GetResult();
                // Any runtime platform other than "Android" is treated as iOS.
                Xamarin.Essentials.DevicePlatform platform = Device.RuntimePlatform == "Android" ? Xamarin.Essentials.DevicePlatform.Android : Xamarin.Essentials.DevicePlatform.iOS;
                syncProgressLogic = new SyncProgressLogic(syncStatus, platform, navigationState.FileSyncClient, cdu);
            }
			else
			{
				syncProgressLogic.clientDeviceUser = cdu;
			}

			Global.Logger?.LogInformation("BEFORE Task.Run in  StartSynching()");
			// Runs on the thread pool; exceptions are logged and swallowed, and then SyncComplete
			// is not reached, so the screen is not left from here.
			await Task.Run(async () =>
			{
				try
				{

					Global.Logger?.LogInformation("STARTED StartSynching()");
		
					// added this here just in case it is called multiple times
					cancellationTokenSource = new CancellationTokenSource();

					// FileSyncRequired is passed through so Run knows whether file sync is wanted.
					await syncProgressLogic.Run(cancellationTokenSource, dataContext, FileSyncRequired).ConfigureAwait(true);

					Global.Logger?.LogInformation("Sync Stopped Written By Log");

					// Write out the filesyncclient diagnostics if so configured.
					if (Global.Flags.EnableFileSyncGetLocalChangesDiagnostics == true && navigationState.FileSyncClient != null)
					{
						navigationState.FileSyncClient.WriteOutGetLocalChangesPipelineDiagnostics();
					}

					// Reached only when Run returns without throwing, whatever the final state.
					SyncComplete();
				}
				catch (Exception e)
				{
					Global.Logger?.LogError("ERROR IN StartSyncing() => Task.Run : " + e.Message);
				}
			});
		}
	}
}
