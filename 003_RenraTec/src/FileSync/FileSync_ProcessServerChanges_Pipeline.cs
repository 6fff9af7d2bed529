/*
 * Applies pending server-side change histories for sync topics to the local file-sync rows and to
 * disk, using a TPL Dataflow chain. Topics enter a small buffer. Each topic is expanded into its
 * unprocessed history entries of the one change type chosen at construction. Each entry is then
 * reconciled against its local file or directory row, and the rows to write are grouped into
 * arrays of 50 for one fast database update per array. Every stage runs one item at a time and
 * shares one cancellation source, so any stage that logs an error cancels the whole chain. Callers
 * send topics with AddFileSyncTopic, call AddedLastFileSyncTopic once after the last one, then
 * await Completion.
 */
using RenraTec.Models;
using RenraTec.Models.FileSync;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;

namespace RenraTec.FileSync
{
    /// <summary>
    /// Each instance can be used only once: after its topic buffer is completed or its token is
    /// canceled, the linked blocks accept no more topics.
    /// </summary>
    public class FileSync_ProcessServerChanges_Pipeline
    {
        #region Properties

        /// <summary>
        /// Entry point of the chain. A capacity of 2 makes AddFileSyncTopic wait while two topics
        /// are already queued, so callers cannot run far ahead of the database work.
        /// </summary>
        private BufferBlock<IFileSyncTopic> fileSyncTopicsBuffer;
        /// <summary>
        /// Expands one topic into zero or more pending history entries, each carrying the topic and
        /// the topic's file filters.
        /// </summary>
        private TransformManyBlock<IFileSyncTopic, FileSyncTopicHistoryUnprocessed> processFileSyncTopicsBlock;

        /// <summary>
        /// Holds up to 50 expanded entries between topic expansion and per-entry processing. When
        /// it is full, the expansion block waits before handing on more entries.
        /// </summary>
        private BufferBlock<FileSyncTopicHistoryUnprocessed> fileSyncTopicHistoryBuffer;
        /// <summary>
        /// Reconciles a single history entry and emits every row that must be written for it,
        /// including the entry itself.
        /// </summary>
        private TransformManyBlock<FileSyncTopicHistoryUnprocessed, IBaseRow_FastUpdate3> processFileSyncTopicHistoriesBlock;

        /// <summary>
        /// Groups the emitted rows into arrays of 50 for the writer. When the chain completes, a
        /// final, smaller array carries whatever is left.
        /// </summary>
        private BatchBlock<IBaseRow_FastUpdate3> batchInsertsBlock;
        /// <summary>
        /// Last stage of the chain; its Completion task is the one that Completion returns.
        /// </summary>
        private ActionBlock<IBaseRow_FastUpdate3[]> insertBlock;

        /// <summary>
        /// Shared by every block and every error handler, so canceling it stops all stages at once.
        /// It comes in from the caller, so the caller's other work using this source is canceled
        /// too.
        /// </summary>
        CancellationTokenSource cancellationSource;

        FileSyncCache fileSyncCache;
        ICRDataContext dataContext;
        IFileSyncTopicRepository fileSyncTopicRepository;
        IFileSyncFileRepository fileSyncFileRepository;
        IFileSyncTopicDirectoryExclusionRepository fileSyncTopicDirectoryExclusionRepository;
        CRFileSyncClientOptions fileSyncClientOptions;
        /// <summary>
        /// Receives every progress counter named in this class, such as NumberOfNewFiles and
        /// TotalBytesCached.
        /// </summary>
        FileSyncStatusStruct fileSyncStatus;
        /// <summary>
        /// Selects the single kind of history entry (directory add or delete, file add/edit or
        /// delete, directory include or exclude) that this instance applies.
        /// </summary>
        FileSync_ProcessServerChanges_Pipeline_ChangeTypes changeType;
        #endregion

        /// <summary>
        /// Builds and links all blocks, but no work runs until a topic is sent. The file and topic
        /// repositories come from the data context, while the exclusion repository is passed in.
        /// </summary>
        public FileSync_ProcessServerChanges_Pipeline(FileSyncCache fileSyncCache, CancellationTokenSource cancellationSource,
            ICRDataContext crDataContext, CRFileSyncClientOptions fileSyncClientOptions, FileSyncStatusStruct fileSyncStatus, FileSync_ProcessServerChanges_Pipeline_ChangeTypes changeType,
            IFileSyncTopicDirectoryExclusionRepository fileSyncTopicDirectoryExclusionRepository)
        {
            this.fileSyncCache = fileSyncCache;
            this.cancellationSource = cancellationSource;
            this.dataContext = crDataContext;
            this.fileSyncClientOptions = fileSyncClientOptions;
            this.fileSyncStatus = fileSyncStatus;
            this.changeType = changeType;

            fileSyncTopicRepository = dataContext.GetFileSyncTopicRepository();
            fileSyncFileRepository = dataContext.GetFileSyncFileRepository();
            this.fileSyncTopicDirectoryExclusionRepository = fileSyncTopicDirectoryExclusionRepository;

            fileSyncTopicsBuffer = new BufferBlock<IFileSyncTopic>(new DataflowBlockOptions
            {
                CancellationToken = cancellationSource.Token,
                BoundedCapacity = 2
            });

            // Runs once per topic. PreventDuplicatesInNewHistories is awaited before the
            // unprocessed histories are read, so that read sees its result. An empty array is
            // returned when nothing matches.
            processFileSyncTopicsBlock = new TransformManyBlock<IFileSyncTopic, FileSyncTopicHistoryUnprocessed>(async (IFileSyncTopic fileSyncTopic) =>
            {
                List<FileSyncTopicHistoryUnprocessed> retval = new List<FileSyncTopicHistoryUnprocessed>();
                try
                {
                    var timer44 = Timing.TimingAnalyzer.Start("FileSync_ProcessServerChanges_Pipeline fileSyncTopicRepository.PreventDuplicatesInNewHistories");
                    await fileSyncTopicRepository.PreventDuplicatesInNewHistories(fileSyncTopic).ConfigureAwait(false);
                    timer44.Stop();

                    var timer = Timing.TimingAnalyzer.Start("FileSync_ProcessServerChanges_Pipeline fileSyncTopicRepository.GetUnProcessedFileSyncTopicHistories");
                    var results = await fileSyncTopicRepository.GetUnProcessedFileSyncTopicHistories(fileSyncTopic, "", 0).ConfigureAwait(false);
                    timer.Stop();

                    // A topic with no pending histories yields no entries and skips the filter
                    // lookup.
                    if (results.Count > 0)
                    {
                        // If changeType matches none of the branches below, every pending history
                        // passes through unfiltered and unsorted.
                        List<IFileSyncTopicHistory> filteredFileSyncTopicHistories = results;

                        if (changeType == FileSync_ProcessServerChanges_Pipeline_ChangeTypes.AddDirectory)
                        {
                            // Added or updated directories are sorted by ascending path length, so
                            // a parent always comes before anything inside it. Example: "a"
                            // (length 1) sorts before "a\b" (length 3), so "a" exists on disk
                            // before "a\b" is created.
                            filteredFileSyncTopicHistories = results.Where(fsth => fsth.IsDirectory == true && (fsth.Operation == "Add" || fsth.Operation == "Update")).ToList();
                            filteredFileSyncTopicHistories.Sort((hist1, hist2) => hist1.FilePath.Length.CompareTo(hist2.FilePath.Length));
                        }
                        else if (changeType == FileSync_ProcessServerChanges_Pipeline_ChangeTypes.DeleteDirectory)
                        {
                            filteredFileSyncTopicHistories = results.Where(fsth => fsth.IsDirectory == true && fsth.Operation == "Delete").ToList();
                            // The negated comparison sorts deleted directories longest path first,
                            // so children go before parents. Example: "a\b" (length 3) is removed
                            // before "a" (length 1).
                            filteredFileSyncTopicHistories.Sort((hist1, hist2) => -1 * hist1.FilePath.Length.CompareTo(hist2.FilePath.Length));
                        }
                        else if (changeType == FileSync_ProcessServerChanges_Pipeline_ChangeTypes.AddEditFile)
                        {
                            filteredFileSyncTopicHistories = results.Where(fsth => fsth.IsDirectory == false && (fsth.Operation == "Add" || fsth.Operation == "Update")).ToList();
                        }
                        else if (changeType == FileSync_ProcessServerChanges_Pipeline_ChangeTypes.DeleteFile)
                        {
                            filteredFileSyncTopicHistories = results.Where(fsth => fsth.IsDirectory == false && fsth.Operation == "Delete").ToList();
                        }
                        else if (changeType == FileSync_ProcessServerChanges_Pipeline_ChangeTypes.ExcludeDirectory)
                        {
                            filteredFileSyncTopicHistories = results.Where(fsth => fsth.IsDirectory == true && fsth.Operation == "Exclude").ToList();
                        }
                        else if (changeType == FileSync_ProcessServerChanges_Pipeline_ChangeTypes.IncludeDirectory)
                        {
                            filteredFileSyncTopicHistories = results.Where(fsth => fsth.IsDirectory == true && fsth.Operation == "Include").ToList();
                        }

                        if (filteredFileSyncTopicHistories.Count > 0)
                        {
                            // The filters are fetched once per topic, and the same list is handed
                            // to every entry of that topic.
                            var fileSyncTopicFilters = await fileSyncTopicRepository.FileSyncFileFiltersAsync(fileSyncTopic).ConfigureAwait(false);
                            foreach (var fileSyncTopicHistory in filteredFileSyncTopicHistories)
                            {
                                retval.Add(new FileSyncTopicHistoryUnprocessed
                                {
                                    FileSyncTopic = fileSyncTopic,
                                    FileSyncTopicHistory = fileSyncTopicHistory,
                                    TopicFileFilters = fileSyncTopicFilters
                                });
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any failure is logged and cancels the shared source, which stops every
                    // block. retval is still returned from the lambda.
                    crDataContext.Logger.Error(ex.ToString());
                    cancellationSource.Cancel();
                }
                return retval.ToArray();
            },
           new ExecutionDataflowBlockOptions
           {
               MaxDegreeOfParallelism = 1,
               BoundedCapacity = 1,
               CancellationToken = cancellationSource.Token
           });

            fileSyncTopicHistoryBuffer = new BufferBlock<FileSyncTopicHistoryUnprocessed>(new DataflowBlockOptions
            {
                CancellationToken = cancellationSource.Token,
                BoundedCapacity = 50
            });

            // Runs once per history entry, strictly one at a time. Because the buffers between
            // stages are first-in first-out, the order set in the first stage is also the order in
            // which disk changes happen: parents before children for added directories, children
            // before parents for deleted ones.
            processFileSyncTopicHistoriesBlock = new TransformManyBlock<FileSyncTopicHistoryUnprocessed, IBaseRow_FastUpdate3>(async (FileSyncTopicHistoryUnprocessed request) =>
            {
                try
                {
                    var fastUpdates = await ProcessTopicHistoryEntryFast(request.FileSyncTopic, request.FileSyncTopicHistory, request.TopicFileFilters, fileSyncCache).ConfigureAwait(false);

                    // Counted only when the entry was processed without an exception.
                    fileSyncStatus.IncrementCounter("NumberOfChangesDownloadedAndProcessed");

                    return fastUpdates.ToArray();
                }
                catch (System.IO.PathTooLongException pl)
                {
                    // Path-too-long failures are logged with both the topic ID and the history ID,
                    // and, like any other error here, they cancel the whole chain.
                    crDataContext.Logger.Error(String.Format(String.Format("Error899524b processFileSyncTopicHistoriesBlock FileSyncTopicID={0}, FileSyncTopicHistoryID={1}, Error={2}",
                        request.FileSyncTopic.FileSyncTopicID, request.FileSyncTopicHistory.FileSyncTopicHistoryID, pl.ToString())));
                    cancellationSource.Cancel();
                    return null;
                }
                catch (Exception ex)
                {
                    // The null-conditional reads keep this log line from needing a history object.
                    // A missing value is logged as an empty string or Guid.Empty.
                    string sha1checksum = request.FileSyncTopicHistory?.SHA1checksum ?? "";
                    string filePath = request.FileSyncTopicHistory?.FilePath.ToString() ?? "";
                    Guid fileSyncTopicHistoryID = (request.FileSyncTopicHistory?.FileSyncTopicHistoryID) ?? Guid.Empty;
                    crDataContext.Logger.Error(String.Format("Error899524 processFileSyncTopicHistoriesBlock Error={0}, sha1checksum={1}, filePath={2}, fileSyncTopicHistoryID={3}", ex, sha1checksum, filePath, fileSyncTopicHistoryID));
                    cancellationSource.Cancel();
                    return null;
                }

            },
           new ExecutionDataflowBlockOptions
           {
               MaxDegreeOfParallelism = 1,
               BoundedCapacity = 1,
               CancellationToken = cancellationSource.Token
           });

            // No BoundedCapacity is set here, so this block takes every row offered. Back-pressure
            // comes from insertBlock, which accepts only one array at a time.
            batchInsertsBlock = new BatchBlock<IBaseRow_FastUpdate3>(50, new GroupingDataflowBlockOptions { CancellationToken = cancellationSource.Token });

            insertBlock = new ActionBlock<IBaseRow_FastUpdate3[]>(async (IBaseRow_FastUpdate3[] fastUpdates) =>
            {
                try
                {
                    // Writes one array of up to 50 rows in a single call. A failed write is logged
                    // and cancels the chain, so arrays still queued are not written.
                    await dataContext.FileSyncDBUpdateFastAsync(fastUpdates.ToList()).ConfigureAwait(false);
                }
                catch (Exception ex)
                {
                    crDataContext.Logger.Error(ex.ToString());
                    cancellationSource.Cancel();
                }
                return;
            },
          new ExecutionDataflowBlockOptions
          {
              MaxDegreeOfParallelism = 1,
              BoundedCapacity = 1,
              CancellationToken = cancellationSource.Token
          });

            //Logically link blocks together

            fileSyncTopicsBuffer.LinkTo(processFileSyncTopicsBlock, new DataflowLinkOptions { PropagateCompletion = true });
            processFileSyncTopicsBlock.LinkTo(fileSyncTopicHistoryBuffer, new DataflowLinkOptions { PropagateCompletion = true });
            fileSyncTopicHistoryBuffer.LinkTo(processFileSyncTopicHistoriesBlock, new DataflowLinkOptions { PropagateCompletion = true });
            processFileSyncTopicHistoriesBlock.LinkTo(batchInsertsBlock, new DataflowLinkOptions { PropagateCompletion = true });
            // With PropagateCompletion on every link, completing the topic buffer flows down to
            // insertBlock only after each earlier block has drained. A canceled or faulted block
            // passes that state on as well.
            batchInsertsBlock.LinkTo(insertBlock, new DataflowLinkOptions { PropagateCompletion = true });
        }

        /// <summary>
        /// Sends each entry to one of three handlers, chosen by IsDirectory and Operation. Include
        /// and Exclude entries on directories skip the path check, because their handler touches
        /// only exclusion records and not the disk.
        /// </summary>
        private async Task<List<IBaseRow_FastUpdate3>> ProcessTopicHistoryEntryFast(IFileSyncTopic fileSyncTopic, IFileSyncTopicHistory fileSyncTopicHistory, List<IFileSyncFileFilter> TopicFileFilters, FileSyncCache fileSyncCache)
        {
            List<IBaseRow_FastUpdate3> retval = new List<IBaseRow_FastUpdate3>();

            bool isIncludeExclude = fileSyncTopicHistory.IsDirectory == true && (fileSyncTopicHistory.Operation == "Exclude" || fileSyncTopicHistory.Operation == "Include");
            // An entry whose path leaves the topic folder is not applied. It is logged, marked as
            // no longer new and written back, with no file or directory work.
            if (!isIncludeExclude && !IsRelativePathWithinTopicFolder(fileSyncTopicHistory.FilePath.ToString()))
            {
                dataContext.Logger.Error(String.Format("Warning992567 Skipped change with path outside topic folder FileSyncTopicID={0}, FileSyncTopicHistoryID={1}, FilePath={2}",
                    fileSyncTopic.FileSyncTopicID, fileSyncTopicHistory.FileSyncTopicHistoryID, fileSyncTopicHistory.FilePath.ToString()));
                fileSyncTopicHistory.NewHistory = false;
                retval.Add(fileSyncTopicHistory);
                return retval;
            }

            if (fileSyncTopicHistory.IsDirectory == true)
            {
                if (fileSyncTopicHistory.Operation == "Exclude" || fileSyncTopicHistory.Operation == "Include")
                {
                    retval = await ProcessTopicHistoryEntryFast_IncludeExclude_Directory(fileSyncTopic, fileSyncTopicHistory, TopicFileFilters, fileSyncCache).ConfigureAwait(false);
                }
                else
                {
                    retval = await ProcessTopicHistoryEntryFast_Directory(fileSyncTopic, fileSyncTopicHistory, TopicFileFilters, fileSyncCache).ConfigureAwait(false);
                }
            }
            else
            {
                retval = await ProcessTopicHistoryEntryFast_File(fileSyncTopic, fileSyncTopicHistory, TopicFileFilters, fileSyncCache).ConfigureAwait(false);
            }


            return retval;
        }

        /// <summary>
        /// Accepts only relative paths that cannot climb out of the topic folder. Examples:
        /// "docs\a.txt" gives true, "C:\a.txt" gives false, and "docs/../../x" gives false.
        /// </summary>
        private static bool IsRelativePathWithinTopicFolder(string relativePath)
        {
            if (string.IsNullOrEmpty(relativePath))
            {
                // A null or empty path refers to the topic folder itself, so it counts as inside.
                return true;
            }
            if (System.IO.Path.IsPathRooted(relativePath))
            {
                return false;
            }
            // Both separator kinds are split on, and each segment is trimmed before it is
            // compared. So "a/ .. /b" is rejected, while "a..b" is accepted, because only whole
            // segments equal to ".." are refused.
            foreach (var segment in relativePath.Split('\\', '/'))
            {
                if (segment.Trim() == "..")
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Reconciles one server change for a file with its local row. It finds or builds the row,
        /// folds in local changes, then either flags a conflict, takes a date-only change, or
        /// overwrites the row with the server values and requests the new content. The returned
        /// list holds rows from the download request, a new or changed row, and the history entry
        /// last.
        /// </summary>
        private async Task<List<IBaseRow_FastUpdate3>> ProcessTopicHistoryEntryFast_File(IFileSyncTopic fileSyncTopic, IFileSyncTopicHistory fileSyncTopicHistory, List<IFileSyncFileFilter> TopicFileFilters, FileSyncCache fileSyncCache)
        {
            List<IBaseRow_FastUpdate3> retval = new List<IBaseRow_FastUpdate3>();
            // Rows are looked up by the full path, made from the topic folder plus the entry's
            // relative path.
            FilePathApp FullFileName = dataContext.IO.Path.GetFullPath(dataContext.IO.Path.Combine(fileSyncTopic.FolderPath, fileSyncTopicHistory.FilePath));
            IFileSyncFile fsf = await fileSyncFileRepository.GetFileSyncFileAsync(FullFileName).ConfigureAwait(false);
            bool FoundExisting = false;

            var t7 = Timing.TimingAnalyzer.Start("FileSyncTopic_Manager.ProcessTopicHistoryEntryFast_File FileSyncFileFilter_Manager.FileExcludedFromSync(TopicFileFilters, fileSyncTopicHistory.FilePath)");
            // Exclusion is decided from the entry's relative path against the topic filters
            // fetched in the first stage.
            bool ExcludeFromSync = IFileSyncFileFilter_Manager.FileExcludedFromSync(TopicFileFilters, fileSyncTopicHistory.FilePath);
            t7.Stop();

            var t2 = Timing.TimingAnalyzer.Start("FileSyncTopic_Manager.ProcessTopicHistoryEntryFast_File Section2");

            bool fsfSaveRequired = false;
            // With no row yet, a file that is already on disk gets a row built from that file,
            // marked Changed and Downloaded, and it then goes through the same checks as an
            // existing row. With no file either, fsf stays null and a fresh row is built from the
            // history further down.
            if (fsf == null)
            {
                if (dataContext.IO.File.GetFileInfo(FullFileName).Exists == true)
                {
                    fsf = await GetNewFileSyncFileForFileFoundInDirectory(fileSyncTopic, FullFileName, true).ConfigureAwait(false);
                }
                if (fsf != null)
                {
                    fsfSaveRequired = true;
                }
            }
            t2.Stop();

            var t3 = Timing.TimingAnalyzer.Start("FileSyncTopic_Manager.ProcessTopicHistoryEntryFast_File Section3");
            if (fsf != null)
            {
                FoundExisting = true;

                // Local edits are folded into fsf first, so the Changed test below can see them.
                if (await CheckIfFileChangedLocally(fsf, fileSyncClientOptions).ConfigureAwait(false) == true)
                {
                    fsfSaveRequired = true;
                }

                // SyncEnabled is re-derived from the topic filters every time an entry touches the
                // row.
                if (fsf.SyncEnabled != !ExcludeFromSync)
                {
                    fsf.SyncEnabled = !ExcludeFromSync;
                    fsfSaveRequired = true;
                }

                // A pending local change wins over the server. The server version is not applied
                // and the row is only flagged Conflicted, which is counted once, when the flag
                // goes from false to true.
                if (fsf.Changed == true)
                {
                    if (fsf.Conflicted == false)
                    {
                        fsf.Conflicted = true;
                        fsfSaveRequired = true;
                        fileSyncStatus.IncrementCounter("NumberOfFilesConflicted");
                    }
                }
                else
                {
                    // completeMatch is set true when the tick values differ. The changed ticks
                    // always count, and the created ticks count as well when the client can set
                    // file dates.
                    bool completeMatch = false;
                    if (fileSyncClientOptions.CanSetFileDates)
                    {
                        completeMatch = (fsf.FileDateChangedTicks != fileSyncTopicHistory.DateChangedTicks || fsf.FileDateCreatedTicks != fileSyncTopicHistory.DateCreatedTicks);
                    }
                    else
                    {
                        completeMatch = (fsf.FileDateChangedTicks != fileSyncTopicHistory.DateChangedTicks);
                    }
                    bool checksumDiffers = fsf.SHA1Checksum != fileSyncTopicHistory.SHA1checksum;
                    bool sizeDiffers = fsf.FileSize != fileSyncTopicHistory.FileSize;
                    // changesFound is true if the checksum, the size or the ticks tracked by
                    // completeMatch differ.
                    bool changesFound = checksumDiffers ||
                        completeMatch
                        || sizeDiffers;

                    bool fileNameCaseHasChanged = fsf.FileName != fileSyncTopicHistory.FileName;
                    bool isDelete = fileSyncTopicHistory.Operation == "Delete";

                    // If only the dates differ, with the same checksum, size and file name and no
                    // delete, the row just takes the new history ID and no download is started.
                    // Example: a server entry that only touched the modified time lands here.
                    if (completeMatch && !checksumDiffers && !sizeDiffers && !fileNameCaseHasChanged && !isDelete)
                    {
                        fsf.FileSyncTopicHistoryID = fileSyncTopicHistory.FileSyncTopicHistoryID;
                        fsfSaveRequired = true;
                    }
                    else if (changesFound || fileNameCaseHasChanged)
                    {

                        // Before a changed, non-deleted file is removed from disk, Replacing is
                        // set and saved at once, outside the batch. While Replacing is true,
                        // CheckIfFileChangedLocally reports no local change, so the missing file
                        // is not read as a local delete.
                        if (fsf.Deleted == false && changesFound == true)
                        {
                            if (dataContext.IO.File.Exists(fsf.FilePath))
                            {
                                fsf.Replacing = true;

                                fsf.AddLineToOpDiagnostics(String.Format("Trace7000:ProcessTopicHistoryEntryFast_File - Replacing File - Deleting Existing File Operation={0}", fileSyncTopicHistory.Operation));
                                await fsf.SaveAsync().ConfigureAwait(false);

                                dataContext.Logger.Error(String.Format("Warning992566b Deleted fsf.FilePath={0}", fsf.FilePath));
                                dataContext.IO.File.Delete(fsf.FilePath);
                            }
                        }

                        // From here on the row takes every server value. Deleted follows the
                        // operation, and Downloaded is cleared, so the content counts as not yet
                        // local.
                        fsf.Replacing = false;
                        fsf.Changed = false;
                        fsf.Conflicted = false;
                        fsf.Deleted = fileSyncTopicHistory.Operation == "Delete";
                        fsf.Downloaded = false;
                        fsf.FileDateChangedTicks = fileSyncTopicHistory.DateChangedTicks;
                        fsf.FileDateCreatedTicks = fileSyncTopicHistory.DateCreatedTicks;
                        fsf.FileSize = fileSyncTopicHistory.FileSize;
                        fsf.FileSyncTopicHistoryID = fileSyncTopicHistory.FileSyncTopicHistoryID;
                        fsf.FilePath = dataContext.IO.Path.Combine(fileSyncTopic.FolderPath, fileSyncTopicHistory.FilePath);
                        fsf.Folder = dataContext.IO.Path.GetDirectoryName(fsf.FilePath);
                        fsf.ParentFolder = dataContext.IO.Directory.GetParent(fsf.Folder).FullName;
                        fsf.RelativePath = fileSyncTopicHistory.FilePath;
                        // Captured before SHA1Checksum is overwritten; it decides below whether
                        // new content is to be fetched.
                        bool sha1ChecksumChanged = fsf.SHA1Checksum != fileSyncTopicHistory.SHA1checksum;
                        fsf.SHA1Checksum = fileSyncTopicHistory.SHA1checksum;
                        fsf.FileName = fileSyncTopicHistory.FileName;

                        fsf.AddLineToOpDiagnostics(String.Format("Trace7001:ProcessTopicHistoryEntryFast_File - Replacing File Operation={0}", fileSyncTopicHistory.Operation));

                        // Archived and AutoDownload come from the most recent archive history for
                        // this row. With none, the row is not archived and downloads
                        // automatically.
                        var fileSyncArchiveHistory = await dataContext.GetFileSyncArchiveHistoryRepository().GetMostRecentFileSyncArchiveHistory(fileSyncTopic, fsf);
                        fsf.Archived = fileSyncArchiveHistory != null ? fileSyncArchiveHistory.Archived : false;
                        fsf.AutoDownload = fileSyncArchiveHistory != null ? fileSyncArchiveHistory.AutoDownload : true;

                        fsfSaveRequired = true;

                        // Only files that pass the topic filters get change counters and a
                        // download request.
                        if (ExcludeFromSync == false)
                        {
                            if (sha1ChecksumChanged == true)
                            {
                                // Deleted rows go to the delete counter, all others to the change
                                // counter, and both still reach the download check below.
                                if (fsf.Deleted == true)
                                {
                                    this.fileSyncStatus.IncrementCounter("NumberOfServerFilesDeleted");
                                }
                                else
                                {
                                    this.fileSyncStatus.IncrementCounter("NumberOfServerFilesChanged");
                                }

                                // RequestFile is called only when the row downloads automatically
                                // or was asked for by hand. The rows it returns are added to this
                                // entry's updates.
                                if (fsf.AutoDownload == true || fsf.ManualDownload == true)
                                {
                                    var requestFileResult = await IFileSyncFile_Manager.RequestFile(fsf, fileSyncCache, true, dataContext, fileSyncClientOptions, fileSyncStatus).ConfigureAwait(false);

                                    if (requestFileResult.FastUpdates.Count > 0)
                                    {
                                        retval.AddRange(requestFileResult.FastUpdates);
                                    }
                                }
                            }
                            else if (fileNameCaseHasChanged)
                            {
                                this.fileSyncStatus.IncrementCounter("NumberOfFilesCaseChanged");

                                if (fsf.Downloaded)
                                {
                                    FilePathApp filePathApp = fsf.FilePath;
                                    FilePathApp filePathApp2 = dataContext.IO.Path.Combine(dataContext.IO.Path.GetDirectoryName(fsf.FilePath), new FilePathApp(dataContext.IO.Path.GetFileNameWithoutExtension(fsf.FileName) + "_" + Guid.NewGuid().ToString() + dataContext.IO.Path.GetExtension(fsf.FileName) + ".crtemp"));
                                    FilePathApp filePathApp3 = fsf.FilePath;
                                    if (fsf.AutoDownload || fsf.ManualDownload)
                                    {
                                        try
                                        {
                                            dataContext.IO.File.Move(filePathApp, filePathApp2);
                                            dataContext.IO.File.Move(filePathApp2, filePathApp3);
                                        }
                                        catch (Exception ex)
                                        {
                                            dataContext.Logger.Error(String.Format("ERROR 88345 : Could Not Copy {0} to {1}, Error={2}", filePathApp, filePathApp3, ex.ToString()));
                                        }
                                    }
                                    else
                                    {
                                        await IFileSyncFile_Manager.RemoveFromDisk(fsf, dataContext);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            t3.Stop();

            var t4 = Timing.TimingAnalyzer.Start("FileSyncTopic_Manager.ProcessTopicHistoryEntryFast_File Section4");
            // A new row is built, and counted as a new file, only when no row existed and no file
            // was on disk. This includes Delete entries, whose new row is then marked Deleted.
            if (FoundExisting == false)
            {
                fileSyncStatus.IncrementCounter("NumberOfNewFiles");
                var rr = await CreateFileSyncFileFromFileSyncTopicHistory_File(fileSyncTopic, fileSyncTopicHistory, TopicFileFilters, fileSyncCache, ExcludeFromSync).ConfigureAwait(false);
                if (rr.Count > 0)
                {
                    retval.AddRange(rr);
                }
            }
            t4.Stop();
            // An existing or newly found row is sent to the batch only when some step above
            // changed it.
            if (fsf != null && fsfSaveRequired == true)
            {
                retval.Add(fsf);
            }

            // The history entry is added last, marked as no longer new, so it is written by the
            // same insert stage as the rows it caused.
            fileSyncTopicHistory.NewHistory = false;
            retval.Add(fileSyncTopicHistory);
            return retval;
        }


        /// <summary>
        /// Reconciles one server add, update or delete for a directory with its local row,
        /// creating, removing or renaming the directory on disk when the row's state or name
        /// changes.
        /// </summary>
        private async Task<List<IBaseRow_FastUpdate3>> ProcessTopicHistoryEntryFast_Directory(IFileSyncTopic fileSyncTopic, IFileSyncTopicHistory fileSyncTopicHistory, List<IFileSyncFileFilter> TopicFileFilters, FileSyncCache fileSyncCache)
        {
            // Counted for every directory entry, including those that end up creating a new row.
            fileSyncStatus.IncrementCounter("NumberOfDirectoriesUpdated");

            List<IBaseRow_FastUpdate3> retval = new List<IBaseRow_FastUpdate3>();
            FilePathApp FullFileName = dataContext.IO.Path.GetFullPath(dataContext.IO.Path.Combine(fileSyncTopic.FolderPath, fileSyncTopicHistory.FilePath));
            bool FoundExisting = false;

            var t7 = Timing.TimingAnalyzer.Start("FileSyncTopic_Manager.ProcessTopicHistoryEntryFast_Directory FileSyncFileFilter_Manager.FileExcludedFromSync(TopicFileFilters, fileSyncTopicHistory.FilePath)");
            // Directories are not matched against the topic filters. ExcludeFromSync stays false,
            // so SyncEnabled is set true and every branch guarded by it runs.
            bool ExcludeFromSync = false;
            t7.Stop();

            var t2 = Timing.TimingAnalyzer.Start("FileSyncTopic_Manager.ProcessTopicHistoryEntryFast_Directory Section2");
            bool fsfSaveRequired = false;

            IFileSyncFile fsf = await fileSyncFileRepository.GetFileSyncFileAsync(FullFileName).ConfigureAwait(false);
            // A directory already on disk but without a row gets a row built from that directory
            // before the checks below.
            if (fsf == null)
            {

                if (dataContext.IO.Directory.Exists(FullFileName))
                {
                    fsf = await GetNewFileSyncFileForDirectoryFoundInDirectory(fileSyncTopic, FullFileName, true).ConfigureAwait(false);
                }
                if (fsf != null)
                {
                    fsfSaveRequired = true;
                }
            }
            t2.Stop();

            var t3 = Timing.TimingAnalyzer.Start("FileSyncTopic_Manager.ProcessTopicHistoryEntryFast_Directory Section3");
            if (fsf != null)
            {
                FoundExisting = true;

                // Name-case changes and appearance or removal on disk are folded into fsf first.
                if (await CheckIfDirectoryChanged(fsf, true, fileSyncClientOptions).ConfigureAwait(false) == true)
                {
                    fsfSaveRequired = true;
                }
                if (fsf.SyncEnabled != !ExcludeFromSync)
                {
                    fsf.SyncEnabled = !ExcludeFromSync;
                    fsfSaveRequired = true;
                }

                // When the row's Deleted flag disagrees with the operation, for example a Delete
                // for a directory the row holds as present, the row takes the server values.
                // CreateOrDeleteDirectory then makes the disk match, and any rows it returns join
                // the output.
                if (fsf.Deleted != (fileSyncTopicHistory.Operation == "Delete"))
                {
                    fsf.Changed = false;
                    fsf.Conflicted = false;
                    fsf.Deleted = fileSyncTopicHistory.Operation == "Delete";
                    fsf.Downloaded = false;
                    fsf.FileDateChangedTicks = fileSyncTopicHistory.DateChangedTicks;
                    fsf.FileDateCreatedTicks = fileSyncTopicHistory.DateCreatedTicks;
                    fsf.FileSize = fileSyncTopicHistory.FileSize;
                    fsf.FileSyncTopicHistoryID = fileSyncTopicHistory.FileSyncTopicHistoryID;
                    fsf.SHA1Checksum = fileSyncTopicHistory.SHA1checksum;
                    fsfSaveRequired = true;

                    if (ExcludeFromSync == false)
                    {
                        var creationResult = IFileSyncFile_Manager.CreateOrDeleteDirectory(fsf, fileSyncCache, true, dataContext, fileSyncClientOptions);
                        if (creationResult.FastUpdates.Count > 0)
                        {
                            retval.AddRange(creationResult.FastUpdates);
                        }
                    }
                }
                else if (fsf.FileName != fileSyncTopicHistory.FileName)
                {
                    // The old path is kept before FilePath is rewritten, since it is the source of
                    // the rename below.
                    FilePathApp fpOrg = fsf.FilePath;
                    fsf.Changed = false;
                    fsf.Conflicted = false;
                    fsf.Deleted = fileSyncTopicHistory.Operation == "Delete";
                    fsf.Downloaded = false;
                    fsf.FileDateChangedTicks = fileSyncTopicHistory.DateChangedTicks;
                    fsf.FileDateCreatedTicks = fileSyncTopicHistory.DateCreatedTicks;
                    fsf.FileSize = fileSyncTopicHistory.FileSize;
                    fsf.FileSyncTopicHistoryID = fileSyncTopicHistory.FileSyncTopicHistoryID;
                    fsf.SHA1Checksum = fileSyncTopicHistory.SHA1checksum;
                    fsf.FileName = fileSyncTopicHistory.FileName;
                    fsf.FilePath = dataContext.IO.Path.Combine(fileSyncTopic.FolderPath, fileSyncTopicHistory.FilePath);
                    fsf.Folder = dataContext.IO.Path.GetDirectoryName(fsf.FilePath);
                    fsf.ParentFolder = dataContext.IO.Directory.GetParent(fsf.Folder).FullName;
                    fsf.RelativePath = fileSyncTopicHistory.FilePath;
                    fsfSaveRequired = true;

                    if (ExcludeFromSync == false)
                    {
                        // The rename runs only when no locks are reported for the new path. A
                        // failed rename is logged, and the row still keeps the new path and name.
                        if (dataContext.IO.Directory.CheckForLocks(fsf.FilePath).LocksExist == false)
                        {
                            try
                            {
                                dataContext.IO.Directory.RenameDirectory(fpOrg, fsf.FilePath);
                            }
                            catch (Exception ex)
                            {
                                dataContext.Logger.Error("Failed To Rename Directory " + fsf.FilePath?.ToString() + " " + ex.ToString());
                            }
                        }
                    }
                }
                else if (fsf.Changed == true)
                {
                    // With state and name already in agreement, any pending Changed or Conflicted
                    // mark is cleared.
                    fsf.Changed = false;
                    fsf.Conflicted = false;
                    fsfSaveRequired = true;
                }
            }
            t3.Stop();

            var t4 = Timing.TimingAnalyzer.Start("FileSyncTopic_Manager.ProcessTopicHistoryEntryFast_Directory Section4");
            if (FoundExisting == false)
            {
                // A fresh row is built from the server entry when no row existed and no directory
                // was on disk.
                var rr = CreateFileSyncFileFromFileSyncTopicHistory_Directory(fileSyncTopic, fileSyncTopicHistory, TopicFileFilters, fileSyncCache, ExcludeFromSync);
                if (rr.Count > 0)
                {
                    retval.AddRange(rr);
                }
            }
            t4.Stop();
            if (fsf != null && fsfSaveRequired == true)
            {
                retval.Add(fsf);
            }

            fileSyncTopicHistory.NewHistory = false;
            retval.Add(fileSyncTopicHistory);
            return retval;
        }

        /// <summary>
        /// Applies a directory Include or Exclude by adding or removing the topic's exclusion
        /// record for the entry's relative path. No file row or disk change is made, and only the
        /// history entry is returned.
        /// </summary>
        private async Task<List<IBaseRow_FastUpdate3>> ProcessTopicHistoryEntryFast_IncludeExclude_Directory(IFileSyncTopic fileSyncTopic, IFileSyncTopicHistory fileSyncTopicHistory, List<IFileSyncFileFilter> TopicFileFilters, FileSyncCache fileSyncCache)
        {
            List<IBaseRow_FastUpdate3> retval = new List<IBaseRow_FastUpdate3>();

            if (fileSyncTopicHistory.Operation == "Exclude")
            {
                fileSyncStatus.IncrementCounter("NumberOfDirectoriesExcluded");
                await fileSyncTopicDirectoryExclusionRepository.AddDirectoryExclusion(fileSyncTopic, fileSyncTopicHistory.FilePath.ToString()).ConfigureAwait(false);
            }
            else if (fileSyncTopicHistory.Operation == "Include")
            {
                fileSyncStatus.IncrementCounter("NumberOfDirectoriesIncluded");
                await fileSyncTopicDirectoryExclusionRepository.RemoveDirectoryExclusion(fileSyncTopic, fileSyncTopicHistory.FilePath.ToString()).ConfigureAwait(false);
            }




            fileSyncTopicHistory.NewHistory = false;
            retval.Add(fileSyncTopicHistory);
            return retval;
        }

        /// <summary>
        /// Builds an unsaved row for a file that the server reports and that has no local row or
        /// local file. The row is placed first in the returned list, ahead of any rows RequestFile
        /// returns.
        /// </summary>
        private async Task<List<IBaseRow_FastUpdate3>> CreateFileSyncFileFromFileSyncTopicHistory_File(IFileSyncTopic fileSyncTopic, IFileSyncTopicHistory fileSyncTopicHistory, List<IFileSyncFileFilter> TopicFileFilters, FileSyncCache fileSyncCache, bool ExcludeFromSync)
        {
            List<IBaseRow_FastUpdate3> retval = new List<IBaseRow_FastUpdate3>();
            IFileSyncFile newFileSyncFile = fileSyncFileRepository.CreateNew();

            newFileSyncFile.Changed = false;
            newFileSyncFile.Conflicted = false;
            // A Delete entry still produces a row, marked Deleted, so the server's state is
            // recorded locally.
            newFileSyncFile.Deleted = fileSyncTopicHistory.Operation == "Delete";
            newFileSyncFile.Downloaded = false;
            newFileSyncFile.FileDateChangedTicks = fileSyncTopicHistory.DateChangedTicks;
            newFileSyncFile.FileDateCreatedTicks = fileSyncTopicHistory.DateCreatedTicks;
            newFileSyncFile.FileName = fileSyncTopicHistory.FileName;
            newFileSyncFile.FilePath = dataContext.IO.Path.Combine(fileSyncTopic.FolderPath, fileSyncTopicHistory.FilePath);
            newFileSyncFile.FileSize = fileSyncTopicHistory.FileSize;
            newFileSyncFile.FileSyncTopicHistoryID = fileSyncTopicHistory.FileSyncTopicHistoryID;
            newFileSyncFile.FileSyncTopicID = fileSyncTopic.FileSyncTopicID;
            newFileSyncFile.Folder = dataContext.IO.Path.GetDirectoryName(newFileSyncFile.FilePath);
            newFileSyncFile.IsDirectory = false;
            newFileSyncFile.LockDirectory = false;
            newFileSyncFile.Obsolete = false;
            newFileSyncFile.ParentFolder = dataContext.IO.Directory.GetParent(newFileSyncFile.Folder).FullName;
            newFileSyncFile.RelativePath = fileSyncTopicHistory.FilePath;
            newFileSyncFile.SHA1Checksum = fileSyncTopicHistory.SHA1checksum;
            // SyncEnabled follows the topic filters, and only a sync-enabled row reaches the
            // download request below.
            newFileSyncFile.SyncEnabled = !ExcludeFromSync;

            newFileSyncFile.AddLineToOpDiagnostics("Trace1055 - CreateFileSyncFileFromFileSyncTopicHistory_File");

            // Archive state is read from the newest archive history in the same way as for
            // existing rows: when none exists, the row is not archived and AutoDownload is true.
            var fileSyncArchiveHistory = await dataContext.GetFileSyncArchiveHistoryRepository().GetMostRecentFileSyncArchiveHistory(fileSyncTopic, newFileSyncFile);
            newFileSyncFile.Archived = fileSyncArchiveHistory != null ? fileSyncArchiveHistory.Archived : false;
            newFileSyncFile.AutoDownload = fileSyncArchiveHistory != null ? fileSyncArchiveHistory.AutoDownload : true;

            retval.Add(newFileSyncFile);

            if (ExcludeFromSync == false)
            {
                if (newFileSyncFile.AutoDownload == true || newFileSyncFile.ManualDownload == true)
                {
                    var requestFileResult = await IFileSyncFile_Manager.RequestFile(newFileSyncFile, fileSyncCache, true, dataContext, fileSyncClientOptions, fileSyncStatus).ConfigureAwait(false);

                    if (requestFileResult.FastUpdates.Count > 0)
                    {
                        retval.AddRange(requestFileResult.FastUpdates);
                    }
                }
            }

            return retval;
        }

        /// <summary>
        /// Builds an unsaved row for a directory that the server reports and that has no local row
        /// or local directory, then has CreateOrDeleteDirectory apply it to disk.
        /// </summary>
        private List<IBaseRow_FastUpdate3> CreateFileSyncFileFromFileSyncTopicHistory_Directory(IFileSyncTopic fileSyncTopic, IFileSyncTopicHistory fileSyncTopicHistory, List<IFileSyncFileFilter> TopicFileFilters, FileSyncCache fileSyncCache, bool ExcludeFromSync)
        {
            List<IBaseRow_FastUpdate3> retval = new List<IBaseRow_FastUpdate3>();
            IFileSyncFile newFileSyncFile = fileSyncFileRepository.CreateNew();

            newFileSyncFile.Changed = false;
            newFileSyncFile.Conflicted = false;
            newFileSyncFile.Deleted = fileSyncTopicHistory.Operation == "Delete";
            newFileSyncFile.Downloaded = false;
            newFileSyncFile.FileDateChangedTicks = fileSyncTopicHistory.DateChangedTicks;
            newFileSyncFile.FileDateCreatedTicks = fileSyncTopicHistory.DateCreatedTicks;
            newFileSyncFile.FileName = fileSyncTopicHistory.FileName;
            newFileSyncFile.FilePath = dataContext.IO.Path.Combine(fileSyncTopic.FolderPath, fileSyncTopicHistory.FilePath);
            newFileSyncFile.FileSize = fileSyncTopicHistory.FileSize;
            newFileSyncFile.FileSyncTopicHistoryID = fileSyncTopicHistory.FileSyncTopicHistoryID;
            newFileSyncFile.FileSyncTopicID = fileSyncTopic.FileSyncTopicID;
            newFileSyncFile.Folder = dataContext.IO.Path.GetDirectoryName(newFileSyncFile.FilePath);
            newFileSyncFile.IsDirectory = true;
            // LockDirectory is true only for the row whose path equals the topic folder.
            // CheckIfDirectoryChanged never changes that row's Deleted flag.
            newFileSyncFile.LockDirectory = (ExtendableString)fileSyncTopic.FolderPath == (ExtendableString)newFileSyncFile.FilePath;
            newFileSyncFile.Obsolete = false;
            newFileSyncFile.ParentFolder = dataContext.IO.Directory.GetParent(newFileSyncFile.Folder).FullName;
            newFileSyncFile.RelativePath = fileSyncTopicHistory.FilePath;
            newFileSyncFile.SHA1Checksum = fileSyncTopicHistory.SHA1checksum;
            newFileSyncFile.SyncEnabled = !ExcludeFromSync;

            newFileSyncFile.AddLineToOpDiagnostics("Trace1056 - CreateFileSyncFileFromFileSyncTopicHistory_Directory");

            retval.Add(newFileSyncFile);

            if (ExcludeFromSync == false)
            {
                // ExcludeFromSync is false when called from the directory handler, so this disk
                // step always runs from there.
                var creationResult = IFileSyncFile_Manager.CreateOrDeleteDirectory(newFileSyncFile, fileSyncCache, true, dataContext, fileSyncClientOptions);
                if (creationResult.FastUpdates.Count > 0)
                {
                    retval.AddRange(creationResult.FastUpdates);
                }
            }

            return retval;
        }

        /// <summary>
        /// Builds a row for a file found on disk that has no row. It returns null when the file
        /// does not exist. The row is marked Changed and Downloaded, with Guid.Empty as its history
        /// ID, because no server entry has been tied to it yet.
        /// </summary>
        public async Task<IFileSyncFile> GetNewFileSyncFileForFileFoundInDirectory(IFileSyncTopic fileSyncTopic, FilePathApp filePath, bool DelaySaving)
        {
            IFileSyncFile retval = null;

            ICRFileInfo fi = dataContext.IO.File.GetFileInfo(filePath);

            if (fi.Exists)
            {
                retval = fileSyncFileRepository.CreateNew();

                retval.Changed = true;
                retval.Conflicted = false;
                retval.Deleted = false;
                retval.Downloaded = true;
                retval.FileDateChangedTicks = fi.LastWriteTimeUtc.Ticks;
                retval.FileDateCreatedTicks = fi.CreationTimeUtc.Ticks;
                // The local ticks start equal to the disk write time, so a later
                // CheckIfFileChangedLocally compares against the time read here.
                retval.FileDateChangedTicksLocal = retval.FileDateChangedTicks;
                retval.FileName = fi.Name;
                retval.FilePath = fi.FullName;
                retval.FileSize = fi.Length;
                retval.FileSyncTopicHistoryID = Guid.Empty;
                retval.FileSyncTopicID = fileSyncTopic.FileSyncTopicID;
                retval.Folder = dataContext.IO.Path.GetDirectoryName(retval.FilePath);
                retval.IsDirectory = false;
                retval.LockDirectory = false;
                retval.Obsolete = false;
                retval.ParentFolder = dataContext.IO.Directory.GetParent(retval.Folder).FullName;
                retval.RelativePath = dataContext.IO.Path.GetRelativePath(retval.FilePath, fileSyncTopic.FolderPath);
                // The checksum reads the whole file, so this is the costly step for large files.
                retval.SHA1Checksum = fi.ComputeSHA1Checksum();
                retval.Replacing = false;
                retval.AddLineToOpDiagnostics("Trace1030:GetNewFileSyncFileForFileFoundInDirectory - fi.Exists ");

                var fileSyncArchiveHistory = await dataContext.GetFileSyncArchiveHistoryRepository().GetMostRecentFileSyncArchiveHistory(fileSyncTopic, retval);
                retval.Archived = fileSyncArchiveHistory != null ? fileSyncArchiveHistory.Archived : false;
                retval.AutoDownload = fileSyncArchiveHistory != null ? fileSyncArchiveHistory.AutoDownload : true;

                // This class always passes true and sends the row through the batch instead of
                // saving it here.
                if (DelaySaving == false)
                {
                    await retval.SaveAsync().ConfigureAwait(false);
                }

                // The file's content is also copied into the cache under its checksum. The byte
                // and file counters grow only when CopyToCache returns true.
                if (await fileSyncCache.CopyToCache(fi.FullName, retval.SHA1Checksum, fi.Length).ConfigureAwait(false) == true)
                {
                    this.fileSyncStatus.AddToCounter("TotalBytesCached", fi.Length);
                    this.fileSyncStatus.IncrementCounter("NumberOfFilesCached");
                }
            }
            return retval;
        }

        /// <summary>
        /// Builds a row for a directory found on disk that has no row, and returns null when the
        /// directory does not exist. Dates and size are zero and the checksum is empty, and unlike
        /// the file variant nothing is copied to the cache.
        /// </summary>
        public async Task<IFileSyncFile> GetNewFileSyncFileForDirectoryFoundInDirectory(IFileSyncTopic fileSyncTopic, FilePathApp filePath, bool delaySaving)
        {
            IFileSyncFile retval = null;

            if (dataContext.IO.Directory.Exists(filePath))
            {
                retval = fileSyncFileRepository.CreateNew();
                ICRDirectoryInfo directoryInfo = dataContext.IO.Directory.GetDirectoryInfo(filePath);

                retval.Changed = true;
                retval.Conflicted = false;
                retval.Deleted = false;
                retval.Downloaded = true;
                retval.FileDateChangedTicks = 0;
                retval.FileDateCreatedTicks = 0;
                retval.FileName = directoryInfo.Name;
                retval.FilePath = filePath;
                retval.FileSize = 0;
                retval.FileSyncTopicHistoryID = Guid.Empty;
                retval.FileSyncTopicID = fileSyncTopic.FileSyncTopicID;
                retval.Folder = dataContext.IO.Path.GetDirectoryName(retval.FilePath);
                retval.IsDirectory = true;
                // Marks the row for the topic folder itself, as
                // CreateFileSyncFileFromFileSyncTopicHistory_Directory does.
                retval.LockDirectory = (ExtendableString)fileSyncTopic.FolderPath == (ExtendableString)filePath;
                retval.Obsolete = false;
                retval.ParentFolder = dataContext.IO.Directory.GetParent(retval.Folder).FullName;
                retval.RelativePath = dataContext.IO.Path.GetRelativePath(retval.FilePath, fileSyncTopic.FolderPath);
                retval.SHA1Checksum = "";
                retval.Replacing = false;
                retval.AddLineToOpDiagnostics("Trace1032:GetNewFileSyncFileForDirectoryFoundInDirectory - dataContext.IO.Directory.Exists(FilePath) ");

                if (delaySaving == false)
                {
                    await retval.SaveAsync().ConfigureAwait(false);
                }
            }

            return retval;
        }


        /// <summary>
        /// Compares a file row with the file on disk and folds any local change into the row. It
        /// returns true when the row was modified and still needs saving. Cheap checks on time,
        /// size and name come first, and the checksum is computed only once one of them, or a
        /// delete or add case, has flagged something.
        /// </summary>
        public async Task<bool> CheckIfFileChangedLocally(IFileSyncFile fileSyncFile, CRFileSyncClientOptions fileSyncClientOptions)
        {
            //return true if there is a change in the database that is not saved
            bool saveRequired = false;
            ICRFileInfo fileinfo = dataContext.IO.File.GetFileInfo(fileSyncFile.FilePath);
            bool FileExists = fileinfo.Exists;
            bool LocalChangesFound = false;
            bool DelaySaving = true;
            // A local ticks value of -1 means none was recorded, so the server-side changed ticks
            // are used for the comparison.
            long FileDateChangedTicks = fileSyncFile.FileDateChangedTicksLocal == -1 ? fileSyncFile.FileDateChangedTicks : fileSyncFile.FileDateChangedTicksLocal;

            bool Deleted = false;
            bool Added = false;

            // A row being replaced is left alone, because its file may already have been deleted
            // on purpose.
            if (fileSyncFile.Replacing == true)
            {
                LocalChangesFound = false;
            }
            else if (fileinfo.Exists == true && fileSyncFile.Deleted == true && fileSyncFile.Downloaded == true)
            {
                LocalChangesFound = true;
                Deleted = true;
            }
            else if (fileinfo.Exists == false && fileSyncFile.Deleted == false && fileSyncFile.Downloaded == true)
            {
                LocalChangesFound = true;
                Added = true;
            }
            else if (fileinfo.Exists == false)
            {
                // The file is missing and was never downloaded or is already marked deleted, so
                // there is nothing local to record.
                return false;
            }
            else
            {
                // Example: the row holds 100 ticks and 2048 bytes, and the disk holds 100 ticks
                // and 4096 bytes. The size check flags a change, and the checksum is computed
                // next.
                if (FileDateChangedTicks != fileinfo.LastWriteTimeUtc.Ticks)
                {
                    LocalChangesFound = true;
                }
                else if (fileSyncFile.FileSize != fileinfo.Length)
                {
                    LocalChangesFound = true;
                }
                else if (fileSyncFile.FileName != fileinfo.Name)
                {
                    LocalChangesFound = true;
                }
            }

            if (LocalChangesFound)
            {
                if ((fileinfo.Exists))
                {
                    bool FileTimeChangesFound = (FileDateChangedTicks != fileinfo.LastWriteTimeUtc.Ticks);
                    bool FileSizeChangesFound = fileSyncFile.FileSize != fileinfo.Length;
                    bool FileNameChangesFound = fileSyncFile.FileName != fileinfo.Name;
                    var checksum = fileinfo.ComputeSHA1Checksum();
                    bool FileHashChangesFound = fileSyncFile.SHA1Checksum != checksum;

                    // A real content, size, name, add or delete difference makes the row a pending
                    // local change carrying the disk's values. Its content is also copied into the
                    // cache so it can be uploaded.
                    if (Deleted || Added || FileSizeChangesFound || FileNameChangesFound || FileHashChangesFound)
                    {
                        fileSyncFile.Changed = true;
                        fileSyncFile.Deleted = false;
                        fileSyncFile.FileDateChangedTicks = fileinfo.LastWriteTimeUtc.Ticks;
                        fileSyncFile.FileDateChangedTicksLocal = fileSyncFile.FileDateChangedTicks;
                        if (fileSyncClientOptions.CanSetFileDates)
                        {
                            fileSyncFile.FileDateCreatedTicks = fileinfo.CreationTimeUtc.Ticks;
                        }
                        fileSyncFile.FileSize = fileinfo.Length;
                        fileSyncFile.SHA1Checksum = checksum;
                        fileSyncFile.FileName = fileinfo.Name;

                        if (await fileSyncCache.CopyToCache(fileinfo.FullName, fileSyncFile.SHA1Checksum, fileinfo.Length).ConfigureAwait(false) == true)
                        {
                            this.fileSyncStatus.AddToCounter("TotalBytesCached", fileinfo.Length);
                            this.fileSyncStatus.IncrementCounter("NumberOfFilesCached");
                        }
                        fileSyncFile.Downloaded = true;
                        fileSyncFile.Replacing = false;
                        fileSyncFile.AddLineToOpDiagnostics("Trace1040:CheckIfFileChanged - changesfound and file exists ");
                    }
                    else if (FileTimeChangesFound && FileHashChangesFound == false)
                    {
                        fileSyncFile.FileDateChangedTicks = fileinfo.LastWriteTimeUtc.Ticks;
                        fileSyncFile.FileDateChangedTicksLocal = fileSyncFile.FileDateChangedTicks;
                    }
                }
                else
                {
                    // No file on disk: the row becomes a local delete with zeroed dates and size
                    // and an empty checksum.
                    fileSyncFile.Changed = true;
                    fileSyncFile.Deleted = true;
                    fileSyncFile.FileDateChangedTicks = 0;
                    fileSyncFile.FileDateCreatedTicks = 0;
                    fileSyncFile.FileSize = 0;
                    fileSyncFile.SHA1Checksum = "";
                    fileSyncFile.Downloaded = true;
                    fileSyncFile.Replacing = false;
                    fileSyncFile.AddLineToOpDiagnostics("Trace1041:CheckIfFileChanged - changesfound and not file exists ");
                }

                // DelaySaving is fixed to true, so whenever a local change was found the method
                // returns true and leaves saving to the caller.
                if (DelaySaving == false)
                {
                    await fileSyncFile.SaveAsync().ConfigureAwait(false);
                }
                else
                {
                    saveRequired = true;
                }
            }
            return saveRequired;
        }

        /// <summary>
        /// Compares a directory row with the directory on disk. It records a changed name and any
        /// disagreement between the directory's existence and the row's Deleted flag. It either
        /// saves at once or returns true so the caller saves.
        /// </summary>
        public async Task<bool> CheckIfDirectoryChanged(IFileSyncFile fileSyncFile, bool DelaySaving, CRFileSyncClientOptions fileSyncClientOptions)
        {
            bool saveRequired = false;
            ICRDirectoryInfo directoryInfo = dataContext.IO.Directory.GetDirectoryInfo(fileSyncFile.FilePath);

            // Any name difference, such as a change of letter case, is copied from disk and marks
            // the row Changed.
            if (directoryInfo.Exists == true && directoryInfo.Name != fileSyncFile.FileName)
            {
                fileSyncFile.FileName= directoryInfo.Name;
                fileSyncFile.Changed = true;
                fileSyncFile.Replacing = false;
                fileSyncFile.AddLineToOpDiagnostics("Trace1050:CheckIfDirectoryChanged - di.Exists, casing changed ");
                saveRequired = true;
            }

            // True when the directory exists but the row says Deleted, or when it is missing but
            // the row says present.
            if (directoryInfo.Exists != !fileSyncFile.Deleted)
            {
                fileSyncFile.Changed = true;
                fileSyncFile.Replacing = false;
                // The row for the topic folder is marked Changed but keeps its Deleted flag.
                if (fileSyncFile.LockDirectory == false)
                {
                    if (directoryInfo.Exists == true)
                    {
                        fileSyncFile.Deleted = false;
                    }
                    else
                    {
                        fileSyncFile.Deleted = true;
                        fileSyncFile.SHA1Checksum = "";
                    }
                }

                fileSyncFile.AddLineToOpDiagnostics("Trace1051:CheckIfDirectoryChanged - di.Exists != fileSyncFile.Deleted ");

                saveRequired = true;
            }

            // The directory handler passes true, so the result tells it to send the row through
            // the batch instead of saving it here.
            if (saveRequired)
            {
                if (DelaySaving == false)
                {
                    await fileSyncFile.SaveAsync().ConfigureAwait(false);
                    saveRequired = false;
                }
                else
                {
                    saveRequired = true;
                }
            }

            return saveRequired;
        }




        /// <summary>
        /// Waits while the topic buffer already holds two topics. Canceling the shared token ends
        /// the wait with an exception.
        /// </summary>
        public async Task AddFileSyncTopic(IFileSyncTopic fileSyncTopic)
        {
            await fileSyncTopicsBuffer.SendAsync(fileSyncTopic, cancellationSource.Token).ConfigureAwait(false);
        }

        /// <summary>
        /// Call this once, after the last topic. It lets completion run down the linked blocks, so
        /// Completion can finish once every queued topic has been written.
        /// </summary>
        public void AddedLastFileSyncTopic()
        {
            fileSyncTopicsBuffer.Complete();
        }

        /// <summary>
        /// Completes after the final array is written. If a stage canceled the shared source, the
        /// task ends canceled instead.
        /// </summary>
        public Task Completion()
        {
            return insertBlock.Completion;
        }
    }
}
