/*
 * Runs one sync session for the current user on a device. Run resets the shared SyncStatus
 * counters, then calls RegularSync synchronously: it registers the device if needed, exchanges
 * records with the server, applies them locally and downloads attached files. RegularSync writes
 * each stage to syncStatus.state so listeners can follow progress, and gates every later stage on
 * the SyncServer's syncErrors flag and on the cancellation token. If requested, Run then awaits
 * FileSync, which makes sure file-sync settings, a cache directory, one root folder constant,
 * default filters and standard rules exist before starting the file sync client. FileSync depends
 * on the dataContext that Run stores first.
 */
using System;
using System.Threading;
using System.IO.Compression;
using System.Net.Http;
using System.IO;
using System.Globalization;
using System.Threading.Tasks;
using SQLite;
using Xamarin.Forms;
using Newtonsoft.Json;
using Environment = System.Environment;
using System.Net.Http.Headers;
using RenraTec;
using NLog;
using RenraTec.Models;
using RenraTec.FileSync;
using RenraTec.Models.FileSync;
using System.Linq;
using System.Diagnostics.Contracts;
using RenraTec.Timing;
using Microsoft.Extensions.Logging;
using System.Diagnostics.CodeAnalysis;
using Xamarin.Essentials;
using Microsoft.Data.Sqlite;
using CyvaVan;

namespace BelroVan
{
    public class SyncProgressLogic
    {
        /// <summary>
        /// Replaced with a new SyncServer on each RegularSync call; its syncErrors flag decides
        /// which later stages run.
        /// </summary>
        SyncServer ss;
        SyncStatus syncStatus;
        /// <summary>
        /// Assigned by Run before FileSync reads it, so FileSync must not be called before Run.
        /// </summary>
        private CRDataContext dataContext;
        private DevicePlatform platform;
        private CRFileSyncClient fileSyncClient;
        public ClientDeviceUser clientDeviceUser;

        public SyncProgressLogic(SyncStatus syncStatus, DevicePlatform platform, CRFileSyncClient fileSyncClient, ClientDeviceUser clientDeviceUser)
        {
            this.syncStatus = syncStatus;
            this.platform = platform;
            this.fileSyncClient = fileSyncClient;
            this.clientDeviceUser = clientDeviceUser;
        }

        /// <summary>
        /// Wipes the user's local data in a fixed order: files, then tables, then a fresh empty
        /// database for this user.
        /// </summary>
        public void resetServer(ClientDeviceUserDB clientDeviceUserDb)
        {
            UserDatabase ud = Global.navigationState.userDatabase;
            ud.deleteLocalFiles();
            ud.dropTables();

            ud.createDatabase(false, clientDeviceUserDb);

        }

        /// <summary>
        /// Passes the user's id to the user database so queued upload items are sent again on the
        /// next sync.
        /// </summary>
        public void resetSyncErrors(ClientDeviceUserDB clientDeviceUserDB)
        {
            UserDatabase ud = Global.navigationState.userDatabase;
            ud.ResendUploadQueueItems(clientDeviceUserDB.userid);
        }

        /// <summary>
        /// RegularSync runs synchronously, so the caller's thread blocks until the record sync
        /// ends. Only FileSync is awaited. Any exception is logged and swallowed, so Run never
        /// throws to its caller.
        /// </summary>
        public async Task Run(CancellationTokenSource cancellationTokenSource, CRDataContext dataContext, bool fileSyncRequired)
        {
            try
            {
                this.dataContext = dataContext;
                
                // Reset Sync Status
                syncStatus.state = SyncState.Starting;
                syncStatus.recordsUploadPending = 0;
                syncStatus.recordsUploaded = 0;
                syncStatus.recordsDownloaded = 0;
                syncStatus.recordsProcessed = 0;
                // filesToUploadPending and filesUploaded are not reset here, so they keep their
                // values from earlier runs.
                syncStatus.filesDownloadPending = 0;
                syncStatus.filesDownloaded = 0;
                syncStatus.fileSyncState = SyncState.Stopped;

                if (cancellationTokenSource.Token.IsCancellationRequested)
                    return;

                RegularSync(cancellationTokenSource, clientDeviceUser.clientDeviceUserDB, dataContext.GlobalDatabase);
                if (cancellationTokenSource.Token.IsCancellationRequested)
                    return;


                // Done is set only when RegularSync reaches its end with no sync errors. Errors or
                // cancellation leave another state, so the newly created flags stay set.
                if (syncStatus.state == SyncState.Done)
                {
                    syncStatus.state = SyncState.Complete;

                    //reset newly created values to false.
                    FileReferenceDB_Manager.ClearNewlyCreatedFlags();

                }

                if (cancellationTokenSource.Token.IsCancellationRequested)
                    return;

                // File sync runs even if the record sync ended in error; only cancellation stops
                // it.
                if (fileSyncRequired)
                {
                    await FileSync(cancellationTokenSource).ConfigureAwait(false);
                }
            }
            catch
            {
                Global.Logger?.LogError("SyncProgressLogic.Run( ) EXCEPTION");
            }
        }


        private async Task FileSync(CancellationTokenSource cancellationTokenSource)
        {
            try
            {
                if (cancellationTokenSource.Token.IsCancellationRequested)
                    return;

                syncStatus.fileSyncState = SyncState.Starting;

                DateTime start = DateTime.UtcNow;
                var fsSettingsRepo = dataContext.GetFileSyncSettingRepository();

                // A missing settings row is created with the Standard filter type and activated.
                // Enabled and MinimizeCaching are then forced on every run, whether the row is new
                // or existing.
                var fsSetting = await fsSettingsRepo.FileSyncSettings().ConfigureAwait(false);
                if (fsSetting == null)
                {
                    fsSetting = fsSettingsRepo.CreateNew();
                    fsSetting.DefaultFilterType = "Standard";
                    fsSetting.Activated = true;
                }

                fsSetting.Enabled = true;
                fsSetting.MinimizeCaching = false;

                await fsSetting.Save().ConfigureAwait(false);

                var fileSyncCacheDirectoryRepository = dataContext.GetFileSyncCacheDirectoryRepository();

                // A cache directory is added only when none exist. For example, with relative path
                // "abc" the path is abc/FileSync/FileSyncCache; with an empty one it is FileSync_
                // followed by the user name, then FileSyncCache.
                if ((await fileSyncCacheDirectoryRepository.FileSyncCacheDirectories().ConfigureAwait(false)).Count == 0) {
                    var fileSyncCacheDirectory = fileSyncCacheDirectoryRepository.CreateNew();
                    if (clientDeviceUser.clientDeviceUserDB.relative_filesyncdbpath == "") {
                        fileSyncCacheDirectory.DirectoryPath = CRPath.ToPlatformInvariantPath(Path.Combine("FileSync_" + clientDeviceUser.UserName, "FileSyncCache"));
                    }
                    else {
                        fileSyncCacheDirectory.DirectoryPath = CRPath.ToPlatformInvariantPath(Path.Combine(clientDeviceUser.clientDeviceUserDB.relative_filesyncdbpath, "FileSync", "FileSyncCache"));
                    }
                    
                    await fileSyncCacheDirectory.Save().ConfigureAwait(false);
                }

                var fileSyncFolderConstantRepository = dataContext.GetFileSyncFolderConstantRepository();

                var fileSyncFolderConstants = await fileSyncFolderConstantRepository.FileSyncFolderConstants().ConfigureAwait(false);
                var fsRoots = (from t in fileSyncFolderConstants where t.FolderConstantName == "{RootDirectory}" select t).ToList();

                IFileSyncFolderConstant rootFolderConstant;
                // Duplicate root constants are removed: the first match is kept and every later
                // one is deleted, leaving exactly one.
                if (fsRoots.Count > 0) {
                    rootFolderConstant = fsRoots[0];
                    for (int i = 1; i < fsRoots.Count; i++) {
                        await fsRoots[i].Delete().ConfigureAwait(false);
                    }
                }
                else {
                    rootFolderConstant = fileSyncFolderConstantRepository.CreateNew();
                    rootFolderConstant.FolderConstantName = "{RootDirectory}";

                    if (clientDeviceUser.clientDeviceUserDB.relative_filesyncdbpath.Length == 0) {
                        rootFolderConstant.FolderConstantValue = new FilePathApp(CRPath.ToPlatformInvariantPath("FileSync_" + clientDeviceUser.UserName));
                    }
                    else {
                        rootFolderConstant.FolderConstantValue = new FilePathApp(
                            CRPath.ToPlatformInvariantPath(Path.Combine(clientDeviceUser.clientDeviceUserDB.relative_filesyncdbpath, "FileSync")));
                    }
                    
                    await rootFolderConstant.Save().ConfigureAwait(false);
                    // The root directory is created only with a new constant. An existing
                    // constant's directory is not checked.
                    this.dataContext.IO.Directory.CreateDirectory(rootFolderConstant.FolderConstantValue);
                }

                // Default filters are set up once per settings row. A DefaultFilterType other than
                // the two checked names creates no filters but still sets the flag, so it is never
                // retried.
                if (!fsSetting.DefaultFiltersCreated) {
                    var filterRepository = dataContext.GetFileSyncFileFilterRepository();
                    if (fsSetting.DefaultFilterType == "Standard") {
                        await filterRepository.CreateDownloadEverythingFilters().ConfigureAwait(false);
                    }
                    else if (fsSetting.DefaultFilterType == "DownloadNothing") {
                        await filterRepository.CreateDownloadNothingFilters().ConfigureAwait(false);
                    }

                    fsSetting.DefaultFiltersCreated = true;
                    await fsSetting.Save().ConfigureAwait(false);
                }

                var ruleRepository = dataContext.GetFileSyncRuleRepository();
                // Standard rules are requested on every run, not just the first.
                await ruleRepository.CreateStandardRules().ConfigureAwait(false);

                if (cancellationTokenSource.Token.IsCancellationRequested)
                    return;

                // This time covers only the configuration steps above, not the file transfer.
                TimeSpan span1 = DateTime.UtcNow - start;
                Global.Logger?.LogInformation("ConfigureAvailableTopics completed in " + span1.TotalMilliseconds.ToString(CultureInfo.InvariantCulture) + " Milliseconds");

                try
                {
                    DateTime fs_start = DateTime.UtcNow;
                    await fileSyncClient.StartFileSync(null, cancellationTokenSource).ConfigureAwait(false);
                    TimeSpan spanfs = DateTime.UtcNow - fs_start;
                    Global.Logger?.LogInformation("FileSync.StartFileSync completed in " + spanfs.TotalMilliseconds.ToString(CultureInfo.InvariantCulture) + " Milliseconds");
                    Global.Logger?.LogError("SyncProgressLogic - FileSync " + TimingAnalyzer.Results());
                }
                catch (Exception e)
                {
                    // ignore exceptions in this call - they are just for debugging
                    dataContext.Logger.Error("filesyncclient.StartFileSync(); ERROR:" + e.ToString());
                }
            }
            catch
            {
            }
        }

        public bool cancel()
        {
            return false;
        }

        /// <summary>
        /// Stage order: count pending work, register, server sync, local update, file download.
        /// syncStatus.state moves through each stage. An early return skips the final mapping
        /// below, so cancellation leaves the last intermediate state.
        /// </summary>
        public void RegularSync( CancellationTokenSource cancellationTokenSource, ClientDeviceUserDB clientDeviceUserDb, GlobalDatabase globalDatabase)
        {
            try
            {
                // The same flag set is used for both pending-file counts and the download call, so
                // the counts match what is downloaded.
                DownloadFileType fileTypes = DownloadFileType.WeedObservationMaps | DownloadFileType.WeedObservationNoteFiles | DownloadFileType.FarmNoteFiles;

                if (cancellationTokenSource.Token.IsCancellationRequested)
                    return;


                //make sure our subscribers are up to date and aware we are working
                UserDatabase ud = Global.navigationState.userDatabase;
                syncStatus.recordsUploadPending = ud.getNumberOfUploadRecord(clientDeviceUserDb);
                syncStatus.filesDownloadPending = ud.getNumOfTotalFileToDownload(fileTypes);
                

                if (cancellationTokenSource.Token.IsCancellationRequested)
                    return;


                ss = new SyncServer(Global.navigationState.CropRecordsServer);

                bool deviceIsRegistered = ClientDeviceUserDB_Manager.HaveDeviceRegistered(clientDeviceUserDb, globalDatabase);

                if (!deviceIsRegistered)
                {
                    // When registration fails, returning here skips the mapping at the end. The
                    // state therefore stays Error rather than becoming ErroredDone.
                    if (ss.registerDevice(cancellationTokenSource.Token))
                        syncStatus.state = SyncState.Registered;
                    else
                    {
                        syncStatus.state = SyncState.Error;
                        ss.syncErrors = true;
                        return;
                    }
                }
                

                //cancel this thread if the the user has cancelled
                if (cancellationTokenSource.Token.IsCancellationRequested)
                    return;
  
                // Server sync and local update run together. Any error found before this point
                // skips both stages.
                if (!ss.syncErrors)
                {
                    syncStatus.state = SyncState.RemoteSyncing;

                    //syncWithServer synchronously syncs the data with the server
                    ss.syncWithServer(syncStatus, cancellationTokenSource);
                    syncStatus.state = SyncState.RemoteSynced;

                    if (cancellationTokenSource.Token.IsCancellationRequested)
                        return;


                    //now we have all the data from the server, this updates local records
                    syncStatus.state = SyncState.LocalSyncing;
                    ss.updateLocalData();
                    syncStatus.state = SyncState.LocalSynced;
                }
     
                //cancel this thread if the the user has cancelled
                if (cancellationTokenSource.Token.IsCancellationRequested)
                    return;

               
                //at this point, we have all the data we need locally.
                if (!ss.syncErrors)
                {
                    // Counted again here, after local records were updated, rather than reusing
                    // the count taken before the sync.
                    syncStatus.filesDownloadPending = ud.getNumOfTotalFileToDownload(fileTypes);
                    syncStatus.state = SyncState.FilesDownloading;
                    ss.downloadFiles(fileTypes, cancellationTokenSource.Token, this.syncStatus);
                    syncStatus.state = SyncState.FilesDownloaded;
                }

                if (cancellationTokenSource.Token.IsCancellationRequested)
                    return;

   

                // Only runs when no sync error has been flagged.
                if (!ss.syncErrors)
                {
                    //This keeps the DB updated with froms that were added in offline mode using the GlobalFarm Object
                    Global.navigationState.theGlobalFarm = Global.navigationState.theGlobalFarm;
                }


                if (ss.syncErrors)
                    syncStatus.state = SyncState.Error;
            }
            catch (Exception ex)
            {
                Global.Logger?.LogError("SyncProgressLogic.syncThread( ) EXCEPTION");

                Console.WriteLine("SyncProgressLogic.syncThread( ) EXCEPTION:" + ex.ToString());
                syncStatus.state = SyncState.Error;
                return;
            }
            
            // Maps the final state: any flagged error becomes ErroredDone, and everything else
            // becomes Done. Run then turns Done into Complete.
            if (syncStatus.state == SyncState.Error)
                syncStatus.state = SyncState.ErroredDone;
            else
                syncStatus.state = SyncState.Done;

            return;
        }
    }
}
