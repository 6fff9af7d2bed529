/*
 * Applies the server's archive state to local file records. Topics pushed through AddFileSyncTopic
 * each have their unprocessed archive histories loaded, and each history is handled one at a time
 * by ProcessArchiveHistoryEntryFast. That method brings the local file's AutoDownload and Archived
 * flags in line with the history, saves the record right away, and can remove the file from disk.
 * Rows returned by the handler are batched 50 at a time and written with
 * FileSyncDBUpdateFastAsync. Any exception in a stage is logged and cancels the shared token
 * source, which stops every block. Callers finish with AddedLastFileSyncTopic and then await
 * Completion.
 */
using RenraTec.Models;
using System;
using System.Threading;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks.Dataflow;
using RenraTec.Models.FileSync;
using System.Threading.Tasks;
using RenraTec.Timing;

namespace RenraTec.FileSync
{

    public class FileSync_ProcessServerArchiveChanges_Pipeline
    {
        BufferBlock<IFileSyncTopic> fileSyncTopicsBuffer;
        TransformManyBlock<IFileSyncTopic, FileSyncArchiveHistoryUnprocessed> processFileSyncTopicsBlock;
        BufferBlock<FileSyncArchiveHistoryUnprocessed> fileSyncArchiveHistoryBuffer;
        TransformManyBlock<FileSyncArchiveHistoryUnprocessed, IBaseRow_FastUpdate3> processFileSyncArchiveHistoriesBlock;
        BatchBlock<IBaseRow_FastUpdate3> batchInsertsBlock;
        ActionBlock<IBaseRow_FastUpdate3[]> insertBlock;
        CancellationTokenSource cancellationSource;
        FileSyncCache fileSyncCache;
        ICRDataContext dataContext;
        IFileSyncTopicRepository fileSyncTopicRepository;
        IFileSyncFileRepository fileSyncFileRepository;
        FileSyncStatusStruct fileSyncStatus;
        public FileSync_ProcessServerArchiveChanges_Pipeline(FileSyncCache fileSyncCache, CancellationTokenSource cancellationSource, ICRDataContext crDataContext, CRFileSyncClientOptions fileSyncClientOptions, FileSyncStatusStruct fileSyncStatus)
        {
            this.fileSyncCache = fileSyncCache;
            this.cancellationSource = cancellationSource;
            this.dataContext = crDataContext;
            this.fileSyncStatus = fileSyncStatus;
            this.fileSyncTopicRepository = dataContext.GetFileSyncTopicRepository();
            this.fileSyncFileRepository = dataContext.GetFileSyncFileRepository();

            // Holds at most two topics, so AddFileSyncTopic waits while the topic stage is busy.
            fileSyncTopicsBuffer = new BufferBlock<IFileSyncTopic>(new DataflowBlockOptions()
            {
                CancellationToken = cancellationSource.Token,
                BoundedCapacity = 2,
            });
            // Expands one topic into one work item per unprocessed archive history, each paired
            // with its topic so later stages know the folder it belongs to.
            processFileSyncTopicsBlock = new TransformManyBlock<IFileSyncTopic, FileSyncArchiveHistoryUnprocessed>(async fileSyncTopic =>
            {
                var retval = new List<FileSyncArchiveHistoryUnprocessed>();
                try
                {
                    var g1 = TimingAnalyzer.Start("FileSync_ProcessServerChanges_Pipeline fileSyncTopicRepository.GetUnProcessedFileSyncArchiveHistories");
                    var c = await this.fileSyncTopicRepository.GetUnProcessedFileSyncArchiveHistories(fileSyncTopic, 0).ConfigureAwait(false);
                    g1.Stop();
                    // A topic with no unprocessed histories produces no items.
                    if (c.Count > 0)
                    {
                        foreach (var fsah in c)
                        {
                            retval.Add(new FileSyncArchiveHistoryUnprocessed()
                            {
                                FileSyncTopic = fileSyncTopic,
                                FileSyncArchiveHistory = fsah,
                            }) ;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A lookup failure logs and cancels the whole run, and the empty list is
                    // returned, so this topic adds nothing.
                    dataContext.Logger.Error(ex.ToString());
                    cancellationSource.Cancel();
                }
                return retval.ToArray();

            }, new ExecutionDataflowBlockOptions
            {
                MaxDegreeOfParallelism = 1,
                BoundedCapacity = 1,
                CancellationToken = cancellationSource.Token
            });

            // Buffers up to 50 history items between topic expansion and per-history processing.
            fileSyncArchiveHistoryBuffer = new BufferBlock<FileSyncArchiveHistoryUnprocessed>(new DataflowBlockOptions()
            {
                CancellationToken = cancellationSource.Token,
                BoundedCapacity = 50,
            });

            // Processes one history at a time; after an error it returns null, which the dataflow
            // block treats as no output, while the cancel stops the pipeline.
            processFileSyncArchiveHistoriesBlock = new TransformManyBlock<FileSyncArchiveHistoryUnprocessed, IBaseRow_FastUpdate3>(async request =>
            {
                try
                {
                    var r = await ProcessArchiveHistoryEntryFast(request.FileSyncTopic, request.FileSyncArchiveHistory).ConfigureAwait(false);
                    // Counted only after the handler returns without throwing, so failed entries
                    // are not included in the status counter.
                    fileSyncStatus.IncrementCounter("NumberOfChangesDownloadedAndProcessed");
                    return r.ToArray();
                }
                catch (System.IO.PathTooLongException tpe)
                {
                    dataContext.Logger.Error(string.Format("Error899525b processFileSyncArchiveHistoriesBlock FileSyncTopicID={0}, FileSyncArchiveHistoryID={1}, Error={2}", request.FileSyncTopic.FileSyncTopicID, request.FileSyncArchiveHistory.FileSyncArchiveHistoryID, tpe.ToString()));
                    cancellationSource.Cancel();
                    return null;
                }
                catch (Exception ex)
                {
                    // If the item has no archive history, the path falls back to an empty string
                    // so the error can still be logged.
                    string errorfrom = request.FileSyncArchiveHistory?.FilePath.ToString() ?? "";
                    dataContext.Logger.Error(string.Format("Error899525 processFileSyncArchiveHistoriesBlock Error={0}, sha1checksum={1}", ex, errorfrom));
                    cancellationSource.Cancel();
                    return null;
                }
            }, new ExecutionDataflowBlockOptions
            {
                MaxDegreeOfParallelism = 1,
                BoundedCapacity = 1,
                CancellationToken = cancellationSource.Token
            });

            // Groups output rows 50 at a time; on completion a partial final batch is still passed
            // on.
            batchInsertsBlock = new BatchBlock<IBaseRow_FastUpdate3>(50, new GroupingDataflowBlockOptions() { CancellationToken = cancellationSource.Token });
            // A failed database write is logged and cancels the shared source, so the remaining
            // stages stop instead of continuing with later batches.
            insertBlock = new ActionBlock<IBaseRow_FastUpdate3[]>(async fastUpdates =>
            {
                try
                {
                    await this.dataContext.FileSyncDBUpdateFastAsync(fastUpdates.ToList()).ConfigureAwait(false);
                }
                catch (Exception ex)
                {
                    dataContext.Logger.Error(ex.ToString());
                    cancellationSource.Cancel();
                }
                return;
            }, new ExecutionDataflowBlockOptions
            {
                MaxDegreeOfParallelism = 1,
                BoundedCapacity = 1,
                CancellationToken = cancellationSource.Token
            });

            // Completion flows along each link, so AddedLastFileSyncTopic eventually completes
            // insertBlock after every topic and history has been processed.
            fileSyncTopicsBuffer.LinkTo(processFileSyncTopicsBlock, new DataflowLinkOptions { PropagateCompletion = true });
            processFileSyncTopicsBlock.LinkTo(fileSyncArchiveHistoryBuffer, new DataflowLinkOptions { PropagateCompletion = true });
            fileSyncArchiveHistoryBuffer.LinkTo(processFileSyncArchiveHistoriesBlock, new DataflowLinkOptions { PropagateCompletion = true });
            processFileSyncArchiveHistoriesBlock.LinkTo(batchInsertsBlock, new DataflowLinkOptions { PropagateCompletion = true });
            batchInsertsBlock.LinkTo(insertBlock, new DataflowLinkOptions { PropagateCompletion = true });
        }

        /// <summary>
        /// Waits on the two-slot topic buffer, which gives callers backpressure; the shared token
        /// ends the wait if the run is cancelled.
        /// </summary>
        public async Task AddFileSyncTopic(IFileSyncTopic fileSyncTopic)
        {
            await fileSyncTopicsBuffer.SendAsync(fileSyncTopic, cancellationSource.Token).ConfigureAwait(false);
        }

        /// <summary>
        /// Must follow the last topic, or the final partial batch is never released and Completion
        /// does not finish.
        /// </summary>
        public void AddedLastFileSyncTopic()
        {
            this.fileSyncTopicsBuffer.Complete();
        }
        
        /// <summary>
        /// Finishes after the last write, or ends early once any stage has cancelled the shared
        /// source.
        /// </summary>
        public Task Completion()
        {
            return insertBlock.Completion;
        }

        private async Task<List<IBaseRow_FastUpdate3>> ProcessArchiveHistoryEntryFast(IFileSyncTopic fileSyncTopic, IFileSyncArchiveHistory fileSyncArchiveHistory)
        {
            var retval = new List<IBaseRow_FastUpdate3>();
            // Resolves the history's relative path against the topic folder into a full path,
            // which is the key used to find the local file record.
            var fsf = dataContext.IO.Path.GetFullPath(dataContext.IO.Path.Combine(fileSyncTopic.FolderPath, fileSyncArchiveHistory.FilePath));
            var f = await this.fileSyncFileRepository.GetFileSyncFileAsync(fsf).ConfigureAwait(false);
            // Histories with no matching local file record are skipped and return an empty list.
            if (f != null)
            {
                var changed = false;
                // Taken before the flags are updated: true only when the file currently
                // auto-downloads and the history turns that off.
                var rml = (f.AutoDownload == true && fileSyncArchiveHistory.AutoDownload == false);
                if (f.AutoDownload != fileSyncArchiveHistory.AutoDownload)
                {
                    f.AutoDownload = fileSyncArchiveHistory.AutoDownload;
                    changed = true;
                }
                if (f.Archived != fileSyncArchiveHistory.Archived)
                {
                    f.Archived = fileSyncArchiveHistory.Archived;
                    changed = true;
                }

                // Saved immediately and only when a flag actually changed, not through the batched
                // insert.
                if (changed) { f.Save(); }

                // Example: local AutoDownload true, history AutoDownload false and ManualDownload
                // false, so the record is saved with AutoDownload false and the file is then
                // removed from disk; with ManualDownload true the file stays.
                if (rml == true)
                {
                    if (f.ManualDownload == false)
                    {
                        await IFileSyncFile_Manager.RemoveFromDisk(f, dataContext);
                    }
                }


            }
            return retval;
        }

    }

}
