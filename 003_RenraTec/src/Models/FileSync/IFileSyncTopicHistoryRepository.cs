/*
 * Declares history lookup by ID, CreateNew, the histories for one IFileSyncFile, and deletion of
 * all histories.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace RenraTec.Models.FileSync
{
    public interface IFileSyncTopicHistoryRepository
    {
        Task<IFileSyncTopicHistory> GetByID(Guid id);
        IFileSyncTopicHistory CreateNew();

        Task<List<IFileSyncTopicHistory>> FileSyncTopicHistories(IFileSyncFile fileSyncFile);

        Task DeleteAllFileSyncTopicHistories();
    }
}
