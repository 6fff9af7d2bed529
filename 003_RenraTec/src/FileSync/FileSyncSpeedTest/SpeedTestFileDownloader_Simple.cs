/*
 * Downloads each path one after another on the caller's flow, counting successes, failures and
 * bytes and timing the whole run; it gives a sequential baseline beside the parallel downloader.
 */
using RenraTec.Models;
using RenraTec.Sync;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;

namespace RenraTec.FileSync.FileSyncSpeedTest
{
    public class SpeedTestFileDownloader_Simple : ISpeedTestFileDownloader
    {
        public async Task<SpeedTestFileDownloader_Result> RunSpeedTest(CredentialsManager credentialsManager, ICRDataContext dataContext, List<DownloadPathAndCheckSum> downloadPaths, bool computeCheckSums)
        {
            Stopwatch sw1 = Stopwatch.StartNew();
            SpeedTestFileDownloader_Result retval = new SpeedTestFileDownloader_Result();
            retval.SpeedTestDescription = "Simple sequential download speed Test";


            // The folder name from these credentials is prefixed to every path to form the
            // download key.
            ICRSessionCredentials fileCacheReadCredentials = await credentialsManager.GetFileCacheReadCredentials();

            foreach (var downloadPathTmp in downloadPaths)
            {
                string downloadPath = fileCacheReadCredentials.S3FolderName + "/" + downloadPathTmp.downloadPath;

                string tempFilePath = Path.GetTempFileName();
                try
                {
                    // With checksums off, an empty string is passed in place of the stored SHA-1
                    // value.
                    string checkSum = computeCheckSums ? downloadPathTmp.sha1checksum : "";

                    if (await dataContext.ICRS3.DownloadFileREST(fileCacheReadCredentials, downloadPath,
             new FilePathApp(tempFilePath), checkSum).ConfigureAwait(false))
                    {
                        retval.NumberOfSuccessFullDownloads++;
                        
                            FileInfo fileDownloaded = new FileInfo(tempFilePath);
                            // Only files that exist after a successful call add to the byte total
                            // and are deleted; each path gets its own temp file from
                            // GetTempFileName.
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
                catch
                {
                    // Any exception leaves the loop and the method, so a thrown error ends the run
                    // with no result instead of counting as a failure.
                    throw;
                }
            }
            sw1.Stop();
            retval.ElapsedMilliseconds = sw1.ElapsedMilliseconds;
            return retval;
        }
    }
}
