/*
 * Keeps a set of named maintenance flags as rows of FileSyncMaintenanceFlagDB, with one column
 * holding the flag text. Callers can add a flag, test for it, and remove one flag or all of them.
 * Every statement, including inserts and deletes, is sent through Query and its result is
 * discarded.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RenraTec.Models;
using RenraTec.Models.FileSync;

namespace BelroVan
{
	public class FileSyncMaintenanceRepository : IFileSyncMaintenanceRepository
	{
		CRDataContext dataContext;

		public FileSyncMaintenanceRepository(CRDataContext dataContext)
		{
			this.dataContext = dataContext;
		}

		/// <summary>
		/// Returns true when at least one row holds exactly this flag text.
		/// </summary>
		public async Task<bool> MaintenanceFlagExists(string flag)
		{
			bool flagExists = false;

			DatabaseWrapper Con = dataContext.FileSyncDatabase.getCon();

			List<FileSyncMaintenanceFlagDB> FileSyncMaintenanceFlagList = new List<FileSyncMaintenanceFlagDB>();

			string sql = "SELECT * from FileSyncMaintenanceFlagDB where fileSyncMaintenanceFlag=?";

			FileSyncMaintenanceFlagList = Con.Query<FileSyncMaintenanceFlagDB>(sql, flag);
			if (FileSyncMaintenanceFlagList != null && FileSyncMaintenanceFlagList.Count > 0)
			{
				flagExists = true;
			}
			
			return flagExists;
		}

        public async Task AddMaintenanceFlag(string flag)
        {
			DatabaseWrapper Con = dataContext.FileSyncDatabase.getCon();

			// SQLite's INSERT OR IGNORE skips the row only when a constraint conflicts, so a
			// repeated flag is dropped only if the table makes that column unique.
			string sql = "INSERT OR IGNORE INTO FileSyncMaintenanceFlagDB(fileSyncMaintenanceFlag) VALUES (?);";

			Con.Query<FileSyncMaintenanceFlagDB>(sql, flag);

		}

		public async Task RemoveMaintenanceFlag(string flag)
		{
			DatabaseWrapper Con = dataContext.FileSyncDatabase.getCon();

			// Removes every row holding this text, so any duplicates are all deleted together.
			string sql = "DELETE FROM FileSyncMaintenanceFlagDB WHERE fileSyncMaintenanceFlag=?;";

			Con.Query<FileSyncMaintenanceFlagDB>(sql, flag);

		}

		public async Task RemoveAllMaintenanceFlags()
		{
			DatabaseWrapper Con = dataContext.FileSyncDatabase.getCon();
			
			string sql = "DELETE FROM FileSyncMaintenanceFlagDB;";

			Con.Query<FileSyncMaintenanceFlagDB>(sql);

		}

	}
}
