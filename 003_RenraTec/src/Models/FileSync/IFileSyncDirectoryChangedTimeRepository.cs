/*
 * Declares last-checked DateTime values keyed by directory path, a setter that takes a delaySaving
 * flag and a separate awaited SaveChanges call.
 */
using System;
using System.Threading.Tasks;

namespace RenraTec.Models.FileSync
{
    public interface IFileSyncDirectoryChangedTimeRepository
    {
        Task<DateTime> GetLastTimeDirectoryChecked(string directoryPath);
        Task SetLastTimeDirectoryChecked(string directoryPath, DateTime lastCheckedTime, Boolean delaySaving);
        Task SaveChanges();
    }
}
