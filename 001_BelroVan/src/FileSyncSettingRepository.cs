/*
 * Creates and finds FileSyncSetting objects over the FileSyncSettingDB table. FileSyncSettings
 * reads that table as holding one settings row.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenraTec.Models;
using RenraTec.Models.FileSync;

namespace BelroVan
{
	public class FileSyncSettingRepository : IFileSyncSettingRepository
	{
		CRDataContext dataContext;

		public FileSyncSettingRepository(CRDataContext dataContext)
		{
			this.dataContext = dataContext;
		}

		public IFileSyncSetting CreateNew()
		{
			return new FileSyncSetting(this.dataContext);
		}


		/// <summary>
		/// Returns the first row, or null on an empty table. Unlike
		/// FileSyncSavedStatusRepository.Get it does not create a row, so callers must handle null.
		/// </summary>
		public async Task<IFileSyncSetting> FileSyncSettings()
		{
			DatabaseWrapper Con = dataContext.FileSyncDatabase.getCon();

			List<FileSyncSettingDB> queryFileSyncSettingDBs = new List<FileSyncSettingDB>();
			string sql = "SELECT * FROM FileSyncSettingDB ";

			queryFileSyncSettingDBs = Con.Query<FileSyncSettingDB>(sql);

			if(queryFileSyncSettingDBs.Count > 0)
			{
				return new FileSyncSetting(this.dataContext, queryFileSyncSettingDBs[0]);
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Never returns null. An unknown ID yields an unsaved object with ExistsInDatabase false.
		/// </summary>
		public async Task<IFileSyncSetting> GetByID(Guid id)
		{
			return new FileSyncSetting(this.dataContext, id);
		}



	}
}
