/*
 * Declares a synced file or directory row that extends both IBaseRow_FastUpdate interfaces. It
 * ties a FilePathApp path, folder, parent folder and relative path to a topic ID and a
 * topic-history ID. Content is identified by an SHA1 checksum and a long size, and state is held
 * in flags for changes, conflicts, deletion, archiving and the download modes. Save comes in a
 * blocking form and an awaited form, Delete and Reload are awaited only, and Reload returns a
 * Boolean.
 */
using System;
using System.Threading.Tasks;

namespace RenraTec.Models.FileSync
{
    public interface IFileSyncFile : IBaseRow_FastUpdate, IBaseRow_FastUpdate3
    {
        Guid                                    FileSyncFileID { get; set; }
        Boolean                                 Obsolete { get; set; }
        Boolean                                 IsDirectory { get; set; }
        Boolean                                 LockDirectory { get; set; }
        Boolean                                 Downloaded { get; set; }

        /// <summary>
        /// All three times are raw tick counts, not DateTime values. The changed time is held
        /// twice, once in the field with the Local suffix and once in the field without it.
        /// </summary>
        long                                    FileDateChangedTicks { get; set; }
        long                                    FileDateCreatedTicks { get; set; }
        long                                    FileDateChangedTicksLocal { get; set; }

        string                                  SHA1Checksum { get; set; }
        long                                    FileSize { get; set; }
        FilePathApp                             FilePath { get; set; }
        string                                  FileName { get; set; }
        FilePathApp                             Folder { get; set; }
        FilePathApp                             ParentFolder { get; set; }
        FilePathApp                             RelativePath { get; set; }

        Boolean                                 Changed { get; set; }
        Boolean                                 Conflicted { get; set; }

        Guid                                    FileSyncTopicHistoryID { get; set; }
        Guid                                    FileSyncTopicID { get; set; }

        Boolean                                 Deleted { get; set; }
        Guid                                    FolderMoveID { get; set; }

        Boolean                                 SyncEnabled { get; set; }
        Boolean                                 Replacing { get; set; }
        string                                  OpDiagnostics { get; set; }
        Boolean                                 Archived { get;set; }
        Boolean                                 AutoDownload { get; set; }
        Boolean                                 ManualDownload { get; set; }

        Boolean                                 ExistsInDatabase { get; set; }

        /// <summary>
        /// OpDiagnostics above is a plain settable string, and this method is declared beside it as
        /// the way to add one line.
        /// </summary>
        void                                    AddLineToOpDiagnostics(string diagnostics);
        ICRDataContext CRDataContext { get;}
        void Save();
        Task SaveAsync();
        Task Delete();
        Task<Boolean> Reload();
    }
}
