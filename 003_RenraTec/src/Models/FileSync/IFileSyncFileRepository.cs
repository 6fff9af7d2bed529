/*
 * Declares the store for synced file records. It covers lookup by ID or by FilePathApp, and lists
 * filtered by farm, field, topic, download state or extension. It also gives byte totals and
 * deletion by topic. Some lookups come in both async and blocking forms, such as
 * GetFileSyncFileAsync and GetFileSyncFile.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace RenraTec.Models.FileSync
{
    public interface IFileSyncFileRepository
    {
        Task<IFileSyncFile> GetByID(Guid id);
        IFileSyncFile CreateNew();

        Task<IFileSyncFile> GetFileSyncFileAsync(FilePathApp FilePath);
        IFileSyncFile GetFileSyncFile(FilePathApp FilePath);
        Task<List<IFileSyncFile>> GetFileSyncFiles(FilePathApp FilePath);
        Task<List<IFileSyncFile>> ChangedLocalFiles();
        /// <summary>
        /// downloadedOnly defaults to false and extension to an empty string, so callers may pass
        /// only the farm and field IDs.
        /// </summary>
        List<IFileSyncFile> GetFileSyncFilesForField(Guid farmID, Guid fieldID, bool downloadedOnly = false, String extension = "");
        /// <summary>
        /// The farm variant has no defaults, so callers must pass all three arguments.
        /// </summary>
        List<IFileSyncFile> GetFileSyncFilesForFarm(Guid FarmID, bool DownloadedOnly, String Extension);
        Task<List<IFileSyncFile>> GetAllFileSyncFiles(bool DownloadedOnly = false, bool ExcludeDirectories = false);
        Task<List<IFileSyncFile>> GetSubFiles(IFileSyncFile fileSyncFile);
        Task<long> GetTotalBytesDownloaded();
        Task<List<IFileSyncFile>> GetImmediateSubFilesOfDirectory(FilePathApp filePath);
        Task<List<FilePathApp>> GetDuplicateFileSyncFilePaths();
        Task DeleteFileSyncFilesForTopic(Guid FileSyncTopicID);
        List<IFileSyncFile> GetAllWelsaRex();

    }
}
