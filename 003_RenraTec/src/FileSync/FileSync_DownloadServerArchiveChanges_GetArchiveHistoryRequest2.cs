/*
 * Carries a topic plus its stored and newer server timestamps into the history request stage.
 */
using RenraTec.Models.FileSync;
using RenraTec.Models;

namespace RenraTec.FileSync
{
    public class FileSync_DownloadServerArchiveChanges_GetArchiveHistoryRequest2
    {
        public IFileSyncTopic FileSyncTopic { get; set; }
        public long OpTimeStamp {get; set;}
        public long LastOpTimeStamp { get; set; }
    }
}
