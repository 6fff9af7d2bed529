/*
 * Scans the local folders of file-sync topics and turns what it finds into batched database
 * updates, using a chain of TPL Dataflow blocks. A caller sends topics with AddFileSyncTopic,
 * calls AddedLastFileSyncTopic once no more will come, and then awaits Completion(). Each topic is
 * walked depth-first; every file, subdirectory and vanished record becomes a check request in a
 * bounded buffer. A single-threaded transform turns each request into changed rows through
 * CheckLocalFile, CheckLocalDirectory or DeleteFileSyncFile, and these rows are grouped in fifties
 * and written by one insert block. All blocks share one CancellationTokenSource, and any failure
 * caught inside a block cancels it, which stops the whole pipeline.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;
using RenraTec.Models;
using System.Threading.Tasks.Dataflow;
using RenraTec.Models.FileSync;
using RenraTec;
using RenraTec.Helper;
using RenraTec.Timing;

namespace RenraTec.FileSync
{
    /// <summary>
    /// Owns the dataflow blocks and the shared state they read: the crawler config, the status
    /// counters, the cache and the repositories. An instance is wired once in the constructor and
    /// is fed through AddFileSyncTopic. Nothing here resets the blocks, so each instance serves a
    /// single run.
    /// </summary>
    public class FileSync_GetLocalChanges_Pipeline
    {
        /// <summary>
        /// Its token is passed to every block and to AddFileSyncTopic. Calling Cancel on it from
        /// any block's error handler therefore stops every stage, not just the one that failed.
        /// </summary>
        private CancellationTokenSource cancellationSource;
        private Models.FileSync.FileSyncCrawlerConfig crawlerConfig;
        /// <summary>
        /// Shared status object handed into every check. CheckLocalFile and CheckLocalDirectory
        /// update its counters and its last-crawled path as requests are processed.
        /// </summary>
        private FileSyncStatusStruct fileSyncStatus;
        /// <summary>
        /// Passed unchanged to the file manager calls made in CheckLocalFile.
        /// </summary>
        private FileSyncCache fileSyncCache;

        /// <summary>
        /// Entry queue for topics. It holds at most 10 waiting topics, so AddFileSyncTopic awaits
        /// when it is full. It is linked to processTopicsBlock with completion propagation.
        /// </summary>
        internal BufferBlock<IFileSyncTopic> inputBuffer;
        internal ActionBlock<IFileSyncTopic> processTopicsBlock;

        /// <summary>
        /// Holds up to 100 pending file, directory and delete requests. Because the walker awaits
        /// SendAsync on this buffer, a full buffer pauses the directory walk until the transform
        /// stage catches up.
        /// </summary>
        internal BufferBlock<FileSync_GetLocalChanges_CheckRequest> checkRequestsBufferBlock;
        internal TransformManyBlock<FileSync_GetLocalChanges_CheckRequest, IBaseRow_FastUpdate3> processRequestsTransformBlock;

        /// <summary>
        /// Groups single rows from the transform block into arrays of 50 for the insert block. When
        /// it is completed, any leftover rows go out as one smaller final batch.
        /// </summary>
        internal BatchBlock<IBaseRow_FastUpdate3> batchInsertsBlock;
        internal ActionBlock<IBaseRow_FastUpdate3[]> insertBlock;

        /// <summary>
        /// The topic and file repositories are taken from this context in the constructor. The
        /// context also supplies file-system access, the logger and the bulk database update.
        /// </summary>
        private Models.ICRDataContext dataContext;
        private IFileSyncTopicRepository fileSyncTopicRepository;
        private IFileSyncFileRepository fileSyncFileRepository;
        private IFileSyncTopicDirectoryExclusionRepository fileSyncTopicDirectoryExclusionRepository;
        private IFileSyncDirectoryChangedTimeRepository fileSyncDirectoryChangedTimeRepository;
        private CRFileSyncClientOptions fileSyncClientOptions;

        /// <summary>
        /// Receives an entry while each block, directory or check is in progress, and that entry is
        /// removed when the work ends. On an exception the RemoveEntry call is skipped, so the
        /// entry stays behind for the failed item.
        /// </summary>
        private FileSync_GetLocalChanges_Pipeline_Diagnostics pipelineDiagnostics;

        /// <summary>
        /// Builds and links all blocks but starts no work. Processing begins when the first topic
        /// is sent. pipelineDiagnostics must not be null, because SetPipeline and AddEntry are
        /// called on it without a null check.
        /// </summary>
        public FileSync_GetLocalChanges_Pipeline(
            CancellationTokenSource cancellationSource,
            Models.FileSync.FileSyncCrawlerConfig crawlerConfig,
            FileSyncStatusStruct fileSyncStatus,
            FileSyncCache fileSyncCache,
            Models.ICRDataContext crDataContext,
            CRFileSyncClientOptions fileSyncClientOptions,
            Models.FileSync.IFileSyncDirectoryChangedTimeRepository fileSyncDirectoryChangedTimeRepository,
            Models.FileSync.IFileSyncTopicDirectoryExclusionRepository fileSyncTopicDirectoryExclusionRepository,
            FileSync_GetLocalChanges_Pipeline_Diagnostics pipelineDiagnostics)
        {
            this.pipelineDiagnostics = pipelineDiagnostics;
            // Called before any block field has been assigned, so at this point the diagnostics
            // object sees a pipeline whose block fields are still null.
            this.pipelineDiagnostics.SetPipeline(this);
            this.cancellationSource = cancellationSource;
            this.crawlerConfig = crawlerConfig;
            this.fileSyncStatus = fileSyncStatus;
            this.fileSyncCache = fileSyncCache;
            this.fileSyncClientOptions = fileSyncClientOptions;

            this.dataContext = crDataContext;
            // These two repositories come from the data context, while the exclusion and
            // changed-time repositories are injected directly by the caller.
            this.fileSyncTopicRepository = dataContext.GetFileSyncTopicRepository();
            this.fileSyncFileRepository = dataContext.GetFileSyncFileRepository();
            this.fileSyncTopicDirectoryExclusionRepository = fileSyncTopicDirectoryExclusionRepository;
            this.fileSyncDirectoryChangedTimeRepository = fileSyncDirectoryChangedTimeRepository;

            // The bounded capacity of 10 is what makes AddFileSyncTopic's SendAsync wait when
            // topics arrive faster than they are walked.
            inputBuffer = new BufferBlock<IFileSyncTopic>(new DataflowBlockOptions()
            {
                CancellationToken = cancellationSource.Token,
                BoundedCapacity = 10
            });
            // Walks one topic at a time, with parallelism 1 and capacity 1. It emits requests
            // instead of producing output, so this block is not linked downstream. Completion
            // reaches the request buffer through the ContinueWith set up further down.
            processTopicsBlock = new ActionBlock<IFileSyncTopic>(async (fileSyncTopic) =>
                {
                    try
                    {
                        this.pipelineDiagnostics?.IncrementProcessTopicsBlockCount();
                        Guid processTopicsBlockRequestID = Guid.NewGuid();
                        pipelineDiagnostics.AddEntry(processTopicsBlockRequestID, $"ProcessTopicsBlock - FileSyncTopicID={fileSyncTopic.FileSyncTopicID}");
                        if (fileSyncClientOptions.TraceProcessLocalChanges)
                            dataContext.Logger.Trace2("RenraTec-->FileSyncGetLocalChanges_Pipeline processTopicsBlock Started " + fileSyncTopic.FileSyncTopicID.ToString());
                        try
                        {
                            // Topics with neither write nor delete rights are skipped entirely: no
                            // directory is created and no requests are sent for them.
                            if (fileSyncTopic.CanWrite || fileSyncTopic.CanDelete)
                            {
                                TimingAnalyzerTimer timer0 = TimingAnalyzer.Start("FileSync_GetLocalChangesPipeline.FileSync_GetLocalChanges_Pipeline  fileSyncTopicRepository.FileSyncFileFilters(fileSyncTopic)  timer0 ");
                                // The filters are loaded once per topic, and the same list is
                                // attached to every request built for that topic.
                                List<IFileSyncFileFilter> topicFileFilters = fileSyncTopicRepository.FileSyncFileFilters(fileSyncTopic);
                                timer0.Stop();
                                FilePathApp folderpath = fileSyncTopic.FolderPath;
                                // An empty folder path skips the topic. For a non-empty path, a
                                // missing root directory is created first, so the walk always
                                // starts from an existing folder.
                                if (folderpath.ToString() != "")
                                {
                                    if (dataContext.IO.Directory.Exists(folderpath) == false)
                                        dataContext.IO.Directory.CreateDirectory(folderpath);

                                    // The explicit stack replaces recursion and gives a
                                    // depth-first walk. The 20 is only the starting capacity and
                                    // does not cap how deep the walk can go.
                                    var directories = new Stack<FilePathApp>(20);
                                    if (folderpath.ToString() != "")
                                    {
                                        directories.Push(folderpath);
                                        if (fileSyncClientOptions.TraceProcessLocalChanges)
                                            dataContext.Logger.Trace2("Trace5000 RenraTec-->FileSyncGetLocalChanges_Pipeline processTopicsBlock directories.Push(folderpath) " + folderpath?.ToString());
                                        // Each pass handles one directory: it sends file checks,
                                        // reports stored files that are now missing, pushes
                                        // accepted subdirectories, and reports stored directories
                                        // that are gone.
                                        while (directories.Count > 0)
                                        {
                                            this.pipelineDiagnostics.IncrementDirectoriesPoppedCount();
                                            FilePathApp currentDirectory = directories.Pop();
                                            Guid whileDirectoriesCountRequestID = Guid.NewGuid();
                                            pipelineDiagnostics.AddEntry(whileDirectoriesCountRequestID, $"ProcessTopicsBlock-->WhileDirectoriesCount - FileSyncTopicID={fileSyncTopic.FileSyncTopicID}, currentDirectory={currentDirectory}");
                                            if (fileSyncClientOptions.TraceProcessLocalChanges)
                                                dataContext.Logger.Trace2("Trace5001 RenraTec-->FileSyncGetLocalChanges_Pipeline processTopicsBlock directories.Pop " + currentDirectory?.ToString());
                                            // A directory that was pushed but no longer exists
                                            // when it is popped is skipped silently. Its
                                            // diagnostic entry is still removed below.
                                            if (dataContext.IO.Directory.Exists(currentDirectory))
                                            {
                                                var lastWriteTime = dataContext.IO.Directory.GetDirectoryInfo(currentDirectory).LastWriteTimeUtc;

                                                TimingAnalyzerTimer timer1 = TimingAnalyzer.Start("FileSync_GetLocalChangesPipeline.FileSync_GetLocalChanges_Pipeline fileSyncTopicRepository.GetFileSyncFilesForFolder(fileSyncTopic, currentDirectory, false) ");
                                                // Loads the stored records for this folder, both
                                                // files and directories. These are compared against
                                                // what is on disk to find items that were deleted.
                                                List<IFileSyncFile> fileSyncFiles = fileSyncTopicRepository.GetFileSyncFilesForFolder(fileSyncTopic, currentDirectory, false);
                                                timer1.Stop();
                                                // This unfiltered listing is also what the
                                                // missing-file check below compares against, so disk
                                                // files that are skipped for checking still count as
                                                // present there.
                                                FilePathApp[] files = dataContext.IO.Directory.GetFiles(currentDirectory);
                                                TimingAnalyzerTimer timer2 = TimingAnalyzer.Start("FileSync_GetLocalChangesPipeline.FileSync_GetLocalChanges_Pipeline Get Sub Lists ");
                                                // Only records that are not directories take part in
                                                // the missing-file check. Directory records are
                                                // handled in the later deleted-directory pass.
                                                var fileSyncFiles_FilesOnly = fileSyncFiles.Where(fsf => (fsf.IsDirectory == false)).ToList();
                                                timer2.Stop();
                                                foreach (FilePathApp filename in files)
                                                {
                                                    // Files ending in .crtemp or .crlock are never
                                                    // checked or sent.
                                                    if ((filename.ToString().EndsWith(".crtemp") == false) && (filename.ToString().EndsWith(".crlock") == false))
                                                    {
                                                        if (fileSyncClientOptions.TraceProcessLocalChanges)
                                                            dataContext.Logger.Trace2("Trace5002 RenraTec-->FileSyncGetLocalChanges_Pipeline processTopicsBlock foreach(string filename in files) --> filename= " + filename?.ToString());
                                                        ICRFileInfo fileinfo = null;
                                                        fileinfo = dataContext.IO.File.GetFileInfo(filename);
                                                        TimingAnalyzerTimer timer3 = TimingAnalyzer.Start("FileSync_GetLocalChangesPipeline.FileSync_GetLocalChanges_Pipeline section3 ");
                                                        // The crawler config can exclude a file based on its
                                                        // info. Excluded files produce no request at all, so
                                                        // they are neither added nor updated.
                                                        bool excludeFile = crawlerConfig.ExcludeFile(fileinfo);
                                                        timer3.Stop();
                                                        if (!excludeFile)
                                                        {
                                                            FileSync_GetLocalChanges_CheckFileRequest checkFilerequest = new FileSync_GetLocalChanges_CheckFileRequest();
                                                            checkFilerequest.FileInfo = fileinfo;
                                                            checkFilerequest.FileSyncTopic = fileSyncTopic;
                                                            checkFilerequest.TopicFileFilters = topicFileFilters;
                                                            // Awaiting here applies backpressure: if 100
                                                            // requests are already queued, the walk waits.
                                                            await checkRequestsBufferBlock.SendAsync(checkFilerequest).ConfigureAwait(false);
                                                        }
                                                        if (fileSyncClientOptions.TraceProcessLocalChanges)
                                                            dataContext.Logger.Trace2("Trace5003 RenraTec-->FileSyncGetLocalChanges_Pipeline processTopicsBlock foreach(string filename in files) --> filename= " + filename?.ToString());
                                                    }
                                                }
                                                TimingAnalyzerTimer timer4 = TimingAnalyzer.Start("FileSync_GetLocalChangesPipeline.FileSync_GetLocalChanges_Pipeline section4 ");
                                                // A record counts as missing when no disk path in
                                                // this folder equals its path, compared ignoring
                                                // case. For example, a record for C:\T\a.txt is
                                                // still present if disk lists C:\T\A.TXT.
                                                foreach (IFileSyncFile filesyncFile in fileSyncFiles_FilesOnly)
                                                {
                                                    // deleted local file check
                                                    if (files.Any(file => String.Equals(file.ToString(), filesyncFile.FilePath.ToString(), StringComparison.OrdinalIgnoreCase)) == false)
                                                    {
                                                        // Only records that were downloaded and are not
                                                        // being replaced become delete requests. A record
                                                        // that was never downloaded is expected to be absent
                                                        // from disk, so it is left alone.
                                                        if ((filesyncFile.Downloaded == true) && (filesyncFile.Replacing == false))
                                                        {
                                                            FileSync_GetLocalChanges_DeleteFileSyncFileRequest deleteFileRequest = new FileSync_GetLocalChanges_DeleteFileSyncFileRequest();
                                                            deleteFileRequest.FileSyncFile = filesyncFile;
                                                            deleteFileRequest.FileSyncTopic = fileSyncTopic;
                                                            deleteFileRequest.TopicFileFilters = topicFileFilters;
                                                            if (fileSyncClientOptions.TraceProcessLocalChanges)
                                                                dataContext.Logger.Trace2("Trace5004 RenraTec-->FileSyncGetLocalChanges_Pipeline processTopicsBlock before await checkRequestsBufferBlock.SendAsync " + filesyncFile.FilePath?.ToString());
                                                            await checkRequestsBufferBlock.SendAsync(deleteFileRequest).ConfigureAwait(false);
                                                            if (fileSyncClientOptions.TraceProcessLocalChanges)
                                                                dataContext.Logger.Trace2("Trace5005 RenraTec-->FileSyncGetLocalChanges_Pipeline processTopicsBlock after await checkRequestsBufferBlock.SendAsync " + filesyncFile.FilePath?.ToString());
                                                        }
                                                        // A downloaded record that is missing while marked
                                                        // Replacing is only logged. No delete request is
                                                        // sent for it.
                                                        if ((filesyncFile.Downloaded == true) && (filesyncFile.Replacing == true))
                                                        {
                                                            dataContext.Logger.Error(string.Format("Warning --> Detected Missing File with fileSyncFile.Replacing==true --> filesyncfileid={0}", filesyncFile.FileSyncFileID));
                                                        }
                                                    }
                                                }
                                                timer4.Stop();
                                                TimingAnalyzerTimer timer5 = TimingAnalyzer.Start("FileSync_GetLocalChangesPipeline.FileSync_GetLocalChanges_Pipeline section5 ");
                                                // Directory records are split off here for the
                                                // deleted-directory pass after the subdirectory
                                                // loop.
                                                var fileSyncFiles_DirectoriesOnly = fileSyncFiles.Where(fsf => (fsf.IsDirectory == true)).ToList();
                                                var directorynames = dataContext.IO.Directory.GetDirectories(currentDirectory);
                                                timer5.Stop();
                                                // A subdirectory is descended into and recorded only
                                                // if it passes three checks: the crawler folder
                                                // exclusion, the test that it does not belong to
                                                // another topic, and the topic's own exclusion list.
                                                // A directory that fails any of them is skipped
                                                // together with everything beneath it.
                                                foreach (FilePathApp directoryname in directorynames)
                                                {
                                                    var directoryinfo = dataContext.IO.Directory.GetDirectoryInfo(directoryname);
                                                    TimingAnalyzerTimer timer5a = TimingAnalyzer.Start("FileSync_GetLocalChangesPipeline.FileSync_GetLocalChanges_Pipeline section5a ");
                                                    bool excludeFolder = crawlerConfig.ExcludeFolder(directoryinfo);
                                                    timer5a.Stop();
                                                    if (!excludeFolder)
                                                    {
                                                        TimingAnalyzerTimer timer5b = TimingAnalyzer.Start("FileSync_GetLocalChangesPipeline.FileSync_GetLocalChanges_Pipeline section5b ");
                                                        // This stops a nested folder that has its own topic
                                                        // from being walked and recorded under this topic as
                                                        // well.
                                                        bool partOfAnotherTopic = crawlerConfig.DirectoryPartOfAnotherTopic(fileSyncTopic.FileSyncTopicID, directoryinfo.FullName);
                                                        timer5b.Stop();
                                                        if (!partOfAnotherTopic)
                                                        {
                                                            TimingAnalyzerTimer timer5c = TimingAnalyzer.Start("FileSync_GetLocalChangesPipeline.FileSync_GetLocalChanges_Pipeline section5c ");
                                                            // The relative path of the subdirectory against the
                                                            // topic root is the key used by the exclusion
                                                            // repository lookup.
                                                            FilePathApp relativePath = dataContext.IO.Path.GetRelativePath(directoryinfo.FullName, fileSyncTopic.FolderPath);
                                                            bool isExcluded = await fileSyncTopicDirectoryExclusionRepository.IsExcluded(fileSyncTopic, relativePath.ToString()).ConfigureAwait(false);
                                                            timer5c.Stop();
                                                            if (!isExcluded)
                                                            {
                                                                if (fileSyncClientOptions.TraceProcessLocalChanges)
                                                                    dataContext.Logger.Trace2("Trace5006 RenraTec-->FileSyncGetLocalChanges_Pipeline processTopicsBlock before directories.Push(directoryname) " + directoryname?.ToString());
                                                                // The push happens before the check request is sent.
                                                                // The directory's contents are walked on a later
                                                                // pass of the while loop, after all siblings in this
                                                                // folder have been handled.
                                                                directories.Push(directoryname);
                                                                FileSync_GetLocalChanges_CheckDirectoryRequest checkDirectoryRequest = new FileSync_GetLocalChanges_CheckDirectoryRequest();
                                                                checkDirectoryRequest.DirectoryInfo = directoryinfo;
                                                                checkDirectoryRequest.FileSyncTopic = fileSyncTopic;
                                                                checkDirectoryRequest.TopicFileFilters = topicFileFilters;
                                                                if (fileSyncClientOptions.TraceProcessLocalChanges)
                                                                    dataContext.Logger.Trace2("Trace5007 RenraTec-->FileSyncGetLocalChanges_Pipeline processTopicsBlock before checkRequestsBufferBlock.SendAsync(checkDirectoryRequest) " + directoryname?.ToString());
                                                                // This sends a request for the subdirectory itself,
                                                                // which CheckLocalDirectory uses to create, undelete
                                                                // or rename its stored record.
                                                                await checkRequestsBufferBlock.SendAsync(checkDirectoryRequest).ConfigureAwait(false);
                                                                if (fileSyncClientOptions.TraceProcessLocalChanges)
                                                                    dataContext.Logger.Trace2("Trace5008 RenraTec-->FileSyncGetLocalChanges_Pipeline processTopicsBlock after checkRequestsBufferBlock.SendAsync(checkDirectoryRequest) " + directoryname?.ToString());
                                                            }
                                                        }
                                                    }
                                                }
                                                // For each stored directory record, decide whether
                                                // it vanished from disk, only differs in case or
                                                // name, or is present and needs Downloaded set.
                                                TimingAnalyzerTimer timer6 = TimingAnalyzer.Start("FileSync_GetLocalChangesPipeline.FileSync_GetLocalChanges_Pipeline section6 ");
                                                //check for deleted dirs
                                                foreach (IFileSyncFile filesyncFile in fileSyncFiles_DirectoriesOnly)
                                                {
                                                    //deleted local folder check
                                                    if (directorynames.Any(file => file.Equals(filesyncFile.FilePath)) == false)
                                                    {
                                                        //candidate deleted

                                                        //but what if it is really just a case change
                                                        bool caseChange = false;
                                                        // Both flags suppress deletion. When the only
                                                        // difference from a disk directory is the letter
                                                        // case, the record is kept.
                                                        bool nameChange = false;
                                                        // Used when no exact match was found. A disk
                                                        // directory that matches the stored path ignoring
                                                        // case means the directory still exists under a
                                                        // different spelling.
                                                        if (directorynames.Any(file => file.ToString().Equals(filesyncFile.FilePath.ToString(), StringComparison.OrdinalIgnoreCase)))
                                                        {
                                                            var matchingfiles = directorynames.Where(file => file.ToString().Equals(filesyncFile.FilePath.ToString(), StringComparison.OrdinalIgnoreCase)).ToList();
                                                            if (matchingfiles.Count > 0)
                                                            {
                                                                FilePathApp matchingfile = matchingfiles[0];
                                                                string matchingfilename = dataContext.IO.Path.GetFileName(matchingfile);
                                                                string filesyncfilename = dataContext.IO.Path.GetFileName(filesyncFile.FilePath);
                                                                // Compares the last path segments case-sensitively.
                                                                // For example, stored C:\T\Docs and disk C:\T\docs
                                                                // give the names "Docs" and "docs", which differ, so
                                                                // caseChange is set. If the last segments are equal,
                                                                // nameChange is set instead.
                                                                if (matchingfilename != filesyncfilename)
                                                                {
                                                                    caseChange = true;
                                                                }
                                                                else
                                                                {
                                                                    nameChange = true;
                                                                }

                                                            }
                                                        }
                                                        //if just change, do nothing, rename will be detected later
                                                        if ((nameChange == false) && (filesyncFile.Downloaded == true) && (caseChange == false))
                                                        {
                                                            // Reached only for a downloaded directory record
                                                            // with no disk match even ignoring case.
                                                            // DeleteFileSyncFile then marks it and its
                                                            // sub-records as deleted.
                                                            FileSync_GetLocalChanges_DeleteFileSyncFileRequest deleteDirectoryRequest = new FileSync_GetLocalChanges_DeleteFileSyncFileRequest();
                                                            deleteDirectoryRequest.FileSyncFile = filesyncFile;
                                                            deleteDirectoryRequest.FileSyncTopic = fileSyncTopic;
                                                            deleteDirectoryRequest.TopicFileFilters = topicFileFilters;
                                                            if (fileSyncClientOptions.TraceProcessLocalChanges)
                                                                dataContext.Logger.Trace2("Trace5009 RenraTec-->FileSyncGetLocalChanges_Pipeline processTopicsBlock before checkRequestsBufferBlock.SendAsync(deleteDirectoryRequest) " + filesyncFile.FilePath?.ToString());
                                                            await checkRequestsBufferBlock.SendAsync(deleteDirectoryRequest).ConfigureAwait(false);
                                                            if (fileSyncClientOptions.TraceProcessLocalChanges)
                                                                dataContext.Logger.Trace2("Trace5010 RenraTec-->FileSyncGetLocalChanges_Pipeline processTopicsBlock after checkRequestsBufferBlock.SendAsync(deleteDirectoryRequest) " + filesyncFile.FilePath?.ToString());
                                                        }
                                                    }
                                                    else if (filesyncFile.Downloaded == false)
                                                    {
                                                        // An exact match on disk for a record not yet marked
                                                        // Downloaded flips the flag. It is saved right away
                                                        // here instead of going through the batched insert
                                                        // stage.
                                                        filesyncFile.Downloaded = true;
                                                        filesyncFile.Save();
                                                    }
                                                }
                                                timer6.Stop();
                                            }
                                            // Removed whether or not the directory existed. It is
                                            // skipped only if an exception leaves the loop.
                                            pipelineDiagnostics.RemoveEntry(whileDirectoriesCountRequestID);
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception e2)
                        {
                            // Logs the error and rethrows to the outer catch, which logs it again
                            // under ERR42088 and cancels the pipeline.
                            dataContext.Logger.Error($" ERR42000 FileSync_GetLocalChanges_Pipeline processTopicsBlock {e2}");
                            throw (e2);
                        }
                        pipelineDiagnostics.RemoveEntry(processTopicsBlockRequestID);
                    }
                    catch(Exception e)
                    {
                        // The exception is swallowed, so this block does not fault by itself.
                        // Cancelling the shared token is what ends this block and every other one.
                        dataContext.Logger.Error($" ERR42088 FileSync_GetLocalChanges_Pipeline processTopicsBlock {e}");
                        cancellationSource.Cancel();
                    }
                },
                new ExecutionDataflowBlockOptions()
                {
                    MaxDegreeOfParallelism = 1,
                    BoundedCapacity = 1,
                    CancellationToken = cancellationSource.Token
                });
            // Receives requests only through SendAsync calls from the walker, and it is completed
            // by the ContinueWith on processTopicsBlock.
            checkRequestsBufferBlock = new BufferBlock<FileSync_GetLocalChanges_CheckRequest>(new DataflowBlockOptions()
            {
                CancellationToken = cancellationSource.Token,
                BoundedCapacity = 100
            });
            // Dispatches on the runtime request type to one of the three check methods. It runs
            // one request at a time with capacity 1 and emits every returned row as a separate
            // item into the batch block.
            processRequestsTransformBlock = new TransformManyBlock<FileSync_GetLocalChanges_CheckRequest, IBaseRow_FastUpdate3>(
                async (request) =>
                {
                    // Always returned as an array. On error it may be empty or partial, and a
                    // request of any other type yields an empty array, which sends nothing
                    // downstream.
                    List<IBaseRow_FastUpdate3> retval = new List<IBaseRow_FastUpdate3>();
                    try
                    {
                        this.pipelineDiagnostics?.IncrementProcessRequestsTransformBlockCount();
                        Guid processRequestsTransformBlockRequestID = Guid.NewGuid();
                        pipelineDiagnostics.AddEntry(processRequestsTransformBlockRequestID, $"processRequestsTransformBlock - FileSyncTopicID={request.FileSyncTopic.FileSyncTopicID}");
                        try
                        {
                            // DelaySaving is passed as true to every check, so changed rows are
                            // returned for the batched insert instead of being saved one by one.
                            if (request is FileSync_GetLocalChanges_CheckFileRequest)
                            {
                                FileSync_GetLocalChanges_CheckFileRequest checkfilerequest = (FileSync_GetLocalChanges_CheckFileRequest)request;
                                if (fileSyncClientOptions.TraceProcessLocalChanges)
                                    dataContext.Logger.Trace2(string.Format("Trace5013 RenraTec-->FileSyncGetLocalChanges_Pipeline processRequestsTransformBlock CheckFileRequest FullName={0}", checkfilerequest.FileInfo.FullName));
                                List<IBaseRow_FastUpdate3> fastUpdates_CheckLocalFile = await CheckLocalFile(checkfilerequest.FileSyncTopic,
                                    checkfilerequest.FileInfo,
                                    checkfilerequest.TopicFileFilters,
                                    fileSyncStatus,
                                    fileSyncCache,
                                    true).ConfigureAwait(false);

                                // Rows are appended only when the check reported changes. A file
                                // whose record is unchanged contributes nothing.
                                if (fastUpdates_CheckLocalFile.Count > 0)
                                {
                                    retval.AddRange(fastUpdates_CheckLocalFile);
                                }
                                if (fileSyncClientOptions.TraceProcessLocalChanges)
                                    dataContext.Logger.Trace2(string.Format("Trace5014 RenraTec-->FileSyncGetLocalChanges_Pipeline processRequestsTransformBlock CheckFileRequest FullName={0}", checkfilerequest.FileInfo.FullName));

                            }
                            else if (request is FileSync_GetLocalChanges_CheckDirectoryRequest)
                            {
                                FileSync_GetLocalChanges_CheckDirectoryRequest checkdirectoryrequest = (FileSync_GetLocalChanges_CheckDirectoryRequest)request;
                                if (fileSyncClientOptions.TraceProcessLocalChanges)
                                    dataContext.Logger.Trace2(string.Format("Trace5015 RenraTec-->FileSyncGetLocalChanges_Pipeline processRequestsTransformBlock CheckDirectoryRequest FullName={0}", checkdirectoryrequest.DirectoryInfo.FullName));
                                // Returns at most one row: a new directory record, an undeleted
                                // one, or one updated for a changed name.
                                List<IBaseRow_FastUpdate3> fastUpdates_CheckLocalDirectory = await CheckLocalDirectory(checkdirectoryrequest.FileSyncTopic,
                                            checkdirectoryrequest.DirectoryInfo,
                                            fileSyncStatus,
                                            true);

                                if (fastUpdates_CheckLocalDirectory.Count > 0)
                                {
                                    retval.AddRange(fastUpdates_CheckLocalDirectory);
                                }
                                if (fileSyncClientOptions.TraceProcessLocalChanges)
                                    dataContext.Logger.Trace2(string.Format("Trace5016 RenraTec-->FileSyncGetLocalChanges_Pipeline processRequestsTransformBlock CheckDirectoryRequest FullName={0}", checkdirectoryrequest.DirectoryInfo.FullName));

                            }
                            else if (request is FileSync_GetLocalChanges_DeleteFileSyncFileRequest)
                            {
                                FileSync_GetLocalChanges_DeleteFileSyncFileRequest deletefilesyncfilerequest = (FileSync_GetLocalChanges_DeleteFileSyncFileRequest)request;
                                if (fileSyncClientOptions.TraceProcessLocalChanges)
                                    dataContext.Logger.Trace2("Trace5017 RenraTec-->FileSyncGetLocalChanges_Pipeline processRequestsTransformBlock FileSync_GetLocalChanges_DeleteFileSyncFileRequest FullName=" + deletefilesyncfilerequest.FileSyncFile.FilePath?.ToString());
                                // DeleteFileSyncFile has no try/catch of its own. An exception
                                // there, for example while loading sub-files, reaches the catch
                                // below and cancels the pipeline.
                                List<IBaseRow_FastUpdate3> fastUpdates_DeleteFileSyncFile = await DeleteFileSyncFile(deletefilesyncfilerequest.FileSyncTopic,
                                        deletefilesyncfilerequest.FileSyncFile,
                                        fileSyncStatus,
                                        true).ConfigureAwait(false);

                                if (fastUpdates_DeleteFileSyncFile.Count > 0)
                                {
                                    retval.AddRange(fastUpdates_DeleteFileSyncFile);
                                }
                            }
                        }
                        catch (Exception e2)
                        {
                            dataContext.Logger.Error($" ERR42001 FileSync_GetLocalChanges_Pipeline processRequestsTransformBlock {e2}");
                            throw (e2);
                        }
                        pipelineDiagnostics.RemoveEntry(processRequestsTransformBlockRequestID);
                    }
                    catch (Exception e)
                    {
                        dataContext.Logger.Error($" ERR42099 FileSync_GetLocalChanges_Pipeline processRequestsTransformBlock {e}");
                        cancellationSource.Cancel();
                    }
                    // ToArray turns the list into the enumerable TransformManyBlock flattens. Each
                    // row goes to the batch block on its own.
                    return retval.ToArray();
                },
                new ExecutionDataflowBlockOptions()
                {
                    MaxDegreeOfParallelism = 1,
                    BoundedCapacity = 1,
                    CancellationToken = cancellationSource.Token
                });


            // No bounded capacity is set here, so this block accepts every row the transform emits
            // and does not hold the transform back.
            batchInsertsBlock = new BatchBlock<IBaseRow_FastUpdate3>(50, new GroupingDataflowBlockOptions()
            {
                CancellationToken = cancellationSource.Token
            });

            // Writes each batch of up to 50 rows with a single FileSyncDBUpdateFast call. It runs
            // one batch at a time, and its Completion is the task returned by Completion().
            insertBlock = new ActionBlock<IBaseRow_FastUpdate3[]>(
                (fastUpdates) =>
                {
                    this.pipelineDiagnostics?.IncrementInsertBlockCount();
                    Guid insertBlockRequestID = Guid.NewGuid();
                    pipelineDiagnostics.AddEntry(insertBlockRequestID, $"insertBlock - fastUpdates.Count={fastUpdates.Count()}");
                    try
                    {
                        TimingAnalyzerTimer timer10 = TimingAnalyzer.Start("FileSync_GetLocalChangesPipeline.FileSync_GetLocalChanges_Pipeline insertblock section 10 ");
                        Guid insertBlockRequest2ID = Guid.NewGuid();
                        if (fileSyncClientOptions.TraceProcessLocalChanges)
                            dataContext.Logger.Trace2("Trace5030 RenraTec-->FileSyncGetLocalChanges_Pipeline insertBlock BeforeInsert NumberOfUpdates= " + fastUpdates.Length.ToString(System.Globalization.CultureInfo.InvariantCulture) + " id=" + insertBlockRequest2ID.ToString());
                        // All database writes for file and directory checks in this pipeline go
                        // through this bulk call, apart from the immediate Save of a record whose
                        // Downloaded flag is set in the walker.
                        dataContext.FileSyncDBUpdateFast(fastUpdates.ToList());
                        if (fileSyncClientOptions.TraceProcessLocalChanges)
                            dataContext.Logger.Trace2("Trace5031 RenraTec-->FileSyncGetLocalChanges_Pipeline insertBlock BeforeInsert NumberOfUpdates= " + fastUpdates.Length.ToString(System.Globalization.CultureInfo.InvariantCulture) + " id=" + insertBlockRequest2ID.ToString());
                        timer10.Stop();
                    }
                    catch (Exception e)
                    {
                        // Unlike the other blocks, this handler both cancels the shared token and
                        // rethrows. That stops every block and also ends this one through the
                        // exception.
                        dataContext.Logger.Error($" ERR42002 FileSync_GetLocalChanges_Pipeline InsertBlock {e}");
                        cancellationSource.Cancel();
                        throw (e);
                    }
                    pipelineDiagnostics.RemoveEntry(insertBlockRequestID);

                },
                new ExecutionDataflowBlockOptions()
                {
                    MaxDegreeOfParallelism = 1,
                    BoundedCapacity = 1,
                    CancellationToken = cancellationSource.Token
                });

            // chain the blocks
            inputBuffer.LinkTo(processTopicsBlock, new DataflowLinkOptions()
            {
                PropagateCompletion = true
            });
            // Runs on any outcome of processTopicsBlock, whether success, fault or cancellation,
            // and always calls Complete. It is needed because the walker sends to this buffer
            // directly instead of through a link, so completion would not pass on otherwise.
            processTopicsBlock.Completion.ContinueWith(t =>
            {
                checkRequestsBufferBlock.Complete();
            });
            // Completion flows from here through the transform and batch blocks to insertBlock.
            // Once the request buffer is completed and drained, the final partial batch is flushed
            // and written.
            checkRequestsBufferBlock.LinkTo(processRequestsTransformBlock, new DataflowLinkOptions()
            {
                PropagateCompletion = true
            });
            // Each row from the transform's output array is offered to the batch block
            // individually.
            processRequestsTransformBlock.LinkTo(batchInsertsBlock, new DataflowLinkOptions()
            {
                PropagateCompletion = true
            });
            batchInsertsBlock.LinkTo(insertBlock, new DataflowLinkOptions()
            {
                PropagateCompletion = true
            });
        }
        /// <summary>
        /// Waits while the input buffer holds 10 topics. When the shared token is cancelled, the
        /// send ends as cancelled instead of delivering the topic.
        /// </summary>
        public async Task AddFileSyncTopic(IFileSyncTopic fileSyncTopic)
        {
            await inputBuffer.SendAsync(fileSyncTopic, cancellationSource.Token).ConfigureAwait(false);
        }
        /// <summary>
        /// Must be called after the last topic has been sent. Without it the input buffer never
        /// completes, and Completion() never finishes.
        /// </summary>
        public void AddedLastFileSyncTopic()
        {
            inputBuffer.Complete();
        }
        /// <summary>
        /// Returns the insert block's task, the last stage in the chain. It finishes only after
        /// every earlier block has completed and the final batch has been written.
        /// </summary>
        public Task Completion()
        {
            return (insertBlock.Completion);
        }

        /// <summary>
        /// Decides whether a disk file belongs to the topic's synced set and returns the rows to
        /// write for it. The row comes from a new record when none exists for the path, or from the
        /// change check when one does. Every exception is logged and swallowed, so the caller
        /// always gets a list, possibly empty.
        /// </summary>
        private async Task<List<IBaseRow_FastUpdate3>> CheckLocalFile(Models.FileSync.IFileSyncTopic fileSyncTopic
            , Models.ICRFileInfo fileInfo
            , List<IFileSyncFileFilter> topicFileFilters
            , FileSyncStatusStruct fileSyncStatus
            , FileSyncCache fileSyncCache
            , bool DelaySaving
            )
        {
            pipelineDiagnostics.IncrementCheckLocalFileCount();
            Guid checkLocalFileRequestID = Guid.NewGuid();
            pipelineDiagnostics.AddEntry(checkLocalFileRequestID, $"checkLocalFile - fileSyncTopicID={fileSyncTopic.FileSyncTopicID}, fileInfo.FullName={fileInfo.FullName}");
            List<IBaseRow_FastUpdate3> retval = new List<IBaseRow_FastUpdate3>();
            try
            {
                // Status counters are updated for every file passed in, including files that the
                // filters exclude afterwards.
                fileSyncStatus.SetLastFileCrawled(fileInfo.FullName.ToString());
                fileSyncStatus.IncrementCounter("NumberOfFilesChecked");
                fileSyncStatus.AddToCounter("TotalBytesChecked", fileInfo.Length);
                // Starts as true, so a file whose path does not start with the topic folder is
                // treated as excluded and skipped.
                bool FileExcludedFromSync = true;
                FilePathApp FullFilePath = fileInfo.FullName;
                FilePathApp relativePath = new FilePathApp("");
                TimingAnalyzerTimer timer9a = TimingAnalyzer.Start("FileSync_GetLocalChangesPipeline.FileSync_GetLocalChanges_Pipeline CheckLocalFile section 9a ");
                // The prefix test ignores case and requires the folder path at position 0 of the
                // full path.
                if (FullFilePath.ToString().IndexOf(fileSyncTopic.FolderPath.ToString(), StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // Cuts the topic folder prefix off the full path. For example, folder
                    // C:\Sync\A and file C:\Sync\A\sub\x.txt give \sub\x.txt, which the next line
                    // trims to sub\x.txt before the filters are applied.
                    relativePath = new FilePathApp(FullFilePath.ToString().Substring(fileSyncTopic.FolderPath.Length, FullFilePath.Length - fileSyncTopic.FolderPath.Length));
                    FileExcludedFromSync = IFileSyncFileFilter_Manager.FileExcludedFromSync(topicFileFilters, new FilePathApp(relativePath.ToString().TrimStart(new char[] { '\\', '/' })));
                }

                // These trace entries are added under fresh IDs and never removed, so they stay in
                // the diagnostics. For an excluded file, every filter of the topic is listed.
                if (fileSyncClientOptions.TraceProcessLocalChanges2)
                {
                    pipelineDiagnostics.AddEntry(Guid.NewGuid(), $"checkLocalFile 9a - fileSyncTopicID={fileSyncTopic.FileSyncTopicID}, FullFilePath={FullFilePath}, fileSyncTopic.FolderPath={fileSyncTopic.FolderPath}, ExcludeFromSync={FileExcludedFromSync}, relativePath={relativePath},topicFileFilters.Count={topicFileFilters.Count}");
                    if (FileExcludedFromSync)
                    {
                        foreach (IFileSyncFileFilter filter in topicFileFilters)
                        {
                            pipelineDiagnostics.AddEntry(Guid.NewGuid(), $"checkLocalFile 9a - Filter - FileSyncFileFilterID={filter.FileSyncFileFilterID}, Enabled={filter.Enabled}, filter.FilterType={filter.FilterType} ");
                        }
                    }
                }
                timer9a.Stop();

                if (!FileExcludedFromSync)
                {
                    TimingAnalyzerTimer timer9d = TimingAnalyzer.Start("FileSync_GetLocalChangesPipeline.FileSync_GetLocalChanges_Pipeline CheckLocalFile  fileSyncFileRepository.GetFileSyncFile(fileInfo.FullName) section 9d ");
                    // Looks up the record by the file's full path. A null result is treated as a
                    // newly found file.
                    IFileSyncFile file = fileSyncFileRepository.GetFileSyncFile(fileInfo.FullName);
                    timer9d.Stop();
                    if (file == null)
                    {
                        try
                        {
                            CreateFromFileFoundOnDiskResult createfromresults;
                            // Errors while creating the record are logged here and do not stop the
                            // check. Rows added to retval before the error stay in the result.
                            createfromresults = await IFileSyncFile_Manager.CreateFromFileFoundOnDisk(fileSyncTopic, dataContext, fileInfo, fileSyncStatus, fileSyncFileRepository, fileSyncCache, DelaySaving, fileSyncClientOptions);
                            file = createfromresults.FileSyncFile;
                            if (createfromresults.FastUpdates.Count > 0)
                            {
                                retval.AddRange(createfromresults.FastUpdates);
                            }
                        }
                        catch (Exception e100)
                        {
                            dataContext.Logger.Error(String.Format("FileSync_GetLocalChanges_Pipeline.cs - CheckLocalFile Error:{0}", e100));
                        }
                    }
                    else
                    {
                        // An existing record is passed to the manager's change check. Any rows it
                        // returns are passed on for the batched write.
                        List<IBaseRow_FastUpdate3> fastUpdates = await IFileSyncFile_Manager.CheckIfChanged(file, fileSyncTopic, dataContext, fileInfo, fileSyncStatus, fileSyncCache, DelaySaving, fileSyncClientOptions);
                        if (fastUpdates.Count > 0)
                        {
                            retval.AddRange(fastUpdates);
                        }
                    }
                }
            }
            catch (Exception ept)
            {
                // Errors from the lookup or the change check end up here, and the method still
                // returns the rows gathered so far.
                dataContext.Logger.Error("Error55443:" + ept.ToString());
            }
            pipelineDiagnostics.RemoveEntry(checkLocalFileRequestID);
            return (retval);
        }

        /// <summary>
        /// Keeps one directory's stored record in step with disk and returns the row to write, if
        /// any. It creates a record for an unknown directory, clears Deleted on one that
        /// reappeared, and refreshes name and paths when the name differs. An unchanged existing
        /// record produces no row.
        /// </summary>
        private async Task<List<IBaseRow_FastUpdate3>> CheckLocalDirectory(IFileSyncTopic fileSyncTopic, ICRDirectoryInfo directoryInfo, FileSyncStatusStruct fileSyncStatus, bool delaySaving)
        {
            pipelineDiagnostics.IncrementCheckLocalDirectoryCount();
            Guid checkLocalDirectoryRequestID = Guid.NewGuid();
            pipelineDiagnostics.AddEntry(checkLocalDirectoryRequestID, $"checkLocalDirectory - fileSyncTopicID={fileSyncTopic.FileSyncTopicID}, directoryInfo.FullName={directoryInfo.FullName}");
            List<IBaseRow_FastUpdate3> retval = new List<IBaseRow_FastUpdate3>();
            try
            {
                IFileSyncFile filesyncfile = null;
                TimingAnalyzerTimer timer9d2 = TimingAnalyzer.Start("FileSync_GetLocalChangesPipeline.FileSync_GetLocalChanges_Pipeline CheckLocalDirectory  fileSyncFileRepository.GetFileSyncFile(fileInfo.FullName) section 9d2 ");
                // Looked up by the directory's full path, in the same way file records are found
                // in CheckLocalFile.
                filesyncfile = fileSyncFileRepository.GetFileSyncFile(directoryInfo.FullName);
                timer9d2.Stop();
                if (filesyncfile != null)
                {
                    // A directory that exists on disk but whose record says Deleted is restored.
                    // It is marked Changed so the update is written.
                    if (filesyncfile.Deleted == true)
                    {
                        filesyncfile.Changed = true;
                        filesyncfile.Deleted = false;
                        filesyncfile.AddLineToOpDiagnostics("Trace1010:CheckLocalDirectory - Existing FileSyncFileFound - Directory Recreated");
                        if (delaySaving)
                        {
                            retval.Add((IBaseRow_FastUpdate3)filesyncfile);
                        }
                        else
                        {
                            filesyncfile.Save();
                        }
                    }
                    else if (filesyncfile.FileName != directoryInfo.Name)
                    {
                        // Reached when the stored name differs from the disk name, compared
                        // case-sensitively, for example Docs and docs. Name, path, parent and
                        // relative path are rewritten from the disk directory.
                        filesyncfile.Changed = true;
                        filesyncfile.FileName = directoryInfo.Name;
                        filesyncfile.FilePath = directoryInfo.FullName;
                        // ParentFolder is taken from the Folder value still stored, before Folder
                        // is reassigned on the next line.
                        filesyncfile.ParentFolder = dataContext.IO.Directory.GetParent(filesyncfile.Folder).FullName;
                        filesyncfile.Folder = dataContext.IO.Path.GetDirectoryName(filesyncfile.FilePath);
                        filesyncfile.RelativePath = FilePaths_Helper.GetRelativePath(filesyncfile.FilePath, fileSyncTopic.FolderPath);
                        filesyncfile.Replacing = false;
                        filesyncfile.AddLineToOpDiagnostics("Trace1011:CheckLocalDirectory - Existing FileSyncFile Found - Directory Case Changed");
                        if (delaySaving)
                        {
                            retval.Add((IBaseRow_FastUpdate3)filesyncfile);
                        }
                        else
                        {
                            filesyncfile.Save();
                        }
                    }
                }
                else
                {
                    // Builds a full directory record from disk data. The size is 0, the checksum
                    // is empty, and Downloaded is true because the directory already exists
                    // locally.
                    filesyncfile = fileSyncFileRepository.CreateNew();
                    filesyncfile.Changed = true;
                    filesyncfile.Conflicted = false;
                    filesyncfile.Deleted = false;
                    filesyncfile.Downloaded = true;
                    filesyncfile.FileDateChangedTicks = directoryInfo.LastWriteTimeUtc.Ticks;
                    filesyncfile.FileDateChangedTicksLocal = filesyncfile.FileDateChangedTicks;
                    filesyncfile.FileDateCreatedTicks = directoryInfo.CreationTimeUtc.Ticks;
                    filesyncfile.FileName = directoryInfo.Name;
                    filesyncfile.FilePath = directoryInfo.FullName;
                    filesyncfile.FileSize = 0;
                    filesyncfile.FileSyncTopicID = fileSyncTopic.FileSyncTopicID;
                    filesyncfile.Folder = dataContext.IO.Path.GetDirectoryName(filesyncfile.FilePath);
                    filesyncfile.FolderMoveID = Guid.Empty;
                    filesyncfile.IsDirectory = true;
                    // LockDirectory is set only when the directory's path equals the topic's root
                    // folder path.
                    filesyncfile.LockDirectory = (ExtendableString)fileSyncTopic.FolderPath == (ExtendableString)filesyncfile.FilePath;
                    filesyncfile.Obsolete = false;
                    // For example, FilePath C:\Sync\A\Docs gives Folder C:\Sync\A, and its parent
                    // gives ParentFolder C:\Sync.
                    filesyncfile.ParentFolder = dataContext.IO.Directory.GetParent(filesyncfile.Folder).FullName;
                    filesyncfile.RelativePath = FilePaths_Helper.GetRelativePath(filesyncfile.FilePath, fileSyncTopic.FolderPath);
                    filesyncfile.SHA1Checksum = "";
                    filesyncfile.SyncEnabled = true;
                    filesyncfile.Replacing = false;
                    filesyncfile.AddLineToOpDiagnostics("Trace1012: CheckLocalDirectory - No Existing FileSyncFile Found");
                    // Restores Archived and AutoDownload from the latest archive history for this
                    // topic and record. Without any history the defaults are Archived false and
                    // AutoDownload true.
                    IFileSyncArchiveHistory lastSeenArchiveHistory = await dataContext.GetFileSyncArchiveHistoryRepository().GetMostRecentFileSyncArchiveHistory(fileSyncTopic, filesyncfile);
                    filesyncfile.Archived = lastSeenArchiveHistory != null? lastSeenArchiveHistory.Archived : false;
                    filesyncfile.AutoDownload = lastSeenArchiveHistory != null ? lastSeenArchiveHistory.AutoDownload : true;
                    if (delaySaving)
                    {
                        retval.Add((IBaseRow_FastUpdate3)filesyncfile);
                    }
                    else
                    {
                        filesyncfile.Save();
                    }
                    // Counted only for newly created directory records, not for undeleted or
                    // renamed ones.
                    fileSyncStatus.IncrementCounter("NumberOfFilesChanged");
                }
            }
            catch (Exception e4)
            {
                // Any error, including a failed cast to IBaseRow_FastUpdate3, is logged here. The
                // row is then not returned.
                dataContext.Logger.Error(string.Format("Error55444:{0}", e4));
            }
            pipelineDiagnostics.RemoveEntry(checkLocalDirectoryRequestID);
            return (retval);
        }

        /// <summary>
        /// Marks a vanished record as deleted and, for a directory, every record returned by
        /// GetSubFiles as well. It returns the rows in that order, the directory itself first.
        /// Unlike the two check methods, it catches nothing and adds no diagnostic entry.
        /// </summary>
        private async Task<List<IBaseRow_FastUpdate3>> DeleteFileSyncFile(IFileSyncTopic fileSyncTopic
            , IFileSyncFile fileSyncFile
            , FileSyncStatusStruct fileSyncStatus
            , bool delaySaving)
        {
            pipelineDiagnostics.IncrementDeleteFileSyncFileCount();
            List<IBaseRow_FastUpdate3> retval = new List<IBaseRow_FastUpdate3>();
            // Downloaded is cleared and size, checksum and timestamps are zeroed, so the record no
            // longer describes any local content.
            fileSyncFile.Deleted = true;
            fileSyncFile.Downloaded = false;
            fileSyncFile.Changed = true;
            fileSyncFile.Replacing = false;
            fileSyncFile.SHA1Checksum = "";
            fileSyncFile.FileSize = 0;
            fileSyncFile.FileDateChangedTicks = 0;
            fileSyncFile.FileDateCreatedTicks = 0;
            fileSyncFile.AddLineToOpDiagnostics("Trace1020:DeleteFileSyncFile - Delete File ");

            // With delaySaving the row is only returned for the batch insert. Otherwise it is
            // saved at once.
            if (delaySaving)
            {
                retval.Add((IBaseRow_FastUpdate3)fileSyncFile);
            }
            else
            {
                await fileSyncFile.SaveAsync().ConfigureAwait(false);
            }
            // Only directory records cascade. A file record returns just itself.
            if ((fileSyncFile.IsDirectory == true))
            {
                // Each sub-record gets the same deletion fields as the directory and is returned
                // or saved the same way.
                List<IFileSyncFile> subfiles = await fileSyncFileRepository.GetSubFiles(fileSyncFile).ConfigureAwait(false);
                foreach (IFileSyncFile subfile in subfiles)
                {
                    subfile.Deleted = true;
                    subfile.Downloaded = false;
                    subfile.Changed = true;
                    subfile.Replacing = false;
                    subfile.SHA1Checksum = "";
                    subfile.FileSize = 0;
                    subfile.FileDateChangedTicks = 0;
                    subfile.FileDateCreatedTicks = 0;
                    subfile.AddLineToOpDiagnostics("Trace1021:DeleteFileSyncFile - Delete SubFile ");
                    if (delaySaving)
                    {
                        retval.Add((IBaseRow_FastUpdate3)subfile);
                    }
                    else
                    {
                        await subfile.SaveAsync().ConfigureAwait(false);
                    }
                }
            }
            // For a directory with n sub-records and delaySaving true, this list holds n + 1 rows,
            // which the transform block emits one by one.
            return (retval);
        }
    }
}
