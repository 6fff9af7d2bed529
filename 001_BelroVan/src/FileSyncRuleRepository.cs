/*
 * Creates and queries FileSyncRule objects, grouping rules by type string: DirectoryNameExclusion,
 * DirectoryPathExclusion, FileExtensionExclusion, FileNameExclusion and FilePathExclusion. The
 * public lookups are thin wrappers that pass one of these strings either to GetRulesByType, which
 * returns wrapped rule objects, or to GetExclusionsByType, which returns only their details text.
 * CreateStandardRules seeds three locked rules under fixed GUIDs and can be run repeatedly without
 * duplicating them. The async methods run their queries synchronously.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenraTec.Models;
using RenraTec.Models.FileSync;


namespace BelroVan
{
	public class FileSyncRuleRepository : IFileSyncRuleRepository
	{
		CRDataContext dataContext;

		public FileSyncRuleRepository(CRDataContext dataContext)
		{
			this.dataContext = dataContext;
		}

		public IFileSyncRule CreateNew()
		{
			return new FileSyncRule(this.dataContext);
		}


		public async Task<List<IFileSyncRule>> FileSyncDirectoryNameExclusionRules()
		{			
			return GetRulesByType("DirectoryNameExclusion");			
		}

		public async Task<List<string>> FileSyncDirectoryNameExclusions()
		{
			return GetExclusionsByType("DirectoryNameExclusion");
		}

		public async Task<List<string>> FileSyncDirectoryPathExclusions()
		{
			return GetExclusionsByType("DirectoryPathExclusion");
		}

		public async Task<List<IFileSyncRule>> FileSyncFileExtensionExclusionRules()
		{
			return GetRulesByType("FileExtensionExclusion");
		}

		/// <summary>
		/// Each rule is built with the constructor that marks it as stored, so a caller can edit
		/// and save it, or delete it, directly. A type with no rows yields an empty list, not null.
		/// </summary>
		private List<IFileSyncRule> GetRulesByType(string fileSyncRuleType)
		{
			DatabaseWrapper Con = dataContext.FileSyncDatabase.getCon();

			List<IFileSyncRule> FileSyncRuleList = new List<IFileSyncRule>();

			List<FileSyncRuleDB> queryFileSyncRuleDBs = new List<FileSyncRuleDB>();
			string sql = "SELECT * FROM FileSyncRuleDB WHERE fileSyncRuleType=?";

			queryFileSyncRuleDBs = Con.Query<FileSyncRuleDB>(sql, fileSyncRuleType);

			foreach (FileSyncRuleDB fileSyncRuleDB in queryFileSyncRuleDBs)
			{
				FileSyncRuleList.Add(new FileSyncRule(this.dataContext, fileSyncRuleDB));
			}

			return FileSyncRuleList;
		}

		public async Task<List<string>> FileSyncFileExtensionExclusions()
		{
			return GetExclusionsByType("FileExtensionExclusion");
		}

		public async Task<List<string>> FileSyncFileNameExclusions()
		{
			return GetExclusionsByType("FileNameExclusion");
		}

		public async Task<List<string>> FileSyncFilePathExclusions()
		{
			return GetExclusionsByType("FilePathExclusion");
		}

		public async Task<IFileSyncRule> GetByID(Guid id)
		{
			return new FileSyncRule(this.dataContext, id);
		}

		/// <summary>
		/// Returns just the details text of each matching rule, for example ".crlock" for the lock
		/// file rule seeded below. The order follows the query, which has no ORDER BY.
		/// </summary>
		private List<string> GetExclusionsByType(string fileSyncRuleType)
		{
			List<string> fileSyncRuleDetails = new List<string>();

			DatabaseWrapper Con = dataContext.FileSyncDatabase.getCon();

			string sql = "SELECT * FROM FileSyncRuleDB WHERE fileSyncRuleType=?";

			List<FileSyncRuleDB> queryFileSyncRuleDBs = new List<FileSyncRuleDB>();

			queryFileSyncRuleDBs = Con.Query<FileSyncRuleDB>(sql, fileSyncRuleType);

			foreach (FileSyncRuleDB fileSyncRuleDB in queryFileSyncRuleDBs)
			{
				fileSyncRuleDetails.Add(fileSyncRuleDB.fileSyncRuleDetails);
			}
						
			return fileSyncRuleDetails;
		}

		/// <summary>
		/// Each rule is first loaded by its fixed GUID and written only when that ID is absent. A
		/// second run therefore adds nothing, and an existing row with one of these IDs keeps
		/// whatever type and details it already has.
		/// </summary>
		async public Task CreateStandardRules()
		{
			// Create Directory Name Exclusion rules
			// DB exclusion rule
			Guid _DBExclusionRuleId = new Guid("3E8038E9-DA3E-45B0-80B3-8245FEABE846");
			FileSyncRule dbExclusionRule = new FileSyncRule(this.dataContext, _DBExclusionRuleId);
			if (!dbExclusionRule.ExistsInDatabase)
			{
				dbExclusionRule.FileSyncRuleID = _DBExclusionRuleId;
				dbExclusionRule.FileSyncRuleType = "DirectoryNameExclusion";
				// This rule, of type DirectoryNameExclusion with details "_DB", appears in the
				// list returned by FileSyncDirectoryNameExclusions.
				dbExclusionRule.FileSyncRuleDetails = "_DB";
				dbExclusionRule.Locked = true;
				await dbExclusionRule.Save();
			}

			
			// Create File Extension Exclusion rules
			// Lock file exclusion rule
			Guid _fileSyncLock = new Guid("9108DC31-9561-4C03-9C44-3DEA5113CBAF");
			// The saves happen one after another, and each is awaited before the next rule is
			// looked up.
			FileSyncRule fileSyncLock = new FileSyncRule(this.dataContext, _fileSyncLock);
			if (!fileSyncLock.ExistsInDatabase)
			{
				fileSyncLock.FileSyncRuleID = _fileSyncLock;
				fileSyncLock.FileSyncRuleType = "FileExtensionExclusion";
				fileSyncLock.FileSyncRuleDetails = ".crlock";
				fileSyncLock.Locked = true;
				await fileSyncLock.Save();
			}

			// Temp file exclusion rule
			Guid _fileSyncTempFile = new Guid("A148D68F-2678-4CF8-9330-19C98500A8E0");
			FileSyncRule fileSyncTempFile = new FileSyncRule(this.dataContext, _fileSyncTempFile);
			if (!fileSyncTempFile.ExistsInDatabase)
			{
				fileSyncTempFile.FileSyncRuleID = _fileSyncTempFile;
				fileSyncTempFile.FileSyncRuleType = "FileExtensionExclusion";
				fileSyncTempFile.FileSyncRuleDetails = ".crtemp";
				fileSyncTempFile.Locked = true;
				await fileSyncTempFile.Save();
			}

		}

	}
}
