/*
 * Uploads prepared local files with up to ten uploads in flight, tallying successes, failures,
 * bytes and time. The constructor links a bounded BufferBlock to an ActionBlock. RunSpeedTest
 * stores the data context in a field that the action delegate reads, posts every request,
 * completes the buffer and awaits the action block. Completion closes both blocks, so one instance
 * supports one run.
 */
using RenraTec.Models;
using RenraTec.Sync;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;

namespace RenraTec.FileSync.FileSyncSpeedTest
{
    public class SpeedTestFileUploader_Parallel : ISpeedTestFileUploader
    {
        BufferBlock<SpeedTestFileUploader_UploadFileRequest> uploadFileRequestsBufferBlock;
        ActionBlock<SpeedTestFileUploader_UploadFileRequest> uploadFileRequestsActionBlock;

        SpeedTestFileUploader_Result retval;

        ICRDataContext dataContext;
        public SpeedTestFileUploader_Parallel(System.Threading.CancellationToken cancellationToken)
        {
            uploadFileRequestsBufferBlock = new BufferBlock<SpeedTestFileUploader_UploadFileRequest>(new DataflowBlockOptions() { CancellationToken = cancellationToken, BoundedCapacity = 100 });

            // A missing source file counts as neither success nor failure. An exception from
            // UploadFile counts as a failure instead of faulting the block.
            uploadFileRequestsActionBlock = new ActionBlock<SpeedTestFileUploader_UploadFileRequest>(async uploadRequest =>
            {
                try
                {
                    FileInfo fileToUpload = new FileInfo(uploadRequest.SourcePath);
                    if(fileToUpload.Exists)
                    {
                        // UploadFile is a synchronous call inside the delegate, so the concurrency
                        // comes from the block running up to ten delegates at once.
                        if(dataContext.UploadFile(uploadRequest.DestinationURL,new FilePathApp(uploadRequest.SourcePath),fileToUpload.Length) )
                        {
                            retval.NumberOfSuccessFullUploads++;
                            retval.TotalBytesUploaded += fileToUpload.Length;
                        }
                        else
                        {
                            retval.NumberOfFailedUploads++;
                        }
                    }
                }
                catch (Exception)
                {
                    retval.NumberOfFailedUploads++;
                }
                    // The source file is deleted after every attempt, whatever the outcome, so the
                    // request list cannot be reused for another run.
                    if (File.Exists(uploadRequest.SourcePath))
                    {
                        File.Delete(uploadRequest.SourcePath);
                    }
            }, new ExecutionDataflowBlockOptions() { MaxDegreeOfParallelism = 10, BoundedCapacity = 10, CancellationToken = cancellationToken });


            uploadFileRequestsBufferBlock.LinkTo(uploadFileRequestsActionBlock, new DataflowLinkOptions { PropagateCompletion = true });
        }

        public async Task<SpeedTestFileUploader_Result> RunSpeedTest(ICRDataContext dataContext, List<SpeedTestFileUploader_UploadFileRequest> uploadRequests)
        {
            Stopwatch sw1 = Stopwatch.StartNew();
            retval = new SpeedTestFileUploader_Result();
            retval.SpeedTestDescription = "Parallel upload speed Test";


            this.dataContext = dataContext;

            // produce messages
            foreach (var uploadRequest in uploadRequests)
            {
            await uploadFileRequestsBufferBlock.SendAsync(uploadRequest).ConfigureAwait(false);
            }
            uploadFileRequestsBufferBlock.Complete();
            await uploadFileRequestsActionBlock.Completion;

            sw1.Stop();
            retval.ElapsedMilliseconds = sw1.ElapsedMilliseconds;
            return retval;
        }
    }
}
