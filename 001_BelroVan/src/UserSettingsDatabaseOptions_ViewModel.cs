/*
 * Builds a diagnostics settings screen whose buttons reset sync errors, send database files or a
 * directory listing to the sync server, and run support queries. Most buttons share one pattern:
 * ignore the press while CommandHandlerIsRunning is set, set it, and ask for confirmation with No
 * and Yes callbacks. The No callback only clears the flag, and the Yes callback starts the work.
 * The upload buttons pass a type key to UploadDatabaseNow. It writes up to three archive files,
 * uploads them on a background task, then clears UploadInProgress and the guard on the captured
 * synchronization context, reports the result and deletes the archives.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Input;
using BelroVan.Diagnostics;
using BelroVan.Helper;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BelroVan
{
	public class UserSettingsDatabaseOptions_ViewModel : ViewModel_Base
	{
        /// <summary>
        /// The title comes from the app's resource strings, so it follows the device language.
        /// </summary>
        public string ScreenTitle => ResX.AppResources.Database_Options;

        /// <summary>
        /// True from the start of UploadDatabaseNow until its continuation runs, so views can bind
        /// a busy indicator to it.
        /// </summary>
        private bool _uploadInProgress;
        public bool UploadInProgress
        {
            get { return _uploadInProgress; }
            set
            {
                _uploadInProgress = value;
                OnPropertyChanged("UploadInProgress");
            }
        }

        /// <summary>
        /// Created lazily by the SupportQueriesController property on first use.
        /// </summary>
        private Diagnostics_SupportQueries_Controller supportQueriesController;

		public UserSettingsDatabaseOptions_ViewModel (NavigationState navigationState) : base (navigationState)
		{
            UploadInProgress = false;
		}

        /// <summary>
        /// Nothing on this screen is loaded from stored data, so there is nothing to refresh.
        /// </summary>
        public override void RefreshData()
        {
          
        }

        /// <summary>
        /// The guard check and set happen before the prompt is shown, so a second tap while the
        /// dialog is open is ignored.
        /// </summary>
        public ICommand ResetSyncErrorsButtonPressed
        {
            get
            {
                return new Command(async () =>
                {
                    if (CommandHandlerIsRunning)
                    {
                        return;
                    }

                    CommandHandlerIsRunning = true;

                    // The first callback only clears the guard; the second runs the reset.
                    await navigationState.navigationCoordinator.DisplayMessage(ResX.AppResources.Prompt_ResetSyncErrors,
                        ResX.AppResources.Prompt_VerifyResetSyncErrors, ResX.AppResources.ButtonText_No, ResX.AppResources.ButtonText_Yes,
                                () =>
                                {
                                    CommandHandlerIsRunning = false;
                                },
                                () =>
                                {
                                    resetSyncErrors();
                                });
                });
            }
        }

        /// <summary>
        /// Any platform string other than "Android" is treated as iOS; the sync logic is built only
        /// to call resetSyncErrors, with the other constructor arguments left null.
        /// </summary>
        private void resetSyncErrors()
        {
            SyncProgressLogic syncLogic;
            if (Device.RuntimePlatform == "Android")
            {
                syncLogic = new SyncProgressLogic(null, DevicePlatform.Android, null, null);
            }
            else
            {
                syncLogic = new SyncProgressLogic(null, DevicePlatform.iOS, null, null);
            }

            syncLogic.resetSyncErrors(Global.navigationState.ClientDeviceUserDB);
        }

        public ICommand SendSupportLogsButtonPressed
        {
            get
            {
                return new Command(async () =>
                {
                });
            }
        }

        /// <summary>
        /// The string passed to UploadDatabaseNow must match one of its branch keys exactly; this
        /// one selects the user database.
        /// </summary>
        public ICommand UploadDatabaseButtonPressed
        {
            get
            {
                return new Command(async () =>
                {
                    if (CommandHandlerIsRunning)
                    {
                        return;
                    }

                    CommandHandlerIsRunning = true;

                    await navigationState.navigationCoordinator.DisplayMessage(ResX.AppResources.Prompt_VerifyUploadDatabase,
                        ResX.AppResources.Prompt_VerifyTimeUploadForWiFi, ResX.AppResources.ButtonText_No, ResX.AppResources.ButtonText_Yes,
                        () =>
                        {
                            CommandHandlerIsRunning = false;
                        },
                        () =>
                        {
                            UploadDatabaseNow("Database");
                        });
                });
            }
        }

        /// <summary>
        /// Same flow as the database upload button, with the key that selects the file sync
        /// database.
        /// </summary>
        public ICommand UploadFileSyncDatabaseButtonPressed
        {
            get
            {
                return new Command(async () =>
                {
                    if (CommandHandlerIsRunning)
                    {
                        return;
                    }

                    CommandHandlerIsRunning = true;

                    await navigationState.navigationCoordinator.DisplayMessage(ResX.AppResources.Prompt_VerifyUploadFileSyncDB,
                        ResX.AppResources.Prompt_VerifyTimeUploadForWiFi, ResX.AppResources.ButtonText_No, ResX.AppResources.ButtonText_Yes,
                        () =>
                        {
                            CommandHandlerIsRunning = false;
                        },
                        () =>
                        {
                            UploadDatabaseNow("FileSyncDatabase");
                        });
                });
            }
        }

        /// <summary>
        /// Same flow again; this key puts the global database and any companion files into a single
        /// archive.
        /// </summary>
        public ICommand UploadGlobalDatabaseButtonPressed
        {
            get
            {
                return new Command(async () =>
                {
                    if (CommandHandlerIsRunning)
                    {
                        return;
                    }

                    CommandHandlerIsRunning = true;

                    await navigationState.navigationCoordinator.DisplayMessage(ResX.AppResources.Prompt_VerifyUploadGlobalDB,
                        ResX.AppResources.Prompt_VerifyTimeUploadForWiFi, ResX.AppResources.ButtonText_No, ResX.AppResources.ButtonText_Yes,
                        () =>
                        {
                            CommandHandlerIsRunning = false;
                        },
                        () =>
                        {
                            UploadDatabaseNow("GlobalDatabase");
                        });
                });
            }
        }

        /// <summary>
        /// Same flow again; this key sends a text listing of the data directory instead of a
        /// database.
        /// </summary>
        public ICommand UploadDirectoryListingButtonPressed
        {
            get
            {
                return new Command(async () =>
                {
                    if (CommandHandlerIsRunning)
                    {
                        return;
                    }

                    CommandHandlerIsRunning = true;

                    await navigationState.navigationCoordinator.DisplayMessage(ResX.AppResources.Prompt_VerifyUploadDirectoryList,
                        ResX.AppResources.Prompt_VerifyTimeUploadForWiFi, ResX.AppResources.ButtonText_No, ResX.AppResources.ButtonText_Yes,
                        () =>
                        {
                            CommandHandlerIsRunning = false;
                        },
                        () =>
                        {
                            UploadDatabaseNow("DirectoryListing");
                        });
                });
            }
        }

        /// <summary>
        /// Compression and file writes run at once on the calling thread; only the network uploads
        /// move to a background task. The method returns before any upload finishes, and the
        /// continuation clears the guard and UploadInProgress.
        /// </summary>
        private void UploadDatabaseNow(string uploadType)
        {
            UploadInProgress = true;

            // One SyncServer built against the current server is shared by all three uploads.
            var ss = new SyncServer(Global.navigationState.CropRecordsServer);

            // Three upload slots: slot 1 always holds the main archive, and slots 2 and 3 hold the
            // -shm and -wal companions. An empty path marks a slot as unused, and the upload and
            // delete steps test for that.
            var filePath1 = "";
            var fileName1 = "";

            var filePath2 = "";
            var fileName2 = "";

            var filePath3 = "";
            var fileName3 = "";

            // Set to true by every recognized type; an unrecognized type archives nothing and
            // leaves it false, so no file is deleted afterwards.
            var deleteSourceFile = false;

            var context = navigationState.DataContext;

            // The database path is a device path; it is turned into an app path for the context's
            // IO API, compressed to an app-relative archive, and turned back into a device path,
            // which the upload and System.IO delete need.
            if (uploadType == "Database")
            {
                var userDbDevicePath = new RenraTec.Models.FilePathDevice(context.UserDatabase.DBPath());
                var userDbAppPath = context.IO.Path.GetFilePathApp(userDbDevicePath);

                // The archive name uses the UTC time to the second; the Backup_, Backup2_ and
                // Backup3_ prefixes keep the three archives apart when they are made within the
                // same second.
                var archiveUserDbAppPath = new RenraTec.Models.FilePathApp("Backup_" + DateTime.UtcNow.ToString("yyyyMMdd_HHmmss") + ".gz");

                context.IO.File.GZip(userDbAppPath, archiveUserDbAppPath);

                filePath1 = context.IO.Path.GetFilePathDevice(archiveUserDbAppPath).ToString();
                // The name used on the server identifies the user and device, e.g. userid 7 and
                // clientdeviceid 12 give "UserDatabase_UserID_7_ClientDeviceID_12.db.gz".
                fileName1 = "UserDatabase_UserID_" + Global.navigationState.ClientDeviceUserDB.userid.ToString() + "_ClientDeviceID_" + Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString() + ".db.gz";

                // The companion file with the "-shm" suffix is archived and uploaded only if it
                // exists; otherwise slot 2 stays empty.
                var userDbShmDevicePath = new RenraTec.Models.FilePathDevice(context.UserDatabase.DBPath() + "-shm");
                var userDbShmAppPath = context.IO.Path.GetFilePathApp(userDbShmDevicePath);

                if (context.IO.File.Exists(userDbShmAppPath))
                {
                    var archiveUserDbShmAppPath = new RenraTec.Models.FilePathApp("Backup2_" + DateTime.UtcNow.ToString("yyyyMMdd_HHmmss") + ".gz");

                    context.IO.File.GZip(userDbShmAppPath, archiveUserDbShmAppPath);

                    filePath2 = context.IO.Path.GetFilePathDevice(archiveUserDbShmAppPath).ToString();
                    fileName2 = "UserDatabase_UserID_" + Global.navigationState.ClientDeviceUserDB.userid.ToString() + "_ClientDeviceID_" + Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString() + ".db-shm.gz";
                }

                // The "-wal" companion works the same way in slot 3.
                var userDbWalDevicePath = new RenraTec.Models.FilePathDevice(context.UserDatabase.DBPath() + "-wal");
                var userDbWalAppPath = context.IO.Path.GetFilePathApp(userDbWalDevicePath);

                if (context.IO.File.Exists(userDbWalAppPath))
                {
                    var archiveUserDbWalAppPath = new RenraTec.Models.FilePathApp("Backup3_" + DateTime.UtcNow.ToString("yyyyMMdd_HHmmss") + ".gz");

                    context.IO.File.GZip(userDbWalAppPath, archiveUserDbWalAppPath);

                    filePath3 = context.IO.Path.GetFilePathDevice(archiveUserDbWalAppPath).ToString();
                    fileName3 = "UserDatabase_UserID_" + Global.navigationState.ClientDeviceUserDB.userid.ToString() + "_ClientDeviceID_" + Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString() + ".db-wal.gz";
                }

                deleteSourceFile = true;
            }
            else if (uploadType =="FileSyncDatabase")
            {
                var fileSyncDbDevicePath = new RenraTec.Models.FilePathDevice(context.FileSyncDatabase.DBPath());
                var fileSyncDbAppPath = context.IO.Path.GetFilePathApp(fileSyncDbDevicePath);

                var archiveFileSyncDbAppPath = new RenraTec.Models.FilePathApp("Backup_" + DateTime.UtcNow.ToString("yyyyMMdd_HHmmss") + ".gz");

                context.IO.File.GZip(fileSyncDbAppPath, archiveFileSyncDbAppPath);

                filePath1 = context.IO.Path.GetFilePathDevice(archiveFileSyncDbAppPath).ToString();
                fileName1 = "FileSyncDatabase_UserID_" + Global.navigationState.ClientDeviceUserDB.userid.ToString() + "_ClientDeviceID_" + Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString() + ".db.gz";

                var fileSyncDbShmDevicePath = new RenraTec.Models.FilePathDevice(context.FileSyncDatabase.DBPath() + "-shm");
                var fileSyncDbShmAppPath = context.IO.Path.GetFilePathApp(fileSyncDbShmDevicePath);

                if (context.IO.File.Exists(fileSyncDbShmAppPath))
                {
                    var archiveFileSyncDbShmAppPath = new RenraTec.Models.FilePathApp("Backup2_" + DateTime.UtcNow.ToString("yyyyMMdd_HHmmss") + ".gz");

                    context.IO.File.GZip(fileSyncDbShmAppPath, archiveFileSyncDbShmAppPath);

                    filePath2 = context.IO.Path.GetFilePathDevice(archiveFileSyncDbShmAppPath).ToString();
                    fileName2 = "FileSyncDatabase_UserID_" + Global.navigationState.ClientDeviceUserDB.userid.ToString() + "_ClientDeviceID_" + Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString() + ".db-shm.gz";
                }

                var fileSyncDbWalDevicePath = new RenraTec.Models.FilePathDevice(context.FileSyncDatabase.DBPath() + "-wal");
                var fileSyncDbWalAppPath = context.IO.Path.GetFilePathApp(fileSyncDbWalDevicePath);

                if (context.IO.File.Exists(fileSyncDbWalAppPath))
                {
                    var archiveFileSyncDbWalAppPath = new RenraTec.Models.FilePathApp("Backup3_" + DateTime.UtcNow.ToString("yyyyMMdd_HHmmss") + ".gz");

                    context.IO.File.GZip(fileSyncDbWalAppPath, archiveFileSyncDbWalAppPath);

                    filePath3 = context.IO.Path.GetFilePathDevice(archiveFileSyncDbWalAppPath).ToString();
                    fileName3 = "FileSyncDatabase_UserID_" + Global.navigationState.ClientDeviceUserDB.userid.ToString() + "_ClientDeviceID_" + Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString() + ".db-wal.gz";
                }

                deleteSourceFile = true;
            }
            else if (uploadType == "GlobalDatabase")
            {
                // Unlike the two branches above, the main file and any present companions go into
                // one archive through ArchiveHelper_Manager, so only slot 1 is uploaded.
                var sourceFilesAppPaths = new List<RenraTec.Models.FilePathApp>();

                var globalDbDevicePath = new RenraTec.Models.FilePathDevice(context.GlobalDatabase.DBPath());
                var globalDbAppPath = context.IO.Path.GetFilePathApp(globalDbDevicePath);
                sourceFilesAppPaths.Add(globalDbAppPath);

                var globalDbShmDevicePath = new RenraTec.Models.FilePathDevice(context.GlobalDatabase.DBPath() + "-shm");
                var globalDbShmAppPath = context.IO.Path.GetFilePathApp(globalDbShmDevicePath);
                if (context.IO.File.Exists(globalDbShmAppPath))
                {
                    sourceFilesAppPaths.Add(globalDbShmAppPath);
                }

                var globalDbWalDevicePath = new RenraTec.Models.FilePathDevice(context.GlobalDatabase.DBPath() + "-wal");
                var globalDbWalAppPath = context.IO.Path.GetFilePathApp(globalDbWalDevicePath);
                if (context.IO.File.Exists(globalDbWalAppPath))
                {
                    sourceFilesAppPaths.Add(globalDbWalAppPath);
                }

                var archiveFileSyncDbAppPath = new RenraTec.Models.FilePathApp("Backup_" + DateTime.UtcNow.ToString("yyyyMMdd_HHmmss") + ".gz");

                ArchiveHelper_Manager.ArchiveFiles(sourceFilesAppPaths, archiveFileSyncDbAppPath);

                filePath1 = context.IO.Path.GetFilePathDevice(archiveFileSyncDbAppPath).ToString();
                // Keeps the ".db.gz" suffix even when the archive also holds the companion files.
                fileName1 = "GlobalDatabase_UserID_" + Global.navigationState.ClientDeviceUserDB.userid.ToString() + "_ClientDeviceID_" + Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString() + ".db.gz";

                deleteSourceFile = true;
            }
            else if (uploadType == "DirectoryListing")
            {
                // The listing is written as plain text with a .txt name and is not compressed.
                var directoryListingText = DirectoryHelper.GetDirectoryListing(Global.dataDirectory);

                var archiveFileSyncDbAppPath = new RenraTec.Models.FilePathApp("Backup_" + DateTime.UtcNow.ToString("yyyyMMdd_HHmmss") + ".txt");

                context.IO.File.WriteAllText(archiveFileSyncDbAppPath, directoryListingText);

                filePath1 = context.IO.Path.GetFilePathDevice(archiveFileSyncDbAppPath).ToString();
                fileName1 = "DirectoryListing_UserID_" + Global.navigationState.ClientDeviceUserDB.userid.ToString() + "_ClientDeviceID_" + Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString() + ".txt";

                deleteSourceFile = true;
            }

            // Only uploadSucceeded1 decides the message shown; the results for slots 2 and 3 are
            // recorded but not reported.
            var uploadSucceeded1 = false;
            var uploadSucceeded2 = false;
            var uploadSucceeded3 = false;

            // The uploads run one after another on a thread-pool thread, in slot order. The
            // continuation is scheduled on the synchronization context captured here, so the
            // property changes, dialogs and deletes happen on that context. It also runs when the
            // upload task faults: an exception before slot 1 finishes leaves uploadSucceeded1
            // false, and the failure message is shown.
            System.Threading.Tasks.Task.Factory.StartNew(() => {
                uploadSucceeded1 = ss.UploadDiagnosticFile(filePath1, fileName1);

                if (filePath2 != "")
                {
                    uploadSucceeded2 = ss.UploadDiagnosticFile(filePath2, fileName2);
                }

                if (filePath3 != "")
                {
                    uploadSucceeded3 = ss.UploadDiagnosticFile(filePath3, fileName3);
                }
            }).ContinueWith(async (Task t1) =>
            {
                // The guard is cleared before the result dialog, so the other buttons work again
                // while the message is on screen.
                UploadInProgress = false;
                CommandHandlerIsRunning = false;

                if (uploadSucceeded1)
                {
                    await navigationState.navigationCoordinator.DisplayMessage("Upload Succeeded!",
                        "Files were uploaded to JalmeDor", "Ok", "", null, null);
                }
                else
                {
                    await navigationState.navigationCoordinator.DisplayMessage("Upload Failed!", 
                        "Files failed to upload", "Ok", "", null, null);
                }

                // Deletion happens only after the result message call completes, and removes only
                // the local archives; the databases themselves are never touched.
                if (deleteSourceFile)
                {
                    // Slot 1 is checked only with File.Exists, which returns false for an empty
                    // path, so an unrecognized type does not throw here.
                    if (File.Exists(filePath1))
                    {
                        File.Delete(filePath1);
                    }
                    if (filePath2 != "" && File.Exists(filePath2))
                    {
                        File.Delete(filePath2);
                    }
                    if (filePath3 != "" && File.Exists(filePath3))
                    {
                        File.Delete(filePath3);
                    }
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Uses the same guard as the other buttons, so navigating home is refused while an upload
        /// or prompt holds it; the guard is cleared again after Home completes.
        /// </summary>
        public override ICommand HomeButtonClicked
        {
            get
            {
                return new Command(async () =>
                {
                    if (CommandHandlerIsRunning)
                    {
                        return;
                    }

                    CommandHandlerIsRunning = true;
                    await navigationState.navigationCoordinator.Home();
                    CommandHandlerIsRunning = false;
                });
            }
        }

        /// <summary>
        /// Built on first access from the global navigation state at that moment; later reads
        /// return the same instance, even if that state changes.
        /// </summary>
        public Diagnostics_SupportQueries_Controller SupportQueriesController
        {
            get
            {
                if (supportQueriesController == null)
                {
                    var clientDeviceUser = new ClientDeviceUser(Global.navigationState.DataContext, Global.navigationState.ClientDeviceUserDB.clientdeviceuserid);

                    supportQueriesController = new Diagnostics_SupportQueries_Controller(clientDeviceUser, Global.navigationState.CropRecordsServer,
                                                    Global.navigationState.globalDatabase, Global.navigationState.userDatabase, Global.navigationState.fileSyncDatabase);
                }
                return supportQueriesController;
            }
        }

        /// <summary>
        /// This command has no CommandHandlerIsRunning guard. Run is called on the calling thread,
        /// and the thank-you message follows whenever it returns without throwing.
        /// </summary>
        public ICommand RunSupportQueriesButtonPressed
        {
            get
            {
                return new Command(async () => {

                    SupportQueriesController.Run();

                    await navigationState.navigationCoordinator.DisplayMessage("Thank you!", "Queries Run Successfully", "Ok", "", null, null);
                });
            }
        }

    }
}
