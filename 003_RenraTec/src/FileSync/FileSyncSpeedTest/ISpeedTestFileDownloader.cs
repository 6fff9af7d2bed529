/*
 * Declares a download speed test: it takes credentials, a data context and paths with checksums,
 * and returns its result as a Task.
 */
using RenraTec.Models;
using RenraTec.Sync;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RenraTec.FileSync.FileSyncSpeedTest
{
    public interface ISpeedTestFileDownloader
    {
        Task<SpeedTestFileDownloader_Result> RunSpeedTest(CredentialsManager credentialsManager, ICRDataContext dataContext, List<DownloadPathAndCheckSum> downloadPaths, bool computeCheckSums);
    }
}
