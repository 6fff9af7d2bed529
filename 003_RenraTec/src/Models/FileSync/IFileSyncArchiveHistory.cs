/*
 * Declares the contract for an archive-history row and for the repository that creates, fetches
 * and clears such rows. A row ties a topic ID and a contact to a FilePathApp path, with Archived,
 * AutoDownload and Active flags and a long OperationTimeStamp, and it extends both
 * IBaseRow_FastUpdate interfaces. The repository returns rows by ID, or by a topic and file pair
 * as either the most recent row or a list. CreateNew returns a row synchronously, and every other
 * repository call is awaited.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenraTec.Models;

namespace RenraTec.Models.FileSync
{
    public interface IFileSyncArchiveHistory : IBaseRow_FastUpdate, IBaseRow_FastUpdate3
    {
        Guid                                        FileSyncArchiveHistoryID { get; set; }
        Guid                                        FileSyncTopicID { get; set; }
        Boolean                                     Archived { get; set; }
        Boolean                                     AutoDownload { get; set; }
        /// <summary>
        /// The time is kept as a raw long. OperationTimeStampDateTime below has only a getter, so
        /// callers can set the time only through this value.
        /// </summary>
        long                                        OperationTimeStamp { get; set; }
        Guid                                        OpGroup { get; set; }
        DateTime                                    OperationTimeStampDateTime { get; }
        string                                      ContactName { get; set; }
        Guid                                        ContactID { get; set; }
        FilePathApp                                 FilePath { get; set; }
        Boolean                                     Active { get; set; }

        Boolean                                     ExistsInDatabase { get; set; }
        Guid                                        PreviousFileSyncArchiveHistoryID { get; set; }

        Boolean                                     NewHistory { get; set; }
        Boolean                                     FastInsertIgnoreMode { get; set; }

        Task Save();
        Task Delete();
    }

    public interface IFileSyncArchiveHistoryRepository
    {
        Task<IFileSyncArchiveHistory> GetByID                           (Guid id);
        IFileSyncArchiveHistory CreateNew                               ();
        Task<IFileSyncArchiveHistory> GetMostRecentFileSyncArchiveHistory
                                                                        (IFileSyncTopic fileSyncTopic, IFileSyncFile fileSyncFile);
        Task<List<IFileSyncArchiveHistory>> FileSyncArchiveHistories    (IFileSyncTopic fileSyncTopic,IFileSyncFile fileSyncFile);
        Task DeleteAllFileSyncArchiveHistories();
    }
}
