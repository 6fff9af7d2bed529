/*
 * Hands out FileSyncCacheDirectory objects bound to the shared data context: a blank one for a new
 * entry, one per stored row for the full list, or one looked up by ID.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenraTec;
using RenraTec.FileSync;
using RenraTec.Models.FileSync;
using RenraTec.Models;

namespace BelroVan
{
    public class FileSyncCacheDirectoryRepository : IFileSyncCacheDirectoryRepository
    {
        private CRDataContext dataContext;
        public FileSyncCacheDirectoryRepository(CRDataContext dataContext)
        {
            this.dataContext = dataContext;
        }
        public IFileSyncCacheDirectory CreateNew()
        {
            return new FileSyncCacheDirectory(dataContext);
        }

        public async Task<List<IFileSyncCacheDirectory>> FileSyncCacheDirectories()
        {
            DatabaseWrapper sqlConnection = dataContext.FileSyncDatabase.getCon();
            string query;
            List<IFileSyncCacheDirectory> output = new List<IFileSyncCacheDirectory>();
            List<FileSyncCacheDirectoryDB> FileSyncDirectoriesDB = new List<FileSyncCacheDirectoryDB>();


            query = "SELECT * FROM fileSyncCacheDirectoryDB ";
            // Rows come back in whatever order the database yields, because the query has no ORDER
            // BY and SortOrder is not applied here. Each wrapper is marked as already stored.
            foreach (FileSyncCacheDirectoryDB fileSyncCacheDirectoryDB in sqlConnection.Query<FileSyncCacheDirectoryDB>(query))
            {
                output.Add(new FileSyncCacheDirectory(dataContext, fileSyncCacheDirectoryDB));
            }

            return output;
        }

        /// <summary>
        /// Never returns null: an unknown ID yields an unsaved object carrying that ID.
        /// </summary>
        public async Task<IFileSyncCacheDirectory> GetByID(Guid id)
        {
            return new FileSyncCacheDirectory(dataContext, id);
        }
    }
}
