/*
 * Runs a download benchmark and then an upload benchmark against the sync server, and returns both
 * reports as one text block. The constructor builds the FileSyncServer and CredentialsManager from
 * the client user and keeps its data context; both phases share all three. RunSpeedTest runs every
 * downloader on one list of server-supplied paths, then every uploader on freshly generated local
 * files, and joins each result's GetResults text. Either phase returns a short error string in
 * place of its report when the server call for paths reports errors.
 */
using RenraTec.Models;
using RenraTec.Sync;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;

namespace RenraTec.FileSync.FileSyncSpeedTest
{
    public class FileSyncSpeedTester
    {
        FileSyncServer fileSyncServer;
        CredentialsManager credentialsManager;
        ICRDataContext dataContext;

        public FileSyncSpeedTester(IClientDeviceUser clientDeviceUser, CropRecordsServer cropRecordsServer)
        {
            fileSyncServer = new FileSyncServer(clientDeviceUser, cropRecordsServer, clientDeviceUser.DataContext());
            credentialsManager = new CredentialsManager(fileSyncServer);
            dataContext = clientDeviceUser.DataContext();
        }

        public async Task<FileSyncSpeedTesterResult> RunSpeedTest()
        {
            FileSyncSpeedTesterResult retval = new FileSyncSpeedTesterResult();
            retval.ResultText += await this.TestDownloads();
            retval.ResultText += System.Environment.NewLine;
            retval.ResultText += await this.TestUploads();
            return retval;
        }



        /// <summary>
        /// Both downloaders run one after the other over the same downloadPaths list, so the simple
        /// and parallel figures cover the same files; the passed true turns on checksum use.
        /// </summary>
        async Task<string> TestDownloads()
        {
            string retval = "";

            var syncResult = fileSyncServer.GetFileSyncSpeedTestDownloadPaths(20);
            if (syncResult.Errors == true)
            {
                return "errors";
            }

            var downloadPaths = syncResult.DownloadPaths;

            List<ISpeedTestFileDownloader> tests = new List<ISpeedTestFileDownloader>();
            tests.Add(new SpeedTestFileDownloader_Simple());

            // A default CancellationToken never signals, so the parallel runs started here cannot
            // be cancelled.
            tests.Add(new SpeedTestFileDownloader_Parallel(new System.Threading.CancellationToken()));

            foreach (var test in tests)
            {
                var result = await test.RunSpeedTest(credentialsManager, dataContext, downloadPaths, true);
                retval += result.GetResults();
                retval += System.Environment.NewLine;
                retval += System.Environment.NewLine;
            }
            return retval;
        }
        /// <summary>
        /// Paths and source files are fetched and generated again for each uploader, because both
        /// uploaders delete their source files after use. An error in the second round returns only
        /// the error text and drops the first round's report.
        /// </summary>
        async Task<string> TestUploads()
        {
            string retval = "";
            List<ISpeedTestFileUploader> tests = new List<ISpeedTestFileUploader>();
            tests.Add(new SpeedTestFileUploader_Simple());

            tests.Add(new SpeedTestFileUploader_Parallel(new System.Threading.CancellationToken()));

            foreach (var test in tests)
            {
                var syncResult = fileSyncServer.GetFileSyncSpeedTestUploadPaths(10);
                if (syncResult.Errors == true)
                {
                    return "TestUploads Error";
                }
                var uploadPaths = syncResult.UploadPaths;
                var uploadFiles = this.CreateFilesToUpload(uploadPaths);
                var result = await test.RunSpeedTest(dataContext, uploadFiles);
                retval += result.GetResults();
                retval += System.Environment.NewLine;
                retval += System.Environment.NewLine;
            }
            return retval;
        }

        /// <summary>
        /// Creates one temporary source file per upload path and pairs it with that path as
        /// destination. A path is dropped whenever Helper.Files.CreateRandomFileOfSizeMB, called
        /// with 5, returns false or throws, so the list can be shorter than uploadPaths, or empty.
        /// </summary>
        private List<SpeedTestFileUploader_UploadFileRequest> CreateFilesToUpload(List<string> uploadPaths)
        {
            List<SpeedTestFileUploader_UploadFileRequest> uploadFiles = new List<SpeedTestFileUploader_UploadFileRequest>();
            foreach (var uploadPath in uploadPaths)
            {
                string sourcePath = Path.GetTempFileName();
                try
                {
                    if (Helper.Files.CreateRandomFileOfSizeMB(5, sourcePath))
                    {
                        uploadFiles.Add(new SpeedTestFileUploader_UploadFileRequest() { DestinationURL = uploadPath, SourcePath = sourcePath });
                    }
                }
                catch (Exception)
                {

                }
            }
            return uploadFiles;
        }
    }
}
