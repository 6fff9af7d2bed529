/*
 * Declares an upload speed test that takes a data context and upload requests and returns a Task;
 * unlike the downloader, it takes no CredentialsManager.
 */
using RenraTec.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RenraTec.FileSync.FileSyncSpeedTest
{
    public interface ISpeedTestFileUploader
    {
        Task<SpeedTestFileUploader_Result> RunSpeedTest(ICRDataContext dataContext, List<SpeedTestFileUploader_UploadFileRequest> uploadRequests);
    }
}
