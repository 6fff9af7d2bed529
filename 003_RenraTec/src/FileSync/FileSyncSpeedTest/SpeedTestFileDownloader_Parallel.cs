/*
 * Downloads a list of files with up to ten transfers in flight at once, and records counts, bytes
 * and elapsed time. The constructor links a bounded BufferBlock to an ActionBlock. RunSpeedTest
 * stores the credentials, data context and checksum flag in fields that the action delegate reads,
 * feeds every path into the buffer, completes it and awaits the action block. Completion ends both
 * blocks for good, so each instance serves a single RunSpeedTest call.
 */
using RenraTec.Models;
using RenraTec.Sync;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;

namespace RenraTec.FileSync.FileSyncSpeedTest
{
    public class SpeedTestFileDownloader_Parallel : ISpeedTestFileDownloader
    {
        BufferBlock<DownloadPathAndCheckSum> downloadpathsBufferBlock;
        ActionBlock<DownloadPathAndCheckSum> downloadFileActionBlock;
        ICRSessionCredentials fileCacheReadCredentials;

        SpeedTestFileDownloader_Result retval;

        ICRDataContext dataContext;

        bool computeCheckSums;
        public SpeedTestFileDownloader_Parallel(System.Threading.CancellationToken cancellationToken)
        {
            // Capacity 100 bounds the queued paths; SendAsync waits while the buffer is full, so a
            // long path list does not pile up in memory.
            downloadpathsBufferBlock = new BufferBlock<DownloadPathAndCheckSum>(new DataflowBlockOptions() { CancellationToken = cancellationToken, BoundedCapacity = 100 });

            // For each message, builds a key by prefixing the credentials' S3FolderName and
            // downloads into a fresh temp file. On success it adds the file's length to the byte
            // total, then deletes the file.
            downloadFileActionBlock = new ActionBlock<DownloadPathAndCheckSum>(async downloadFilePath =>
            {
                string downloadPath = fileCacheReadCredentials.S3FolderName + "/" + downloadFilePath.downloadPath;
                string tempFilePath = Path.GetTempFileName();
                try
                {
                    string checkSum = computeCheckSums ? downloadFilePath.sha1checksum : "";

                    if (await dataContext.ICRS3.DownloadFileREST(fileCacheReadCredentials, downloadPath,
             new FilePathApp(tempFilePath), checkSum).ConfigureAwait(false))
                    {
                        retval.NumberOfSuccessFullDownloads++;

                        FileInfo fileDownloaded = new FileInfo(tempFilePath);
                        if (fileDownloaded.Exists)
                        {
                            retval.TotalBytesDownloaded += fileDownloaded.Length;
                            File.Delete(tempFilePath);
                        }
                    }
                    else
                    {
                        retval.NumberOfFailedDownloads++;
                    }
                }
                catch (System.Exception)
                {
                    // Rethrowing faults the ActionBlock, so the awaited Completion in RunSpeedTest
                    // rethrows and no result is returned.
                    throw;
                }
            }, new ExecutionDataflowBlockOptions() { MaxDegreeOfParallelism = 10, BoundedCapacity = 10, CancellationToken = cancellationToken });


            // PropagateCompletion carries Complete() on the buffer on to the action block once the
            // queued items drain; this is what lets RunSpeedTest await the action block's
            // Completion.
            downloadpathsBufferBlock.LinkTo(downloadFileActionBlock, new DataflowLinkOptions { PropagateCompletion = true });
        }

        public async Task<SpeedTestFileDownloader_Result> RunSpeedTest(CredentialsManager credentialsManager, ICRDataContext dataContext, List<DownloadPathAndCheckSum> downloadPaths, bool computeCheckSums)
        {
            // Timing starts before the credentials are fetched, so ElapsedMilliseconds includes
            // that call.
            Stopwatch sw1 = Stopwatch.StartNew();
            retval = new SpeedTestFileDownloader_Result();
            retval.SpeedTestDescription = "Parallel download speed Test";

            this.fileCacheReadCredentials = await credentialsManager.GetFileCacheReadCredentials();

            this.dataContext = dataContext;
            this.computeCheckSums = computeCheckSums;
            // produce messages
            foreach (var downloadPath in downloadPaths)
            {
            await downloadpathsBufferBlock.SendAsync(downloadPath).ConfigureAwait(false);
            }
            downloadpathsBufferBlock.Complete();
            await downloadFileActionBlock.Completion;

            sw1.Stop();
            retval.ElapsedMilliseconds = sw1.ElapsedMilliseconds;
            return retval;
        }


    }

}
