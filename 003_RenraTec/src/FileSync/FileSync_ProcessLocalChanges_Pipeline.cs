/*
 * Sends locally changed files to the server in batches and stores the results in the local
 * database through a TPL Dataflow chain. Callers push files with AddFileSyncFile, call
 * AddedLastFileSyncFile once no more are coming, and then await Completion. Files are grouped 25
 * at a time into one change-request submission. Each accepted change yields the updated file row
 * plus any history rows that are not yet stored locally. Those rows are regrouped 50 at a time and
 * written with FileSyncDBUpdateFastAsync. All blocks share one cancellation token, and the bounded
 * capacities hold callers back while later stages are busy.
 */
using RenraTec.Models;
using RenraTec.Models.FileSync;
using RenraTec.Sync;
using System;
using System.Threading.Tasks;
using System.Linq;
using System.Threading;
using System.Threading.Tasks.Dataflow;
using System.Collections.Generic;
using RenraTec.Timing;

namespace RenraTec.FileSync
{
    public class FileSync_ProcessLocalChanges_Pipeline
    {
        Guid fileSyncOpGroup = Guid.Empty;
        CancellationTokenSource cancellationSource;
        CRFileSyncClient fileSyncClient;
        BufferBlock<IFileSyncFile> inputBuffer;
        BatchBlock<IFileSyncFile> inputGroupBatchBlock;
        TransformManyBlock<IFileSyncFile[], IBaseRow_FastUpdate3> processLocalChangesBlock;
        BatchBlock<IBaseRow_FastUpdate3> batchInsertsBlock;
        ActionBlock<IBaseRow_FastUpdate3[]> insertBlock;
        ICRDataContext dataContext;
        IFileSyncTopicHistoryRepository fileSyncTopicHistoryRepository;

        public FileSync_ProcessLocalChanges_Pipeline(CRFileSyncClient fileSyncClient, CancellationTokenSource cancellationSource, Guid fileSyncOpGroup, ICRDataContext crDataContext)
        {
            this.fileSyncClient = fileSyncClient;
            this.cancellationSource = cancellationSource;
            this.fileSyncOpGroup = fileSyncOpGroup;
            this.dataContext = crDataContext;
            this.fileSyncTopicHistoryRepository = dataContext.GetFileSyncTopicHistoryRepository();

            // Capacity 50 bounds the files waiting here; once it is full, SendAsync in
            // AddFileSyncFile waits until the batcher takes items.
            inputBuffer = new BufferBlock<IFileSyncFile>(new DataflowBlockOptions()
            {
                CancellationToken = cancellationSource.Token,
                BoundedCapacity = 50,
            });
            // Emits arrays of 25 files; on completion any remainder goes out as a smaller final
            // batch, so 60 files give batches of 25, 25 and 10.
            inputGroupBatchBlock = new BatchBlock<IFileSyncFile>(25, new GroupingDataflowBlockOptions() { CancellationToken = cancellationSource.Token });
            // Turns one batch of files into the database rows to write; with parallelism 1 and
            // capacity 1 only one batch is submitted at a time, and the batcher holds the next
            // one.
            processLocalChangesBlock = new TransformManyBlock<IFileSyncFile[], IBaseRow_FastUpdate3>(async fileSyncFiles =>
            {
                var retval = new List<IBaseRow_FastUpdate3>();
                var Changes = new List<FileSyncTopicChangeRequest_V1>();
                foreach (var t in fileSyncFiles)
                {
                    var stc = new FileSyncTopicChangeRequest_V1();
                    stc.DateChanged = t.FileDateChangedTicks;
                    stc.DateCreated = t.FileDateCreatedTicks;
                    stc.Delete = t.Deleted;
                    stc.FileName = t.FileName;
                    stc.FilePath = t.RelativePath.ToString();
                    stc.FileSize = t.FileSize;
                    stc.FileSyncTopicID = t.FileSyncTopicID;
                    stc.SHA1Checksum = t.SHA1Checksum;
                    stc.fileSyncFile = t;
                    stc.PreviousHistoryID = t.FileSyncTopicHistoryID;
                    stc.OpGroup = fileSyncOpGroup;
                    stc.IsDirectory = t.IsDirectory;
                    stc.OpDiagnostics = t.OpDiagnostics;
                    Changes.Add(stc);
                }
                // One server call per batch; when it reports Errors the batch produces no rows,
                // and its files keep their Changed flag because ChangeSubmittedSuccessfully is
                // never reached.
                var submitResults = fileSyncClient.SubmitTopicFileChanges(Changes);
                if (submitResults.Errors == false)
                {
                    foreach (var crr in submitResults.Result.results)
                    {
                        // Results that are neither successful nor marked as not required are
                        // skipped without any local update.
                        if (crr.Success || crr.ChangeNotRequired)
                        {
                            // Matches each server result back to its request by change ID; a
                            // result whose ID matches no request in this batch is ignored.
                            if (Changes.Any(t => t.FileSyncTopicChangeID == crr.FileSyncTopicChangeID))
                            {
                                var changerequest = Changes.FirstOrDefault(t => t.FileSyncTopicChangeID == crr.FileSyncTopicChangeID);
                                // delaySaving is true, so the updated file comes back as a row for
                                // the batched insert and is not saved on its own.
                                var r = await ChangeSubmittedSuccessfully(changerequest.fileSyncFile, crr.FileSyncTopicHistoryID, true).ConfigureAwait(false);
                                if (r.Count > 0)
                                {
                                    retval.AddRange(r);
                                }

                                foreach (var entry in crr.Histories)
                                {
                                    // Each history the server returns is loaded by ID, and only
                                    // those not yet in the database are filled in and queued, so
                                    // an existing local history is never overwritten.
                                    var fsth = await this.fileSyncTopicHistoryRepository.GetByID(entry.FileSyncTopicHistoryID).ConfigureAwait(false);
                                    if (fsth.ExistsInDatabase == false)
                                    {
                                        fsth.FileSyncTopicHistoryID = entry.FileSyncTopicHistoryID;
                                        fsth.FileSyncTopicID = changerequest.FileSyncTopicID;
                                        fsth.Operation = entry.Op;
                                        fsth.OperationTimeStamp = entry.OpDate;
                                        fsth.OpGroup = entry.OpGroup;
                                        fsth.ContactName = entry.By;
                                        fsth.ContactID = entry.ContactID;
                                        fsth.FileName = entry.FileName;
                                        fsth.FilePath = new RenraTec.Models.FilePathApp(entry.Path);
                                        fsth.SHA1checksum = entry.SHA1;
                                        fsth.Active = entry.Active;
                                        fsth.DateChangedTicks = entry.DateChanged;
                                        fsth.DateCreatedTicks = entry.DateCreated;
                                        fsth.PreviousFileSyncTopicHistoryID = entry.PrevID;
                                        fsth.FileSize = entry.FileSize;
                                        // Marks a history as new only when it is active and is not
                                        // the history that this change itself produced.
                                        fsth.NewHistory = (entry.Active == true && crr.FileSyncTopicHistoryID != entry.FileSyncTopicHistoryID);
                                        fsth.IsDirectory = entry.IsDirectory;
                                        retval.Add(fsth);
                                    }
                                }
                            }
                        }
                    }
                }

                return retval.ToArray();
            }, new ExecutionDataflowBlockOptions
            {
                MaxDegreeOfParallelism = 1,
                BoundedCapacity = 1,
                CancellationToken = cancellationSource.Token
            });

            // Regroups output rows 50 at a time, so one database write can hold rows from several
            // submitted batches.
            batchInsertsBlock = new BatchBlock<IBaseRow_FastUpdate3>(50, new GroupingDataflowBlockOptions() { CancellationToken = cancellationSource.Token });
            // Writes one batch of rows per call; parallelism 1 keeps database updates in sequence.
            insertBlock = new ActionBlock<IBaseRow_FastUpdate3[]>(async t =>
            {
                
                await this.dataContext.FileSyncDBUpdateFastAsync(t.ToList()).ConfigureAwait(false);
                return;
            }, new ExecutionDataflowBlockOptions
            {
                MaxDegreeOfParallelism = 1,
                BoundedCapacity = 1,
                CancellationToken = cancellationSource.Token
            });
            // PropagateCompletion on every link carries completion, a fault or a cancellation from
            // the input buffer down to insertBlock, which is why Completion only watches the last
            // block.
            inputBuffer.LinkTo(inputGroupBatchBlock, new DataflowLinkOptions { PropagateCompletion = true });
            inputGroupBatchBlock.LinkTo(processLocalChangesBlock, new DataflowLinkOptions { PropagateCompletion = true });
            processLocalChangesBlock.LinkTo(batchInsertsBlock, new DataflowLinkOptions { PropagateCompletion = true });
            batchInsertsBlock.LinkTo(insertBlock, new DataflowLinkOptions { PropagateCompletion = true });

        }
        /// <summary>
        /// Awaits room in the bounded input buffer, so callers slow down to the pipeline's pace;
        /// the shared token ends the wait if the run is cancelled.
        /// </summary>
        public async Task AddFileSyncFile(IFileSyncFile fileSyncFile)
        {
            await inputBuffer.SendAsync(fileSyncFile, cancellationSource.Token).ConfigureAwait(false);
        }
        /// <summary>
        /// Must be called after the last file, or the final partial batch is never released and
        /// Completion never finishes.
        /// </summary>
        public void AddedLastFileSyncFile()
        {
            this.inputBuffer.Complete();
        }
        /// <summary>
        /// Finishes once every queued row has been written, or ends early if the shared token is
        /// cancelled.
        /// </summary>
        public Task Completion()
        {
            return insertBlock.Completion;
        }
        /// <summary>
        /// Applies an accepted change to the local file: only a file flagged Changed is updated,
        /// its flag is cleared and the new history ID stored, then it is either returned for batch
        /// saving or saved now, in which case the list stays empty.
        /// </summary>
        async Task<List<IBaseRow_FastUpdate3>> ChangeSubmittedSuccessfully(IFileSyncFile fileSyncFile, Guid fileSyncTopicHistoryID, bool delaySaving)
        {
            var retval = new List<IBaseRow_FastUpdate3>();
            if (fileSyncFile.Changed == true)
            {
                fileSyncFile.Changed = false;
                fileSyncFile.FileSyncTopicHistoryID = fileSyncTopicHistoryID;
                if (delaySaving == true)
                {
                    retval.Add(fileSyncFile);
                }
                else
                {
                    await fileSyncFile.SaveAsync().ConfigureAwait(false);
                }
            }
            return retval;
        }
    }

}
