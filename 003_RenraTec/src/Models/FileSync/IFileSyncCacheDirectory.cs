/*
 * Declares a cache-directory row with a path, a long SortOrder and an ExistsInDatabase flag, and
 * awaited Save and Delete. Its repository creates a row synchronously, fetches one by Guid or
 * lists them all.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RenraTec.Models.FileSync
{
    public interface IFileSyncCacheDirectory
    {
        long                                    SortOrder { get; set; }
        Guid                                    FileSyncCacheDirectoryID { get; set; }
        Boolean                                 ExistsInDatabase { get; set; }
        string                                  DirectoryPath { get; set; }

        Task Save();
        Task Delete();
    }

    public interface IFileSyncCacheDirectoryRepository
    {
        Task<IFileSyncCacheDirectory> GetByID                           (Guid id);
        IFileSyncCacheDirectory CreateNew                               ();
        Task<List<IFileSyncCacheDirectory>> FileSyncCacheDirectories    ();
    }
}
