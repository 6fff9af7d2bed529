/*
 * Moves files between an S3-backed cache and local directories through two TPL Dataflow chains
 * that share one database-update sink. Download requests go through a bounded buffer, a parallel
 * download step, a result buffer and then a step that copies the cached file to every destination
 * that still lacks it. Upload requests go through a buffer and then a step that first fills the
 * cache from a local copy and then uploads. Both chains send row updates into one batch block of
 * 50, which feeds a single-threaded bulk database write. Callers build the pipeline, call Start,
 * queue requests with AddDownloadRequest or AddUploadRequest, and call DoneAddingFilesToTransfer
 * so the chains drain and Start can return.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Threading;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;

using System.IO.Compression;

using RenraTec.Models;
using RenraTec.Models.FileSync;
using RenraTec;

// Warnings for Async methods without an await statement.  (This would eliminate the need for a function to be async
#pragma warning disable 1998

namespace RenraTec.FileSync
{
	public class FileSync_S3_FileTransfer_Pipeline
	{
        /// <summary>
        /// Shared by every block and by both send methods. Cancelling it stops all blocks and ends
        /// any SendAsync that is waiting. Start skips all waiting when it is already cancelled.
        /// </summary>
        CancellationTokenSource cancellationSource = null;

        /// <summary>
        /// Supplies the logger, file-system access, the cached-file repository and the bulk
        /// database update that the blocks use.
        /// </summary>
        ICRDataContext dataContext = null;

        /// <summary>
        /// Entry point for downloads. A capacity of 100 makes AddDownloadRequest wait once 100
        /// requests are queued, which holds callers back.
        /// </summary>
        BufferBlock<CRFileSyncDownloadRequest> downloadRequestBufferBlock = null;
        

        /// <summary>
        /// Its capacity equals its degree of parallelism, so it accepts no more requests than it
        /// can run at once.
        /// </summary>
        TransformBlock<CRFileSyncDownloadRequest, CRFileSyncDownloadRequest> processDownloadRequestBlock    = null;

        /// <summary>
        /// Unbounded holding area between the download step and the copy step. Finished downloads
        /// can leave the download step even while the copy step is at its limit of 20.
        /// </summary>
        BufferBlock<CRFileSyncDownloadRequest> downloadRequestResultBufferBlock = null;

        /// <summary>
        /// Turns one finished download request into zero or more row updates for the database.
        /// </summary>
        TransformManyBlock<CRFileSyncDownloadRequest, IBaseRow_FastUpdate3> copyFilesFromCacheBlock = null;

        /// <summary>
        /// Collects updates from both chains into arrays of 50 for bulk writes. It is completed by
        /// a continuation, not by link propagation.
        /// </summary>
        BatchBlock<IBaseRow_FastUpdate3> insertsBatchBlock = null;
        /// <summary>
        /// Runs one bulk write at a time. A capacity of 1 makes the batch block hold later batches
        /// until the current write ends.
        /// </summary>
        ActionBlock<IBaseRow_FastUpdate3[]> insertBlock = null;


        /// <summary>
        /// Entry point for uploads. It has no bound, so AddUploadRequest does not wait for space.
        /// </summary>
        BufferBlock<CRFileSyncUploadRequest> uploadRequestBufferBlock = null; 
        TransformManyBlock<CRFileSyncUploadRequest, IBaseRow_FastUpdate3> processUploadRequestBlock = null;


        /// <summary>
        /// Resolved once from the data context in the constructor. It lists the file rows tied to
        /// one cached file, both downloaded and not yet downloaded.
        /// </summary>
        IFileSyncCachedFileRepository fileSyncCachedFileRepository = null;


        
        

        /// <summary>
        /// Starts as Running. DoneAddingFilesToTransfer moves it to Finishing, and Finished is set
        /// at the end of Start.
        /// </summary>
        FileSyncFileTransfererState transfererState = FileSyncFileTransfererState.Running;
        /// <summary>
        /// Reads the state under _lock so the value is not read while DoneAddingFilesToTransfer or
        /// Finished is changing it.
        /// </summary>
        public FileSyncFileTransfererState DownloaderState
        {
            get
            {
                lock(_lock)
                {
                    return transfererState;
                }
            }
        }
        readonly object _lock = new object();

        CRFileSyncClient _FileSyncClient = null;
        FileSyncCache _FileSyncCache = null;
        CRFileSyncClientOptions fileSyncClientOptions = null;
        /// <summary>
        /// Taken from the client. Its tracer may be null, so tracer calls use null-conditional
        /// access with Task.CompletedTask as the fallback, while the counters are called directly.
        /// </summary>
        FileSyncStatusStruct fileSyncStatus = null;




        /// <summary>
        /// Builds and links every block up front. The blocks process requests as soon as they are
        /// sent, and the same cancellation token is attached to each block.
        /// </summary>
        public FileSync_S3_FileTransfer_Pipeline(CRFileSyncClient fileSyncClient, 
                                                FileSyncCache fileSyncCache, 
                                                CancellationTokenSource cancellationSource, 
                                                ICRDataContext crDataContext, 
                                                CRFileSyncClientOptions fileSyncClientOptions,
                                                CredentialsManager credentialsManager)
        {
            _FileSyncCache = fileSyncCache;
            _FileSyncClient = fileSyncClient;

            fileSyncStatus = _FileSyncClient.FileSyncStatus;

            this.cancellationSource = cancellationSource;
            dataContext = crDataContext;

            fileSyncCachedFileRepository = dataContext.GetFileSyncCachedFileRepository();

            transfererState = FileSyncFileTransfererState.Running;

            this.fileSyncClientOptions = fileSyncClientOptions;



            //-----------------------------------------------------------------------------------
            downloadRequestBufferBlock = new BufferBlock<CRFileSyncDownloadRequest>(
                        new DataflowBlockOptions()
                        {
                            CancellationToken = cancellationSource.Token,
                            BoundedCapacity = 100
                        }
                        );



            // Each request starts with Success false. Exceptions are caught and stored on the
            // request rather than thrown, because a throwing delegate would fault this block and,
            // through propagated completion, stop the download chain.
            processDownloadRequestBlock = new TransformBlock<CRFileSyncDownloadRequest, CRFileSyncDownloadRequest>(
                async request =>
                {
                    request.Success = false;

                    // Registers the request with the tracer, when one exists, before any download
                    // work starts.
                    await (fileSyncStatus?.FileSyncStatusTracer?.CRFileSyncDownloadRequest_Add(request) ?? Task.CompletedTask).ConfigureAwait(false);


                    // Try to download the file from servers
                    try
                    {
                        // Tracing is on only when the client options ask for it, so the message is
                        // not built otherwise.
                        if(fileSyncClientOptions.Trace)
                        {
                            dataContext.Logger.Trace(string.Format("FileSync_S3_FileTransfer_Pipeline processDownloadRequestBlock sha1checksum={0},destinationfilepath={1}, downloaded={2}", request.Sha1CheckSum, request.DestinationFilePath, request.fileSyncCachedFile?.Downloaded));
                        }
                        
                        // A cached file that is already downloaded needs no transfer and is passed
                        // to the copy stage with Success true. Otherwise NeedsDownloaded is set
                        // and any row updates returned by the download are kept on the request for
                        // the copy stage to pass on. This branch does not set Success itself, and
                        // the copy stage copies only when Success is true.
                        if(request.fileSyncCachedFile.Downloaded)
                        {
                            request.Success = true;
                        }
                        else
                        {
                            request.NeedsDownloaded = true;

                            List<IBaseRow_FastUpdate3> fastUpdates = await _FileSyncClient.DownloadS3File(request, credentialsManager, fileSyncClientOptions.Trace, dataContext.Logger).ConfigureAwait(false);
                            if (fastUpdates.Count > 0)
                            {
                                request.fastUpdates.AddRange(fastUpdates);
                            }
                            
                        }


                    }
                    catch (Exception ex)
                    {
                        dataContext.Logger.Error(string.Format("Error5533 - FileSync_S3_FileTransfer_Pipeline->processDownloadRequestBlock - {0}, Error={1} ", request.DestinationFilePath, ex.ToString()));
                        request.Success = false;
                        request.Exception = ex;
                    }


                    return request;
                },
                new ExecutionDataflowBlockOptions()
                {
                    MaxDegreeOfParallelism = (int)fileSyncClientOptions.NumParallelDownloads,
                    BoundedCapacity = (int)fileSyncClientOptions.NumParallelDownloads,
                    CancellationToken = cancellationSource.Token
                }
            );


     
            //-----------------------------------------------------------------------------------
            downloadRequestResultBufferBlock = new BufferBlock<CRFileSyncDownloadRequest>(
                new DataflowBlockOptions()
                {
                    CancellationToken = cancellationSource.Token
                }
            );

            // Always passes on the request's download updates and adds copy updates only for
            // successful requests. It marks every request finished and reports it to the tracer
            // even after a failure, so each request leaves this block with an end timestamp.
            copyFilesFromCacheBlock = new TransformManyBlock<CRFileSyncDownloadRequest, IBaseRow_FastUpdate3>(
                async request =>
                {
                    List<IBaseRow_FastUpdate3> retval = new List<IBaseRow_FastUpdate3>();

                    //Add any fast updates to the return value for database updates
                    if (request.fastUpdates.Count > 0)
                    {
                        retval.AddRange(request.fastUpdates);
                    }


                    if (request.Success)
                    {
                        try
                        {
                            // The start and end timestamps bracket only the directory copy, not
                            // the download.
                            request.CopyToDirectoriesStartTimeStamp = DateTime.UtcNow;
                            List<IBaseRow_FastUpdate3> fastUpdates = await CopyToDirectories(request.fileSyncCachedFile, _FileSyncCache).ConfigureAwait(false);

                            // Skips rows already present by UniqueRowID. For example, if
                            // request.fastUpdates holds rows 7 and 8 and CopyToDirectories returns
                            // rows 7 and 9, only row 9 is appended. The new rows are compared only
                            // with rows already in retval, not with each other.
                            if (fastUpdates.Count > 0)
                            {
                                //Remove any duplicates for the destination filename
                                List<IBaseRow_FastUpdate3> newfastUpdates = new List<IBaseRow_FastUpdate3>();

                                foreach (var fastUpdate in fastUpdates)
                                {
                                    if (!retval.Any(t => t.UniqueRowID == fastUpdate.UniqueRowID))
                                    {
                                        newfastUpdates.Add(fastUpdate);
                                    }
                                }
                                retval.AddRange(newfastUpdates);
                            }
                            request.CopyToDirectoriesEndTimeStamp = DateTime.UtcNow;
                        }
                        catch (Exception ex)
                        {
                            // The copy error is logged and stored but not rethrown. The request
                            // still completes and its download updates still reach the database.
                            request.Exception = ex;
                            dataContext.Logger.Error("Error8822 :" + ex.ToString());
                        }
                    }

                    request.EndTimeStamp = DateTime.UtcNow;
                    request.Finished = true;

                    await (fileSyncStatus?.FileSyncStatusTracer?.CRFileSyncDownloadRequest_Finish(request) ?? Task.CompletedTask).ConfigureAwait(false);


                    // Each element of the returned array is offered to the batch block separately.
                    return retval.ToArray();
                },
                new ExecutionDataflowBlockOptions()
                {
                    MaxDegreeOfParallelism = 20,
                    BoundedCapacity = 20,
                    CancellationToken = cancellationSource.Token
                }
            );


            //Batch the inserts into the DB so that I can do bulk ones instead of one at a time for performance
            insertsBatchBlock = new BatchBlock<IBaseRow_FastUpdate3>
                (
                    50,
                    new GroupingDataflowBlockOptions()
                    {
                        CancellationToken = cancellationSource.Token
                    }
                );

            // The write is awaited without a catch, so a failed bulk update faults this block and
            // its Completion, which Start awaits.
            insertBlock = new ActionBlock<IBaseRow_FastUpdate3[]>(
                async fastUpdates =>
                {
                    await dataContext.FileSyncDBUpdateFastAsync(fastUpdates.ToList()).ConfigureAwait(false);
                },
                new ExecutionDataflowBlockOptions()
                {
                    MaxDegreeOfParallelism = 1,
                    BoundedCapacity = 1,
                    CancellationToken = cancellationSource.Token

                }
                );



            //-------------------------------
            //Wire Up Download blocks

            downloadRequestBufferBlock.LinkTo(processDownloadRequestBlock,
                new DataflowLinkOptions()
                {
                    PropagateCompletion = true
                }
            );

            // The download links propagate completion from block to block, so completing the first
            // buffer eventually completes the copy block.
            processDownloadRequestBlock.LinkTo(downloadRequestResultBufferBlock,
                new DataflowLinkOptions()
                {
                    PropagateCompletion = true
                }
                );

            downloadRequestResultBufferBlock.LinkTo(copyFilesFromCacheBlock,
                new DataflowLinkOptions()
                {
                    PropagateCompletion = true
                }
                );

            // Completion is not propagated into the shared batch block. With two sources, the
            // first to finish would otherwise complete it and drop the later updates of the other.
            // The continuation at the end of the constructor completes it instead.
            copyFilesFromCacheBlock.LinkTo(insertsBatchBlock,
                new DataflowLinkOptions()
                {
                    PropagateCompletion = false
                }
                );

            // When the batch block completes, it emits a final short batch. For example, 120
            // updates become batches of 50, 50 and 20, and the insert block then completes as
            // well.
            insertsBatchBlock.LinkTo(insertBlock,
                new DataflowLinkOptions()
                {
                    PropagateCompletion = true
                }
            );
            //-------------------------
            //Wire Up Upload blocks
            uploadRequestBufferBlock = new BufferBlock<CRFileSyncUploadRequest>(
                new DataflowBlockOptions()
                {
                    CancellationToken = cancellationSource.Token
                }
            );

            // The directory copy runs before the upload because CopyFromDirectories sets
            // NeedsUploaded on its success paths, which lets the same request upload in this pass.
            // A request with neither flag set returns no updates and keeps Success false.
            processUploadRequestBlock = new TransformManyBlock<CRFileSyncUploadRequest, IBaseRow_FastUpdate3>(
                async request =>
                {

                    List<IBaseRow_FastUpdate3> retval = new List<IBaseRow_FastUpdate3>();

                    request.Success = false;
                    request.RequestTiming.AddTimingPoint("ProcessUploadRequestBlock Starting");
                    try
                    {
                        // The tracer Add call is inside the try, unlike in the download block, so
                        // a tracer failure here is stored on the request.
                        await (fileSyncStatus?.FileSyncStatusTracer?.CRFileSyncUploadRequest_Add(request) ?? Task.CompletedTask).ConfigureAwait(false);

                        request.RequestTiming.AddTimingPoint("ProcessUploadRequestBlock CopyingFromDirectories Starting");
                        if (request.fileSyncCachedFile.CopyingFromDirectories)
                        {
                            List<IBaseRow_FastUpdate3> fastUpdates = await CopyFromDirectories(request.fileSyncCachedFile).ConfigureAwait(false);
                            if (fastUpdates.Count > 0)
                            {
                                retval.AddRange(fastUpdates);
                            }
                        }
                        request.RequestTiming.AddTimingPoint("ProcessUploadRequestBlock CopyingFromDirectories Finished");

                        if (request.fileSyncCachedFile.NeedsUploaded)
                        {
                            request.RequestTiming.AddTimingPoint("ProcessUploadRequestBlock UploadS3File Starting");
                            // Upload updates are merged with the same UniqueRowID check as the
                            // download path. A row already returned by the directory copy is kept
                            // once.
                            var thisupload = await _FileSyncClient.UploadS3File(request, true, request.RequestTiming).ConfigureAwait(false);

                            if (thisupload.Count > 0)
                            {
                                //Remove any duplicates for the destination filename
                                List<IBaseRow_FastUpdate3> newfastUpdates = new List<IBaseRow_FastUpdate3>();

                                foreach (var fastUpdate in thisupload)
                                {
                                    if (!retval.Any(t => t.UniqueRowID == fastUpdate.UniqueRowID))
                                    {
                                        newfastUpdates.Add(fastUpdate);
                                    }
                                }
                                retval.AddRange(newfastUpdates);
                            }


                            // The tracer Finish call and Success = true happen only on the upload
                            // path. A request that only copied into the cache, or did nothing, is
                            // never reported finished here.
                            await (fileSyncStatus?.FileSyncStatusTracer?.CRFileSyncUploadRequest_Finish(request) ?? Task.CompletedTask).ConfigureAwait(false);

                            request.Success = true;
                            request.RequestTiming.AddTimingPoint("ProcessUploadRequestBlock UploadS3File Finished");
                        }
                    }
                    catch (Exception ex)
                    {
                        // The exception is stored on the request without being logged. The block
                        // keeps running and still returns any updates gathered before the failure.
                        request.Success = false;
                        request.Exception = ex;
                    }

                    request.RequestTiming.AddTimingPoint("ProcessUploadRequestBlock Finished");
                    return retval.ToArray();
                },
                new ExecutionDataflowBlockOptions()
                {
                    MaxDegreeOfParallelism = (int)fileSyncClientOptions.NumParallelUploads,
                    BoundedCapacity = (int)fileSyncClientOptions.NumParallelUploads,
                    CancellationToken = cancellationSource.Token
                }
            );

            // Completing the upload buffer completes this block once its queued requests are done.
            uploadRequestBufferBlock.LinkTo(processUploadRequestBlock,
                new DataflowLinkOptions()
                {
                    PropagateCompletion = true
                }
            );

            processUploadRequestBlock.LinkTo(insertsBatchBlock,
                new DataflowLinkOptions()
                {
                    PropagateCompletion = false
                }
            );

            // Completes the shared batch block only after both the copy block and the upload block
            // have ended. ContinueWith with no options runs whether they ended normally, faulted
            // or were cancelled.
            Task.WhenAll(copyFilesFromCacheBlock.Completion, processUploadRequestBlock.Completion).ContinueWith(_ =>
            {
                insertsBatchBlock.Complete();
            });
        }


		//This is tough because it needs to know when all downloads have finished
		public async Task Start()
		{
			// Polls once per second until DoneAddingFilesToTransfer moves the state out of
			// Running. It then waits for the insert block, which completes only after both chains
			// drain and the last batch is written. If cancellation was already requested, Start
			// marks the transferer finished at once.
			if (!cancellationSource.IsCancellationRequested)
			{
                while (transfererState == FileSyncFileTransfererState.Running)
                {
                    await Task.Delay(TimeSpan.FromSeconds(1)).ConfigureAwait(false);
                }

                try
                {
                    await Task.WhenAll(insertBlock.Completion).ConfigureAwait(false);
                }
                catch (AggregateException ex)
                {
                    // The caught exception's HResult is read, and execution then falls through to
                    // Finished.
                    var hresult = ex.InnerException.HResult;
                }
            }

            // Reached after the wait, or directly when cancellation was already requested.
            Finished();
		}

        /// <summary>
        /// Only the first call while the state is Running has any effect; later calls find the
        /// state changed and do nothing. Completing both input buffers starts the shutdown chain:
        /// each buffer completes its processing block, the continuation then completes the batch
        /// block, and that completes the insert block.
        /// </summary>
        public void DoneAddingFilesToTransfer()
        {
			lock(_lock)
			{
                if(transfererState == FileSyncFileTransfererState.Running)
				{
                    transfererState = FileSyncFileTransfererState.Finishing;
                    downloadRequestBufferBlock.Complete();
                    uploadRequestBufferBlock.Complete();
                }

			}
        }


		/// <summary>
		/// Called only from Start. It takes the same lock that DownloaderState reads under.
		/// </summary>
		void Finished()
		{
			lock(_lock)
            {
                transfererState = FileSyncFileTransfererState.Finished;
            }
		}


        /// <summary>
        /// Waits while the bounded download buffer holds 100 requests. Cancelling the shared token
        /// ends the wait.
        /// </summary>
        public async Task AddDownloadRequest(CRFileSyncDownloadRequest request)
        {
            
            await downloadRequestBufferBlock.SendAsync(request, cancellationSource.Token).ConfigureAwait(false);

        }


        /// <summary>
        /// Records a timing point before queuing. The upload buffer has no bound, so this does not
        /// wait for space.
        /// </summary>
        public async Task AddUploadRequest(CRFileSyncUploadRequest request)
        {
            request.RequestTiming.AddTimingPoint("AddUploadRequest");
            await uploadRequestBufferBlock.SendAsync(request, cancellationSource.Token).ConfigureAwait(false);

        }


		/// <summary>
		/// Copies the cached copy of one file to every file row that is not yet downloaded. It
		/// returns those rows and, if every copy succeeded, the cached file with its copy flags
		/// cleared. Example: with three pending rows where the second copy fails, rows one and
		/// three are returned and the cached file's flags stay set. With no pending rows, no error
		/// is raised and only the cached file is returned as done.
		/// </summary>
		private async Task<List<IBaseRow_FastUpdate3>> CopyToDirectories(IFileSyncCachedFile fileSyncCachedFile, FileSyncCache fileSyncCache)
		{
            List<IBaseRow_FastUpdate3> retval = new List<IBaseRow_FastUpdate3>();

            // These step markers are used only in the Error8844 log line, to show where an
            // unexpected exception arose.
            int debugstep = 0;
            int debugstepb = 0;
            
            try
            {

                string sha1checksum = fileSyncCachedFile.SHA1Checksum;

                bool CopyErrors = false;
                debugstep = 1;
                var fileSyncFilesNotDownload = await fileSyncCachedFileRepository.GetFileSyncFilesNotDownloaded(fileSyncCachedFile).ConfigureAwait(false);

                debugstep = 2;
				foreach (var fileSyncFile in fileSyncFilesNotDownload)
				{
                    debugstepb = 0;
                    // A null row or a null cache is logged and counted as a copy error, and the
                    // loop continues with the next row.
                    if (fileSyncFile == null)
                    {
                        dataContext.Logger.Error("ERR4095 - fileSyncFile was null");
                        CopyErrors = true;
                    } else if (fileSyncCache == null)
					{
                        dataContext.Logger.Error("ERR4096 - fileSyncCache was null");
                        CopyErrors = true;
                    }
                    else
                    {
                        // Looks up the cache by the cached file's checksum and this row's file
                        // size.
                        FilePathApp CachedFilePath = fileSyncCache.FileExistsInCache(sha1checksum, fileSyncFile.FileSize, sha1checksum);
                        debugstepb = 1;
						bool CopiedSuccessfully = false;
						// if it exists, copy it to the new location
                        try
                        {
                            // If the cached copy is absent, nothing is copied and the row counts
                            // as a copy error.
                            if (dataContext.IO.File.Exists(CachedFilePath))
                            {
                                FilePathApp directoryName = dataContext.IO.Path.GetDirectoryName(fileSyncFile.FilePath);
                                //Create the folder if it doesn't exist
                                if (!dataContext.IO.Directory.Exists(directoryName))
                                {
                                    dataContext.IO.Directory.CreateDirectory(directoryName);
                                }



                                //in case a file is there we need to delete it
                                if (dataContext.IO.File.Exists(fileSyncFile.FilePath))
								{
									dataContext.Logger.Error(string.Format("ERR4091 - FileSync_S3_FileTransfer_Pipeline-->CopyToDirectories {0}, had to delete the destination file.  ", fileSyncFile.FilePath));
                                    dataContext.IO.File.Delete(fileSyncFile.FilePath);
									await Task.Delay(200).ConfigureAwait(false);
                                }

                                // Only the ".crtemp" path next to the destination is checked and
                                // removed here. The copy itself writes directly to the destination
                                // path.
                                FilePathApp destinationFileName = new FilePathApp(fileSyncFile.FilePath.ToString() + ".crtemp");
                                if (dataContext.IO.File.Exists(destinationFileName))
								{
                                    //didn't expect to have to delete this file
                                    dataContext.Logger.Error(string.Format("Warning992061 Deleted Temp destinationFileName={0}", destinationFileName));
                                    dataContext.IO.File.Delete(destinationFileName);
                                    await Task.Delay(200).ConfigureAwait(false);
                                }


                                // Passes the row's recorded creation and change ticks, converted
                                // to DateTime values, along with the copy.
                                dataContext.IO.File.Copy(CachedFilePath, fileSyncFile.FilePath, new DateTime(fileSyncFile.FileDateCreatedTicks), new DateTime(fileSyncFile.FileDateChangedTicks));
                                CopiedSuccessfully = true;

                                // The counters grow only after the copy call returns without an
                                // exception.
                                fileSyncStatus.AddToCounter("TotalBytesForFilesCopiedFromCache", fileSyncFile.FileSize);

                                fileSyncStatus.IncrementCounter("NumberOfFilesCopiedFromCache");

                            }
                        }
                        catch (Exception ex)
                        {
                            // A failed copy for one row is logged and becomes a copy error, and
                            // the loop moves on to the next row.
                            string lmessage = string.Format("ERR4000 - Failed to Copy File: {0} for filename = {1}", ex.ToString(), fileSyncFile.FilePath);
                            dataContext.Logger.Error(lmessage);

                        }
                        debugstepb = 2;
                        // A successful row is marked downloaded and stores the destination's last
                        // write time, read back after the copy as UTC ticks. It is then added to
                        // the result for the database update.
                        if (CopiedSuccessfully)
						{
                            fileSyncFile.Downloaded = true;
                            debugstepb = 3;

                            debugstepb = 4;                            
                            ICRFileInfo fileInfo = dataContext.IO.File.GetFileInfo(fileSyncFile.FilePath);
                            debugstepb = 5;
                            if (fileInfo.Exists) {
                                fileSyncFile.FileDateChangedTicksLocal = fileInfo.LastWriteTimeUtc.Ticks;
                            }
                            debugstepb = 6;

                            retval.Add(fileSyncFile);
						}
                        else
                        {
                            CopyErrors = true;
                        }
                    }

                }
                debugstep = 3;
                // A single failed row keeps the cached file's copy flags unchanged, so the cached
                // file is not recorded as finished.
                if (!CopyErrors)
				{
					//Update the cached file that we are done
					fileSyncCachedFile.NeedsCopiedToDirectories = false;
					fileSyncCachedFile.CopyingToDirectories = false;
					fileSyncCachedFile.CopyToDirectoriesError = false;

                    retval.Add(fileSyncCachedFile);
				}

                debugstep = 4;
                //if we should minimize caching then cleanup the file if done
                if (fileSyncCache.MinimizeCaching)
                {
                    // Runs whether or not any copy failed, as long as no exception escaped the
                    // loop.
                    fileSyncCache.RemoveFromDisk(fileSyncCachedFile);
                }
                   

            }
            catch(Exception ex)
            {
                // Logs the step markers and rethrows, so the catch in the copy block stores the
                // exception on the request.
                dataContext.Logger.Error(string.Format("Error8844 step={1},stepb={2}: {0}", ex.ToString(), debugstep, debugstepb));
                throw ex;
            }

            return retval;

        }

        /// <summary>
        /// Brings a file into the cache for upload. It returns the cached file with updated flags
        /// when it succeeds, or an empty list when no source could be used.
        /// </summary>
        private async Task<List<IBaseRow_FastUpdate3>> CopyFromDirectories(IFileSyncCachedFile fileSyncCachedFile)
        {
            List<IBaseRow_FastUpdate3> retval = new List<IBaseRow_FastUpdate3>();
           


            //Why go through all of the other processes if we already have the file in our cache leveraging previously downloaded files
            if (_FileSyncCache.FileExistsInCache(fileSyncCachedFile.SHA1Checksum, fileSyncCachedFile.FileSize, fileSyncCachedFile.SHA1Checksum).ToString() != "")
            {
                fileSyncCachedFile.NeedsCopiedFromDirectories = false;
                fileSyncCachedFile.CopyingFromDirectories = false;
                fileSyncCachedFile.NeedsUploaded = true;
                fileSyncCachedFile.Uploading = false;

                //update the result so it doesn't try this again!
                retval.Add(fileSyncCachedFile);

                return retval;
            }

            // Simply copy the local file into the cache since we already have a copy of this file else where
            var fileSyncFilesDownloaded = await fileSyncCachedFileRepository.GetFileSyncFilesDownloaded(fileSyncCachedFile).ConfigureAwait(false);

            // Tries the already-downloaded local rows one at a time and stops at the first one
            // that copies into the cache. If none succeed, the result is empty and the cached
            // file's flags stay as they were, including CopyingFromDirectories.
            foreach (var fileSyncFile in fileSyncFilesDownloaded)
            {
                // Copy the file associated to the file sync file and update the cached file information
                if (await _FileSyncCache.CopyFileSyncFileToCache(fileSyncFile, fileSyncStatus))
                {
                    fileSyncCachedFile.Downloaded = true;

                    //Update the cached file that we are done copying and need to upload
                    fileSyncCachedFile.NeedsCopiedFromDirectories = false;
                    fileSyncCachedFile.NeedsUploaded = true;
                    fileSyncCachedFile.CopyingFromDirectories = false;

                    //update the result so it doesn't try this again!
                    retval.Add(fileSyncCachedFile);

                    // No need to process the remaining available files since we just used one file sync file to populate the file sync cached file, 
                    // any more we find then are just duplicates and can be skipped
                    break;
                }
            }

            // An empty result leaves NeedsUploaded as it was before the call, and the caller uses
            // that flag to decide whether to upload.
            return retval;
        }

    }

}
