/*
 * Declares the stages of a file sync run, from not started through configuration, crawling, change
 * exchange and file transfer to maintenance and completion.
 */
namespace RenraTec.FileSync
{
    /// <summary>
    /// Where a sync run is; FileSyncStatusStruct.FileSyncStageString names each for the user.
    /// </summary>
    public enum FileSyncStage
    {
        /// <summary>
        /// As the first member NotStarted has the value zero, so an unset FileSyncStage field holds
        /// it.
        /// </summary>
        NotStarted,
        Stopped,
        Starting,
        CheckingConfiguration,
        ConfiguringTopics,
        MovingTopics,
        ApplyingFilters,
        CrawlingDatabase,
        CrawlingDirectories,
        ProcessingExistingFiles,
        FindingLocalChanges,
        ProcessingLocalChanges,
        SendChangesToServer,
        GetChangesFromServer,
        ProcessingChangesFromServer,
        WaitingForFilesToTransfer,
        UploadingFiles,
        DownloadingFiles,
        ReplacingFiles,
        UploadingErrorLogs,
        PerformingMaintenance,
        SyncComplete
    }
}
