/*
 * Gives access to the file sync saved status, treating FileSyncSavedStatusDB as a table with a
 * single row.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenraTec.Models;
using RenraTec.Models.FileSync;

namespace BelroVan
{
	public class FileSyncSavedStatusRepository : IFileSyncSavedStatusRepository
	{
		CRDataContext dataContext;

		public FileSyncSavedStatusRepository(CRDataContext dataContext)
		{
			this.dataContext = dataContext;
		}

		public IFileSyncSavedStatus CreateNew()
		{
			return new FileSyncSavedStatus (this.dataContext);
		}


		/// <summary>
		/// Returns the first row found. On an empty table it creates a status with a fresh empty
		/// row, saves it so later calls find it, and returns it. If there are several rows, which
		/// one comes first is not fixed, because the query has no ORDER BY.
		/// </summary>
		public async Task<IFileSyncSavedStatus> Get()
		{
			DatabaseWrapper Con = dataContext.FileSyncDatabase.getCon();

			List<FileSyncSavedStatusDB> queryFileSyncSavedStatusDBs = new List<FileSyncSavedStatusDB>();
			string sql = "SELECT * FROM FileSyncSavedStatusDB ";

			queryFileSyncSavedStatusDBs = Con.Query<FileSyncSavedStatusDB>(sql);

			if(queryFileSyncSavedStatusDBs.Count > 0)
			{
				return new FileSyncSavedStatus(this.dataContext, queryFileSyncSavedStatusDBs[0]);
			}
			else
			{
				FileSyncSavedStatus newFileSyncSavedStatus = new FileSyncSavedStatus(dataContext);

				await newFileSyncSavedStatus.Save();

				return newFileSyncSavedStatus;
			}

			
		}

	}
}
