/*
 * Creates and finds FileSyncFolderConstant objects over the FileSyncFolderConstantDB table. The
 * listing and name lookups run their own queries and wrap each row with the constructor that marks
 * it as already stored, while GetByID leaves the query to the FileSyncFolderConstant constructor.
 * Each method is declared async but runs its query synchronously before it returns.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenraTec.Models;
using RenraTec.Models.FileSync;


namespace BelroVan
{

	public class FileSyncFolderConstantRepository : IFileSyncFolderConstantRepository
	{
		CRDataContext dataContext;

		public FileSyncFolderConstantRepository(CRDataContext dataContext)
		{
			this.dataContext = dataContext;
		}

		/// <summary>
		/// The returned object wraps an empty row with no ID assigned. Set FileSyncFolderConstantID
		/// before calling Save or reading the ID.
		/// </summary>
		public IFileSyncFolderConstant CreateNew()
		{
			return new FileSyncFolderConstant(this.dataContext);
		}


		public async Task<List<IFileSyncFolderConstant>> FileSyncFolderConstants()
		{
			DatabaseWrapper Con = dataContext.FileSyncDatabase.getCon();

			List<IFileSyncFolderConstant> FileSyncFolderConstantList = new List<IFileSyncFolderConstant>();

			List<FileSyncFolderConstantDB> queryFileSyncFolderConstantDBs = new List<FileSyncFolderConstantDB>();
			string sql = "SELECT * FROM fileSyncFolderConstantDB";

			queryFileSyncFolderConstantDBs = Con.Query<FileSyncFolderConstantDB>(sql);

			foreach (FileSyncFolderConstantDB fileSyncFolderConstantDB in queryFileSyncFolderConstantDBs)
			{
				FileSyncFolderConstantList.Add(new FileSyncFolderConstant(this.dataContext, fileSyncFolderConstantDB));
			}

			return FileSyncFolderConstantList;
		}

		/// <summary>
		/// Never returns null. When no single row matches, the result has ExistsInDatabase false
		/// and only the ID filled in.
		/// </summary>
		public async Task<IFileSyncFolderConstant> GetByID(Guid id)
		{
			return new FileSyncFolderConstant(this.dataContext, id);
		}

		/// <summary>
		/// Returns the raw stored value of the first row with that name, or an empty string when
		/// none matches. If names are duplicated, which row comes first is not fixed, because the
		/// query has no ORDER BY.
		/// </summary>
		public async Task<string> GetFolderConstant(string ConstantName)
		{
			DatabaseWrapper Con = dataContext.FileSyncDatabase.getCon();

			List<FileSyncFolderConstantDB> queryFileSyncFolderConstantDBs = new List<FileSyncFolderConstantDB>();
			string sql = "SELECT * FROM FileSyncFolderConstantDB where folderConstantName=?";

			queryFileSyncFolderConstantDBs = Con.Query<FileSyncFolderConstantDB>(sql, ConstantName);

			if (queryFileSyncFolderConstantDBs != null && queryFileSyncFolderConstantDBs.Count > 0)
			{
				return queryFileSyncFolderConstantDBs[0].folderConstantValue;
			}
			else
			{
				return "";
			}

		}

		/// <summary>
		/// Runs the same lookup as GetFolderConstant but returns the wrapped row, and gives null
		/// instead of an empty string when the name is absent.
		/// </summary>
		public async Task<IFileSyncFolderConstant> GetFolderConstantByName(string ConstantName)
		{
			DatabaseWrapper Con = dataContext.FileSyncDatabase.getCon();

			List<FileSyncFolderConstantDB> queryFileSyncFolderConstantDBs = new List<FileSyncFolderConstantDB>();
			string sql = "SELECT * FROM FileSyncFolderConstantDB where folderConstantName=?";

			queryFileSyncFolderConstantDBs = Con.Query<FileSyncFolderConstantDB>(sql, ConstantName);

			if (queryFileSyncFolderConstantDBs != null && queryFileSyncFolderConstantDBs.Count > 0)
			{
				return new FileSyncFolderConstant(this.dataContext, queryFileSyncFolderConstantDBs[0]);
			}
			else
			{
				return null;
			}

		}

	}
}
