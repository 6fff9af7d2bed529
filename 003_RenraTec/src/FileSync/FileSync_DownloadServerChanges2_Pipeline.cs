/*
 * Downloads server-side change history for a stream of sync topics and writes it to the local
 * database through a TPL Dataflow chain. Callers push topics with AddFileSyncTopic, call
 * AddedLastFileSyncTopic once, then await Completion. Topics are grouped into batches of up to 100
 * for one changed-dates call. Each topic whose server timestamp is newer than its stored version
 * gets a history request, and up to ten of these are fetched at a time. Newer history entries
 * become history rows followed by the updated topic row, and these rows are grouped in fifties and
 * written one batch at a time. The two request classes carry data between the stages.
 */
using RenraTec;
using RenraTec.Models;
using RenraTec.Models.FileSync;
using RenraTec.Sync;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;

namespace RenraTec.FileSync
{
    public class FileSync_DownloadServerChanges2_Pipeline
    {
        /// <summary>
        /// Set once by the constructor and read by the block lambdas when they run.
        /// </summary>
        CancellationTokenSource cancellationSource;
        ICRDataContext dataContext;
        CRFileSyncClientOptions fileSyncClientOptions;
        FileSyncStatusStruct fileSyncStatus;
        FileSyncCache fileSyncCache;
        CRFileSyncClient fileSyncClient;

        /// <summary>
        /// Blocks in data order: inputBuffer to inputGroupBatchBlock to processTopicsBlock, then
        /// getTopicHistoryRequestBuffer to getUpdatedHistoryFromServerActionBlock, then
        /// topicHistoryFileBuffer to processRequestsTransformBlock to batchInsertsBlock to
        /// insertBlock. The two hand-offs between these three segments are SendAsync calls from
        /// inside a lambda, not links.
        /// </summary>
        BufferBlock<IFileSyncTopic> inputBuffer;
        BatchBlock<IFileSyncTopic> inputGroupBatchBlock;
        TransformManyBlock<IFileSyncTopic[], IBaseRow_FastUpdate3> processTopicsBlock;
        BufferBlock<FileSync_DownloadServerChanges_GetTopicHistoryRequest2> getTopicHistoryRequestBuffer;
        ActionBlock<FileSync_DownloadServerChanges_GetTopicHistoryRequest2> getUpdatedHistoryFromServerActionBlock;
        BufferBlock<FileSync_DownloadServerChanges_ProcessServerChangeFileRequest> topicHistoryFileBuffer;
        TransformManyBlock<FileSync_DownloadServerChanges_ProcessServerChangeFileRequest, IBaseRow_FastUpdate3> processRequestsTransformBlock;
        BatchBlock<IBaseRow_FastUpdate3> batchInsertsBlock;
        ActionBlock<IBaseRow_FastUpdate3[]> insertBlock;

        public FileSync_DownloadServerChanges2_Pipeline(CRFileSyncClient crFileSyncClient, CancellationTokenSource cancellationSource, FileSyncStatusStruct fileSyncStatus, FileSyncCache fileSyncCache, ICRDataContext crDataContext, CRFileSyncClientOptions fileSyncClientOptions)
        {
            try
            {
                this.cancellationSource = cancellationSource;
                this.fileSyncStatus = fileSyncStatus;
                this.fileSyncCache = fileSyncCache;
                this.fileSyncClientOptions = fileSyncClientOptions;
                fileSyncClient = crFileSyncClient;
                dataContext = crDataContext;

                // The bound of 10 makes AddFileSyncTopic wait while the pipeline is backed up.
                // Every block shares the one cancellation token, so cancelling it stops every
                // stage.
                inputBuffer = new BufferBlock<IFileSyncTopic>(new DataflowBlockOptions()
                { CancellationToken = cancellationSource.Token, BoundedCapacity = 10 });
                // Emits arrays of up to 100 topics. A final shorter batch only comes out once
                // inputBuffer completes, so a run with fewer than 100 topics does nothing until
                // AddedLastFileSyncTopic is called.
                inputGroupBatchBlock = new BatchBlock<IFileSyncTopic>(100, new GroupingDataflowBlockOptions()
                { CancellationToken = cancellationSource.Token });

                crDataContext.ICRS3.SetupConnectionLimits();

                // Asks the server for the changed dates of a whole batch in one call and queues a
                // history request for each topic that is behind. The field
                // getTopicHistoryRequestBuffer is assigned further down; this works because the
                // lambda reads it only when a batch arrives, after the constructor has finished.
                // The returned array stays empty, so nothing leaves this block through its output.
                processTopicsBlock = new TransformManyBlock<IFileSyncTopic[], IBaseRow_FastUpdate3>(async (IFileSyncTopic[] fileSyncTopics) =>
                {
                    List<IBaseRow_FastUpdate3> retval = new List<IBaseRow_FastUpdate3>();
                    try
                    {
                        // Get current history dates for all the topics
                        List<Guid> fileSyncTopicIDs = new List<Guid>();
                        foreach (var fileSyncTopic in fileSyncTopics)
                        {
                            fileSyncTopicIDs.Add(fileSyncTopic.FileSyncTopicID);
                        }
                        GetFileSyncTopicsChangedDatesResult getDatesResult = fileSyncClient.GetTopicsChangedDates(fileSyncTopicIDs);
                        // When the server call reports errors, the whole batch is skipped and its
                        // topics get no request in this run.
                        if (getDatesResult.Errors == false)
                        {
                            foreach (var fileSyncTopic in fileSyncTopics)
                            {
                                FileSyncTopicChangedDate_V1 topicChangedDate = getDatesResult.Result.TopicsChangedDates.FirstOrDefault(
                                    t => t.FileSyncTopicID == fileSyncTopic.FileSyncTopicID );
                                // A topic missing from the server's answer gets no request.
                                if (topicChangedDate != null)
                                {
                                    long lastOpTimestamp = 0;
                                    // If the stored version is null or not a number, TryParse
                                    // leaves 0, so any positive server timestamp counts as newer.
                                    // Example: stored "1500" and server 1800 queue a request with
                                    // LastOpTimeStamp 1500 and OpTimeStamp 1800, while server 1500
                                    // queues nothing.
                                    long.TryParse(fileSyncTopic.LastTopicHistoryVersion, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out lastOpTimestamp);

                                    if (topicChangedDate.OpTimeStamp > lastOpTimestamp)
                                    {
                                        // Queue a request for the topic history from the server
                                        FileSync_DownloadServerChanges_GetTopicHistoryRequest2 request = new FileSync_DownloadServerChanges_GetTopicHistoryRequest2();
                                        request.FileSyncTopic = fileSyncTopic;
                                        request.OpTimeStamp = topicChangedDate.OpTimeStamp;
                                        request.LastOpTimeStamp = lastOpTimestamp;

                                        // SendAsync waits while the buffer holds 100 requests,
                                        // which slows this stage to the pace of the downloads.
                                        await getTopicHistoryRequestBuffer.SendAsync(request).ConfigureAwait(false);
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Failures are logged rather than rethrown, so one bad batch does not
                        // fault the block and stop the rest of the pipeline.
                        dataContext.Logger.Error("ERR4090 - " + ex.ToString());
                    }

                    return retval.ToArray();
                }, new ExecutionDataflowBlockOptions()
                {
                    MaxDegreeOfParallelism = 1,
                    BoundedCapacity = 10,
                    CancellationToken = cancellationSource.Token
                });

                getTopicHistoryRequestBuffer = new BufferBlock<FileSync_DownloadServerChanges_GetTopicHistoryRequest2>(new DataflowBlockOptions()
                { CancellationToken = cancellationSource.Token, BoundedCapacity = 100 });
                // Fetches the history entries after LastOpTimeStamp for one topic, with up to ten
                // requests in flight. OpTimeStamp travels on as ServerVersion, so the topic's
                // stored version later becomes the timestamp seen in the changed-dates check, not
                // a value from the history file.
                getUpdatedHistoryFromServerActionBlock = new ActionBlock<FileSync_DownloadServerChanges_GetTopicHistoryRequest2>(async (FileSync_DownloadServerChanges_GetTopicHistoryRequest2 request) =>
                {
                    try
                    {
                        GetFileSyncTopicHistoriesResult getUpdatedHistoryResult = crFileSyncClient.GetTopicHistories(request.FileSyncTopic.FileSyncTopicID, request.LastOpTimeStamp);
                        if (getUpdatedHistoryResult.Errors == false)
                        {
                            // Pass the history in this request on for processing
                            FileSyncTopicHistoryFile_V1 topicHistoryFile = getUpdatedHistoryResult.Result.HistoryFile;
                            // A null history file passes nothing on, which leaves the topic's
                            // stored version unchanged.
                            if (topicHistoryFile != null)
                            {
                                fileSyncStatus.IncrementCounter("NumberOfTopicsWithChangesDownloaded");

                                FileSync_DownloadServerChanges_ProcessServerChangeFileRequest processRequest = new FileSync_DownloadServerChanges_ProcessServerChangeFileRequest();
                                processRequest.FileSyncTopic = request.FileSyncTopic;
                                processRequest.FileSyncTopicHistoryFile = topicHistoryFile;
                                processRequest.ServerVersion = request.OpTimeStamp.ToString();

                                await topicHistoryFileBuffer.SendAsync(processRequest).ConfigureAwait(false);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        crDataContext.Logger.Error("ERR4001 - " + ex.ToString());
                    }
                }, new ExecutionDataflowBlockOptions()
                {
                    MaxDegreeOfParallelism = 10,
                    BoundedCapacity = 10,
                    CancellationToken = cancellationSource.Token
                });

                topicHistoryFileBuffer = new BufferBlock<FileSync_DownloadServerChanges_ProcessServerChangeFileRequest>(new DataflowBlockOptions()
                { CancellationToken = cancellationSource.Token, BoundedCapacity = 20 });

                // Turns one history file into rows to write. Entries newer than the topic's
                // TopicChangedTicks are sorted oldest first and each is copied into a new history
                // row, then the topic itself follows with its markers moved forward. Example:
                // TopicChangedTicks 100 and entries at 90, 150 and 120 give rows for 120 and 150,
                // then the topic with TopicChangedTicks 150. Up to four files are handled at once,
                // and the block keeps output in input order by default.
                processRequestsTransformBlock = new TransformManyBlock<FileSync_DownloadServerChanges_ProcessServerChangeFileRequest, IBaseRow_FastUpdate3>((
                    FileSync_DownloadServerChanges_ProcessServerChangeFileRequest request) =>
                {
                    List<IBaseRow_FastUpdate3> retval = new List<IBaseRow_FastUpdate3>();
                    try
                    {
                        // work out whether any of the entries are new
                        var validEntries = request.FileSyncTopicHistoryFile.Entries.Where(t =>
                            t.OpDate > request.FileSyncTopic.TopicChangedTicks).ToList();
                        // Sorting ascending makes lastOpDate end at the newest entry's OpDate,
                        // which becomes the topic's new TopicChangedTicks.
                        validEntries.Sort((fe1, fe2) => fe1.OpDate.CompareTo(fe2.OpDate));

                        // Create history rows for the new entries
                        IFileSyncTopicHistoryRepository fileSyncTopicHistoryRepository = fileSyncClient.CRDataContext.GetFileSyncTopicHistoryRepository();
                        long lastOpDate = 0;
                        foreach (FileSyncTopicHistoryFileEntry_V1 topicHistoryFileEntry in validEntries)
                        {
                            IFileSyncTopicHistory fileSyncTopicSyncHistory = fileSyncTopicHistoryRepository.CreateNew();
                            fileSyncTopicSyncHistory.FileSyncTopicHistoryID = topicHistoryFileEntry.FileSyncTopicHistoryID;
                            fileSyncTopicSyncHistory.FileSyncTopicID = request.FileSyncTopic.FileSyncTopicID;
                            fileSyncTopicSyncHistory.Operation = topicHistoryFileEntry.Op;
                            fileSyncTopicSyncHistory.OperationTimeStamp = topicHistoryFileEntry.OpDate;
                            fileSyncTopicSyncHistory.ContactName = topicHistoryFileEntry.By;
                            fileSyncTopicSyncHistory.ContactID = topicHistoryFileEntry.ContactID;
                            fileSyncTopicSyncHistory.FileName = topicHistoryFileEntry.FileName;
                            fileSyncTopicSyncHistory.FilePath = new FilePathApp(topicHistoryFileEntry.Path);
                            fileSyncTopicSyncHistory.SHA1checksum = topicHistoryFileEntry.SHA1;
                            fileSyncTopicSyncHistory.Active = topicHistoryFileEntry.Active;
                            fileSyncTopicSyncHistory.DateChangedTicks = topicHistoryFileEntry.DateChanged;
                            fileSyncTopicSyncHistory.DateCreatedTicks = topicHistoryFileEntry.DateCreated;
                            fileSyncTopicSyncHistory.PreviousFileSyncTopicHistoryID = topicHistoryFileEntry.PrevID;
                            fileSyncTopicSyncHistory.FileSize = topicHistoryFileEntry.FileSize;
                            fileSyncTopicSyncHistory.OpGroup = topicHistoryFileEntry.OpGroup;
                            fileSyncTopicSyncHistory.IsDirectory = topicHistoryFileEntry.IsDirectory;
                            fileSyncTopicSyncHistory.NewHistory = topicHistoryFileEntry.Active;
                            fileSyncTopicSyncHistory.FastInsertIgnoreMode = true;

                            retval.Add(fileSyncTopicSyncHistory);
                            lastOpDate = topicHistoryFileEntry.OpDate;
                        }

                        // The topic row is added after its history rows, so in the ordered stream
                        // it is written in the same batch as those rows or in a later one.
                        if (lastOpDate > 0)
                        {
                            // update fileSyncTopic's TopicChangedTicks to the last item's value and LastTopicHistoryVersion to the ServerVersion
                            request.FileSyncTopic.TopicChangedTicks = lastOpDate;
                            request.FileSyncTopic.LastTopicHistoryVersion = request.ServerVersion;
                            retval.Add(request.FileSyncTopic);
                        }
                        else if (validEntries.Count == 0)
                        {
                            // Theres no need to process these rows so just update fileSyncTopic's LastTopicHistoryVersion to the ServerVersion
                            request.FileSyncTopic.LastTopicHistoryVersion = request.ServerVersion;
                            retval.Add(request.FileSyncTopic);
                        }

                        fileSyncStatus.AddToCounter("NumberOfChangesDownloaded", validEntries.Count);
                    }
                    catch (Exception ex)
                    {
                        crDataContext.Logger.Error("ERR4002 - " + ex.ToString());
                    }

                    return retval.ToArray();
                }, new ExecutionDataflowBlockOptions { MaxDegreeOfParallelism = 4, BoundedCapacity = 4, CancellationToken = cancellationSource.Token });

                // Groups rows into arrays of 50. A partial batch is flushed when
                // processRequestsTransformBlock completes.
                batchInsertsBlock = new BatchBlock<IBaseRow_FastUpdate3>(50, new GroupingDataflowBlockOptions()
                { CancellationToken = cancellationSource.Token });

                // Writes each batch in one database call, one batch at a time. With a capacity of
                // 1, the batch block holds further rows until the current write finishes.
                insertBlock = new ActionBlock<IBaseRow_FastUpdate3[]>(async (IBaseRow_FastUpdate3[] fastUpdates) =>
                {
                    try
                    {
                        await dataContext.FileSyncDBUpdateFastAsync(fastUpdates.ToList()).ConfigureAwait(false);
                    }
                    catch (Exception ex)
                    {
                        dataContext?.Logger.Error("ERR4005 - " + ex.ToString());
                    }
                }, new ExecutionDataflowBlockOptions()
                {
                    MaxDegreeOfParallelism = 1,
                    BoundedCapacity = 1,
                    CancellationToken = cancellationSource.Token
                });


                inputBuffer.LinkTo(inputGroupBatchBlock, new DataflowLinkOptions { PropagateCompletion = true });
                inputGroupBatchBlock.LinkTo(processTopicsBlock, new DataflowLinkOptions { PropagateCompletion = true });

                // This hand-off is not a link, so completion is passed on by hand. ContinueWith
                // runs whether the block finished, faulted or was cancelled, and Complete lets the
                // buffer drain the requests already queued.
                processTopicsBlock.Completion.ContinueWith(t =>
                {
                    getTopicHistoryRequestBuffer.Complete();
                });

                getTopicHistoryRequestBuffer.LinkTo(getUpdatedHistoryFromServerActionBlock, new DataflowLinkOptions { PropagateCompletion = true });

                // Same manual completion for the second hand-off. Without it,
                // processRequestsTransformBlock would never complete and Completion would never
                // end.
                getUpdatedHistoryFromServerActionBlock.Completion.ContinueWith(t =>
                {
                    topicHistoryFileBuffer.Complete();
                });

                topicHistoryFileBuffer.LinkTo(processRequestsTransformBlock, new DataflowLinkOptions { PropagateCompletion = true });
                processRequestsTransformBlock.LinkTo(batchInsertsBlock, new DataflowLinkOptions { PropagateCompletion = true });
                batchInsertsBlock.LinkTo(insertBlock, new DataflowLinkOptions { PropagateCompletion = true });
            }
            catch (Exception ex)
            {
                // If setup throws, the error is only logged and the object is returned with
                // whatever blocks were built.
                crDataContext?.Logger.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Waits for room in inputBuffer, and the wait ends early if the shared token is cancelled.
        /// </summary>
        public async Task AddFileSyncTopic(IFileSyncTopic fileSyncTopic)
        {
            await inputBuffer.SendAsync(fileSyncTopic, cancellationSource.Token).ConfigureAwait(false);
        }

        /// <summary>
        /// Must be called once after the last AddFileSyncTopic. It flushes the final topic batch
        /// and starts the completion chain that ends in insertBlock.
        /// </summary>
        public void AddedLastFileSyncTopic()
        {
            inputBuffer.Complete();
        }

        /// <summary>
        /// The last block completes only after every earlier stage has, so awaiting this covers all
        /// downloads and writes. Per-item errors are logged inside the blocks, so the task can
        /// finish normally even when some topics failed.
        /// </summary>
        public Task Completion()
        {
            return insertBlock.Completion;
        }
    }

    /// <summary>
    /// Carries one topic that is behind from the changed-dates check to the history download.
    /// LastOpTimeStamp is the stored version used as the lower bound, and OpTimeStamp is the
    /// server's current timestamp.
    /// </summary>
    public class FileSync_DownloadServerChanges_GetTopicHistoryRequest2
    {
        public IFileSyncTopic FileSyncTopic { get; set; }
        public long OpTimeStamp { get; set; }
        public long LastOpTimeStamp { get; set; }
    }

    /// <summary>
    /// Carries a downloaded history file to the row-building stage. ServerVersion is the server
    /// timestamp as text, stored as the topic's LastTopicHistoryVersion once processed.
    /// </summary>
    public class FileSync_DownloadServerChanges_ProcessServerChangeFileRequest
    {
        public IFileSyncTopic FileSyncTopic { get; set; }
        public FileSyncTopicHistoryFile_V1 FileSyncTopicHistoryFile { get; set; }
        public string ServerVersion { get; set; }
    }
}
