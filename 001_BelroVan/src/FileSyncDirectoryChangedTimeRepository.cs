/*
 * Implements the directory changed-time repository without storage. The last-checked lookup
 * answers DateTime.MinValue for any path, and setting or saving a time does nothing.
 */
using RenraTec;
using RenraTec.Models;
using RenraTec.Models.FileSync;
using System;
using System.Threading.Tasks;
using SQLite;
using RenraTec.FileSync;

namespace BelroVan
{
    public class FileSyncDirectoryChangedTimeRepository : IFileSyncDirectoryChangedTimeRepository
    {

        private CRDataContext dataContext;
        public FileSyncDirectoryChangedTimeRepository(CRDataContext dataContext)
        {
            this.dataContext = dataContext;
        }

        public async Task<DateTime> GetLastTimeDirectoryChecked(string directoryPath)
        {
            DateTime output = DateTime.MinValue;
            return output;
        }

        /// <summary>
        /// None of the arguments, including delaySaving, are read, and the call completes at once.
        /// </summary>
        public async Task SetLastTimeDirectoryChecked(string directoryPath, DateTime lastCheckedTime, bool delaySaving)
        {

        }

        public async Task SaveChanges()
        {
            
        }
    }
}
