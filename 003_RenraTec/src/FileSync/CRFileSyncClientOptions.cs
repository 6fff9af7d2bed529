/*
 * Holds the settings for one file-sync client: its type, how many uploads and downloads may run in
 * parallel (10 and 50 by default), whether file dates may be set, the topic selection mode, and
 * trace switches.
 */
namespace RenraTec.FileSync
{
    public class CRFileSyncClientOptions
    {
        public CRFileSyncClientType ClientType { get; set; }
        public int NumParallelUploads { get; set; } = 10;
        public int NumParallelDownloads { get; set; } = 50;
        public bool EnableDirectoryShortcutting { get; set; }
        public bool CanSetFileDates { get; set; } = true;
        public string TopicSelection { get; set; } = "OnlySynched";
        public bool Trace { get; set; }
        public bool TraceProcessLocalChanges { get; set; }
        public bool TraceProcessLocalChanges2 { get; set; }
    }
}
