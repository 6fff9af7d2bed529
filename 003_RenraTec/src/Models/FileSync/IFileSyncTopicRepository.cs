/*
 * Declares the topic store and the queries tied to one topic. These give unprocessed history and
 * archive rows, file filters, topic lists for all topics, for a field, or for a farm and field,
 * and file lists by folder or download state. It also covers folder renames and moves, duplicate
 * and conflict checks, and purging topics and files.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace RenraTec.Models.FileSync
{
    public interface IFileSyncTopicRepository
    {
        Task<IFileSyncTopic> GetByID(Guid id);
        IFileSyncTopic CreateNew();

        /// <summary>
        /// OperationType is a string and MaxRecords a long, passed alongside the topic; the archive
        /// variant takes no operation type.
        /// </summary>
        Task<List<IFileSyncTopicHistory>> GetUnProcessedFileSyncTopicHistories(IFileSyncTopic fileSyncTopic, string OperationType, long MaxRecords);
        Task<List<IFileSyncArchiveHistory>> GetUnProcessedFileSyncArchiveHistories(IFileSyncTopic fileSyncTopic, long MaxRecords);
        /// <summary>
        /// The filter lookup comes in both async and blocking forms with the same topic argument.
        /// </summary>
        Task<List<IFileSyncFileFilter>> FileSyncFileFiltersAsync(IFileSyncTopic fileSyncTopic);
        List<IFileSyncFileFilter> FileSyncFileFilters(IFileSyncTopic fileSyncTopic);
        Task<List<IFileSyncTopic>> FileSyncTopics();
        Task<List<IFileSyncTopic>> FileSyncTopics(IField field);
        Task<List<IFileSyncTopic>> FileSyncTopics(IFarm farm, IField field);
        Task<List<IFileSyncFile>> GetFileSyncFilesNotDownloaded(IFileSyncTopic fileSyncTopic);
        /// <summary>
        /// IncludeDeleted is a required bool here, with no default, so every caller must choose it.
        /// </summary>
        Task<List<IFileSyncFile>> GetFileSyncFiles(IFileSyncTopic fileSyncTopic, bool IncludeDeleted);
        List<IFileSyncFile> GetFileSyncFilesForFolder(IFileSyncTopic fileSyncTopic, FilePathApp folder, bool IncludeDeleted);
        Task<List<IFileSyncFile>> GetFileSyncFilesForFolderAsync(IFileSyncTopic fileSyncTopic, FilePathApp folder, bool IncludeDeleted);

        Task<List<IFileSyncTopic>> FileSyncTopicsThatNeedMoved();

        /// <summary>
        /// Takes old and new folder paths and returns a FolderRenamedResult, while
        /// FolderMoveComplete reports a bool for one move ID.
        /// </summary>
        Task<FolderRenamedResult> FolderRenamedUpdateDatabase(IFileSyncTopic fileSyncTopic, FilePathApp OldFolderName, FilePathApp NewFolderName);
        Task<Boolean> FolderMoveComplete(IFileSyncTopic fileSyncTopic, Guid FolderMoveID);

        Task<List<IFileSyncTopicHistory>> GetFileSyncTopicHistories(IFileSyncTopic fileSyncTopic);

        Task<List<IFarm>> FarmsWithTopics();

        Task PurgeFileSyncTopic(IFileSyncTopic fileSyncTopic);

        Task<List<String>> GetConflictingTopicFolderLocations();

        Task<List<String>> GetFilePathsWithMultipleNewHistories(IFileSyncTopic fileSyncTopic);

        Task PreventDuplicatesInNewHistories(IFileSyncTopic fileSyncTopic);

        Task CheckForInactiveFileSyncTopicsWithFileSyncTopicHistories(IFileSyncTopic fileSyncTopic);

        Task PurgeFiles(IFileSyncTopic fileSyncTopic, RemoveFiles_Status removeFilesStatus);

    }
}
