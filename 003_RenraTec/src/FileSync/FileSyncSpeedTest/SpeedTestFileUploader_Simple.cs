/*
 * Uploads each request in turn on the caller's flow, timing the whole loop and counting successes,
 * failures and uploaded bytes; it serves as the sequential baseline beside the parallel uploader.
 */
using RenraTec.Models;
using RenraTec.Sync;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;

namespace RenraTec.FileSync.FileSyncSpeedTest
{
    public class SpeedTestFileUploader_Simple : ISpeedTestFileUploader
    {
        public async Task<SpeedTestFileUploader_Result> RunSpeedTest(ICRDataContext dataContext, List<SpeedTestFileUploader_UploadFileRequest> uploadRequests)
        {
            Stopwatch sw1 = Stopwatch.StartNew();
            SpeedTestFileUploader_Result retval = new SpeedTestFileUploader_Result();
            retval.SpeedTestDescription = "Simple sequential upload speed Test";

            foreach (var uploadRequest in uploadRequests)
            {

                try
                {
                    FileInfo fileToUpload = new FileInfo(uploadRequest.SourcePath);
                    // A source file that no longer exists is skipped without being counted, so
                    // successes plus failures can be fewer than the requests.
                    if (fileToUpload.Exists)
                    {
                        if (dataContext.UploadFile(uploadRequest.DestinationURL, new FilePathApp(uploadRequest.SourcePath),fileToUpload.Length))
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
                catch (System.Exception)
                {
                    // An exception from a single upload counts as a failure, and the loop goes on
                    // with the next request.
                    retval.NumberOfFailedUploads++;
                }
                finally
                {
                    // The source is deleted after each attempt, so callers must create fresh files
                    // for any later run.
                    if (File.Exists(uploadRequest.SourcePath))
                    {
                        File.Delete(uploadRequest.SourcePath);
                    }
                }
                
            }
            sw1.Stop();
            retval.ElapsedMilliseconds = sw1.ElapsedMilliseconds;
            return retval;
        }
    }
}
