/*
 * Describes a persisted sync status holding long timestamps for the last device change and the
 * last sync start and completion. It also holds an old directory name and a flag for deleting
 * files from it.
 */
using System;
using System.Threading.Tasks;

namespace RenraTec.Models.FileSync
{
    public interface IFileSyncSavedStatus
    {
        Guid FileSyncSavedStatusID { get; set; }
        bool ExistsInDatabase { get; set; }
        long LastClientDeviceChangedTimeStamp { get; set; }
        long LastSyncCompletedTimeStamp { get; set; }
        long LastSyncStartedTimeStamp { get; set; }

        // flag to save old filesyncdirectoryname before moving to default device cloud.
        string OldFileSyncDirectoryName { get; set; }
        bool DeleteFilesFromOldFileSyncDirectory { get; set; }
        Task Save();

        Task Delete();
    }
}
