/*
 * Holds the combined text report that FileSyncSpeedTester.RunSpeedTest builds.
 */
namespace RenraTec.FileSync.FileSyncSpeedTest
{
    public class FileSyncSpeedTesterResult
    {


        public string ResultText { get; set; } = "";
    }
}
