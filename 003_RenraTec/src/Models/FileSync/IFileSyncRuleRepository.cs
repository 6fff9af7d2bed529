/*
 * Declares sync rule access: lookup by ID, string exclusion lists and CreateStandardRules.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace RenraTec.Models.FileSync
{
    public interface IFileSyncRuleRepository
    {
        Task<IFileSyncRule> GetByID(Guid id);
        IFileSyncRule CreateNew();
        Task<List<string>> FileSyncDirectoryNameExclusions();
        Task<List<string>> FileSyncDirectoryPathExclusions();
        Task<List<string>> FileSyncFileNameExclusions();
        Task<List<string>> FileSyncFilePathExclusions();
        Task<List<string>> FileSyncFileExtensionExclusions();


        /// <summary>
        /// These return rule records, for extensions and directory names only, while the methods
        /// above return bare strings.
        /// </summary>
        Task<List<IFileSyncRule>> FileSyncFileExtensionExclusionRules();
        Task<List<IFileSyncRule>> FileSyncDirectoryNameExclusionRules();

        Task CreateStandardRules();

    }
}
