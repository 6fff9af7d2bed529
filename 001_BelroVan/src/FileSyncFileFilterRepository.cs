/*
 * Creates and loads FileSyncFileFilter wrappers over the file sync database held by a
 * CRDataContext. CreateNew returns a filter that is not yet stored, FileSyncFileFilters reads
 * every row, and GetByID looks up a single row.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using RenraTec.Models.FileSync;

namespace BelroVan
{
    public class FileSyncFileFilterRepository: IFileSyncFileFilterRepository
    {
        private CRDataContext dataContext;

        public FileSyncFileFilterRepository(CRDataContext dataContext)
        {
            this.dataContext = dataContext;
        }

        public override RenraTec.Models.ICRDataContext DataContext => this.dataContext;

        public override IFileSyncFileFilter CreateNew()
        {
            return new FileSyncFileFilter(dataContext);
        }

        public override async Task<List<IFileSyncFileFilter>> FileSyncFileFilters()
        {
            var con = dataContext.FileSyncDatabase.getCon();
            List<IFileSyncFileFilter> FileSyncFileFilters = new List<IFileSyncFileFilter>();
            var results = new List<FileSyncFileFilterDB>();
            var query = "SELECT * FROM FileSyncFileFilterDB";
            // The query has no WHERE or ORDER BY, so every stored filter comes back in no imposed
            // order, each one marked as existing.
            foreach (FileSyncFileFilterDB o in con.Query<FileSyncFileFilterDB>(query))
            {
                FileSyncFileFilters.Add(new FileSyncFileFilter(dataContext, o));
            }
            return FileSyncFileFilters;
        }

        /// <summary>
        /// Never returns null. A missing ID yields an unsaved blank filter, which callers can
        /// detect through ExistsInDatabase.
        /// </summary>
        public override async Task<IFileSyncFileFilter> GetByID(Guid id)
        {
            return new FileSyncFileFilter(dataContext, id);
        }
    }
}
