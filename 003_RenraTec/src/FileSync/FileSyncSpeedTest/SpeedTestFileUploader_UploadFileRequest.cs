/*
 * Pairs a local file to upload with the URL it is sent to.
 */
namespace RenraTec.FileSync.FileSyncSpeedTest
{
    public class SpeedTestFileUploader_UploadFileRequest
    {
        public string SourcePath { get; set; } = "";
        public string DestinationURL { get; set; } = "";
    }
}
