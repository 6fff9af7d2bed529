/*
 * Declares a cached-file row that its repository finds by SHA1 checksum or by file name. The row
 * carries parallel flag sets for each direction: needs, in progress, done and error for upload and
 * download, and the same pattern for copying to and from directories. The repository hands out
 * batches for download or upload, marks every in-progress row as errored through the two Errored2
 * calls and clears error flags through the Reset calls. It also maps one cached file to the
 * IFileSyncFile rows that are or are not downloaded.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RenraTec.Models.FileSync
{
    public interface IFileSyncCachedFile : IBaseRow_FastUpdate, IBaseRow_FastUpdate3
    {
        Boolean                                 ExistsInDatabase { get; set; }

        string                                  SHA1Checksum { get; set; }
        Boolean                                 Downloaded { get; set; }
        Boolean                                 Downloading { get; set; }
        Boolean                                 NeedsUploaded { get; set; }
        Boolean                                 UploadError { get; set; }
        Boolean                                 DownloadError { get; set; }
        Boolean                                 Uploading { get; set; }
        Boolean                                 Uploaded { get; set; }
        Boolean                                 NeedsCopiedToDirectories { get; set; }
        Boolean                                 NeedsCopiedFromDirectories { get; set; }

        Boolean                                 CopyingToDirectories { get; set; }
        Boolean                                 CopyingFromDirectories { get; set; }
        Boolean                                 CopyToDirectoriesError { get; set; }
        Boolean                                 CopyFromDirectoriesError { get; set; }

        long                                    FileSize { get; set; }

        Task Save();
        Task Delete();
    }

    public interface IFileSyncCachedFileRepository
    {
        Task<IFileSyncCachedFile> GetBySha1Checksum                     (string sha1Checksum);
        Task<IFileSyncCachedFile> GetByFileName                         (string FileName);
        IFileSyncCachedFile CreateNew                                   ();

        /// <summary>
        /// MaxFiles is an int cap on how many rows one call returns, and the upload batch below
        /// takes the same cap.
        /// </summary>
        Task<List<IFileSyncCachedFile>> GetFilesToDownload              (int MaxFiles);
        Task<List<IFileSyncCachedFile>> GetFilesToUpload                (int MaxFiles);

        Task SetAllUploadingFilesToErrored2                             ();
        Task SetAllDownloadingFilesToErrored2                           ();

        Task ResetDownloadErrors                                        ();
        Task ResetUploadErrors                                          ();

        /// <summary>
        /// Both lookups take one cached file and return a list of IFileSyncFile rows, split by
        /// whether those rows count as downloaded.
        /// </summary>
        Task<List<IFileSyncFile>> GetFileSyncFilesNotDownloaded         (IFileSyncCachedFile fileSyncCachedFile);
        Task<List<IFileSyncFile>> GetFileSyncFilesDownloaded            (IFileSyncCachedFile fileSyncCachedFile);

        Task DeleteAll                                                  ();
    }
}
