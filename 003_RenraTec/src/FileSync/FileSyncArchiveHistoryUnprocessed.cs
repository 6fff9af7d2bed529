/*
 * Pairs a sync topic with one archive-history entry; both start as null until the caller sets
 * them.
 */
using RenraTec.Models.FileSync;

namespace RenraTec.FileSync
{
    public class FileSyncArchiveHistoryUnprocessed
    {
        public IFileSyncTopic FileSyncTopic { get; set; } = null;
        public IFileSyncArchiveHistory FileSyncArchiveHistory { get; set; } = null;
    }
}
