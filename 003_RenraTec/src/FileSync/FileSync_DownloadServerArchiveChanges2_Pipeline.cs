/*
 * Checks a set of file sync topics against the server and writes newer archive history rows and
 * updated topic versions through a TPL Dataflow pipeline. Topics fed in by AddFileSyncTopic are
 * grouped in hundreds, and their changed dates are fetched in one call per group. Topics whose
 * server timestamp is newer than their stored version become history requests, and up to ten of
 * these run at once. Each returned history list is filtered and turned into repository rows, which
 * are batched in fifties for one database write at a time. Callers must add topics, then call
 * AddedLastFileSyncTopic, then await Completion, which finishes once the last batch is written.
 */
using System.Threading.Tasks.Dataflow;
using RenraTec.Models.FileSync;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenraTec.Models;
using System.Threading;
using System.Linq;
using System.Globalization;
using RenraTec.Sync;

namespace RenraTec.FileSync {
    /// <summary>
    /// An instance serves one run: once AddedLastFileSyncTopic completes the input, the blocks
    /// accept nothing more.
    /// </summary>
    public class FileSync_DownloadServerArchiveChanges2_Pipeline
    {
       
       /// <summary>
       /// One token source cancels every block and any pending AddFileSyncTopic send. A cancelled
       /// block completes, and the ContinueWith handlers below still complete the next buffers.
       /// </summary>
       private CancellationTokenSource cancellationSource;
       private ICRDataContext dataContext;
       private CRFileSyncClientOptions fileSyncClientOptions;
       /// <summary>
       /// Shared counters, updated from parallel blocks: one count for each topic that got a
       /// history list, and one for each history entry kept.
       /// </summary>
       private FileSyncStatusStruct fileSyncStatus;
       private FileSyncCache fileSyncCache;

        private CRFileSyncClient fileSyncClient;

        /// <summary>
        /// Holds at most 10 topics, so SendAsync in AddFileSyncTopic waits while it is full and the
        /// caller is held to the pipeline's pace.
        /// </summary>
        private BufferBlock<IFileSyncTopic> inputBuffer;
        /// <summary>
        /// Emits arrays of 100 topics so changed dates are fetched in one server call per group.
        /// When the input completes, a final smaller batch carries the remainder; for example, 250
        /// topics give 100, 100 and 50.
        /// </summary>
        private BatchBlock<IFileSyncTopic> inputGroupBatchBlock;
        /// <summary>
        /// Processes one group at a time. Its work leaves by sending to
        /// getArchiveHistoryRequestBuffer, not through the sequence it returns.
        /// </summary>
        private TransformManyBlock<IFileSyncTopic[], IBaseRow_FastUpdate3> processTopicsBlock;
        
        private BufferBlock<FileSync_DownloadServerArchiveChanges_GetArchiveHistoryRequest2 > getArchiveHistoryRequestBuffer;
        private ActionBlock<FileSync_DownloadServerArchiveChanges_GetArchiveHistoryRequest2> getUpdatedArchiveHistoryFromServerActionBlock;

        private BufferBlock<FileSync_DownloadServerArchiveChanges_ProcessServerChangeFileRequest> topicHistoryArchiveFileBuffer;
        private TransformManyBlock<FileSync_DownloadServerArchiveChanges_ProcessServerChangeFileRequest, IBaseRow_FastUpdate3> processRequestsTransformBlock;

        /// <summary>
        /// Groups rows into arrays of 50 for each database write, and completion flushes the last
        /// partial array.
        /// </summary>
        private BatchBlock<IBaseRow_FastUpdate3> batchInsertsBlock;
        private ActionBlock<IBaseRow_FastUpdate3[]> insertBlock;
      

        public FileSync_DownloadServerArchiveChanges2_Pipeline(CRFileSyncClient crFileSyncClient, CancellationTokenSource cancellationSource, FileSyncStatusStruct fileSyncStatus, FileSyncCache fileSyncCache, ICRDataContext crDataContext, CRFileSyncClientOptions fileSyncClientOptions)
        {
            try
            {
                this.cancellationSource = cancellationSource;
                this.fileSyncStatus = fileSyncStatus;
                this.fileSyncCache = fileSyncCache;
                this.fileSyncClientOptions = fileSyncClientOptions;
                this.fileSyncClient = crFileSyncClient;
                this.dataContext = crDataContext;

                this.inputBuffer = new BufferBlock<IFileSyncTopic>(
                    new DataflowBlockOptions {
                        CancellationToken = cancellationSource.Token,
                        BoundedCapacity = 10
                    });
                
                this.inputGroupBatchBlock = new BatchBlock<IFileSyncTopic>(100, new GroupingDataflowBlockOptions { CancellationToken = cancellationSource.Token });
                
                crDataContext.ICRS3.SetupConnectionLimits();

                this.processTopicsBlock = new TransformManyBlock<IFileSyncTopic[], IBaseRow_FastUpdate3>
                  (async fileSyncTopics => {
                      List<IBaseRow_FastUpdate3> retval = new List<IBaseRow_FastUpdate3>();
                      try {
                          //Batch is done here

                          List<Guid> guidBatch = new List<Guid>();
                          foreach (IFileSyncTopic f in fileSyncTopics)
                          {
                              guidBatch.Add(f.FileSyncTopicID);
                          }

                          // One call covers the whole group. If it reports errors, no topic in
                          // this group produces a request.
                          GetFileSyncArchivesChangedDatesResult getFileSyncTopicsChangedDates2Result = fileSyncClient.GetArchivesChangedDates(guidBatch);
                       
                          if (getFileSyncTopicsChangedDates2Result.Errors == false)
                            {
                                foreach (IFileSyncTopic fileSyncTopic in fileSyncTopics)
                                {
                                    // Topics that the server leaves out of the result are skipped.
                                    FileSyncArchiveChangedDate_V1 fileSyncTopicChangedDate = getFileSyncTopicsChangedDates2Result.Result.TopicsChangedDates.FirstOrDefault(t => t.FileSyncTopicID == fileSyncTopic.FileSyncTopicID);
                                    if (fileSyncTopicChangedDate != null)
                                    {
                                        long lastTopicVerionLong = 0;
                                        // An empty or unparsable stored version leaves 0, so any
                                        // positive server timestamp counts as newer.
                                        long.TryParse(fileSyncTopic.LastTopicHistoryVersion, NumberStyles.Any, CultureInfo.InvariantCulture, out lastTopicVerionLong);
                                       
                                        // Example: stored version 1500 and server OpTimeStamp 1800
                                        // give a request with LastOpTimeStamp 1500 and OpTimeStamp
                                        // 1800. Equal or older server values send nothing.
                                        if (fileSyncTopicChangedDate.OpTimeStamp > lastTopicVerionLong)
                                        {
                                            //No payload, just needs to make the request to the server for updated histories and file details.             
                                            FileSync_DownloadServerArchiveChanges_GetArchiveHistoryRequest2 getBaseImagesRequest = new FileSync_DownloadServerArchiveChanges_GetArchiveHistoryRequest2();
                                            getBaseImagesRequest.FileSyncTopic = fileSyncTopic;

                                            getBaseImagesRequest.OpTimeStamp = fileSyncTopicChangedDate.OpTimeStamp;
                                            getBaseImagesRequest.LastOpTimeStamp = lastTopicVerionLong;

                                            // The field is read when the lambda runs, after the
                                            // constructor has assigned it. Awaiting SendAsync
                                            // stalls this group while the 100-slot buffer is full.
                                            await getArchiveHistoryRequestBuffer.SendAsync(getBaseImagesRequest).ConfigureAwait(false);
                                        }
                                    }
                                }                            
                            }
                        }
                        catch(Exception e)
                        {
                            // The error is logged and the group's remaining topics are dropped,
                            // but the block keeps accepting groups.
                            crDataContext.Logger.Error("ERR409012 - " + e.ToString());
                        }
                    
                    return retval.ToArray();
                  },
                  new ExecutionDataflowBlockOptions { MaxDegreeOfParallelism = 1, BoundedCapacity = 10, CancellationToken = cancellationSource.Token }
                );

                this.getArchiveHistoryRequestBuffer = new BufferBlock<FileSync_DownloadServerArchiveChanges_GetArchiveHistoryRequest2>(
                    new DataflowBlockOptions
                    {
                        CancellationToken = cancellationSource.Token,
                        BoundedCapacity = 100
                    });

                this.getUpdatedArchiveHistoryFromServerActionBlock = new ActionBlock<FileSync_DownloadServerArchiveChanges_GetArchiveHistoryRequest2>(
                    async request =>
                    {
                        try
                        {
                            // Passes LastOpTimeStamp, the stored version. The call is synchronous,
                            // so each of up to ten concurrent executions holds a thread while it
                            // waits.
                            GetFileSyncArchiveHistoriesResult getFileSyncBaseImagesResult = crFileSyncClient.GetArchiveHistories(request.FileSyncTopic.FileSyncTopicID, request.LastOpTimeStamp);
                            if (getFileSyncBaseImagesResult.Errors == false)
                            {
                                List<FileSyncArchiveHistoryEntry_V1> historyList = getFileSyncBaseImagesResult.Result.ArchiveHistories;

                                // A null list ends the request without output. An empty list still
                                // goes on, so the topic's version is advanced.
                                if (historyList != null)
								{
                                    fileSyncStatus.IncrementCounter("NumberOfTopicsWithArchiveChangesDownloaded");

                                    FileSync_DownloadServerArchiveChanges_ProcessServerChangeFileRequest processServerChangeFileRequest = new FileSync_DownloadServerArchiveChanges_ProcessServerChangeFileRequest();
                                    processServerChangeFileRequest.FileSyncTopic = request.FileSyncTopic;
                                    processServerChangeFileRequest.HistoryList = historyList;
                                    // The server timestamp is kept as a string so it can become
                                    // the topic's LastTopicHistoryVersion, which is later parsed
                                    // back with long.TryParse.
                                    processServerChangeFileRequest.ServerVersion = request.OpTimeStamp.ToString();

                                    await topicHistoryArchiveFileBuffer.SendAsync(processServerChangeFileRequest).ConfigureAwait(false);
                                }

                            }
                        
                        }
                        catch (Exception e)
                        {
                            crDataContext.Logger.Error("ERR400112 - " + e.ToString());
                        }
                    },
                    new ExecutionDataflowBlockOptions
                    {
                        MaxDegreeOfParallelism = 10,
                        BoundedCapacity = 10,
                        CancellationToken = cancellationSource.Token
                    });

                // Capacity 20 lets finished server responses wait while the four transform workers
                // catch up.
                this.topicHistoryArchiveFileBuffer = new BufferBlock<FileSync_DownloadServerArchiveChanges_ProcessServerChangeFileRequest>(
                       new DataflowBlockOptions
                       {
                           CancellationToken = cancellationSource.Token,
                           BoundedCapacity = 20
                       });

                this.processRequestsTransformBlock = new TransformManyBlock<FileSync_DownloadServerArchiveChanges_ProcessServerChangeFileRequest, IBaseRow_FastUpdate3>(
                      request => {
                          List<IBaseRow_FastUpdate3> retval = new List<IBaseRow_FastUpdate3>();
                          try
                          {
                              // Keeps entries newer than TopicChangedTicks and sorts them oldest
                              // first, so lastOp ends as the newest OpDate. Example:
                              // TopicChangedTicks 100 and OpDates 150, 90 and 120 keep 120 then
                              // 150, and lastOp becomes 150.
                              List<FileSyncArchiveHistoryEntry_V1> newer = request.HistoryList.Where(t => t.OpDate > request.FileSyncTopic.TopicChangedTicks).ToList();
                              newer.Sort((fe1, fe2) => fe1.OpDate.CompareTo(fe2.OpDate));

                              IFileSyncArchiveHistoryRepository reposiotry = crFileSyncClient.CRDataContext.GetFileSyncArchiveHistoryRepository();
                              long lastOp = 0;

                              foreach (FileSyncArchiveHistoryEntry_V1 history in newer)
                              {
                                  IFileSyncArchiveHistory newHistory = reposiotry.CreateNew();

                                  newHistory.FileSyncArchiveHistoryID = history.FileSyncArchiveHistoryID;											
                                  newHistory.FileSyncTopicID = request.FileSyncTopic.FileSyncTopicID;

                                  newHistory.Archived = history.Archived;
                                  newHistory.AutoDownload = history.AutoDownload;
                                  newHistory.OperationTimeStamp = history.OpDate;
                                  newHistory.ContactName = history.By;
                                  newHistory.ContactID = history.ContactID;
                                  newHistory.FilePath = new FilePathApp(history.FilePath);
                                  newHistory.Active = history.Active;

                                  newHistory.PreviousFileSyncArchiveHistoryID = history.PrevID;
                                  newHistory.OpGroup = history.OpGroup;

                                  newHistory.NewHistory = history.Active; //Initial setup, this will trigger the download, but will be set to false in the process.

                                  newHistory.FastInsertIgnoreMode = true;

                                  retval.Add(newHistory);
                                  lastOp = history.OpDate;
                              }

                              // The topic row is appended after its history rows and carries the
                              // new TopicChangedTicks and version. With nothing newer, only the
                              // version moves forward, so the next changed-date check sends no
                              // request until the server timestamp rises again.
                              if (lastOp > 0)
                              {
                                  //all found history inserted, set last history operation in topic to batch change
                                  request.FileSyncTopic.TopicChangedTicks = lastOp;
                                  request.FileSyncTopic.LastTopicHistoryVersion = request.ServerVersion;
                                  retval.Add(request.FileSyncTopic);
                              }
                              else if(newer.Count == 0) {
                                  request.FileSyncTopic.LastTopicHistoryVersion = request.ServerVersion;
                                  retval.Add(request.FileSyncTopic);
                              }
                            
                              fileSyncStatus.AddToCounter("NumberOfArchiveChangesDownloaded", newer.Count);
                          }
                          catch(Exception e)
                          {
                              // If an entry throws, the rows built so far are still returned but
                              // the topic is not. Its stored version therefore stays old, and the
                              // next run requests the histories again.
                              crDataContext.Logger.Error("ERR40022343 - " + e.ToString());
                          }

                          return retval.ToArray();
                      },
                      new ExecutionDataflowBlockOptions
                      {
                          MaxDegreeOfParallelism = 4,
                          BoundedCapacity = 4,
                          CancellationToken = cancellationSource.Token
                      });
              
             
                this.batchInsertsBlock = new BatchBlock<IBaseRow_FastUpdate3>(50, new GroupingDataflowBlockOptions { CancellationToken = cancellationSource.Token });

                // Writes one batch at a time with capacity 1, so batchInsertsBlock holds further
                // batches until the current write finishes. A failed write is logged and its rows
                // are not retried.
                this.insertBlock = new ActionBlock<IBaseRow_FastUpdate3[]>(
                       async fastUpdates => {
                           try{
                               await dataContext.FileSyncDBUpdateFastAsync(fastUpdates.ToList()).ConfigureAwait(false);
                           }
                           catch(Exception e)
                           {
                               if(dataContext != null)
                               {
                                    dataContext.Logger.Error("ERR40052234 - " + e.ToString());
                               }
                           }
                       },
                       new ExecutionDataflowBlockOptions
                       {
                           MaxDegreeOfParallelism = 1,
                           BoundedCapacity = 1,
                           CancellationToken = cancellationSource.Token
                       });

                // Links with PropagateCompletion carry completion through the batching. The two
                // hand-off points below have no link, so ContinueWith completes the next buffer.
                inputBuffer.LinkTo(inputGroupBatchBlock, new DataflowLinkOptions { PropagateCompletion = true });
                inputGroupBatchBlock.LinkTo(processTopicsBlock, new DataflowLinkOptions { PropagateCompletion = true });

                // Runs on any outcome, including fault or cancellation, so the history request
                // buffer always completes. Without it, the later stages and Completion would never
                // finish.
                processTopicsBlock.Completion.ContinueWith(t =>
                {
                    getArchiveHistoryRequestBuffer.Complete();
                });

                getArchiveHistoryRequestBuffer.LinkTo(getUpdatedArchiveHistoryFromServerActionBlock, new DataflowLinkOptions { PropagateCompletion = true });
                // Completes the history file buffer only after all running server workers finish,
                // so no in-flight SendAsync is cut off.
                getUpdatedArchiveHistoryFromServerActionBlock.Completion.ContinueWith(t =>
                {
                    topicHistoryArchiveFileBuffer.Complete();
                });

                topicHistoryArchiveFileBuffer.LinkTo(processRequestsTransformBlock, new DataflowLinkOptions { PropagateCompletion = true });
                processRequestsTransformBlock.LinkTo(batchInsertsBlock, new DataflowLinkOptions { PropagateCompletion = true });
                // Completion flows from here to insertBlock, whose Completion task the caller
                // awaits.
                batchInsertsBlock.LinkTo(insertBlock, new DataflowLinkOptions { PropagateCompletion = true });


            }
            catch(Exception e)
            {
                if(crDataContext != null)
                {
                    crDataContext.Logger.Error(e.ToString());
                }
            }
        }

        public async Task AddFileSyncTopic(IFileSyncTopic fileSyncTopic)
        {
             // Waits until the bounded input buffer has room. The bool from SendAsync is
             // discarded, so a topic declined after the input was completed goes nowhere, and
             // cancelling the token ends the wait with an exception.
             await inputBuffer.SendAsync(fileSyncTopic, cancellationSource.Token).ConfigureAwait(false);
        }

        public void AddedLastFileSyncTopic()
        {
            // Must follow the last AddFileSyncTopic call. It starts the completion chain and
            // flushes the last partial group of topics.
            inputBuffer.Complete();
        }

        public Task Completion()
        {
            // Ends when the last batch has been written, and a cancelled token leaves this task
            // cancelled.
            return insertBlock.Completion;
        }
    }
}
