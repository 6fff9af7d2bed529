/*
 * Carries a topic, the server's history entries for it and the server timestamp as text into row
 * building.
 */
using RenraTec.Models.FileSync;
using System.Collections.Generic;
using RenraTec.Sync;

namespace RenraTec.FileSync
{
    public class FileSync_DownloadServerArchiveChanges_ProcessServerChangeFileRequest
    {
        public IFileSyncTopic FileSyncTopic { get; set; }
        public List<FileSyncArchiveHistoryEntry_V1> HistoryList { get; set; }
        public string ServerVersion { get; set; }
    }
}
