/*
 * Declares per-topic directory exclusions keyed by a string path. Callers can list them, add or
 * remove one, and test one with IsExcluded. ClearAllDirectoryExclusions takes no topic.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace RenraTec.Models.FileSync
{
    public interface IFileSyncTopicDirectoryExclusionRepository
    {
        Task<List<FileSyncTopicDirectoryExclusion>> GetExclusions(IFileSyncTopic fileSyncTopic);
        Task AddDirectoryExclusion(IFileSyncTopic fileSyncTopic, String filePath);
        Task RemoveDirectoryExclusion(IFileSyncTopic fileSyncTopic, String filePath);
        Task<Boolean> IsExcluded(IFileSyncTopic fileSyncTopic, String filePath);
        Task ClearAllDirectoryExclusions();

    }
}
