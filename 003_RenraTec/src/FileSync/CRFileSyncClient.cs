/*
 * Runs client-side file synchronization for one device user. Setup loads repositories, settings
 * and the server chain from the data context. StartFileSync then checks a series of gates before
 * FileSync runs fixed stages in order: topic configuration, maintenance, topic moves, filters,
 * server changes, the local crawl, local changes, uploads, downloads and copying cached files.
 * Most stages feed topics or files into a pipeline and wait for it, while a shared status object
 * holds the stage and counters. Stops work through the cancellationSource field, which every stage
 * checks. DownloadS3File, CopyLocalFile and UploadS3File each handle one transfer request and
 * return the updated cached-file row.
 */
using System;
using System.Threading;
using RenraTec.Sync;
using RenraTec.Models;
using RenraTec.Models.FileSync;
using System.Linq;
using System.Collections.Generic;
using System.Collections.Concurrent;
using RenraTec.S3;
using RenraTec.Helper;
using RenraTec.Logging;
using RenraTec.Timing;
using NLog;
using System.Diagnostics;
using System.Threading.Tasks;

namespace RenraTec.FileSync
{
    /// <summary>
    /// One instance holds one device user's sync state. StartFileSync and the auto-sync loop only
    /// begin a run when the stage is NotStarted or SyncComplete, so within one instance a second
    /// run does not start while another is in progress.
    /// </summary>
    public class CRFileSyncClient
    {
        /// <summary>
        /// These server objects are built in Setup from the device user's server name and stay null
        /// until then. Every pass-through method that calls _FSServer therefore needs Setup to have
        /// finished.
        /// </summary>
        FileSyncServer _FSServer;
        IClientDeviceUser _ClientDeviceUser;
        ServerInfo _ServerInfo;
        CropRecordsServer _CropRecordsServer;

        /// <summary>
        /// The caller supplies this status object, and it is handed to every pipeline. The stage,
        /// stage code, counters, error messages, byte totals and last-completed time are all
        /// written through it, so a user interface holding the same object sees progress as it
        /// happens.
        /// </summary>
        FileSyncStatusStruct _FileSyncStatus;

        public FileSyncStatusStruct FileSyncStatus { get { return _FileSyncStatus; } }

        public FileSyncCache FileSyncCache { get { return fileSyncCache; } }

        /// <summary>
        /// SetupFileSyncCache replaces this cache object on each call, and it is null until the
        /// first call. UploadS3File, CopyCachedFiles and the farm filter methods use it as it
        /// stands, so a run or a setup call must come first.
        /// </summary>
        FileSyncCache fileSyncCache;

        ICRDataContext dataContext;

        /// <summary>
        /// Holds the path text of the {RootDirectory} folder constant, refreshed by Setup and
        /// SetupFileSync. It is empty when the constant is missing, and PurgeInactiveTopics then
        /// skips its folder deletions.
        /// </summary>
        public string RootDirectory = "";

        /// <summary>
        /// Both stop methods take this lock when they set StopRequested and cancel, and
        /// StartFileSync takes it when it clears the flag. The flag change and the cancel therefore
        /// happen as one step with respect to each other.
        /// </summary>
        object _lock = new object();
        bool StopRequested;

        /// <summary>
        /// The constructor replaces this default. Setup then overwrites the parallel transfer
        /// counts and the topic selection from the stored settings, and turns directory
        /// shortcutting off on mobile clients.
        /// </summary>
        CRFileSyncClientOptions fileSyncClientOptions = new CRFileSyncClientOptions();

        public ICRDataContext CRDataContext { get { return dataContext; } }

        /// <summary>
        /// Returns Guid.Empty when the client was built without a device user instead of throwing.
        /// </summary>
        public Guid ClientDeviceUserID
        {
            get
            {
                if (_ClientDeviceUser != null)
                {
                    return _ClientDeviceUser.ClientDeviceUserID;
                }
                return Guid.Empty;

            }
        }

        /// <summary>
        /// StartFileSync and DownloadFileSyncFiles replace this source at the start of each call.
        /// Each pipeline receives whichever instance is current when it is built, and the many
        /// IsCancellationRequested checks read this field. StopFileSync,
        /// StopSynchingAndDisableAutoFileSync and DownloadS3File (after too many failed downloads)
        /// call Cancel on it.
        /// </summary>
        CancellationTokenSource cancellationSource = new CancellationTokenSource();


        /// <summary>
        /// Setup fills every repository reference from the data context. They are null before Setup
        /// runs, so any member that reads them has that call as a precondition.
        /// </summary>
        IFileSyncTopicRepository fileSyncTopicRepository;
        IFileSyncTopicHistoryRepository fileSyncTopicHistoryRepository;
        IFileSyncFileRepository fileSyncFileRepository;
        IFileSyncSettingRepository fileSyncSettingRepository;
        IFileSyncFolderConstantRepository fileSyncFolderConstantRepository;
        IFileSyncCacheDirectoryRepository fileSyncCacheDirectoryRepository;
        IFileSyncSavedStatusRepository fileSyncSavedStatusRepository;
        IContactRepository contactRepository;
        IFileSyncFileFilterRepository fileSyncFileFilterRepository;
        IFileSyncCachedFileRepository fileSyncCachedFileRepository;
        IFileSyncMaintenanceRepository fileSyncMaintenanceRepository;
        IFileSyncDirectoryChangedTimeRepository fileSyncDirectoryChangedTimeRepository;
        IFileSyncTopicDirectoryExclusionRepository fileSyncTopicDirectoryExclusionRepository;

        CredentialsManager _CredentialsManager;

        /// <summary>
        /// Setup creates this object with the data context and passes it to each GetLocalChanges
        /// pipeline. WriteOutGetLocalChangesPipelineDiagnostics accepts it being null before Setup.
        /// </summary>
        public FileSync_GetLocalChanges_Pipeline_Diagnostics getLocalChangesPipelineDiagnostics;

        public Task DatabaseHelper { get; private set; }

        public ConcurrentDictionary<Guid, RemoveFiles_Status> RemoveFilesForFarmRequests = new ConcurrentDictionary<Guid, RemoveFiles_Status>();
        public ConcurrentDictionary<Guid, ReEnableFiles_Status> ReEnableFilesForFarmRequests = new ConcurrentDictionary<Guid, ReEnableFiles_Status>();

        public IFileSyncDirectoryMonitor FileSyncDirectoryMonitor { get { return _FileSyncDirectoryMonitor; } }

        private IFileSyncDirectoryMonitor _FileSyncDirectoryMonitor;
        string assemblyVersion;

        /// <summary>
        /// Builds options that turn off tracing of local-change processing and set the given client
        /// type. Every other option keeps the defaults of a new CRFileSyncClientOptions, and Setup
        /// later adjusts some of them.
        /// </summary>
        public CRFileSyncClient(IClientDeviceUser cdu, FileSyncStatusStruct fileSyncStatus, IFileSyncDirectoryMonitor fileSyncDirectoryMonitor, ICRDataContext dataContext, CRFileSyncClientType crFileSyncClientType, string assemblyVersion)
        {
            CRFileSyncClientOptions csfsc = new CRFileSyncClientOptions();
            csfsc.TraceProcessLocalChanges = false;
            csfsc.ClientType = crFileSyncClientType;
            CRFileSyncClientConstructor(cdu, fileSyncStatus, fileSyncDirectoryMonitor, dataContext, csfsc, assemblyVersion);
        }

        /// <summary>
        /// Keeps the caller's options object as supplied. Setup later writes stored settings into
        /// it.
        /// </summary>
        public CRFileSyncClient(IClientDeviceUser cdu, FileSyncStatusStruct fileSyncStatus, IFileSyncDirectoryMonitor fileSyncDirectoryMonitor, ICRDataContext dataContext, CRFileSyncClientOptions crFileSyncClientOptions, string assemblyVersion)
        {
            CRFileSyncClientConstructor(cdu, fileSyncStatus, fileSyncDirectoryMonitor, dataContext, crFileSyncClientOptions, assemblyVersion);
        }

        /// <summary>
        /// Only stores references and does no I/O. The client is usable only after Setup is
        /// awaited.
        /// </summary>
        void CRFileSyncClientConstructor(IClientDeviceUser cdu, FileSyncStatusStruct fileSyncStatus, IFileSyncDirectoryMonitor fileSyncDirectoryMonitor, ICRDataContext dataContext, CRFileSyncClientOptions crFileSyncClientOptions, string assemblyVersion)
        {
            _ClientDeviceUser = cdu;
            _FileSyncStatus = fileSyncStatus;
            _FileSyncDirectoryMonitor = fileSyncDirectoryMonitor;
            this.dataContext = dataContext;
            this.assemblyVersion = assemblyVersion;
            this.fileSyncClientOptions = crFileSyncClientOptions;
        }

        /// <summary>
        /// Must be awaited once before any other member that uses a repository or the server. It
        /// fetches every repository, then builds ServerInfo, then CropRecordsServer, FileSyncServer
        /// and CredentialsManager, each from the one before. Last it loads the saved last-completed
        /// time, the stored settings and the root folder constant.
        /// </summary>
        public async Task Setup()
        {
            getLocalChangesPipelineDiagnostics = new FileSync_GetLocalChanges_Pipeline_Diagnostics(dataContext);
            fileSyncTopicRepository = dataContext.GetFileSyncTopicRepository();
            fileSyncTopicHistoryRepository = dataContext.GetFileSyncTopicHistoryRepository();
            fileSyncFileRepository = dataContext.GetFileSyncFileRepository();
            fileSyncSettingRepository = dataContext.GetFileSyncSettingRepository();
            fileSyncFolderConstantRepository = dataContext.GetFileSyncFolderConstantRepository();
            fileSyncCacheDirectoryRepository = dataContext.GetFileSyncCacheDirectoryRepository();
            fileSyncSavedStatusRepository = dataContext.GetFileSyncSavedStatusRepository();
            fileSyncFileFilterRepository = dataContext.GetFileSyncFileFilterRepository();
            fileSyncCachedFileRepository = dataContext.GetFileSyncCachedFileRepository();
            contactRepository = dataContext.GetContactRepository();
            fileSyncMaintenanceRepository = dataContext.GetFileSyncMaintenanceRepository();
            fileSyncDirectoryChangedTimeRepository = dataContext.GetFileSyncDirectoryChangedTimeRepository();
            fileSyncTopicDirectoryExclusionRepository = dataContext.GetFileSyncTopicDirectoryExclusionRepository();

            // The server chain is built in dependency order. FileSyncServer needs the
            // CropRecordsServer, and CredentialsManager needs the FileSyncServer.
            _ServerInfo = new Sync.ServerInfo(_ClientDeviceUser.ServerName);
            _CropRecordsServer = new CropRecordsServer(dataContext, _ServerInfo);
            _FSServer = new FileSyncServer(_ClientDeviceUser, _CropRecordsServer, dataContext);
            _CredentialsManager = new CredentialsManager(_FSServer);
            var FileSyncSavedStatus = await fileSyncSavedStatusRepository.Get().ConfigureAwait(false);
            DateTime LastSyncCompletedTime = DateTime.MinValue;
            // DateTime.MinValue.Ticks is 0. A negative stored tick count, which the DateTime
            // constructor would reject, therefore keeps the MinValue default, and a stored 0 also
            // yields MinValue.
            if (FileSyncSavedStatus.LastSyncCompletedTimeStamp >= DateTime.MinValue.Ticks)
            {
                LastSyncCompletedTime = new DateTime(FileSyncSavedStatus.LastSyncCompletedTimeStamp);
            }
            _FileSyncStatus.lastSyncCompletedTimeStamp = LastSyncCompletedTime;


            // When a settings row exists, it overrides the parallel download and upload counts,
            // the topic selection and the auto-sync flag in the status. When no row exists, the
            // options keep their constructor values.
            var filesyncset = await fileSyncSettingRepository.FileSyncSettings().ConfigureAwait(false);
            if (filesyncset != null)
            {
                fileSyncClientOptions.NumParallelDownloads = filesyncset.NumberOfParallelDownloads;
                fileSyncClientOptions.NumParallelUploads = filesyncset.NumberOfParallelUploads;
                fileSyncClientOptions.TopicSelection = filesyncset.TopicSelection;
                _FileSyncStatus.AutoFileSyncEnabled = filesyncset.AutoSync;
            }

            // Directory shortcutting is forced off on Android and iOS, whatever the incoming
            // options said.
            if (fileSyncClientOptions.ClientType == CRFileSyncClientType.Android || fileSyncClientOptions.ClientType == CRFileSyncClientType.iOS)
            {
                fileSyncClientOptions.EnableDirectoryShortcutting = false;
            }

            // RootDirectory becomes empty when the constant does not exist. That only affects
            // later code reading RootDirectory, such as PurgeInactiveTopics.
            var folderconst = await fileSyncFolderConstantRepository.GetFolderConstantByName("{RootDirectory}").ConfigureAwait(false);
            if (folderconst != null)
            {
                RootDirectory = folderconst.FolderConstantValue.ToString();
            }
            else
            {
                RootDirectory = "";
            }
        }

        /// <summary>
        /// Downloads one cached file from the file cache store and records timing, status text and
        /// cached-file flags on the request. The returned list holds the cached file, or is empty
        /// if anything throws. That includes a FileIdentifier shorter than six characters, which
        /// makes Substring throw into the catch.
        /// </summary>
        public async Task<List<IBaseRow_FastUpdate3>> DownloadS3File(CRFileSyncDownloadRequest downloadRequest, CredentialsManager credentialsManager, bool trace, ICRLogger logger)
        {
            List<IBaseRow_FastUpdate3> retval = new List<IBaseRow_FastUpdate3>();
            try
            {
                // Read credentials come from the CredentialsManager passed in, which may differ
                // from this client's _CredentialsManager.
                ICRSessionCredentials fileCacheReadCredentials = await credentialsManager.GetFileCacheReadCredentials();

                // The object key nests the identifier under its first 2, 4 and 6 characters. For
                // example, identifier a1b2c3d4e5 with folder F gives F/a1/a1b2/a1b2c3/a1b2c3d4e5.
                string firsttwo = downloadRequest.FileIdentifier.Substring(0, 2);
                string firstfour = downloadRequest.FileIdentifier.Substring(0, 4);
                string firstsix = downloadRequest.FileIdentifier.Substring(0, 6);
                if (trace)
                {
                    logger.Trace("CRFileSyncClient-->DownloadS3File FileIdentifier=" + downloadRequest.FileIdentifier + ",DestinationFilePath=" + downloadRequest.DestinationFilePath);
                }

                string keyPath = fileCacheReadCredentials.S3FolderName + "/" + firsttwo + "/" + firstfour + "/" + firstsix + "/" + downloadRequest.FileIdentifier;

                // Start and end timestamps bracket only the transfer call, so their difference is
                // the download time itself, excluding the availability check.
                downloadRequest.DownloadStartTimeStamp = DateTime.UtcNow;
                downloadRequest.DownloadStatus = "Starting To Download";

                // The expected SHA-1 checksum is passed along with the key and destination. The
                // boolean result alone chooses between the success and failure branches below.
                downloadRequest.Success = await dataContext.ICRS3.DownloadFileREST(fileCacheReadCredentials, keyPath, downloadRequest.DestinationFilePath, downloadRequest.Sha1CheckSum).ConfigureAwait(false);

                downloadRequest.DownloadEndTimeStamp = DateTime.UtcNow;
                downloadRequest.DownloadStatus = downloadRequest.Success ? "Download Succeeded" : "Download Failed";

                // On success the cached file moves from Downloading to Downloaded and gets
                // CopyingToDirectories set. The byte and file counters grow by the cached file's
                // recorded FileSize, not by bytes measured on disk.
                if (downloadRequest.Success)
                {
                    FileSyncStatus.AddToCounter("TotalBytesDownloaded", downloadRequest.fileSyncCachedFile.FileSize);
                    FileSyncStatus.IncrementCounter("NumberOfFilesDownloaded");
                    downloadRequest.fileSyncCachedFile.Downloading = false;
                    downloadRequest.fileSyncCachedFile.DownloadError = false;
                    downloadRequest.fileSyncCachedFile.Downloaded = true;
                    downloadRequest.fileSyncCachedFile.CopyingToDirectories = true;

                    if (trace)
                    {
                        logger.Trace("CRFileSyncClient-->DownloadS3File done downloading FileIdentifier=" + downloadRequest.FileIdentifier + ",DestinationFilePath=" + downloadRequest.DestinationFilePath);
                    }
                }
                else
                {
                    // After a failure the server is asked whether the file is available at all.
                    // This counts a file that is not yet on the server separately from a real
                    // transfer failure.
                    List<FileSyncServerFileIDAndAvailability> filesToCheckAvailable = new List<FileSyncServerFileIDAndAvailability>();
                    filesToCheckAvailable.Add(new FileSyncServerFileIDAndAvailability() { FileSyncServerFileID = downloadRequest.FileIdentifier, FileSize = downloadRequest.fileSyncCachedFile.FileSize });

                    bool FileIsAvailable = false;

                    downloadRequest.AskServerIfFileIsAvailableStatus = "Checking if File is Available";
                    downloadRequest.AskServerIfFileIsAvailableStartTimeStamp = DateTime.UtcNow;
                    // This is a synchronous server call made inside the async method, so the
                    // calling thread waits for the reply.
                    GetFileSyncFileAvailabilityResult checkresults = _FSServer.CheckIfFilesAreAvailable(filesToCheckAvailable);

                    downloadRequest.AskServerIfFileIsAvailableStatus = checkresults.Errors ? "Errors Checking if File is available" : "Checking if file is available";
                    downloadRequest.AskServerIfFileIsAvailableEndTimeStamp = DateTime.UtcNow;

                    // A reply with errors, or an empty file list, leaves FileIsAvailable false.
                    // Such failures are then counted as NumberOfFilesNotAvailableYet rather than
                    // as failed downloads.
                    if (!checkresults.Errors)
                    {
                        if (checkresults.FileList.Count > 0)
                        {
                            FileIsAvailable = checkresults.FileList[0].Available;
                        }
                    }

                    if (FileIsAvailable)
                    {
                        downloadRequest.AskServerIfFileIsAvailableStatus = "Available";
                        FileSyncStatus.IncrementCounter("NumberOfFilesFailedToDownload");
                        // The counter is checked after it is incremented. The 101st
                        // available-but-failed download in a run therefore cancels the whole run
                        // through the shared cancellationSource.
                        if (FileSyncStatus.GetValueOfCounter("NumberOfFilesFailedToDownload") > 100)
                        {
                            dataContext.Logger.Error("CRFileSyncClient DownloadS3File Cancelled because FileSyncStatus.NumberOfFilesFailedToDownload > 100");
                            cancellationSource.Cancel();
                        }
                        // Both failure kinds clear Downloading, set DownloadError and clear
                        // NeedsCopiedToDirectories, so this file is not copied out to topic
                        // directories.
                        downloadRequest.fileSyncCachedFile.Downloading = false;
                        downloadRequest.fileSyncCachedFile.DownloadError = true;
                        downloadRequest.fileSyncCachedFile.NeedsCopiedToDirectories = false;
                    }
                    else
                    {
                        downloadRequest.AskServerIfFileIsAvailableStatus = "Not Available";
                        FileSyncStatus.IncrementCounter("NumberOfFilesNotAvailableYet");
                        downloadRequest.fileSyncCachedFile.Downloading = false;
                        downloadRequest.fileSyncCachedFile.DownloadError = true;
                        downloadRequest.fileSyncCachedFile.NeedsCopiedToDirectories = false;
                    }
                    if (trace)
                    {
                        logger.Trace("CRFileSyncClient-->DownloadS3File failed to download FileIdentifier=" + downloadRequest.FileIdentifier + ",DestinationFilePath=" + downloadRequest.DestinationFilePath);
                    }
                }
                // The same cached-file object is returned whether the download succeeded or
                // failed, so the caller can save its updated flags either way.
                retval.Add(downloadRequest.fileSyncCachedFile);

            }
            catch
            {
                logger.Error("CRFileSyncClient Error3315-->DownloadS3File failed to download FileIdentifier=" + downloadRequest.FileIdentifier + ",DestinationFilePath=" + downloadRequest.DestinationFilePath);
            }
            return retval;
        }

        /// <summary>
        /// Fills a download request from a file already on disk instead of the network. The copy
        /// goes to DestinationFilePath plus .crtemp and is then moved into place, so the final name
        /// only appears once the copy is complete. An existing destination is not copied over; it
        /// is only compared by length.
        /// </summary>
        public async Task<List<IBaseRow_FastUpdate3>> CopyLocalFile(CRFileSyncDownloadRequest downloadRequest, IS3FileCacheClient s3FileCacheClient, FilePathApp filePath)
        {
            List<IBaseRow_FastUpdate3> retval = new List<IBaseRow_FastUpdate3>();

            // The work runs on the thread pool, so the synchronous file operations do not block
            // the caller. The list is filled inside the task and returned after it completes.
            await Task.Run(async () =>
            {
                try
                {
                    if (!dataContext.IO.File.Exists(downloadRequest.DestinationFilePath))
                    {
                        FilePathApp tempDestinationFilePath = new FilePathApp(downloadRequest.DestinationFilePath?.ToString() + ".crtemp");
                        // A temp file left by an earlier attempt is deleted first, after a warning
                        // in the log, with a 100 ms pause before the copy writes to the same name
                        // again.
                        if (dataContext.IO.File.Exists(tempDestinationFilePath))
                        {
                            dataContext.Logger.Error($"Warning992566 Deleted Temp tempDestinationFilePath={tempDestinationFilePath}");
                            dataContext.IO.File.Delete(tempDestinationFilePath);
                            await Task.Delay(100).ConfigureAwait(false);
                        }
                        dataContext.IO.File.Copy(filePath, tempDestinationFilePath, "trace1");
                        // The move renames within the same folder, so the destination name gets
                        // complete content in one step.
                        dataContext.IO.File.Move(tempDestinationFilePath, downloadRequest.DestinationFilePath);
                    }

                    ICRFileInfo sourceFileInfo = dataContext.IO.File.GetFileInfo(filePath);
                    ICRFileInfo destFileInfo = dataContext.IO.File.GetFileInfo(downloadRequest.DestinationFilePath);
                    // Success is set true only when both files exist with equal lengths, for
                    // example 2048 and 2048 bytes. With unequal lengths it keeps whatever value
                    // the request arrived with, and an exception sets it false.
                    if (sourceFileInfo.Exists && destFileInfo.Exists)
                    {
                        if (sourceFileInfo.Length == destFileInfo.Length)
                        {
                            downloadRequest.Success = true;
                        }
                    }
                }
                catch (Exception)
                {
                    downloadRequest.Success = false;
                }

                // A successful local copy, unlike DownloadS3File, does not set
                // CopyingToDirectories. A failure is always counted as a failed download, without
                // asking the server whether the file is available.
                if (downloadRequest.Success)
                {
                    FileSyncStatus.AddToCounter("TotalBytesDownloaded", downloadRequest.fileSyncCachedFile.FileSize);
                    FileSyncStatus.IncrementCounter("NumberOfFilesDownloaded");
                    downloadRequest.fileSyncCachedFile.Downloading = false;
                    downloadRequest.fileSyncCachedFile.DownloadError = false;
                    downloadRequest.fileSyncCachedFile.Downloaded = true;
                }
                else
                {
                    FileSyncStatus.IncrementCounter("NumberOfFilesFailedToDownload");
                    downloadRequest.fileSyncCachedFile.Downloading = false;
                    downloadRequest.fileSyncCachedFile.DownloadError = true;
                    downloadRequest.fileSyncCachedFile.NeedsCopiedToDirectories = false;
                }
                retval.Add(downloadRequest.fileSyncCachedFile);
            }).ConfigureAwait(false);
            return retval;

        }

        /// <summary>
        /// Uploads a batch synchronously, one request at a time, and writes a status into each
        /// request. It returns nothing and changes no cached-file flags, unlike UploadS3File.
        /// </summary>
        public void UploadFiles(List<CRFileSyncUploadRequest> UploadRequests)
        {
            foreach (var uploadRequest in UploadRequests)
            {


                FilePathApp filePath = uploadRequest.SourceFilePath;
                if (dataContext.IO.File.Exists(filePath))
                {
                    // An empty FileIdentifier means no checksum was supplied, so the file's SHA-1
                    // is computed here. The checksum and the length together identify the file to
                    // the server.
                    string sha1checksum = uploadRequest.FileIdentifier;
                    if (sha1checksum == "")
                    {
                        sha1checksum = dataContext.IO.File.SHA1CHecksum(filePath);
                    }
                    ICRFileInfo fi = dataContext.IO.File.GetFileInfo(filePath);


                    // The server returns an instance ID and an upload path. The bytes are sent to
                    // that path, and only then is the instance confirmed. Only confirmed uploads
                    // add to the uploaded file and byte counters.
                    GetFileSyncFileUploadPathResult UploadPathResult = _FSServer.GetFileSyncFileUploadPath(sha1checksum, fi.Length);
                    if (!UploadPathResult.Errors)
                    {
                        // When the server reports no errors but returns an empty instance ID or
                        // path, no branch assigns a status, so the request keeps the status it
                        // came with.
                        if (UploadPathResult.FileSyncFileInstanceID != Guid.Empty && UploadPathResult.FileSyncFileUploadPath != "")
                        {
                            {
                                bool uploadsuccess = dataContext.UploadFile(UploadPathResult.FileSyncFileUploadPath, filePath, fi.Length);
                                if (uploadsuccess)
                                {
                                    ConfirmFileSyncUploadsResult ConfirmUploadResult = _FSServer.ConfirmFileSyncFileUpload(UploadPathResult.FileSyncFileInstanceID);
                                    if (ConfirmUploadResult.Success)
                                    {
                                        uploadRequest.Status = CRFileSyncUploadRequestStatus.Success;
                                        _FileSyncStatus.IncrementCounter("NumberOfFilesUploaded");
                                        _FileSyncStatus.AddToCounter("TotalBytesUploaded", fi.Length);
                                    }
                                    else
                                    {
                                        uploadRequest.Status = CRFileSyncUploadRequestStatus.FailedToConfirm;
                                    }
                                }
                                else
                                {
                                    uploadRequest.Status = CRFileSyncUploadRequestStatus.FailedToUpload;
                                }
                            }
                        }
                    }
                    else
                    {
                        // In this method AlreadyExists is examined only when Errors is set.
                        // UploadS3File checks AlreadyExists first, regardless of Errors.
                        if (UploadPathResult.AlreadyExists)
                        {
                            uploadRequest.Status = CRFileSyncUploadRequestStatus.FileAlreadyUploaded;
                            _FileSyncStatus.IncrementCounter("NumberOfFilesAlreadyUploaded");
                        }
                        else
                        {
                            uploadRequest.Status = CRFileSyncUploadRequestStatus.Errors;
                            _FileSyncStatus.IncrementCounter("NumberOfFilesFailedToUpload");
                        }
                    }
                }
                else
                {
                    uploadRequest.Status = CRFileSyncUploadRequestStatus.FileDoesNotExist;
                }

            }
        }

        /// <summary>
        /// Uploads one cached file on the thread pool and returns it in a one-item list with
        /// updated flags. Every branch that completes sets includeInRetVal, so the list is empty
        /// only if an exception escapes. requestTiming collects elapsed milliseconds for the
        /// checksum, the path lookup, the upload and the confirm step under fixed keys.
        /// </summary>
        public async Task<List<IBaseRow_FastUpdate3>> UploadS3File(CRFileSyncUploadRequest uploadRequest, bool allowCompression, CRFileSyncRequestTiming requestTiming)
        {
            List<IBaseRow_FastUpdate3> retval = new List<IBaseRow_FastUpdate3>();
            await Task.Run(() =>
            {
                bool includeInRetVal = false;
                FilePathApp filePath = uploadRequest.SourceFilePath;
                if (dataContext.IO.File.Exists(filePath))
                {
                    // The timer wraps the checksum branch even when FileIdentifier was supplied,
                    // so in that case the recorded checksum time is close to zero.
                    Stopwatch gchecksumTime = Stopwatch.StartNew();
                    string sha1checksum = uploadRequest.FileIdentifier;
                    if (sha1checksum == "")
                    {
                        sha1checksum = dataContext.IO.File.SHA1CHecksum(filePath);
                    }
                    gchecksumTime.Stop();
                    requestTiming.AddGeneralTiming("dataContext.IO.File.SHA1CHecksum(SourceFilePath)", gchecksumTime.ElapsedMilliseconds);


                    ICRFileInfo fi = dataContext.IO.File.GetFileInfo(filePath);

                    Stopwatch gpathTime = Stopwatch.StartNew();
                    GetFileSyncFileUploadPathResult UploadPathResult = _FSServer.GetFileSyncFileUploadPath(sha1checksum, fi.Length);
                    gpathTime.Stop();
                    requestTiming.AddGeneralTiming("_FSServer.GetFileSyncFileUploadPath", gpathTime.ElapsedMilliseconds);
                    // AlreadyExists is tested before Errors. A server answer that sets both
                    // therefore counts as already uploaded and clears NeedsUploaded and Uploading
                    // without marking an error.
                    if (UploadPathResult.AlreadyExists)
                    {
                        uploadRequest.Status = CRFileSyncUploadRequestStatus.FileAlreadyUploaded;
                        _FileSyncStatus.IncrementCounter("NumberOfFilesAlreadyUploaded");
                        uploadRequest.fileSyncCachedFile.NeedsUploaded = false;
                        uploadRequest.fileSyncCachedFile.Uploading = false;
                        includeInRetVal = true;
                    }
                    else
                    {
                        if (!UploadPathResult.Errors)
                        {
                            // An error-free reply that lacks an instance ID or a path is handled
                            // as an error and logged as 334. A reply that reports a server error
                            // is logged as 335.
                            if (UploadPathResult.FileSyncFileInstanceID != Guid.Empty && UploadPathResult.FileSyncFileUploadPath != "")
                            {
                                {
                                    Stopwatch guploadTime = Stopwatch.StartNew();
                                    bool uploadsuccess = dataContext.UploadFile(UploadPathResult.FileSyncFileUploadPath, filePath, fi.Length);
                                    guploadTime.Stop();
                                    requestTiming.AddGeneralTiming("dataContext.UploadFile(", guploadTime.ElapsedMilliseconds);
                                    if (uploadsuccess)
                                    {
                                        Stopwatch gconfirmTime = Stopwatch.StartNew();
                                        ConfirmFileSyncUploadsResult ConfirmUploadResult = _FSServer.ConfirmFileSyncFileUpload(UploadPathResult.FileSyncFileInstanceID);
                                        gconfirmTime.Stop();
                                        requestTiming.AddGeneralTiming("_FSServer.ConfirmFileSyncFileUpload", gconfirmTime.ElapsedMilliseconds);
                                        if (ConfirmUploadResult.Success)
                                        {
                                            uploadRequest.Status = CRFileSyncUploadRequestStatus.Success;
                                            _FileSyncStatus.IncrementCounter("NumberOfFilesUploaded");
                                            _FileSyncStatus.AddToCounter("TotalBytesUploaded", fi.Length);
                                            uploadRequest.fileSyncCachedFile.NeedsUploaded = false;
                                            uploadRequest.fileSyncCachedFile.Uploading = false;
                                            uploadRequest.fileSyncCachedFile.Uploaded = true;
                                            includeInRetVal = true;
                                            // fileSyncCache must already be set up when an upload
                                            // succeeds here. With MinimizeCaching on, the cached
                                            // copy is removed from disk right after the confirmed
                                            // upload.
                                            if (fileSyncCache.MinimizeCaching)
                                            {
                                                fileSyncCache.RemoveFromDisk(uploadRequest.fileSyncCachedFile);
                                            }
                                        }
                                        else
                                        {
                                            // A failed confirm sets UploadError but leaves
                                            // NeedsUploaded and Uploading as they were. It is also
                                            // not counted in NumberOfFilesFailedToUpload.
                                            uploadRequest.Status = CRFileSyncUploadRequestStatus.FailedToConfirm;
                                            uploadRequest.fileSyncCachedFile.UploadError = true;
                                            dataContext.Logger.Error("CRFileSyncClient UploadS3File --> FailedToConfirm");
                                            includeInRetVal = true;
                                        }
                                    }
                                    else
                                    {
                                        uploadRequest.Status = CRFileSyncUploadRequestStatus.FailedToUpload;
                                        _FileSyncStatus.IncrementCounter("NumberOfFilesFailedToUpload");
                                        uploadRequest.fileSyncCachedFile.UploadError = true;
                                        dataContext.Logger.Error($"CRFileSyncClient UploadS3File --> FailedToUpload - {filePath}");
                                        includeInRetVal = true;
                                    }
                                }
                            }
                            else
                            {
                                uploadRequest.Status = CRFileSyncUploadRequestStatus.Errors;
                                _FileSyncStatus.IncrementCounter("NumberOfFilesFailedToUpload");
                                uploadRequest.fileSyncCachedFile.UploadError = true;
                                dataContext.Logger.Error("CRFileSyncClient UploadS3File --> UploadError 334");
                                includeInRetVal = true;
                            }
                        }
                        else
                        {
                            uploadRequest.Status = CRFileSyncUploadRequestStatus.Errors;
                            _FileSyncStatus.IncrementCounter("NumberOfFilesFailedToUpload");
                            uploadRequest.fileSyncCachedFile.UploadError = true;
                            dataContext.Logger.Error("CRFileSyncClient UploadS3File --> UploadError 335");
                            includeInRetVal = true;
                        }
                    }
                }
                else
                {
                    // A missing source file sets NeedsCopiedFromDirectories and UploadError. It
                    // clears NeedsUploaded, Uploading, CopyingToDirectories and
                    // CopyFromDirectoriesError, and counts as a failed upload.
                    uploadRequest.Status = CRFileSyncUploadRequestStatus.FileDoesNotExist;
                    _FileSyncStatus.IncrementCounter("NumberOfFilesFailedToUpload");
                    uploadRequest.fileSyncCachedFile.NeedsCopiedFromDirectories = true;
                    uploadRequest.fileSyncCachedFile.NeedsUploaded = false;
                    uploadRequest.fileSyncCachedFile.Uploading = false;
                    uploadRequest.fileSyncCachedFile.CopyingToDirectories = false;
                    uploadRequest.fileSyncCachedFile.CopyFromDirectoriesError = false;
                    uploadRequest.fileSyncCachedFile.UploadError = true;
                    dataContext.Logger.Error($"CRFileSyncClient UploadS3File --> UploadError 336 --> {filePath}");
                    includeInRetVal = true;
                }
                if (includeInRetVal)
                {
                    retval.Add(uploadRequest.fileSyncCachedFile);
                }
            }).ConfigureAwait(false);
            return retval;

        }

        /// <summary>
        /// These wrappers forward directly to FileSyncServer, so each needs Setup to have built
        /// _FSServer and each blocks until the server replies.
        /// </summary>
        public GetFileSyncFileUploadsRequiredResult CheckIfFileUploadsRequired(List<FileSyncFileIDAndSize> files)
        {
            return _FSServer.CheckIfFileUploadsRequired(files);
        }

        public GetFileSyncFileAvailabilityResult CheckIfFilesAvailableOnServer(List<FileSyncServerFileIDAndAvailability> files)
        {
            return _FSServer.CheckIfFilesAreAvailable(files);
        }

        public void AddFileSyncDirectoriesForFarm(Guid FarmID,int version)
        {
            _FSServer.AddFileSyncTopicsForFarm(FarmID,version);
        }

        public void AddFileSyncDirectoriesForCompany(Guid CompanyID)
        {
            _FSServer.AddFileSyncTopicsForCompany(CompanyID);
        }

        /// <summary>
        /// Asks for Mobile topics on Android and iOS, and Desktop topics for every other client
        /// type.
        /// </summary>
        public GetFileSyncTopicsResult GetTopicsFromServer()
        {
            var tt = "Mobile";
            if (this.fileSyncClientOptions.ClientType != CRFileSyncClientType.iOS && this.fileSyncClientOptions.ClientType != CRFileSyncClientType.Android)
            {
                tt = "Desktop";
            }

            return _FSServer.GetTopics(tt);
        }

        public GetFileSyncTopicsResult GetTopicsFromServer2()
        {
            var tt = "Mobile";
            if (this.fileSyncClientOptions.ClientType != CRFileSyncClientType.iOS && this.fileSyncClientOptions.ClientType != CRFileSyncClientType.Android)
            {
                tt = "Desktop";
            }

            return _FSServer.GetTopics2(tt);
        }

        /// <summary>
        /// For example, a Desktop client with TopicSelection All asks for DesktopAll, OnlySynched
        /// gives DesktopOnlySynched, and any other selection gives plain Desktop. Mobile clients
        /// ignore TopicSelection. topicTypes is forwarded unchanged.
        /// </summary>
        public GetFileSyncTopicsResult GetTopicsFromServer3(List<string> topicTypes)
        {
            var tt = "";
            if (this.fileSyncClientOptions.ClientType == CRFileSyncClientType.iOS || this.fileSyncClientOptions.ClientType == CRFileSyncClientType.Android)
            {
                tt = "Mobile";
            }
            else
            {
                tt = "Desktop";
                if (fileSyncClientOptions.TopicSelection == "All")
                {
                    tt = "DesktopAll";
                }
                else if (fileSyncClientOptions.TopicSelection == "OnlySynched")
                {
                    tt = "DesktopOnlySynched";
                }
            }
            List<string> ttl = topicTypes;
            return _FSServer.GetTopics3(tt, ttl);
        }

        public GetFileSyncTopicsChangedDatesResult GetTopicsChangedDates(List<Guid> fileSyncTopicIDs)
        {
            return _FSServer.GetTopicsChangedDates(fileSyncTopicIDs);
        }

        public GetFileSyncTopicHistoriesResult GetTopicHistories(Guid fileSyncTopicID, long opTimeStamp)
        {
            return _FSServer.GetTopicHistories(fileSyncTopicID, opTimeStamp);
        }


        //******************** Archive File methods ****************************************
        public GetFileSyncArchivesChangedDatesResult GetArchivesChangedDates(List<Guid> fileSyncTopicIDs)
        {
            return _FSServer.GetArchivesChangedDates(fileSyncTopicIDs);
        }

        public GetFileSyncArchiveHistoriesResult GetArchiveHistories(Guid fileSyncTopicID, long opTimeStamp)
        {
            return _FSServer.GetArchiveHistories(fileSyncTopicID, opTimeStamp);
        }
        //*********************************************************************************

        public FileSyncSubmitTopicChangesResult SubmitTopicFileChanges(List<FileSyncTopicChangeRequest_V1> Changes)
        {

            return _FSServer.SubmitTopicFileChanges(Changes);
        }

        public FileSyncSubmitTopicArchiveChangesResult SubmitTopicFileArchiveChanges(List<FileSyncTopicArchiveChangeRequest_V1> Changes)
        {

            return _FSServer.SubmitTopicArchiveFileChanges(Changes);
        }

        /// <summary>
        /// Runs one synchronization when none is in progress. Called in any other stage, it only
        /// logs start and finish. The gates run in a fixed order: root directory, login with a
        /// clock check, required update, device initialization, cache directory and enabled
        /// setting. A failing gate logs or queues a message and skips FileSync. currentStep records
        /// progress so the catch can report where an exception happened.
        /// </summary>
        public async Task StartFileSync(List<IFileSyncTopic> topicsToSync, CancellationTokenSource cancellationTokenSource)
        {
            // The device user is reloaded before anything else, so the login and update check
            // below read its current values.
            _ClientDeviceUser.Reload();
            int currentStep = 0;
            try
            {
                dataContext.Logger.Error("Starting FileSync");
                if (_FileSyncStatus.FileSyncStage == FileSyncStage.NotStarted || _FileSyncStatus.FileSyncStage == FileSyncStage.SyncComplete)
                {
                    currentStep = 1;
                    lock (_lock)
                    {
                        StopRequested = false;
                    }
                    currentStep = 2;
                    // A caller-supplied token source lets the caller cancel this run. Otherwise a
                    // fresh source replaces one that an earlier stop may have cancelled, which
                    // would end the new run at its first check.
                    if (cancellationTokenSource != null)
                    {
                        cancellationSource = cancellationTokenSource;
                    }
                    else
                    {
                        cancellationSource = new CancellationTokenSource();
                    }

                    currentStep = 3;
                    // Reset runs before the stage becomes Starting, so counters and messages from
                    // the previous run are cleared before any new ones are recorded.
                    _FileSyncStatus.Reset();
                    _FileSyncStatus.FileSyncStage = FileSyncStage.Starting;
                    currentStep = 4;
                    // The start time is saved before any gate. StartAutoFileSync compares against
                    // it, so even a run that fails a gate holds off the next automatic attempt for
                    // a full interval.
                    var filesyncsavedstatus = await fileSyncSavedStatusRepository.Get().ConfigureAwait(false);
                    filesyncsavedstatus.LastSyncStartedTimeStamp = DateTime.Now.Ticks;
                    await filesyncsavedstatus.Save().ConfigureAwait(false);


                    _FileSyncStatus.FileSyncStageCode = "1";

                    // This reads the root constant again instead of using RootDirectory, and reads
                    // its value directly. The constant must therefore exist, and SetupFileSync
                    // creates it.
                    var rootDirectoryConstant = await dataContext.GetFileSyncFolderConstantRepository().GetFolderConstantByName("{RootDirectory}").ConfigureAwait(false);
                    _FileSyncStatus.FileSyncStageCode = "2";


                    if (!dataContext.IO.Directory.Exists(rootDirectoryConstant.FolderConstantValue))
                    {
                        dataContext.Logger.Error("CRFileSyncClient StartFileSync - Root directory does not exist");
                        _FileSyncStatus.ErrorMessages.Enqueue("Error - Root directory does not exist");
                    }
                    else
                    {

                        _FileSyncStatus.FileSyncStageCode = "3";
                        currentStep = 5;
                        // LoginToServer queues its own error message on failure, so this branch
                        // only writes a trace.
                        if (LoginToServer())
                        {
                            _FileSyncStatus.FileSyncStageCode = "4";
                            if (cancellationSource.IsCancellationRequested) { return; }
                            // UpdatesRequired returns true only when the server says an update is
                            // mandatory. A server error or an optional update lets the sync
                            // continue.
                            if (!UpdatesRequired())
                            {
                                _FileSyncStatus.FileSyncStageCode = "5";
                                if (cancellationSource.IsCancellationRequested) { return; }

                                if (CheckThatClientDeviceIsInitialized())
                                {
                                    _FileSyncStatus.FileSyncStageCode = "6";
                                    if (cancellationSource.IsCancellationRequested) { dataContext.Logger.Debug("CRFileSyncClient StartFileSync cancellationSource.IsCancellationRequested==true"); return; }

                                    // This gate passes when at least one cache directory record
                                    // exists. SetupFileSyncCache uses only the first of them.
                                    if (await ClientIsConfiguredCorrectly().ConfigureAwait(false))
                                    {
                                        _FileSyncStatus.FileSyncStageCode = "7";
                                        if (await SynchingIsEnabled().ConfigureAwait(false))
                                        {
                                            _FileSyncStatus.FileSyncStageCode = "8";
                                            currentStep = 6;
                                            DateTime StartTime = DateTime.UtcNow;
                                            if (cancellationSource.IsCancellationRequested) { return; }
                                            currentStep = 7;
                                            _FileSyncStatus.FileSyncStageCode = "9";

                                            // All work of the run happens here. FileSync sets
                                            // SyncComplete itself when every stage finishes.
                                            await FileSync(topicsToSync).ConfigureAwait(false);
                                            currentStep = 8;

                                            TimeSpan synctime = DateTime.UtcNow - StartTime;
                                            dataContext.Logger.Debug("CRFileSyncClient  StartFileSync Done Synching " + synctime.Hours.ToString() + ":" + synctime.Minutes.ToString() + ":" + synctime.Seconds.ToString() + ":" + synctime.Milliseconds.ToString());
                                            // The timing summary is written to the debug log only
                                            // when the run was cancelled. A completed run logs its
                                            // timing inside FileSync.
                                            if (cancellationSource.IsCancellationRequested)
                                            {
                                                dataContext.Logger.Debug(RenraTec.Timing.TimingAnalyzer.Results());
                                            }
                                        }
                                        else
                                        {
                                            dataContext.Logger.Debug("CRFileSyncClient StartFileSync !SynchingIsEnabled()");
                                        }
                                    }
                                    else
                                    {
                                        dataContext.Logger.Debug("CRFileSyncClient StartFileSync !ClientIsConfiguredCorrectly");
                                    }
                                }
                                else
                                {
                                    dataContext.Logger.Debug("CRFileSyncClient StartFileSync -ClientDeviceIsNotInitialized");
                                }
                            }
                            else
                            {
                                dataContext.Logger.Debug("CRFileSyncClient StartFileSync - Updates Required");

                            }
                        }
                        else
                        {
                            CropRecordsCoreTrace.FileSyncTrace("CRFileSyncClient StartFileSync Could Not login to server");

                        }
                    }
                    // The cancellation returns above leave the method before this point. This
                    // block therefore runs only after the gate chain or FileSync finished, and any
                    // result other than SyncComplete is recorded as Stopped.
                    currentStep = 9;
                    if (_FileSyncStatus.FileSyncStage != FileSyncStage.SyncComplete)
                    {
                        _FileSyncStatus.FileSyncStage = FileSyncStage.Stopped;
                        _FileSyncStatus.Done();
                    }
                    currentStep = 10;
                }
            }
            catch (Exception ex)
            {
                dataContext.Logger.Error($"Error: CRFileSyncClient StartFileSync at step {currentStep} : {ex.ToString()}");
            }
            CropRecordsCoreTrace.FileSyncTrace($"CRFileSyncClient StartFileSync Finished currentStep={currentStep}");
        }

        /// <summary>
        /// Starts a background loop and returns at once. Each minute, while idle and with AutoSync
        /// on, the loop starts a run when both the last completed and the last started times are
        /// older than AutoSyncInterval minutes. An exception ends the loop, and calling this method
        /// twice starts two loops.
        /// </summary>
        public void StartAutoFileSync()
        {
            Task.Run(async () =>
            {
                try
                {
                    while (true)
                    {
                        if (_FileSyncStatus.FileSyncStage == FileSyncStage.NotStarted || _FileSyncStatus.FileSyncStage == FileSyncStage.SyncComplete)
                        {
                            var status = await fileSyncSavedStatusRepository.Get().ConfigureAwait(false);
                            var setting = await fileSyncSettingRepository.FileSyncSettings().ConfigureAwait(false);

                            // Settings are reread on every pass, so turning AutoSync off takes
                            // effect within a minute without stopping the loop.
                            if (setting.AutoSync)
                            {
                                DateTime LastSyncCompletedTime = DateTime.MinValue;
                                if (status.LastSyncCompletedTimeStamp >= DateTime.MinValue.Ticks)
                                {
                                    LastSyncCompletedTime = new DateTime(status.LastSyncCompletedTimeStamp);
                                }

                                DateTime LastSyncStartedTime = DateTime.MinValue;
                                if (status.LastSyncStartedTimeStamp >= DateTime.MinValue.Ticks)
                                {
                                    LastSyncStartedTime = new DateTime(status.LastSyncStartedTimeStamp);
                                }

                                // For example, an interval of 60 at 10:00 gives a cutoff of 09:00.
                                // A last start at 09:30 blocks the run even if the last completion
                                // is older, so a run that stopped early is not restarted every
                                // minute.
                                DateTime curtime = DateTime.Now.AddMinutes(-1 * setting.AutoSyncInterval);
                                if (LastSyncCompletedTime < curtime && LastSyncStartedTime < curtime)
                                {
                                    // Passing null topics syncs all stored topics, and a null
                                    // token source makes StartFileSync create its own.
                                    await StartFileSync(null, null).ConfigureAwait(false);
                                }
                            }
                        }

                        // The 60-second delay applies after every pass, including passes that ran
                        // a full sync, so the next check comes at least a minute after a run ends.
                        await Task.Delay(60000).ConfigureAwait(false);
                    }
                }
                catch (Exception ex)
                {
                    string msg = ex.ToString();
                }
            });

        }

        /// <summary>
        /// Does nothing when no run is in progress. Cancelling the current source makes the running
        /// stages return at their next check; the method does not wait for them.
        /// </summary>
        public void StopFileSync()
        {
            if (_FileSyncStatus.FileSyncStage != FileSyncStage.NotStarted && _FileSyncStatus.FileSyncStage != FileSyncStage.SyncComplete)
            {
                lock (_lock)
                {
                    StopRequested = true;
                    cancellationSource.Cancel();
                }
            }
        }

        /// <summary>
        /// Blocks the calling thread on the async repository calls. It persists AutoSync as false
        /// and updates the status before stopping any running sync, the same way StopFileSync does.
        /// </summary>
        public void StopSynchingAndDisableAutoFileSync()
        {
            var setting = fileSyncSettingRepository.FileSyncSettings().GetAwaiter().GetResult();
            if (setting != null && setting.AutoSync)
            {
                setting.AutoSync = false;
                setting.Save().Wait();
                _FileSyncStatus.SetAutoFileSyncEnabled(setting.AutoSync);
            }

            if (_FileSyncStatus.FileSyncStage != FileSyncStage.NotStarted && _FileSyncStatus.FileSyncStage != FileSyncStage.SyncComplete)
            {
                lock (_lock)
                {
                    StopRequested = true;
                    cancellationSource.Cancel();
                }
            }
        }

        /// <summary>
        /// Persists AutoSync as true only when it was off. It does not start a run; the
        /// StartAutoFileSync loop picks the setting up.
        /// </summary>
        public void EnableAutoFileSync()
        {
            var setting = fileSyncSettingRepository.FileSyncSettings().GetAwaiter().GetResult();
            if (setting != null && !setting.AutoSync)
            {
                setting.AutoSync = true;
                setting.Save().Wait();
                _FileSyncStatus.SetAutoFileSyncEnabled(setting.AutoSync);
            }
        }

        /// <summary>
        /// Turns AutoSync on if needed, then starts a run whether or not the setting changed. The
        /// run gets a new token source because null is passed.
        /// </summary>
        public async Task EnableAutoFileSyncAndStartSynching(List<IFileSyncTopic> topicsToSync)
        {
            var setting = fileSyncSettingRepository.FileSyncSettings().GetAwaiter().GetResult();
            if (setting != null && !setting.AutoSync)
            {
                setting.AutoSync = true;
                setting.Save().Wait();
                _FileSyncStatus.SetAutoFileSyncEnabled(setting.AutoSync);
            }
            await StartFileSync(topicsToSync, null).ConfigureAwait(false);
        }

        /// <summary>
        /// Builds a new FileSyncCache from the first configured cache directory and the
        /// MinimizeCaching setting, replacing any previous cache object. When no directory is
        /// configured, the cache gets a list holding one empty path.
        /// </summary>
        private async Task SetupFileSyncCache()
        {

            string FileSyncCacheDirectoryPath = "";

            var fileSyncCacheDirectories = await fileSyncCacheDirectoryRepository.FileSyncCacheDirectories().ConfigureAwait(false);
            if (fileSyncCacheDirectories.Count == 0)
            {
                dataContext.Logger.Debug("No File Sync Cache Directories Configured");
            }
            else
            {
                dataContext.Logger.Debug("Found " + fileSyncCacheDirectories.Count.ToString() + " File Sync Cache Directories");
                // Only the first record is used when several cache directories are configured; the
                // others are counted in the log but ignored.
                FileSyncCacheDirectoryPath = fileSyncCacheDirectories[0].DirectoryPath;
            }

            var directories = new List<string>() { FileSyncCacheDirectoryPath };

            var minimizecaching = await MinimizeCaching().ConfigureAwait(false);
            fileSyncCache = new FileSyncCache(directories, minimizecaching, dataContext, _FileSyncStatus);
        }

        /// <summary>
        /// Brings the given files onto disk outside a full run. Files already downloaded or deleted
        /// are skipped. The rest are enabled for sync, then either copied straight from the cache
        /// when a copy exists or queued as cached files on a new transfer pipeline. The method
        /// returns true after the pipeline reports Finished. Exceptions are logged with
        /// ErrorSection and rethrown.
        /// </summary>
        public async Task<bool> DownloadFileSyncFiles(List<IFileSyncFile> fileSyncFiles)
        {
            int ErrorSection = 0;
            try
            {
                // A new token source replaces the field, so a stop from an earlier run does not
                // cancel this download. It also becomes the source that other methods and
                // StopFileSync use afterwards.
                cancellationSource = new CancellationTokenSource();
                List<IFileSyncFileFilter> allFilters = await fileSyncFileFilterRepository.FileSyncFileFilters().ConfigureAwait(false);
                List<IFileSyncFile> filesSyncFilesToDownload = new List<IFileSyncFile>();
                ErrorSection = 1;
                foreach (var fsf in fileSyncFiles)
                {
                    IFileSyncFile fileSyncFile = fsf;
                    if (!fileSyncFile.Downloaded && !fileSyncFile.Deleted)
                    {
                        // Creating the include filter may already enable the file. If it still is
                        // not enabled afterwards, the flag is forced on and saved so later steps
                        // treat the file as synced.
                        if (!fileSyncFile.SyncEnabled)
                        {
                            IFileSyncFileFilter fileSyncFileFilter = await fileSyncFileFilterRepository.CreateFilterToIncludeFileInFileSync(fileSyncFile, this._ClientDeviceUser, allFilters).ConfigureAwait(false);
                            if (!fileSyncFile.SyncEnabled)
                            {
                                fileSyncFile.SyncEnabled = true;
                                await fileSyncFile.SaveAsync().ConfigureAwait(false);
                            }
                        }
                        {
                            filesSyncFilesToDownload.Add(fileSyncFile);
                        }
                    }
                }
                ErrorSection = 2;
                // A new cache object is built here, replacing any cache a run left behind.
                await SetupFileSyncCache();
                ErrorSection = 4;
                FileSync_S3_FileTransfer_Pipeline fileTransferer = new FileSync_S3_FileTransfer_Pipeline(this, fileSyncCache, cancellationSource, dataContext, fileSyncClientOptions, _CredentialsManager);
                // The transfer pipeline starts in the background before requests are queued, so it
                // can work while the loop below adds them.
                _ = Task.Run(async () => { await fileTransferer.Start().ConfigureAwait(false); });
                ErrorSection = 5;
                List<IFileSyncCachedFile> filestodownload = new List<IFileSyncCachedFile>();
                foreach (var fsf in filesSyncFilesToDownload)
                {
                    IFileSyncFile fileSyncFile = fsf;
                    // FileExistsInCache yields an empty path when no cached copy with that
                    // checksum and size exists. The checksum is passed both as the key and as the
                    // expected value.
                    FilePathApp filePath = fileSyncCache.FileExistsInCache(fileSyncFile.SHA1Checksum, fileSyncFile.FileSize, fileSyncFile.SHA1Checksum);

                    if (filePath.ToString() != "")
                    {
                        // A cached copy is placed directly in the topic folder. The row is marked
                        // downloaded only when the copy succeeds; on failure it is neither queued
                        // nor marked.
                        CopyFromSourceFilePathResult copyfromresult = await IFileSyncFile_Manager.CopyFromSourceFilePath(fileSyncFile, filePath, dataContext, fileSyncClientOptions, "td1").ConfigureAwait(false);
                        if (copyfromresult.Success)
                        {
                            fileSyncFile.Downloaded = true;
                            fileSyncFile.Replacing = false;
                            fileSyncFile.AddLineToOpDiagnostics("Trace1057");
                            fileSyncFile.FileDateChangedTicksLocal = copyfromresult.FileDateChanged.Ticks;
                            await fileSyncFile.SaveAsync().ConfigureAwait(false);
                        }
                    }
                    else
                    {
                        // A null result is logged as ERR32247 and the file is skipped; no download
                        // is queued for it.
                        IFileSyncCachedFile newCachedFile = await fileSyncCache.CreateCachedFileToDownload(fileSyncFile.SHA1Checksum, fileSyncFile.FileSize, false, true).ConfigureAwait(false);
                        if (newCachedFile != null)
                        {
                            // Files sharing a checksum need one cached copy, so a second file with
                            // the same checksum adds no second request.
                            if (!filestodownload.Any(cf => cf.SHA1Checksum == newCachedFile.SHA1Checksum))
                            {
                                filestodownload.Add(newCachedFile);
                            }
                        }
                        else
                        {
                            string msg = "ERR32247 - DownloadFileSyncFiles, Tried adding newCachedFile that was null";
                            dataContext.Logger.Error(msg);
                        }
                    }
                }
                ErrorSection = 6;
                if (filestodownload.Count > 0)
                {
                    foreach (var filetodownload in filestodownload)
                    {
                        int ErrorSection2 = 0;
                        try
                        {
                            ErrorSection2 = 1;
                            // A MaxBytesOnMachine of 0 or less means no limit. For example, with a
                            // limit of 1000, 900 bytes on the machine and a file of 150, the total
                            // of 1050 exceeds 1000. The loop stops there, so no later file is
                            // queued either.
                            if (FileSyncStatus.MaxBytesOnMachine > 0 && FileSyncStatus.TotalBytesOnMachine + filetodownload.FileSize > FileSyncStatus.MaxBytesOnMachine)
                            {
                                dataContext.Logger.Debug("Download limit reached");
                                break;
                            }
                            ErrorSection2 = 2;
                            // The cached-file flags are saved before the request is queued, so the
                            // stored row already shows the download in progress when the pipeline
                            // picks it up.
                            filetodownload.Downloading = true;
                            filetodownload.NeedsCopiedToDirectories = true;
                            await filetodownload.Save().ConfigureAwait(false);

                            CRFileSyncDownloadRequest downloadRequest = new CRFileSyncDownloadRequest();
                            ErrorSection2 = 3;
                            // The destination inside the cache is derived from the checksum alone,
                            // so identical content maps to one cache file.
                            downloadRequest.DestinationFilePath = fileSyncCache.GetDestinationFileName(filetodownload.SHA1Checksum);
                            ErrorSection2 = 4;
                            downloadRequest.FileIdentifier = filetodownload.SHA1Checksum;
                            downloadRequest.Sha1CheckSum = filetodownload.SHA1Checksum;
                            ErrorSection2 = 5;
                            downloadRequest.fileSyncCachedFile = filetodownload;
                            ErrorSection2 = 6;
                            await fileTransferer.AddDownloadRequest(downloadRequest).ConfigureAwait(false);
                        }
                        catch (Exception ex)
                        {
                            string msg = $"ERR32248 - DownloadFileSyncFiles, ErrorSection2={ErrorSection2}, msg={ex.ToString()}";
                            dataContext.Logger.Error(msg);
                            throw ex;
                        }
                    }

                }
                ErrorSection = 7;
                // This must be called after the last request is queued, or DownloaderState never
                // reaches Finished and the polling loop below never exits.
                fileTransferer.DoneAddingFilesToTransfer();
                ErrorSection = 8;
                while (fileTransferer.DownloaderState != FileSyncFileTransfererState.Finished)
                {
                    await Task.Delay(200).ConfigureAwait(false);
                }
                ErrorSection = 9;
            }
            catch (Exception ex)
            {
                string msg = $"ERR32250 - DownloadFileSyncFiles, ErrorSection={ErrorSection}, msg={ex.ToString()}";
                dataContext.Logger.Error(msg);
                throw ex;
            }

            return true;
        }

        /// <summary>
        /// Maps the client type to the OS name the update service expects. Desktop and any type not
        /// listed fall back to Windows.
        /// </summary>
        private bool UpdatesRequired()
        {
            string OsType = "Windows";
            if (fileSyncClientOptions.ClientType == CRFileSyncClientType.iOS)
            {
                OsType = "iOS";
            }
            else if (fileSyncClientOptions.ClientType == CRFileSyncClientType.Android)
            {
                OsType = "Android";
            }
            else if (fileSyncClientOptions.ClientType == CRFileSyncClientType.Windows64)
            {
                OsType = "Windows64";
            }


            // The check sends the user ID, password hash, device ID, OS name and this client's
            // assembly version, so the server decides from the version whether an update is
            // mandatory.
            CheckForUpdatesResult CheckResult = _CropRecordsServer.CheckForUpdates(_ClientDeviceUser.UserID.ToString(), _ClientDeviceUser.PasswordSHA256, _ClientDeviceUser.ClientDeviceID.ToString(), OsType, assemblyVersion);
            bool UpdatesRequired = false;
            if (!CheckResult.Errors)
            {
                if (CheckResult.UpdatesAvailable)
                {
                    UpdatesRequired = CheckResult.UpdateRequired;
                }
            }

            return UpdatesRequired;
        }

        /// <summary>
        /// Logs in and also checks clock skew. The server time is parsed from Ticks as UTC using
        /// the invariant culture, and a local UTC clock more than 10 minutes away fails. For
        /// example, with a server time of 12:00, a local 12:11 fails and 12:09 passes. An empty or
        /// unparsable Ticks skips the check.
        /// </summary>
        private bool LoginToServer()
        {
            Login2_Result LoginResult = _CropRecordsServer.LogIn2(_ClientDeviceUser.UserID.ToString(), _ClientDeviceUser.PasswordSHA256, dataContext.GetClientDeviceVersion(), 0);

            if (LoginResult.ResultStatus != LoginResultEnum.Success)
            {
                _FileSyncStatus.ErrorMessages.Enqueue("Could Not Login to Server!");
                return false;
            }

            if (LoginResult.Result.Ticks != "")
            {
                long servertimestamp = 0;
                if (long.TryParse(LoginResult.Result.Ticks, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out servertimestamp))
                {
                    DateTime servertime = new DateTime(servertimestamp, DateTimeKind.Utc);
                    DateTime localtime = DateTime.UtcNow;

                    if (localtime > servertime.AddMinutes(10) || localtime < servertime.AddMinutes(-10))
                    {
                        _FileSyncStatus.ErrorMessages.Enqueue("Check computer date, time, and time zone!");
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Queues a visible error message and returns false when the device user is not
        /// initialized, which stops StartFileSync before any sync work.
        /// </summary>
        private bool CheckThatClientDeviceIsInitialized()
        {
            if (!_ClientDeviceUser.Initialized)
            {
                _FileSyncStatus.ErrorMessages.Enqueue("Client Device Not Initialized!");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Persists configuration from a setup step and returns false on any exception. Each
        /// setting is compared first, and the settings row is saved only when something changed.
        /// AutoSync is always off afterwards. The method also creates a cache directory record when
        /// none exists, records the old sync directory and creates the root constant when it is
        /// missing.
        /// </summary>
        public async Task<bool> SetupFileSync(string cacheDirectoryPath, FilePathApp oldFileSyncPath, FilePathApp newFileSyncPath, bool MinimizeCaching, long autoSyncInterval, int numberOfParallelUploads, int numberOfParallelDownloads, List<string> topicTypes, string topicSelection)
        {
            try
            {
                bool UnsavedChanges = false;
                var filesync = await fileSyncSettingRepository.FileSyncSettings().ConfigureAwait(false);
                if (!filesync.Enabled)
                {
                    filesync.Enabled = true;
                    UnsavedChanges = true;
                }
                if (filesync.MinimizeCaching != MinimizeCaching)
                {
                    filesync.MinimizeCaching = MinimizeCaching;
                    UnsavedChanges = true;
                }
                if (filesync.AutoSyncInterval != autoSyncInterval)
                {
                    filesync.AutoSyncInterval = autoSyncInterval;
                    UnsavedChanges = true;
                }
                if (filesync.NumberOfParallelDownloads != numberOfParallelDownloads)
                {
                    filesync.NumberOfParallelDownloads = numberOfParallelDownloads;
                    UnsavedChanges = true;
                }
                if (filesync.NumberOfParallelUploads != numberOfParallelUploads)
                {
                    filesync.NumberOfParallelUploads = numberOfParallelUploads;
                    UnsavedChanges = true;
                }
                // AutoSync is switched off here, and the status object is updated with it, so
                // setup never leaves automatic runs enabled.
                if (filesync.AutoSync)
                {
                    filesync.AutoSync = false;
                    UnsavedChanges = true;
                    _FileSyncStatus.SetAutoFileSyncEnabled(filesync.AutoSync);
                }

                filesync.TopicTypes = topicTypes;

                if (filesync.TopicSelection != topicSelection)
                {
                    filesync.TopicSelection = topicSelection;
                    UnsavedChanges = true;
                }


                if (UnsavedChanges)
                {
                    await filesync.Save().ConfigureAwait(false);
                }

                var filesynccachedirs = await fileSyncCacheDirectoryRepository.FileSyncCacheDirectories().ConfigureAwait(false);


                // The cache directory argument is used only when no record exists yet. An existing
                // record keeps its path.
                if (filesynccachedirs.Count == 0)
                {
                    var cachedir = fileSyncCacheDirectoryRepository.CreateNew();
                    cachedir.DirectoryPath = cacheDirectoryPath;
                    await cachedir.Save().ConfigureAwait(false);
                }

                // When the new path equals the old one, the existing folder is moved to a free
                // backup name, vacating the path. For example, with X_backup and X_backup1 taken,
                // it moves to X_backup2.
                if (oldFileSyncPath == newFileSyncPath)
                {
                    FilePathApp NewOldFileSyncPath = new FilePathApp(oldFileSyncPath.ToString() + "_backup");
                    int inc = 1;
                    while (dataContext.IO.Directory.Exists(NewOldFileSyncPath))
                    {
                        NewOldFileSyncPath = new FilePathApp(oldFileSyncPath.ToString() + "_backup" + inc.ToString());
                        inc += 1;
                    }

                    dataContext.IO.Directory.MoveDirectory(oldFileSyncPath, NewOldFileSyncPath);
                    {
                        // The backup name is stored as the old sync directory, with
                        // DeleteFilesFromOldFileSyncDirectory set to false.
                        var filesyncsavedstatus = await fileSyncSavedStatusRepository.Get().ConfigureAwait(false);
                        filesyncsavedstatus.OldFileSyncDirectoryName = NewOldFileSyncPath.ToString();
                        filesyncsavedstatus.DeleteFilesFromOldFileSyncDirectory = false;
                        await filesyncsavedstatus.Save().ConfigureAwait(false);

                    }

                }
                else
                {
                    // For a different new path, the old directory is only recorded, not moved, and
                    // only when it exists.
                    if (dataContext.IO.Directory.Exists(oldFileSyncPath))
                    {
                        var filesyncsavedstatus = await fileSyncSavedStatusRepository.Get().ConfigureAwait(false);
                        filesyncsavedstatus.OldFileSyncDirectoryName = oldFileSyncPath.ToString();
                        filesyncsavedstatus.DeleteFilesFromOldFileSyncDirectory = false;
                        await filesyncsavedstatus.Save().ConfigureAwait(false);
                    }
                }

                // An existing root constant keeps its value. Only a missing constant is created
                // with newFileSyncPath, and that folder is created first if needed. RootDirectory
                // is then taken from whichever constant is in place.
                var filesyncconst = await fileSyncFolderConstantRepository.GetFolderConstantByName("{RootDirectory}").ConfigureAwait(false);
                if (filesyncconst == null)
                {
                    var newconstant = fileSyncFolderConstantRepository.CreateNew();
                    newconstant.FolderConstantName = "{RootDirectory}";
                    newconstant.FolderConstantValue = newFileSyncPath;
                    if (!dataContext.IO.Directory.Exists(newFileSyncPath))
                    {
                        dataContext.IO.Directory.CreateDirectory(newFileSyncPath);
                    }
                    await newconstant.Save().ConfigureAwait(false);
                    filesyncconst = newconstant;
                }
                RootDirectory = filesyncconst?.FolderConstantValue.ToString() ?? "";

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Runs the stages of one sync in a fixed order. FileSyncStage is set before each stage,
        /// and the method returns as soon as cancellation is seen. A topic folder conflict skips
        /// every later stage and ends with Stopped. One transfer pipeline serves both uploads and
        /// downloads, and cached files are copied into topic folders only after it reports
        /// Finished.
        /// </summary>
        private async Task FileSync(List<IFileSyncTopic> topicsToSync)
        {
            try
            {
                TimingAnalyzer.Reset();
                var fistimer = TimingAnalyzer.Start("CRFileSyncClient.FileSync");

                // The operation group ID appears in the debug log and the status messages, so the
                // messages of one run can be matched.
                Guid FileSyncOperationGroupID = Guid.NewGuid();
                dataContext.Logger.Debug("CRFileSyncClient.cs - FileSync() - Starting File Sync, ID=" + FileSyncOperationGroupID.ToString());
                _FileSyncStatus.AddErrorMessage($"Starting File Sync - {System.DateTime.Now} ID = {FileSyncOperationGroupID}");

                _FileSyncStatus.FileSyncStage = FileSyncStage.UploadingErrorLogs;
                // Error logs are sent at the start of the run and again at the end, unless the run
                // was cancelled.
                FileSyncErrorLog_Manager.SendErrorLogsToServer(_ClientDeviceUser, fileSyncClientOptions, _CropRecordsServer);

                _FileSyncStatus.FileSyncStage = FileSyncStage.CheckingConfiguration;
                // Maintenance flags from the server are stored locally. PurgeInactiveTopics and
                // PurgeDuplicateFileSyncFilesFix1 act on them later in this same run.
                GetFileSyncMaintenanceFlags();

                // The cache object is rebuilt here, so a change to MinimizeCaching or to the cache
                // directory takes effect from this run on.
                await SetupFileSyncCache();

                var filesyncSetting = await fileSyncSettingRepository.FileSyncSettings().ConfigureAwait(false);
                if (filesyncSetting != null)
                {
                    // MaxStorage, together with the byte total read below, drives the download
                    // limit checks.
                    _FileSyncStatus.MaxBytesOnMachine = filesyncSetting.MaxStorage;
                }

                // The crawler config is loaded once and reused by GetLocalChanges2 later in the
                // run.
                var crawlerconfig = new FileSyncCrawlerConfig(dataContext);
                await crawlerconfig.Load().ConfigureAwait(false);

                _FileSyncStatus.TotalBytesOnMachine = await fileSyncFileRepository.GetTotalBytesDownloaded().ConfigureAwait(false);

                _FileSyncStatus.FileSyncStage = FileSyncStage.ConfiguringTopics;
                if (cancellationSource.IsCancellationRequested) { return; }
                await ConfigureAvailableTopics(topicsToSync, filesyncSetting.TopicTypes).ConfigureAwait(false);
                if (cancellationSource.IsCancellationRequested) { return; }

                _FileSyncStatus.FileSyncStage = FileSyncStage.PerformingMaintenance;
                // Inactive topics are purged before duplicates are resolved and before the
                // conflict check, so those steps see only what is left.
                await PurgeInactiveTopics().ConfigureAwait(false);
                if (cancellationSource.IsCancellationRequested) { return; }

                await PurgeDuplicateFileSyncFilesFix1().ConfigureAwait(false);

                if (cancellationSource.IsCancellationRequested) { return; }

                // A conflict means two topics resolve to the same folder location. Nothing is
                // moved, filtered or transferred in that case.
                bool TopicConflictFound = await CheckForConflictingTopics().ConfigureAwait(false);
                if (!TopicConflictFound)
                {
                    _FileSyncStatus.FileSyncStage = FileSyncStage.MovingTopics;
                    await MoveAnyTopicsThatNeedMoved().ConfigureAwait(false);
                    if (cancellationSource.IsCancellationRequested) { return; }

                    _FileSyncStatus.FileSyncStage = FileSyncStage.ApplyingFilters;
                    await ApplyFilterChanges(fileSyncCache).ConfigureAwait(false);
                    if (cancellationSource.IsCancellationRequested) { return; }

                    _FileSyncStatus.FileSyncStage = FileSyncStage.GetChangesFromServer;
                    await DownloadServerChanges2(topicsToSync).ConfigureAwait(false);
                    if (cancellationSource.IsCancellationRequested) { return; }

                    _FileSyncStatus.FileSyncStage = FileSyncStage.ProcessingChangesFromServer;
                    var timersetalldloadingfilestoerrored = TimingAnalyzer.Start("CRFileSyncClient - FileSync - timerSetAllDownloadingFilesToErrored2");
                    // Cached files still marked as downloading are set to errored, and download
                    // errors are cleared, before ProcessServerChanges2 runs.
                    await fileSyncCachedFileRepository.SetAllDownloadingFilesToErrored2().ConfigureAwait(false);
                    await fileSyncCachedFileRepository.ResetDownloadErrors().ConfigureAwait(false);
                    timersetalldloadingfilestoerrored.Stop();
                    if (cancellationSource.IsCancellationRequested) { return; }
                    // The same cancellation source is passed explicitly and is also read through
                    // the field. Both refer to the current run's source.
                    await ProcessServerChanges2(fileSyncCache, cancellationSource).ConfigureAwait(false);
                    if (cancellationSource.IsCancellationRequested) { return; }

                    _FileSyncStatus.FileSyncStage = FileSyncStage.FindingLocalChanges;
                    await GetLocalChanges2(_FileSyncStatus, fileSyncCache, true, cancellationSource, crawlerconfig, topicsToSync).ConfigureAwait(false);
                    if (cancellationSource.IsCancellationRequested) { return; }

                    // Clears the last crawled path held in the status once the crawl has finished.
                    _FileSyncStatus.SetLastFileCrawled("");
                    _FileSyncStatus.FileSyncStage = FileSyncStage.ProcessingLocalChanges;
                    long mem1 = GC.GetTotalMemory(false);
                    long mem2 = GC.GetTotalMemory(true);

                    // Local changes are processed after the server changes have been applied and
                    // the disk has been crawled.
                    await ProcessLocalChanges2(_FileSyncStatus, fileSyncCache, cancellationSource).ConfigureAwait(false);
                    if (cancellationSource.IsCancellationRequested) { return; }

                    _FileSyncStatus.FileSyncStage = FileSyncStage.UploadingFiles;
                    mem1 = GC.GetTotalMemory(false);
                    mem2 = GC.GetTotalMemory(true);
                    FileSync_S3_FileTransfer_Pipeline fileTransferer;
                    // One transfer pipeline serves both the upload and download phases of this
                    // run. Its Start runs in the background, and exceptions from it are only
                    // logged.
                    fileTransferer = new FileSync_S3_FileTransfer_Pipeline(this, fileSyncCache, cancellationSource, dataContext, fileSyncClientOptions, _CredentialsManager);
                    var transfertimer = TimingAnalyzer.Start("CRFileSyncClient.FileSync Total FileTransfererTime");
                    _ = Task.Run(async () => {
                        try
                        {
                            await fileTransferer.Start().ConfigureAwait(false);
                        }
                        catch (Exception ex)
                        {
                            dataContext.Logger.Error($"CRFileSyncClient-->FileSync-->fileTransferer.Start() error:"+ex.Message);
                        }
                    });

                    if (cancellationSource.IsCancellationRequested) { return; }

                    // Uploads are queued before downloads on the same pipeline.
                    await fileSyncCache.UploadCachedFilesToServer2(fileTransferer).ConfigureAwait(false);
                    if (cancellationSource.IsCancellationRequested) { return; }


                    _FileSyncStatus.FileSyncStage = FileSyncStage.DownloadingFiles;
                    await fileSyncCache.DownloadRequestedFilesToCacheAndDirectories(fileTransferer, this.cancellationSource.Token).ConfigureAwait(false);
                    if (cancellationSource.IsCancellationRequested) { return; }

                    _FileSyncStatus.FileSyncStage = FileSyncStage.WaitingForFilesToTransfer;
                    // Marks the end of queuing. Without it the Finished state, which the wait
                    // loop below needs, is never reached.
                    fileTransferer.DoneAddingFilesToTransfer();
                    if (cancellationSource.IsCancellationRequested) { return; }

                    if (this.fileSyncClientOptions.Trace) { dataContext.Logger.Error("CRFileSyncClient.cs - FileSync() Done adding Files to Transferer"); }

                    var waitingtimer = TimingAnalyzer.Start("CRFileSyncClient.FileSync Time Waiting for Transferer to finish downloading to cache ");

                    // Unlike DownloadFileSyncFiles, this wait checks for cancellation on each 200
                    // ms poll.
                    while (fileTransferer.DownloaderState != FileSyncFileTransfererState.Finished)
                    {
                        if (cancellationSource.IsCancellationRequested) { return; }
                        await Task.Delay(200).ConfigureAwait(false);
                    }

                    waitingtimer.Stop();
                    transfertimer.Stop();

                    _FileSyncStatus.FileSyncStage = FileSyncStage.ReplacingFiles;
                    dataContext.Logger.Error("CRFileSyncClient- Starting CopyCachedFiles(fileSyncCache);");
                    if (cancellationSource.IsCancellationRequested) { return; }

                    // Cached files are copied into topic folders only after every transfer has
                    // finished, so every completed download is already in the cache.
                    await CopyCachedFiles(fileSyncCache).ConfigureAwait(false);
                    if (cancellationSource.IsCancellationRequested) { return; }
                    dataContext.Logger.Debug("CRFileSyncClient- Done CopyCachedFiles(fileSyncCache);");

                    if (cancellationSource.IsCancellationRequested) { return; }
                    // Topic folders are locked again through the directory monitor before the run
                    // is marked done.
                    LockFileSyncTopicDirectories().Wait();

                    _FileSyncStatus.Done();
                    fistimer.Stop();
                    await Task.Delay(20).ConfigureAwait(false);
                    string msg3 = RenraTec.Timing.TimingAnalyzer.Results();
                    dataContext.Logger.Error("CRFileSyncClient-FileSync Timing Results" + System.Environment.NewLine + msg3);

                    // The completion time is saved as local DateTime.Now ticks, the same clock
                    // StartAutoFileSync compares against.
                    var status = await fileSyncSavedStatusRepository.Get().ConfigureAwait(false);
                    status.LastSyncCompletedTimeStamp = DateTime.Now.Ticks;
                    await status.Save().ConfigureAwait(false);
                    _FileSyncStatus.lastSyncCompletedTimeStamp = new DateTime(status.LastSyncCompletedTimeStamp);
                    _FileSyncStatus.AddErrorMessage("File Sync Completed - " + System.DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture) + ", Sync Time=" + _FileSyncStatus.SyncTimeString());

                    dataContext.Logger.Error($"  - Files Downloaded={_FileSyncStatus.GetValueOfCounter("NumberOfFilesDownloaded")}, Files Uploaded={_FileSyncStatus.GetValueOfCounter("NumberOfFilesUploaded")}, Changes Uploaded={_FileSyncStatus.GetValueOfCounter("NumberOfChangesUploaded")}, Changes Downloaded={_FileSyncStatus.GetValueOfCounter("NumberOfChangesDownloaded")}, NumberOfFilesCached={_FileSyncStatus.GetValueOfCounter("NumberOfFilesCached")}, totalBytesUploaded={_FileSyncStatus.GetValueOfCounter("TotalBytesUploaded")}, totalBytesDownloaded={_FileSyncStatus.GetValueOfCounter("TotalBytesDownloaded")} ");

                    // SyncComplete is set last, after the summary, so StartFileSync leaves the
                    // stage as it is and new runs may start.
                    _FileSyncStatus.FileSyncStage = FileSyncStage.SyncComplete;
                }
                else
                {
                    // The conflict path still calls Done and records a message, but ends as
                    // Stopped instead of SyncComplete.
                    _FileSyncStatus.Done();
                    fistimer.Stop();
                    _FileSyncStatus.AddErrorMessage("File Sync Ended Because Of Configuration Error - " + System.DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture) + ", Sync Time=" + _FileSyncStatus.SyncTimeString());
                    _FileSyncStatus.FileSyncStage = FileSyncStage.Stopped;
                }
            }
            catch (Exception ex)
            {
                // Any exception from a stage ends the run as Stopped. The catch does not rethrow,
                // so StartFileSync only sees the stage.
                dataContext.Logger.Error(ex.ToString());
                _FileSyncStatus.FileSyncStage = FileSyncStage.Stopped;
            }
            try
            {
                if (cancellationSource.IsCancellationRequested) { return; }

                FileSyncErrorLog_Manager.SendErrorLogsToServer(_ClientDeviceUser, fileSyncClientOptions, _CropRecordsServer);
            }
            catch (Exception ex)
            {
                dataContext.Logger.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Stores each server maintenance flag locally. A server error leaves the local flags
        /// unchanged.
        /// </summary>
        private void GetFileSyncMaintenanceFlags()
        {
            GetFileSyncMaintenaceFlagsResult getfilesyncflagsresult = _FSServer.GetFileSyncMaintenanceFlags();
            if (!getfilesyncflagsresult.Errors)
            {
                foreach (var flag in getfilesyncflagsresult.MaintenanceFlags)
                {
                    fileSyncMaintenanceRepository.AddMaintenanceFlag(flag);
                }
            }
        }

        /// <summary>
        /// Feeds topics in the same way as DownloadServerChanges2, but through the archive
        /// pipeline, and returns false on every path.
        /// </summary>
        public async Task<bool> DownloadServerArchiveChanges2(List<IFileSyncTopic> topicsToSync)
        {
            bool retval = false;

            var timer = TimingAnalyzer.Start("ClientDeviceUser_FileSync.DownloadServerArchiveChanges2");
            FileSync_DownloadServerArchiveChanges2_Pipeline pipeline = new FileSync_DownloadServerArchiveChanges2_Pipeline(this, cancellationSource, _FileSyncStatus, fileSyncCache, dataContext, fileSyncClientOptions);

            List<IFileSyncTopic> topics = topicsToSync ?? await fileSyncTopicRepository.FileSyncTopics().ConfigureAwait(false);

            dataContext.Logger.Debug($"DownloadServerArchiveChanges2 found {topics.Count} FileSyncTopics");
            foreach (IFileSyncTopic t in topics)
            {
                if (cancellationSource.IsCancellationRequested) { return false; }
                if (t.Active)
                {
                    await pipeline.AddFileSyncTopic(t).ConfigureAwait(false);
                }
            }
            pipeline.AddedLastFileSyncTopic();

            pipeline.Completion().Wait();
            timer.Stop();
            return retval;
        }


        /// <summary>
        /// Feeds every active topic into the pipeline, marks the last one, and blocks the thread
        /// until the pipeline completes. The topics are the given list, or all stored topics when
        /// the list is null. A cancellation seen while feeding returns without marking the last
        /// topic or waiting.
        /// </summary>
        public async Task DownloadServerChanges2(List<IFileSyncTopic> topicsToSync)
        {
            var timer = TimingAnalyzer.Start("ClientDeviceUser_FileSync.DownloadServerChanges2");
            FileSync_DownloadServerChanges2_Pipeline pipeline = new FileSync_DownloadServerChanges2_Pipeline(this, cancellationSource, _FileSyncStatus, fileSyncCache, dataContext, fileSyncClientOptions);
            List<IFileSyncTopic> topics = topicsToSync ?? await fileSyncTopicRepository.FileSyncTopics().ConfigureAwait(false);

            dataContext.Logger.Debug($"DownloadServerChanges2 found {topics.Count} FileSyncTopics");
            foreach (IFileSyncTopic t in topics)
            {
                if (cancellationSource.IsCancellationRequested) { return; }
                if (t.Active)
                {
                    await pipeline.AddFileSyncTopic(t).ConfigureAwait(false);
                }
            }
            pipeline.AddedLastFileSyncTopic();

            // Completion is waited on synchronously, without a token, so this call returns only
            // when the pipeline ends.
            pipeline.Completion().Wait();
            timer.Stop();
        }

        /// <summary>
        /// Applies server changes in passes, one pipeline per change type in the listed order.
        /// Directories are added before files are deleted or written, and directories are deleted,
        /// excluded or included only after the file changes. Each pass rereads the active topics
        /// and waits for completion before the next pass starts.
        /// </summary>
        private async Task ProcessServerChanges2(FileSyncCache fileSyncCache, CancellationTokenSource cancellationSource)
        {
            if (cancellationSource.IsCancellationRequested) { return; }
            var timer = TimingAnalyzer.Start("ClientDeviceUser_FileSync.ProcessServerChanges2");
            List<FileSync_ProcessServerChanges_Pipeline_ChangeTypes> changeTypeList = new List<FileSync_ProcessServerChanges_Pipeline_ChangeTypes>()
            {
                FileSync_ProcessServerChanges_Pipeline_ChangeTypes.AddDirectory,
                FileSync_ProcessServerChanges_Pipeline_ChangeTypes.DeleteFile,
                FileSync_ProcessServerChanges_Pipeline_ChangeTypes.AddEditFile,
                FileSync_ProcessServerChanges_Pipeline_ChangeTypes.DeleteDirectory,
                FileSync_ProcessServerChanges_Pipeline_ChangeTypes.ExcludeDirectory,
                FileSync_ProcessServerChanges_Pipeline_ChangeTypes.IncludeDirectory
            };

            foreach (var changeType in changeTypeList)
            {
                if (cancellationSource.IsCancellationRequested) { return; }
                FileSync_ProcessServerChanges_Pipeline pipeline =
                new FileSync_ProcessServerChanges_Pipeline
                (fileSyncCache, cancellationSource, dataContext, fileSyncClientOptions, _FileSyncStatus, changeType, fileSyncTopicDirectoryExclusionRepository);

                var topics = (await fileSyncTopicRepository.FileSyncTopics().ConfigureAwait(false)).Where(t => t.Active);
                foreach (IFileSyncTopic t in topics)
                {
                    if (cancellationSource.IsCancellationRequested) { return; }
                    await pipeline.AddFileSyncTopic(t).ConfigureAwait(false);
                }
                if (cancellationSource.IsCancellationRequested) { return; }
                pipeline.AddedLastFileSyncTopic();
                var t1 = DateTime.UtcNow;
                // Wait with the token throws OperationCanceledException if cancellation happens
                // while waiting. That exception reaches FileSync's catch and the run ends as
                // Stopped.
                pipeline.Completion().Wait(cancellationSource.Token);
                if (cancellationSource.IsCancellationRequested) { return; }
                var t2 = DateTime.UtcNow;
                dataContext.Logger.Debug($"ProcessServerChanges2 waited {(t2 - t1).TotalMilliseconds.ToString(System.Globalization.CultureInfo.InvariantCulture)} ms at pipeline.Completion().Wait();  ChangeType={changeType}");
            }
            timer.Stop();
        }

        /// <summary>
        /// Runs a single archive pass over all active topics, waiting for completion in the same
        /// way as ProcessServerChanges2.
        /// </summary>
        private async Task ProcessServerArchiveChanges2(FileSyncCache fileSyncCache, CancellationTokenSource cancellationSource)
        {
            if (cancellationSource.IsCancellationRequested) { return; }
            var timer = TimingAnalyzer.Start("ClientDeviceUser_FileSync.ProcessServerArchiveChanges2");
            if (cancellationSource.IsCancellationRequested) { return; }
            FileSync_ProcessServerArchiveChanges_Pipeline pipeline = new FileSync_ProcessServerArchiveChanges_Pipeline(fileSyncCache, cancellationSource, dataContext, fileSyncClientOptions, _FileSyncStatus);
            var topics = await fileSyncTopicRepository.FileSyncTopics().ConfigureAwait(false);
            foreach (IFileSyncTopic t in topics)
            {
                if (cancellationSource.IsCancellationRequested) { return; }
                if (t.Active)
                {
                    await pipeline.AddFileSyncTopic(t).ConfigureAwait(false);
                }
            }
            if (cancellationSource.IsCancellationRequested) { return; }
            pipeline.AddedLastFileSyncTopic();
            var t1 = DateTime.UtcNow;
            pipeline.Completion().Wait(cancellationSource.Token);
            if (cancellationSource.IsCancellationRequested) { return; }
            var t2 = DateTime.UtcNow;
            dataContext.Logger.Debug("ProcessServerArchiveChanges2 waited " + (t2 - t1).TotalMilliseconds.ToString(System.Globalization.CultureInfo.InvariantCulture) + " ms at pipeline.Completion().Wait();");
            timer.Stop();
        }

        /// <summary>
        /// Crawls the local disk for changes. The crawler config receives all stored topics even
        /// when only some are synced, while only active topics from the requested list are fed to
        /// the pipeline. The directory changed time repository is saved once, after the pipeline
        /// completes.
        /// </summary>
        private async Task GetLocalChanges2(FileSyncStatusStruct fileSyncStatus, FileSyncCache fileSyncCache, bool FullCrawlRequired, CancellationTokenSource cancellationSource, FileSyncCrawlerConfig crawlerconfig,List<IFileSyncTopic> topicsToSync)
        {
            if (cancellationSource.IsCancellationRequested) { return; }
            var timer = TimingAnalyzer.Start("ClientDeviceUser_FileSync.GetLocalChanges2");

            dataContext.Logger.Debug("Starting GetLocalChanges2");

            FileSync_GetLocalChanges_Pipeline pipeline = new FileSync_GetLocalChanges_Pipeline(cancellationSource, crawlerconfig, fileSyncStatus, fileSyncCache, dataContext, fileSyncClientOptions, this.fileSyncDirectoryChangedTimeRepository, this.fileSyncTopicDirectoryExclusionRepository, this.getLocalChangesPipelineDiagnostics);

            var alltopics=await fileSyncTopicRepository.FileSyncTopics().ConfigureAwait(false);
            var topics = topicsToSync??alltopics;
            if (cancellationSource.IsCancellationRequested) { return; }
            // The crawler is given every stored topic, including inactive ones and ones outside
            // topicsToSync.
            crawlerconfig.SetFileSyncTopics(alltopics);
            dataContext.Logger.Debug($"GetLocalChanges2 found {topics.Count} Topics To Sync");
            foreach (IFileSyncTopic t in topics)
            {
                if (cancellationSource.IsCancellationRequested) { dataContext.Logger.Debug($"GetLocalChanges2 cancelled 44889900"); return; }
                if (t.Active)
                {
                    await pipeline.AddFileSyncTopic(t).ConfigureAwait(false);
                }
            }
            pipeline.AddedLastFileSyncTopic();
            dataContext.Logger.Debug($"GetLocalChanges2 AddedLastFileSyncTopic");
            await pipeline.Completion().ConfigureAwait(false);
            dataContext.Logger.Debug($"GetLocalChanges2 Completed");

            await this.fileSyncDirectoryChangedTimeRepository.SaveChanges().ConfigureAwait(false);
            dataContext.Logger.Debug($"GetLocalChanges2 Changes Saved");
            timer.Stop();
        }

        /// <summary>
        /// Handles changed local rows in four ordered sections, one pipeline per section. Each
        /// pipeline is awaited before the next section starts, so the ordering holds across
        /// sections. A section with no rows creates no pipeline.
        /// </summary>
        public async Task ProcessLocalChanges2(FileSyncStatusStruct fileSyncStatus, FileSyncCache fileSyncCache, CancellationTokenSource cancellationSource)
        {
            if (cancellationSource.IsCancellationRequested) { return; }
            var timer = TimingAnalyzer.Start("CRFileSyncClient ProcessLocalChanges2");
            var timergetlfcvec = TimingAnalyzer.Start("CRFileSyncClient ProcessLocalChanges2 - fileSyncFileRepository.ChangedLocalFiles()");
            // The changed rows are loaded once and then split by directory and deleted flags, so
            // each row falls into exactly one section.
            var changedFileSyncFiles = await fileSyncFileRepository.ChangedLocalFiles().ConfigureAwait(false);
            dataContext.Logger.Debug($"ProcessLocalChanges2 fileSyncFileRepository.ChangedLocalFiles() found {changedFileSyncFiles.Count} changed files");
            timergetlfcvec.Stop();

            var fileSyncFiles = new List<IFileSyncFile>();
            for (int section = 0; section < 4; section++)
            {
                if (cancellationSource.IsCancellationRequested) { return; }
                var timersection = TimingAnalyzer.Start("CRFileSyncClient ProcessLocalChanges2 - Section4()");
                fileSyncFiles = new List<IFileSyncFile>();
                if (section == 0)
                {
                    // Section 0 holds live directories, shortest path first, so a parent is
                    // handled before its children. For example, C:\A comes before C:\A\B.
                    fileSyncFiles = changedFileSyncFiles.Where(fsf => fsf.IsDirectory && !fsf.Deleted).ToList();

                    fileSyncFiles.Sort((fsf1, fsf2) => fsf1.FilePath.Length.CompareTo(fsf2.FilePath.Length));
                }
                else if (section == 1)
                {
                    // Sections 1 and 2 hold live files and then deleted files. Both run after
                    // directories exist and before directories are removed.
                    fileSyncFiles = changedFileSyncFiles.Where(fsf => !fsf.IsDirectory && !fsf.Deleted).ToList();
                }
                else if (section == 2)
                {
                    fileSyncFiles = changedFileSyncFiles.Where(fsf => !fsf.IsDirectory && fsf.Deleted).ToList();
                }
                else if (section == 3)
                {
                    // Section 3 holds deleted directories, longest path first, so children are
                    // removed before their parents. For example, C:\A\B comes before C:\A.
                    fileSyncFiles = changedFileSyncFiles.Where(fsf => fsf.IsDirectory && fsf.Deleted).ToList();

                    fileSyncFiles.Sort((fsf1, fsf2) => (-1 * fsf1.FilePath.Length.CompareTo(fsf2.FilePath.Length)));
                }
                timersection.Stop();
                if (fileSyncFiles.Count > 0)
                {
                    FileSync_ProcessLocalChanges_Pipeline pipeline = new FileSync_ProcessLocalChanges_Pipeline(this, cancellationSource, fileSyncStatus.FileSyncOpGroup, this.dataContext);

                    foreach (IFileSyncFile fsf in fileSyncFiles)
                    {
                        // A cancellation stops the feeding, but the pipeline is still closed and
                        // awaited. The check at the top of the next section then returns.
                        if (this.cancellationSource.Token.IsCancellationRequested) { break; }
                        await pipeline.AddFileSyncFile(fsf).ConfigureAwait(false);
                    }

                    pipeline.AddedLastFileSyncFile();
                    await pipeline.Completion().ConfigureAwait(false);
                }
            }
            timer.Stop();
        }

        /// <summary>
        /// Copies cached content into the folders of active topics only, one topic at a time.
        /// </summary>
        private async Task CopyCachedFiles(FileSyncCache fileSyncCache)
        {
            var timer = TimingAnalyzer.Start("CRFileSyncClient CopyCachedFiles");
            var fileSyncTopics = await fileSyncTopicRepository.FileSyncTopics().ConfigureAwait(false);
            foreach (var fst in fileSyncTopics)
            {
                if (cancellationSource.IsCancellationRequested) { return; }
                if (fst.Active)
                {
                    await CopyCachedFilesForFileSyncTopic(fst, fileSyncCache).ConfigureAwait(false);
                }
            }
            timer.Stop();
        }

        /// <summary>
        /// For each file of the topic that is not yet downloaded, tries a copy from the cache.
        /// Success marks the row downloaded, with its local change time taken from the copied file.
        /// Files with an empty checksum, or with no cached copy, are left unchanged.
        /// </summary>
        private async Task CopyCachedFilesForFileSyncTopic(IFileSyncTopic fileSyncTopic, FileSyncCache fileSyncCache)
        {
            List<IFileSyncFile> fileSyncFiles = await fileSyncTopicRepository.GetFileSyncFilesNotDownloaded(fileSyncTopic).ConfigureAwait(false);

            if (fileSyncFiles.Count > 0)
            {
                foreach (IFileSyncFile fileSyncFile in fileSyncFiles)
                {
                    if (cancellationSource.IsCancellationRequested) { return; }
                    string sha1checksum = fileSyncFile.SHA1Checksum;
                    if (sha1checksum != "")
                    {
                        FilePathApp filePath = fileSyncCache.FileExistsInCache(sha1checksum, fileSyncFile.FileSize, sha1checksum);
                        if (filePath.ToString() != "")
                        {

                            CopyFromSourceFilePathResult copyfromresult = await IFileSyncFile_Manager.CopyFromSourceFilePath(fileSyncFile, filePath, dataContext, this.fileSyncClientOptions, "td2").ConfigureAwait(false);
                            if (copyfromresult.Success)
                            {
                                fileSyncFile.FileDateChangedTicksLocal = copyfromresult.FileDateChanged.Ticks;
                                fileSyncFile.Downloaded = true;
                                fileSyncFile.Replacing = false;
                                fileSyncFile.AddLineToOpDiagnostics("Trace5099");
                                await fileSyncFile.SaveAsync().ConfigureAwait(false);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the deepest topic containing an existing directory, plus every topic whose
        /// folder lies under it. Returns null when the directory does not exist or no topic
        /// contains it. For example, with topics C:\S\ and C:\S\F\ and the path C:\S\F\X, both
        /// match, the longer C:\S\F\ wins, and the result is C:\S\F\ with any topic beneath it.
        /// </summary>
        public async Task<List<IFileSyncTopic>> GetFileSyncTopicForPath(FilePathApp path)
        {
            List<IFileSyncTopic> retval = null;

            if (dataContext.IO.Directory.Exists(path))
            {
                FilePathApp fullPath = dataContext.IO.Directory.GetDirectoryInfo(path).FullName;
                // This first match is case-sensitive under the current culture, while the second
                // filter below ignores case.
                List<IFileSyncTopic> fileSyncTopics = (await fileSyncTopicRepository.FileSyncTopics().ConfigureAwait(false)).Where(
                                                    topic =>
                                                        (fullPath.ToString().StartsWith(topic.FolderPath.ToString(), StringComparison.CurrentCulture))).ToList();
                if (fileSyncTopics.Count > 0)
                {
                    // Topics are sorted by folder path length, longest first, so index 0 is the
                    // deepest enclosing topic.
                    fileSyncTopics.Sort(
                        (topic1, topic2) => (topic2.FolderPath.Length.CompareTo(topic1.FolderPath.Length))
                    );

                    IFileSyncTopic fileSyncTopic = fileSyncTopics[0];

                    retval = (await fileSyncTopicRepository.FileSyncTopics().ConfigureAwait(false)).Where(
                                                    topic =>
                                                        (topic.FolderPath.ToString().StartsWith(fileSyncTopic.FolderPath.ToString(), StringComparison.OrdinalIgnoreCase))).ToList();
                }
            }
            return retval;
        }

        /// <summary>
        /// Counts as configured only when at least one cache directory record exists. The
        /// directories themselves are not checked on disk.
        /// </summary>
        public async Task<bool> ClientIsConfiguredCorrectly()
        {
            var fileSyncCacheDirectories = await fileSyncCacheDirectoryRepository.FileSyncCacheDirectories().ConfigureAwait(false);

            if (fileSyncCacheDirectories.Count == 0)
            {
                dataContext.Logger.Debug("No File Sync Cache Directories Configured");
                return false;
            }
            else
            {
                dataContext.Logger.Debug("Found " + fileSyncCacheDirectories.Count.ToString() + " File Sync Cache Directories");
            }
            return true;
        }

        /// <summary>
        /// Returns false when the settings row is missing, as well as when it is present but
        /// disabled.
        /// </summary>
        public async Task<bool> SynchingIsEnabled()
        {
            var setting = await fileSyncSettingRepository.FileSyncSettings().ConfigureAwait(false);
            if (setting != null && setting.Enabled)
            {
                dataContext.Logger.Debug("File Synching is Enabled");
                return true;
            }
            return false;
        }


        /// <summary>
        /// Returns false when the settings row is missing. SetupFileSyncCache uses this value to
        /// build the cache.
        /// </summary>
        public async Task<bool> MinimizeCaching()        
        {
            var setting = await fileSyncSettingRepository.FileSyncSettings().ConfigureAwait(false);
            if (setting != null && setting.MinimizeCaching)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Hands each top-level directory to the monitor. Does nothing when the client has no
        /// monitor, and only logs when there are no directories.
        /// </summary>
        public async Task StartMonitoringFileSyncDirectories()
        {
            if (_FileSyncDirectoryMonitor != null)
            {
                List<FileSyncTopLevelDirectory> fsdirs = await GetTopLevelFileSyncDirectories().ConfigureAwait(false);
                if (fsdirs.Count == 0)
                {
                    dataContext.Logger.Debug("CRFileSyncClient-StartMonitoringFileSyncDirectories - No File Sync Directories Configured");
                }
                else
                {
                    dataContext.Logger.Debug("CRFileSyncClient-StartMonitoringFileSyncDirectories - Found " + fsdirs.Count.ToString() + " File Sync Directories");
                    foreach (var dir in fsdirs)
                    {
                        _FileSyncDirectoryMonitor.AddFileSyncDirectory(dir.DirectoryPath, dataContext);
                    }
                }
            }
        }

        /// <summary>
        /// Locks the folder of every stored topic that exists on disk, active or not, through the
        /// directory monitor.
        /// </summary>
        public async Task LockFileSyncTopicDirectories()
        {
            var timer = TimingAnalyzer.Start("FileSyncCache LockFileSyncTopicDirectories");
            if (_FileSyncDirectoryMonitor != null)
            {
                foreach (IFileSyncTopic fileSyncTopic in await fileSyncTopicRepository.FileSyncTopics().ConfigureAwait(false))
                {
                    FilePathApp folderpath = fileSyncTopic.FolderPath;
                    if (dataContext.IO.Directory.Exists(folderpath))
                    {
                        _FileSyncDirectoryMonitor.LockDirectory(folderpath);
                    }
                }
            }
            timer.Stop();
        }

        /// <summary>
        /// Releases every monitor lock at once. MoveAnyTopicsThatNeedMoved calls it before moving
        /// folders.
        /// </summary>
        private void UnLockFileSyncTopicDirectories()
        {
            _FileSyncDirectoryMonitor?.UnlockAllDirectories();
        }

        /// <summary>
        /// Each folder constant whose value is non-empty and names an existing directory becomes a
        /// top-level directory, named after the constant.
        /// </summary>
        public async Task<List<FileSyncTopLevelDirectory>> GetTopLevelFileSyncDirectories()
        {
            List<FileSyncTopLevelDirectory> retval = new List<FileSyncTopLevelDirectory>();
            foreach (IFileSyncFolderConstant folderConstant in await fileSyncFolderConstantRepository.FileSyncFolderConstants().ConfigureAwait(false))
            {
                if (folderConstant.FolderConstantValue.ToString() != "" && dataContext.IO.Directory.Exists(folderConstant.FolderConstantValue))
                {
                    FileSyncTopLevelDirectory topLevelDirectory = new FileSyncTopLevelDirectory();
                    topLevelDirectory.DirectoryName = folderConstant.FolderConstantName;
                    topLevelDirectory.DirectoryPath = folderConstant.FolderConstantValue;
                    retval.Add(topLevelDirectory);
                }
            }
            return retval;
        }

        /// <summary>
        /// Reprocesses every topic whose FiltersChanged flag is set, one after another, and returns
        /// false on every path.
        /// </summary>
        private async Task<bool> ApplyFilterChanges(FileSyncCache fileSyncCache)
        {
            bool retval = false;
            var timer = TimingAnalyzer.Start("ClientDeviceUser_FileSync.ApplyFilterChanges");
            List<IFileSyncTopic> changedTopics = (await fileSyncTopicRepository.FileSyncTopics().ConfigureAwait(false)).Where(fst => fst.FiltersChanged).ToList();
            foreach (IFileSyncTopic fileSyncTopic in changedTopics)
            {
                await ProcessFilterChanges(fileSyncTopic, fileSyncCache).ConfigureAwait(false);
            }
            timer.Stop();
            return retval;
        }

        /// <summary>
        /// Files are re-evaluated first, and the topic is reloaded before FiltersChanged is cleared
        /// and saved. An exception during the check leaves the flag set, so ApplyFilterChanges
        /// picks the topic up again next time.
        /// </summary>
        private async Task ProcessFilterChanges(IFileSyncTopic fileSyncTopic, FileSyncCache fileSyncCache)
        {
            await CheckFilterChangesToFileSyncFiles(fileSyncTopic, fileSyncCache).ConfigureAwait(false);
            await fileSyncTopic.Reload().ConfigureAwait(false);
            fileSyncTopic.FiltersChanged = false;
            await fileSyncTopic.Save().ConfigureAwait(false);
        }

        /// <summary>
        /// Evaluates non-directory files only. A file whose excluded state disagrees with
        /// SyncEnabled has the flag flipped and saved. When a file becomes enabled and is marked
        /// for automatic or manual download, it is requested through the cache. Disabling a file
        /// only saves the flag here.
        /// </summary>
        private async Task CheckFilterChangesToFileSyncFiles(IFileSyncTopic fileSyncTopic, FileSyncCache fileSyncCache)
        {
            List<IFileSyncFileFilter> TopicFileFilters = await fileSyncTopicRepository.FileSyncFileFiltersAsync(fileSyncTopic).ConfigureAwait(false);
            List<IFileSyncFile> fileSyncFiles = (await fileSyncTopicRepository.GetFileSyncFiles(fileSyncTopic, true).ConfigureAwait(false)).Where(fsf => !fsf.IsDirectory).ToList();
            foreach (IFileSyncFile fileSyncFile in fileSyncFiles)
            {
                // The filters are matched against the path relative to the topic, not the full
                // path.
                bool excluded = IFileSyncFileFilter_Manager.FileExcludedFromSync(TopicFileFilters, fileSyncFile.RelativePath);
                if (fileSyncFile.SyncEnabled != !excluded)
                {
                    fileSyncFile.SyncEnabled = !excluded;
                    await fileSyncFile.SaveAsync().ConfigureAwait(false);
                    if (fileSyncFile.SyncEnabled)
                    {
                        if (fileSyncFile.IsDirectory)
                        {
                            IFileSyncFile_Manager.CreateOrDeleteDirectory(fileSyncFile, fileSyncCache, false, dataContext, fileSyncClientOptions);
                        }
                        else if (fileSyncFile.AutoDownload || fileSyncFile.ManualDownload)
                        {
                            await IFileSyncFile_Manager.RequestFile(fileSyncFile, fileSyncCache, false, dataContext, fileSyncClientOptions, _FileSyncStatus).ConfigureAwait(false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Moves the topics that have a pending move. Monitor locks are released around the moves
        /// and set again afterwards.
        /// </summary>
        private async Task MoveAnyTopicsThatNeedMoved()
        {
            var timer = TimingAnalyzer.Start("CRFileSyncClient - MoveAnyTopicsThatNeedMoved");
            List<IFileSyncTopic> topicsToMove = await fileSyncTopicRepository.FileSyncTopicsThatNeedMoved().ConfigureAwait(false);
            // The topics are sorted by FolderLocation length, longest first, so a nested topic
            // moves before the folder of its parent topic.
            topicsToMove.Sort((topic1, topic2) => (-1 * topic1.FolderLocation.Length.CompareTo(topic2.FolderLocation.Length)));
            if (topicsToMove.Count > 0)
            {
                UnLockFileSyncTopicDirectories();
                foreach (IFileSyncTopic fileSyncTopic in topicsToMove)
                {
                    await MoveTopic(fileSyncTopic).ConfigureAwait(false);
                }
                await LockFileSyncTopicDirectories().ConfigureAwait(false);
            }
            timer.Stop();
        }

        /// <summary>
        /// Runs one-shot maintenance driven by flags from the server. Each flag is removed after
        /// its work, even when that work failed, so each flag acts at most once.
        /// </summary>
        private async Task PurgeInactiveTopics()
        {
            var timer = TimingAnalyzer.Start("CRFileSyncClient - PurgeInactiveTopics");
            if (await fileSyncMaintenanceRepository.MaintenanceFlagExists("PurgeFileSyncTopics").ConfigureAwait(false))
            {
                try
                {
                    // The first flag purges every stored topic that is inactive. An error ends the
                    // loop early but still removes the flag.
                    List<IFileSyncTopic> inactiveTopics = (await fileSyncTopicRepository.FileSyncTopics().ConfigureAwait(false)).Where(t => !t.Active).ToList();
                    foreach (IFileSyncTopic inactiveTopic in inactiveTopics)
                    {
                        await fileSyncTopicRepository.PurgeFileSyncTopic(inactiveTopic).ConfigureAwait(false);
                    }
                }
                catch (Exception ex)
                {
                    dataContext.Logger.Error("CRFileSyncClient - PurgeInactiveTopics- Error - " + ex.ToString());
                }
                await fileSyncMaintenanceRepository.RemoveMaintenanceFlag("PurgeFileSyncTopics").ConfigureAwait(false);
            }

            if (await fileSyncMaintenanceRepository.MaintenanceFlagExists("PurgeFileSyncTopicsObrifen").ConfigureAwait(false))
            {
                // The second flag deletes a fixed set of folders under RootDirectory and purges a
                // fixed list of topic IDs, only on Desktop and Windows64 clients. Other clients
                // drop the flag without doing anything.
                if (fileSyncClientOptions.ClientType == CRFileSyncClientType.Desktop || fileSyncClientOptions.ClientType == CRFileSyncClientType.Windows64)
                {
                    List<FilePathApp> directoriesToDelete = new List<FilePathApp>();
                    directoriesToDelete.Add(new FilePathApp("ObvaTra Consulting\\GK Data\\ObvaTraConsulting\\Obrifen RelatedOLD\\"));
                    directoriesToDelete.Add(new FilePathApp("ObvaTra Consulting\\ObvaTra RX Files\\Obrifen RelatedOLD\\"));
                    directoriesToDelete.Add(new FilePathApp("ObvaTra Consulting\\CropRecords Client Data\\Obrifen RelatedOLD\\"));
                    directoriesToDelete.Add(new FilePathApp("ObvaTra Consulting\\HGIS\\Obrifen Related\\"));
                    directoriesToDelete.Add(new FilePathApp("ObvaTra Consulting\\GK Data\\ObvaTraConsulting\\Obrifen Related\\"));
                    directoriesToDelete.Add(new FilePathApp("ObvaTra Consulting\\ObvaTra RX Files\\Obrifen Related\\"));
                    directoriesToDelete.Add(new FilePathApp("ObvaTra Consulting\\CropRecords Client Data\\Obrifen Related\\"));
                    directoriesToDelete.Add(new FilePathApp("ObvaTra Consulting\\HGIS\\Obrifen RelatedOLD\\"));

                    if (RootDirectory != "")
                    {
                        foreach (FilePathApp relativeDirectory in directoriesToDelete)
                        {
                            FilePathApp fullDirectory = dataContext.IO.Path.Combine(new FilePathApp[] { new FilePathApp(RootDirectory), relativeDirectory });
                            if (dataContext.IO.Directory.Exists(fullDirectory))
                            {
                                try
                                {
                                    // Each folder is emptied before it is deleted. Errors are
                                    // ignored per folder, so one folder that cannot be deleted
                                    // does not stop the rest.
                                    dataContext.IO.Directory.EmptyDirectory(fullDirectory);
                                    dataContext.IO.Directory.Delete(fullDirectory);
                                }
                                catch
                                {
                                }
                            }
                        }
                    }

                    List<Guid> topicsToPurge = new List<Guid>();
                    topicsToPurge.Add(new Guid("fe1c5952-3b9d-4bb8-8229-8450a1e5c4b0"));
                    topicsToPurge.Add(new Guid("ee54d1bb-e4d0-4ff3-b08a-b7023b033a06"));
                    topicsToPurge.Add(new Guid("54cde937-f0a4-4283-b3dc-04d133efa912"));
                    topicsToPurge.Add(new Guid("8e5cbf66-c0ac-4df3-8cc7-11040d6172c5"));
                    topicsToPurge.Add(new Guid("9d00ba88-cb2b-4c89-82ce-9c2a64ca4165"));
                    topicsToPurge.Add(new Guid("d0e2fb4d-c109-44f6-8074-316846d69ff1"));
                    topicsToPurge.Add(new Guid("dedf3011-9ad1-42e9-9ab2-ae3a6c5f3e64"));
                    topicsToPurge.Add(new Guid("93f5823f-d885-4ea1-9437-b1f13a170d7a"));
                    foreach (Guid topicID in topicsToPurge)
                    {
                        IFileSyncTopic topic = await fileSyncTopicRepository.GetByID(topicID).ConfigureAwait(false);
                        // Topic IDs with no stored record are skipped.
                        if (topic.ExistsInDatabase)
                        {
                            await fileSyncTopicRepository.PurgeFileSyncTopic(topic);
                        }
                    }
                }
                await fileSyncMaintenanceRepository.RemoveMaintenanceFlag("PurgeFileSyncTopicsObrifen").ConfigureAwait(false);
            }
            timer.Stop();
        }

        /// <summary>
        /// Removes duplicate FileSyncFile rows that share a path, once, when its maintenance flag
        /// is set. Rows are resolved only when all duplicates belong to one topic; otherwise the
        /// path is logged and left alone.
        /// </summary>
        private async Task PurgeDuplicateFileSyncFilesFix1()
        {
            var timer = TimingAnalyzer.Start("CRFileSyncClient - PurgeDuplicateFileSyncFilesFix1");
            long numberOfDuplicatesDeleted = 0;
            dataContext.Logger.Error("CRFileSyncClient.PurgeDuplicateFileSyncFilesFix1 Starting");
            if (await fileSyncMaintenanceRepository.MaintenanceFlagExists("PurgeFileSyncFilesFix1").ConfigureAwait(false))
            {
                try
                {
                    List<FilePathApp> duplicateFilePaths = await fileSyncFileRepository.GetDuplicateFileSyncFilePaths().ConfigureAwait(false);
                    foreach (FilePathApp filepath in duplicateFilePaths)
                    {
                        List<IFileSyncFile> fileSyncFiles = await fileSyncFileRepository.GetFileSyncFiles(filepath).ConfigureAwait(false);
                        if (fileSyncFiles.Count > 0)
                        {
                            IFileSyncFile firstFile = fileSyncFiles[0];
                            // For a directory, the only row with a nonzero change date is kept;
                            // with none or several such rows, the first row is kept. The kept
                            // row's Downloaded is aligned with whether the folder exists. A
                            // missing history ID is filled from any duplicate that has one, and
                            // then the other rows are deleted.
                            if (firstFile.IsDirectory)
                            {
                                bool directoryExists = dataContext.IO.Directory.Exists(filepath);
                                if (fileSyncFiles.Select(t => t.FileSyncTopicID).Distinct().ToList().Count == 1)
                                {
                                    IFileSyncFile fileToUpdate;
                                    List<IFileSyncFile> filesWithDates = fileSyncFiles.Where(t => t.FileDateChangedTicks != 0).ToList();
                                    if (filesWithDates.Count == 1)
                                    {
                                        fileToUpdate = filesWithDates[0];
                                    }
                                    else
                                    {
                                        fileToUpdate = firstFile;
                                    }
                                    if (fileToUpdate != null)
                                    {
                                        bool changed = false;
                                        if (fileToUpdate.Downloaded != directoryExists)
                                        {
                                            fileToUpdate.Downloaded = directoryExists;
                                            changed = true;
                                        }
                                        if (fileToUpdate.FileSyncTopicHistoryID == Guid.Empty)
                                        {
                                            // Guid.Empty is removed from the candidate history
                                            // IDs, so only a real history ID is copied onto the
                                            // kept row.
                                            List<Guid> historyIDs = fileSyncFiles.Select(t => t.FileSyncTopicHistoryID).Distinct().ToList();
                                            if (historyIDs.Contains(Guid.Empty))
                                            {
                                                historyIDs.Remove(Guid.Empty);
                                            }
                                            if (historyIDs.Count > 0)
                                            {
                                                fileToUpdate.FileSyncTopicHistoryID = historyIDs[0];
                                                changed = true;
                                            }
                                        }
                                        if (changed)
                                        {
                                            await fileToUpdate.SaveAsync().ConfigureAwait(false);
                                        }
                                        foreach (IFileSyncFile duplicate in fileSyncFiles)
                                        {
                                            if (duplicate.FileSyncFileID != fileToUpdate.FileSyncFileID)
                                            {
                                                await duplicate.Delete().ConfigureAwait(false);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    dataContext.Logger.Error($"CRFileSyncClient.PurgeDuplicateFileSyncFilesFix1 Error Found multiple FileSyncTopicIDs for directory with filepath={filepath}");
                                }
                            }
                            else if (fileSyncFiles.Select(t => t.FileSyncTopicID).Distinct().ToList().Count == 1)
                            {
                                // For a file, the row whose topic history has the greatest
                                // OperationTimeStamp is kept; ties and rows without a history keep
                                // the earlier choice. For example, rows A (history 100), B (250)
                                // and C (none) keep B and delete A and C. With no usable history,
                                // the first row stays.
                                long latestOptTimeStamp = 0;
                                IFileSyncFile fileToUpdate = null;
                                foreach (IFileSyncFile fileSyncFile in fileSyncFiles)
                                {
                                    IFileSyncTopicHistory history = await fileSyncTopicHistoryRepository.GetByID(fileSyncFile.FileSyncTopicHistoryID).ConfigureAwait(false);
                                    if (fileToUpdate == null)
                                    {
                                        fileToUpdate = fileSyncFile;
                                    }
                                    if (history != null && history.OperationTimeStamp > latestOptTimeStamp)
                                    {
                                        latestOptTimeStamp = history.OperationTimeStamp;
                                        fileToUpdate = fileSyncFile;
                                    }
                                }
                                foreach (IFileSyncFile duplicate in fileSyncFiles)
                                {
                                    if (duplicate.FileSyncFileID != fileToUpdate.FileSyncFileID)
                                    {
                                        dataContext.Logger.Error($"CRFileSyncClient.PurgeDuplicateFileSyncFilesFix1 Deleted duplicate FileSyncFile row for {duplicate.FilePath}");
                                        await duplicate.Delete().ConfigureAwait(false);
                                        numberOfDuplicatesDeleted++;
                                    }
                                }
                            }
                            else
                            {
                                dataContext.Logger.Error($"CRFileSyncClient.PurgeDuplicateFileSyncFilesFix1 Error Found multiple FileSyncTopicIDs for file with filepath={filepath}");
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    dataContext.Logger.Error("CRFileSyncClient - PurgeFileSyncFilesFix1- Error - " + ex.ToString());
                }
                await fileSyncMaintenanceRepository.RemoveMaintenanceFlag("PurgeFileSyncFilesFix1").ConfigureAwait(false);
            }
            timer.Stop();
            dataContext.Logger.Error($"CRFileSyncClient.PurgeDuplicateFileSyncFilesFix1 Completed, deleted {numberOfDuplicatesDeleted} FileSyncFiles");
        }

        /// <summary>
        /// Logs every folder location claimed by more than one topic, and returns true when there
        /// is at least one, which makes FileSync stop before moving anything.
        /// </summary>
        private async Task<bool> CheckForConflictingTopics()
        {
            var timer = TimingAnalyzer.Start("CRFileSyncClient - CheckForConflictingTopics");
            List<string> conflictingLocations = await fileSyncTopicRepository.GetConflictingTopicFolderLocations().ConfigureAwait(false);
            foreach (string folderLocation in conflictingLocations)
            {
                dataContext.Logger.Error("ERROR9845 FileSyncTopicConflict For FolderLocation=" + folderLocation + " ");
            }
            timer.Stop();
            return conflictingLocations.Count > 0;
        }

        /// <summary>
        /// Acts only when MoveToFolderPath is set. Paths that are equal ignoring case are a change
        /// of case only; other paths are a real move. In both cases the topic record and the
        /// database paths are updated before the folder is moved, and FolderMoveComplete is called
        /// after it.
        /// </summary>
        private async Task MoveTopic(IFileSyncTopic fileSyncTopic)
        {
            if (fileSyncTopic.MoveToFolderPath.ToString() != "")
            {
                FilePathApp OriginalFolderPath = fileSyncTopic.FolderPath;
                FilePathApp NewFolderPath = fileSyncTopic.MoveToFolderPath;
                if (string.Compare(OriginalFolderPath.ToString(), NewFolderPath.ToString(), StringComparison.OrdinalIgnoreCase) == 0)
                {
                    string originalFolderName = dataContext.IO.Path.GetFileName(OriginalFolderPath);
                    string newFolderName = dataContext.IO.Path.GetFileName(NewFolderPath);
                    // A case change in the last folder name is done in two moves through a unique
                    // intermediate name, because source and target would otherwise be the same
                    // folder when compared ignoring case. For example, C:\S\farm becomes C:\S\Farm
                    // by way of C:\S\Farm_Renaming_ followed by a new GUID.
                    if (!string.Equals(originalFolderName, newFolderName))
                    {
                        if (dataContext.IO.Directory.Exists(OriginalFolderPath))
                        {
                            // Any locked file under the old folder cancels the rename and records
                            // an error message on the topic instead.
                            if (!dataContext.IO.Directory.CheckForLocks(OriginalFolderPath).LocksExist)
                            {
                                FilePathApp IntermediatePath = new FilePathApp(NewFolderPath.ToString() + "_Renaming_" + Guid.NewGuid().ToString());
                                FilePathApp OldMoveToFolderPath = fileSyncTopic.MoveToFolderPath;
                                // The record points at the intermediate path while the first move
                                // runs, and the database paths are updated to match before any
                                // folder is touched.
                                fileSyncTopic.FolderPath = IntermediatePath;
                                fileSyncTopic.MoveToFolderPath = new FilePathApp("");
                                fileSyncTopic.MoveToFolderError = false;
                                fileSyncTopic.MoveToFolderErrorMessage = "";
                                await fileSyncTopic.Save().ConfigureAwait(false);
                                FolderRenamedResult folderRenamedResult = await fileSyncTopicRepository.FolderRenamedUpdateDatabase(fileSyncTopic, OriginalFolderPath, IntermediatePath).ConfigureAwait(false);
                                var firstMoveResult = dataContext.IO.Directory.MoveDirectory(OriginalFolderPath, IntermediatePath);
                                if (firstMoveResult.FileMoveErrors.Count > 0)
                                {
                                    FilesCouldNotBeMoved(fileSyncTopic, firstMoveResult.FileMoveErrors.Select(moveError => moveError.DestinationFilePath).ToList());
                                }
                                // Both completion calls use the FolderMoveID from the first rename
                                // update.
                                await fileSyncTopicRepository.FolderMoveComplete(fileSyncTopic, folderRenamedResult.FolderMoveID).ConfigureAwait(false);

                                fileSyncTopic.FolderPath = OldMoveToFolderPath;
                                fileSyncTopic.MoveToFolderPath = new FilePathApp("");
                                fileSyncTopic.MoveToFolderError = false;
                                fileSyncTopic.MoveToFolderErrorMessage = "";
                                await fileSyncTopic.Save().ConfigureAwait(false);
                                await fileSyncTopicRepository.FolderRenamedUpdateDatabase(fileSyncTopic, IntermediatePath, NewFolderPath).ConfigureAwait(false);
                                var secondMoveResult = dataContext.IO.Directory.MoveDirectory(IntermediatePath, NewFolderPath);
                                if (secondMoveResult.FileMoveErrors.Count > 0)
                                {
                                    FilesCouldNotBeMoved(fileSyncTopic, secondMoveResult.FileMoveErrors.Select(moveError => moveError.DestinationFilePath).ToList());
                                }
                                await fileSyncTopicRepository.FolderMoveComplete(fileSyncTopic, folderRenamedResult.FolderMoveID).ConfigureAwait(false);

                                // The intermediate folder is deleted if it was left empty, and so
                                // is the original parent folder if the move emptied it.
                                var intermediateDirectory = dataContext.IO.Directory.GetDirectoryInfo(IntermediatePath);
                                if (intermediateDirectory.Exists && intermediateDirectory.EnumerateDirectories().Count() == 0 && intermediateDirectory.EnumerateFiles().Count() == 0)
                                {
                                    intermediateDirectory.Delete();
                                }
                                var originalParentDirectory = dataContext.IO.Directory.GetParent(OriginalFolderPath);
                                if (originalParentDirectory.Exists && originalParentDirectory.EnumerateDirectories().Count() == 0 && originalParentDirectory.EnumerateFiles().Count() == 0)
                                {
                                    originalParentDirectory.Delete();
                                }
                            }
                            else
                            {
                                fileSyncTopic.MoveToFolderError = true;
                                fileSyncTopic.MoveToFolderErrorMessage = "Locks Exist, could not change case of folder name";
                                await fileSyncTopic.Save().ConfigureAwait(false);
                            }
                        }
                    }
                    else
                    {
                        // When the last folder name is identical, the record's path is simply
                        // replaced and no folder is moved.
                        fileSyncTopic.FolderPath = fileSyncTopic.MoveToFolderPath;
                        fileSyncTopic.MoveToFolderPath = new FilePathApp("");
                        fileSyncTopic.MoveToFolderError = false;
                        fileSyncTopic.MoveToFolderErrorMessage = "";
                        await fileSyncTopic.Save().ConfigureAwait(false);
                    }
                }
                else
                {
                    try
                    {
                        if (dataContext.IO.Directory.Exists(OriginalFolderPath))
                        {
                            // The new parent folder is created first so the move has a
                            // destination. The move itself happens only when neither the old nor
                            // the new folder has locked files.
                            FilePathApp newParentPath = dataContext.IO.Directory.GetParent(NewFolderPath).FullName;
                            if (!dataContext.IO.Directory.Exists(newParentPath))
                            {
                                dataContext.IO.Directory.CreateDirectory(newParentPath);
                            }
                            var originalLocks = dataContext.IO.Directory.CheckForLocks(OriginalFolderPath);
                            var newLocks = dataContext.IO.Directory.CheckForLocks(NewFolderPath);
                            if (!originalLocks.LocksExist && !newLocks.LocksExist)
                            {
                                // For two fixed topic IDs whose folder path ends with a particular
                                // folder name, only the database is updated and the folder stays
                                // where it is.
                                bool DontMoveTheActualDirectory = false;
                                if (fileSyncTopic.FileSyncTopicID.ToString() == "d5df1da2-b83b-45ac-a295-fb7812d60037" && fileSyncTopic.FolderPath.ToString().EndsWith("Renronex Ag\\"))
                                {
                                    DontMoveTheActualDirectory = true;
                                }
                                if (fileSyncTopic.FileSyncTopicID.ToString() == "b83d7f74-1fdf-4a9b-ba9f-7fd12dc3bc7b" && fileSyncTopic.FolderPath.ToString().EndsWith("Cylaren\\"))
                                {
                                    DontMoveTheActualDirectory = true;
                                }
                                fileSyncTopic.FolderPath = fileSyncTopic.MoveToFolderPath;
                                fileSyncTopic.MoveToFolderPath = new FilePathApp("");
                                fileSyncTopic.MoveToFolderError = false;
                                fileSyncTopic.MoveToFolderErrorMessage = "";
                                await fileSyncTopic.Save().ConfigureAwait(false);
                                FolderRenamedResult folderRenamedResult = await fileSyncTopicRepository.FolderRenamedUpdateDatabase(fileSyncTopic, OriginalFolderPath, NewFolderPath).ConfigureAwait(false);
                                if (!DontMoveTheActualDirectory)
                                {
                                    var moveResult = dataContext.IO.Directory.MoveDirectory(OriginalFolderPath, NewFolderPath);
                                    if (moveResult.FileMoveErrors.Count > 0)
                                    {
                                        FilesCouldNotBeMoved(fileSyncTopic, moveResult.FileMoveErrors.Select(moveError => moveError.DestinationFilePath).ToList());
                                    }
                                }
                                await fileSyncTopicRepository.FolderMoveComplete(fileSyncTopic, folderRenamedResult.FolderMoveID).ConfigureAwait(false);
                                if (!DontMoveTheActualDirectory)
                                {
                                    var originalParentDirectory = dataContext.IO.Directory.GetParent(OriginalFolderPath);
                                    if (originalParentDirectory.Exists && originalParentDirectory.EnumerateDirectories().Count() == 0 && originalParentDirectory.EnumerateFiles().Count() == 0)
                                    {
                                        originalParentDirectory.Delete();
                                    }
                                }
                            }
                            else
                            {
                                // The error message names the first locked file and counts the
                                // rest. For example, three locked files in the old folder give "x
                                // and 2 others". Messages for the old and the new folder are
                                // joined with a comma.
                                string originalLockMessage = "";
                                if (originalLocks.LocksExist)
                                {
                                    originalLockMessage = originalLocks.LockedFiles[0];
                                    if (originalLocks.LockedFiles.Count == 2)
                                    {
                                        originalLockMessage += " and 1 other";
                                    }
                                    else if (originalLocks.LockedFiles.Count > 2)
                                    {
                                        originalLockMessage = originalLockMessage + " and " + (originalLocks.LockedFiles.Count - 1).ToString(System.Globalization.CultureInfo.InvariantCulture) + " others";
                                    }
                                }
                                string newLockMessage = "";
                                if (newLocks.LocksExist)
                                {
                                    newLockMessage = newLocks.LockedFiles[0];
                                    if (newLocks.LockedFiles.Count == 2)
                                    {
                                        newLockMessage += " and 1 other";
                                    }
                                    else if (newLocks.LockedFiles.Count > 2)
                                    {
                                        newLockMessage = newLockMessage + " and " + (newLocks.LockedFiles.Count - 1).ToString(System.Globalization.CultureInfo.InvariantCulture) + " others";
                                    }
                                }
                                string lockMessage = originalLockMessage;
                                if (newLockMessage != "")
                                {
                                    if (lockMessage != "")
                                    {
                                        lockMessage += ", ";
                                    }
                                    lockMessage += newLockMessage;
                                }
                                fileSyncTopic.MoveToFolderError = true;
                                fileSyncTopic.MoveToFolderErrorMessage = lockMessage;
                                await fileSyncTopic.Save().ConfigureAwait(false);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        dataContext.Logger.Error("CRFileSyncClient - MoveTopic- Error Moving Folder - " + ex.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Brings the local topic list in line with the server, but only when the contact's change
        /// timestamp on the server is newer than the saved one; otherwise nothing is fetched. A
        /// failed timestamp call leaves the new value at 0, which does not exceed a stored value of
        /// 0 or more.
        /// </summary>
        public async Task ConfigureAvailableTopics(List<IFileSyncTopic> topicsToSync, List<string> topicTypes)
        {
            var timer = TimingAnalyzer.Start("ClientDeviceUser_FileSync.ConfigureAvailableTopics");
            if (cancellationSource.IsCancellationRequested) { return; }
            var fileSyncSavedStatus = await fileSyncSavedStatusRepository.Get().ConfigureAwait(false);
            long newLastClientDateChangedTimeStamp = 0;
            IContact contact = contactRepository.GetByID(_ClientDeviceUser.ContactID);
            GetFileSyncContactChangedTimeStampResult contactTimeStampResult = _FSServer.GetFileSyncContactChangeTimeStamp(contact.ContactID);
            if (contactTimeStampResult.Result.Success)
            {
                newLastClientDateChangedTimeStamp = contactTimeStampResult.Result.TimeStampTicks;
            }
            if (newLastClientDateChangedTimeStamp > fileSyncSavedStatus.LastClientDeviceChangedTimeStamp)
            {
                GetFileSyncTopicsResult topicsResult = GetTopicsFromServer3(topicTypes);
                if (!topicsResult.Errors)
                {
                    if (cancellationSource.IsCancellationRequested) { return; }
                    List<FileSyncTopic_V1> servertopics = topicsResult.Result.Topics;
                    // Shorter folder locations come first, so parent topics get their folders
                    // before nested ones.
                    servertopics.Sort((topic1, topic2) => topic1.FolderLocation.Length.CompareTo(topic2.FolderLocation.Length));
                    foreach (FileSyncTopic_V1 servertopic in servertopics)
                    {
                        if (cancellationSource.IsCancellationRequested) { return; }
                        // Locations that still hold a company, farm, field or company files
                        // placeholder are skipped here. They stay in servertopics, so an existing
                        // local copy is not deactivated below.
                        if (!servertopic.FolderLocation.Contains("{CompanyName}") && !servertopic.FolderLocation.Contains("{FarmName}") && !servertopic.FolderLocation.Contains("{FieldName}") && !servertopic.FolderLocation.Contains("{CompanyFilesDirectory}"))
                        {
                            IFileSyncTopic clienttopic = await fileSyncTopicRepository.GetByID(servertopic.FileSyncTopicID).ConfigureAwait(false);
                            if (clienttopic.ExistsInDatabase)
                            {
                                bool topicChanged = await UpdateClientTopic(servertopic, clienttopic).ConfigureAwait(false);
                                // The topic's folder is locked through the monitor whenever a path
                                // is set, whether or not the topic changed.
                                if (clienttopic.FolderPath.ToString() != "" && _FileSyncDirectoryMonitor != null)
                                {
                                    _FileSyncDirectoryMonitor.LockDirectory(clienttopic.FolderPath);
                                }
                                if (topicChanged)
                                {
                                    await fileSyncTopicRepository.CheckForInactiveFileSyncTopicsWithFileSyncTopicHistories(clienttopic).ConfigureAwait(false);
                                }
                            }
                            else
                            {
                                // A topic new to this client is created with its folder resolved
                                // from the folder constants, then locked, then checked against
                                // inactive topics that share its histories.
                                IFileSyncTopic newtopic = await CreateNewTopicFromServerTopic(servertopic).ConfigureAwait(false);
                                if (_FileSyncDirectoryMonitor != null)
                                {
                                    _FileSyncDirectoryMonitor.LockDirectory(newtopic.FolderPath);
                                }
                                await fileSyncTopicRepository.CheckForInactiveFileSyncTopicsWithFileSyncTopicHistories(newtopic).ConfigureAwait(false);
                            }
                        }
                    }

                    List<IFileSyncTopic> clienttopics = await fileSyncTopicRepository.FileSyncTopics().ConfigureAwait(false);
                    foreach (IFileSyncTopic fileSyncTopic in clienttopics)
                    {
                        // Active local topics that are absent from the server list are
                        // deactivated. PurgeInactiveTopics removes them when its flag is set.
                        if (fileSyncTopic.Active && !servertopics.Any(t => t.FileSyncTopicID == fileSyncTopic.FileSyncTopicID))
                        {
                            fileSyncTopic.Active = false;
                            await fileSyncTopic.Save().ConfigureAwait(false);
                        }
                    }
                }
                // The timestamp is saved after the topic pass, including when topicsResult
                // reported errors. The cancellation returns above skip this save.
                fileSyncSavedStatus.LastClientDeviceChangedTimeStamp = newLastClientDateChangedTimeStamp;
                await fileSyncSavedStatus.Save().ConfigureAwait(false);
            }
            timer.Stop();
        }

        /// <summary>
        /// Copies changed server fields into the client topic and saves once if anything differed,
        /// reactivating an inactive topic. A changed FolderLocation with an existing path schedules
        /// a move through MoveToFolderPath; an empty current path is simply replaced. Returns
        /// whether anything was saved.
        /// </summary>
        private async Task<bool> UpdateClientTopic(FileSyncTopic_V1 serverTopic, IFileSyncTopic clientTopic)
        {
            bool ChangesFound = false;
            if (clientTopic.CanDelete != serverTopic.CanDelete)
            {
                ChangesFound = true;
                clientTopic.CanDelete = serverTopic.CanDelete;
            }
            if (clientTopic.CanRead != serverTopic.CanRead)
            {
                ChangesFound = true;
                clientTopic.CanRead = serverTopic.CanRead;
            }
            if (clientTopic.CanWrite != serverTopic.CanWrite)
            {
                ChangesFound = true;
                clientTopic.CanWrite = serverTopic.CanWrite;
            }
            if (clientTopic.Description != serverTopic.Description)
            {
                ChangesFound = true;
                clientTopic.Description = serverTopic.Description;
            }
            if (clientTopic.TopicType != serverTopic.TopicType)
            {
                ChangesFound = true;
                clientTopic.TopicType = serverTopic.TopicType;
            }
            if (clientTopic.FolderLocation != serverTopic.FolderLocation)
            {
                ChangesFound = true;
                clientTopic.FolderLocation = serverTopic.FolderLocation;
                FilePathApp OriginalFolderPath = clientTopic.FolderPath;
                // A location with a token that has no folder constant resolves to an empty path.
                // That path differs from a non-empty original, so a move to the empty path is
                // scheduled, and MoveTopic ignores it.
                FilePathApp newFolderPath = await GetFolderPathForTopic(clientTopic.FolderLocation).ConfigureAwait(false);
                if (OriginalFolderPath != newFolderPath && OriginalFolderPath.ToString() != "")
                {
                    clientTopic.MoveToFolderPath = newFolderPath;
                    clientTopic.MoveToFolderError = false;
                    clientTopic.MoveToFolderErrorMessage = "";
                }
                else
                {
                    clientTopic.FolderPath = newFolderPath;
                }
            }
            if (clientTopic.IsOwner != serverTopic.IsOwner)
            {
                ChangesFound = true;
                clientTopic.IsOwner = serverTopic.IsOwner;
            }
            if (!clientTopic.Active)
            {
                ChangesFound = true;
                clientTopic.Active = true;
            }
            if (ChangesFound)
            {
                await clientTopic.Save().ConfigureAwait(false);
            }
            return ChangesFound;
        }

        /// <summary>
        /// New topics are created active, locked and marked NewTopic, with no parent. The folder is
        /// created when the resolved path is not empty, and any error while creating it is ignored.
        /// </summary>
        private async Task<IFileSyncTopic> CreateNewTopicFromServerTopic(FileSyncTopic_V1 serverTopic)
        {
            IFileSyncTopic clienttopic = fileSyncTopicRepository.CreateNew();
            clienttopic.Active = true;
            clienttopic.CanDelete = serverTopic.CanDelete;
            clienttopic.CanRead = serverTopic.CanRead;
            clienttopic.CanWrite = serverTopic.CanWrite;
            clienttopic.CompanyID = serverTopic.CompanyID;
            clienttopic.Description = serverTopic.Description;
            clienttopic.FarmID = serverTopic.FarmID;
            clienttopic.FieldID = serverTopic.FieldID;
            clienttopic.FileSyncTopicID = serverTopic.FileSyncTopicID;
            clienttopic.FolderLocation = serverTopic.FolderLocation;
            clienttopic.FolderPath = await GetFolderPathForTopic(clienttopic.FolderLocation).ConfigureAwait(false);
            clienttopic.IsOwner = serverTopic.IsOwner;
            clienttopic.Locked = true;
            clienttopic.ParentObjectType = "";
            clienttopic.ParentTopicID = Guid.Empty;
            clienttopic.PathRelativeToParent = "";
            clienttopic.TopicType = serverTopic.TopicType;
            clienttopic.NewTopic = true;
            await clienttopic.Save().ConfigureAwait(false);
            try
            {
                if (clienttopic.FolderPath.ToString() != "" && !dataContext.IO.Directory.Exists(clienttopic.FolderPath))
                {
                    dataContext.IO.Directory.CreateDirectory(clienttopic.FolderPath);
                }
            }
            catch
            {
            }
            return clienttopic;
        }

        /// <summary>
        /// Replaces each token in the location with its folder constant and returns the full path.
        /// Any token whose constant is empty makes the whole result an empty path. For example, a
        /// location with one token whose constant is C:\Sync has that token's text replaced by
        /// C:\Sync.
        /// </summary>
        private async Task<FilePathApp> GetFolderPathForTopic(string FolderLocation)
        {
            FilePathApp retval = new FilePathApp("");
            bool noUnknownTokens = true;
            List<string> tokens = StringTokenHelper.ExtractTokensInParenthesis(FolderLocation);
            if (tokens.Count > 0)
            {
                retval = new FilePathApp(FolderLocation);
                foreach (string token in tokens)
                {
                    // The loop stops at the first token with no value, because the result is
                    // discarded anyway.
                    string tokenValue = await fileSyncFolderConstantRepository.GetFolderConstant(token).ConfigureAwait(false);
                    if (tokenValue != "")
                    {
                        retval = retval.Replace(token, tokenValue);
                    }
                    else
                    {
                        noUnknownTokens = false;
                        break;
                    }
                }
            }
            if (noUnknownTokens)
            {
                return dataContext.IO.Path.GetFullPath(retval);
            }
            return new FilePathApp("");
        }

        private bool FilesCouldNotBeMoved(IFileSyncTopic fileSyncTopic, List<string> files)
        {
            bool retval = false;
            dataContext.Logger.Error("CRFileSyncClient - FilesCouldNotBeMoved - NOT IMPLEMENTED");
            return retval;
        }

        /// <summary>
        /// Forwards to the server. ConfigureAvailableTopics makes the same call to decide whether
        /// topics need refreshing.
        /// </summary>
        public GetFileSyncContactChangedTimeStampResult GetFileSyncContactTimeStamp(Guid ContactID)
        {
            return _FSServer.GetFileSyncContactChangeTimeStamp(ContactID);
        }

        /// <summary>
        /// Replaces all filters with download-nothing filters, removes from disk every file the
        /// filters now affect, and purges the cache. It sets up the cache first if no run has done
        /// so, and returns false on every path.
        /// </summary>
        public async Task<bool> DeleteAllFileSyncFilesAndConvertToDownloadNothing()
        {
            bool retval = false;

            if (fileSyncCache == null)
            {
                await SetupFileSyncCache();
            }
            await fileSyncFileFilterRepository.DeleteAllFilters().ConfigureAwait(false);
            await fileSyncFileFilterRepository.CreateDownloadNothingFilters().ConfigureAwait(false);
            List<IFileSyncFile> fileSyncFilesWithFilterApplied = await fileSyncFileRepository.GetAllFileSyncFiles(true, true).ConfigureAwait(false);

            foreach (IFileSyncFile fileSyncFile in fileSyncFilesWithFilterApplied)
            {
                await IFileSyncFile_Manager.RemoveFromDisk(fileSyncFile, dataContext).ConfigureAwait(false);
            }

            await fileSyncCache.PurgeCache().ConfigureAwait(false);

            return retval;
        }

        /// <summary>
        /// Creates exclude filters for the farm and gets back the topics they affect. Each topic's
        /// files are re-evaluated and then purged, with progress reported through
        /// removeFilesStatus. fileSyncCache is used as it stands.
        /// </summary>
        public async Task RemoveFileSyncFilesForFarm(Guid FarmID, RemoveFiles_Status removeFilesStatus)
        {
            removeFilesStatus.SetStage("Processing");
            var topics = await fileSyncFileFilterRepository.CreateExcludeFarmFilters(FarmID).ConfigureAwait(false);

            if (topics.Count > 0)
            {
                topics.OrderByDescending(x => x.FolderPath.Length);
                foreach (var affectedTopic in topics)
                {
                    await ProcessFilterChanges(affectedTopic, fileSyncCache).ConfigureAwait(false);

                    await fileSyncTopicRepository.PurgeFiles(affectedTopic, removeFilesStatus).ConfigureAwait(false);
                }
            }
            removeFilesStatus.SetStage("Complete");
        }

        /// <summary>
        /// Downloads one object using the same key layout as DownloadS3File, with the file ID also
        /// used as the expected checksum. Exceptions propagate, and an ID shorter than six
        /// characters throws.
        /// </summary>
        public async Task Test2(string fileID, string destinationFileName)
        {
            ICRSessionCredentials fileCacheReadCredentials = await _CredentialsManager.GetFileCacheReadCredentials();


            string firsttwo = fileID.Substring(0, 2);
            string firstfour = fileID.Substring(0, 4);
            string firstsix = fileID.Substring(0, 6);

            string keyPath = fileCacheReadCredentials.S3FolderName + "/" + firsttwo + "/" + firstfour + "/" + firstsix + "/" + fileID;

            bool result = await dataContext.ICRS3.DownloadFileREST(fileCacheReadCredentials, keyPath, new FilePathApp(destinationFileName), fileID).ConfigureAwait(false);

        }

        /// <summary>
        /// Removes the farm's exclude filters and re-evaluates the affected topics, so their files
        /// can become enabled and requested again. Any exception is swallowed, which leaves the
        /// stage at Processing.
        /// </summary>
        public async Task ReEnableFileSyncFilesForFarm(Guid FarmID, ReEnableFiles_Status reEnableFilesStatus)
        {
            try
            {

                reEnableFilesStatus.SetStage("Processing");
                var topics = await fileSyncFileFilterRepository.DeleteExcludeFarmFilters(FarmID).ConfigureAwait(false);
                if (topics.Count > 0)
                {
                    topics.OrderByDescending(x => x.FolderPath.Length);
                    foreach (var affectedTopic in topics)
                    {
                        await ProcessFilterChanges(affectedTopic, fileSyncCache).ConfigureAwait(false);
                    }
                }
                reEnableFilesStatus.SetStage("Complete");
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Does nothing when Setup has not yet created the diagnostics object.
        /// </summary>
        public void WriteOutGetLocalChangesPipelineDiagnostics()
        {
            getLocalChangesPipelineDiagnostics?.WriteOutStatus();
        }

        /// <summary>
        /// Brings specific paths into sync. A known path is checked for changes, an unknown one
        /// gets a new record, and each then gets an include filter. Missing files are skipped, and
        /// a new cache object is built first. Exceptions are logged with the step reached and then
        /// rethrown.
        /// </summary>
        public async Task<bool> FilesAddedOrModified(IFileSyncTopic fileSyncTopic, List<FilePathApp> filePaths)
        {
            int step = 0;
            try
            {

                await this.SetupFileSyncCache();

                List<IFileSyncFileFilter> allFilters = await fileSyncFileFilterRepository.FileSyncFileFilters().ConfigureAwait(false);
                step = 1;
                foreach (var filePath in filePaths)
                {
                    step = 2;
                    var fileinfo = dataContext.IO.File.GetFileInfo(filePath);
                    step = 3;
                    if (fileinfo.Exists)
                    {
                        step = 4;
                        // The lookup uses the full name from the file info, so relative input
                        // paths match stored rows by their absolute path.
                        var filesyncfile = fileSyncFileRepository.GetFileSyncFile(fileinfo.FullName);

                        if (filesyncfile != null)
                        {
                            step = 5;
                            if (fileSyncTopic == null)
                            {
                                // These null checks only log. Execution continues into
                                // CheckIfChanged whatever they find.
                                dataContext.Logger.Error("CRFileSyncClient.cs - FilesAddedOrModified Error2342342: fileSyncTopic == null");
                            }
                            if (this.fileSyncCache == null)
                            {
                                dataContext.Logger.Error("CRFileSyncClient.cs - FilesAddedOrModified Error2342631: fileSyncCache == null");
                            }
                            if (this.fileSyncClientOptions == null)
                            {
                                dataContext.Logger.Error("CRFileSyncClient.cs - FilesAddedOrModified Error23412987: fileSyncClientOptions == null");
                            }
                            await IFileSyncFile_Manager.CheckIfChanged(filesyncfile, fileSyncTopic, dataContext, fileinfo, null, this.fileSyncCache, false, this.fileSyncClientOptions);
                            step = 6;
                        }
                        else
                        {
                            try
                            {
                                // An error while creating the record is logged here and does not
                                // end the loop over paths.
                                var result = await IFileSyncFile_Manager.CreateFromFileFoundOnDisk(fileSyncTopic, dataContext, fileinfo, null, this.fileSyncFileRepository, this.fileSyncCache, false, this.fileSyncClientOptions);
                                filesyncfile = result.FileSyncFile;
                            }
                            catch (Exception ex)
                            {
                                dataContext.Logger.Error("CRFileSyncClient.cs - FilesAddedOrModified Error5647456:" + ex.ToString());
                            }
                        }
                        step = 7;
                        // Every existing path gets an include filter, whether it was new or
                        // already known.
                        await fileSyncFileFilterRepository.CreateFilterToIncludeFileInFileSync(filesyncfile, this._ClientDeviceUser, allFilters);
                        step = 8;
                    }
                }
            }
            catch (Exception ex)
            {
                dataContext.Logger.Error($"CRFileSyncClient.cs - FilesAddedOrModified Error345345 at step {step}:{ex.ToString()}");
                throw ex;
            }
            return true;
        }

        /// <summary>
        /// Deletes each file from disk when present, marks the row downloaded if it was not, then
        /// removes it through the manager. Returns false on every path.
        /// </summary>
        public async Task<bool> DeleteFiles(List<IFileSyncFile> fileSyncFiles)
        {
            foreach (var fileSyncFile in fileSyncFiles)
            {
                if (dataContext.IO.File.GetFileInfo(fileSyncFile.FilePath).Exists)
                {
                    dataContext.IO.File.Delete(fileSyncFile.FilePath);
                }

                if (!fileSyncFile.Downloaded)
                {
                    fileSyncFile.Downloaded = true;
                    fileSyncFile.Save();
                }

                await IFileSyncFile_Manager.DeleteFileSyncFile(fileSyncFile);
            }
            return false;
        }
    }
}
