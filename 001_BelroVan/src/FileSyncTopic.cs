/*
 * Maps one row of the FileSyncTopicDB table, and the topic's excluded directories, onto typed
 * objects in the file-sync database. FileSyncTopic holds a single row object, which it starts
 * blank, takes as given or loads by ID. Its properties read and write that row directly, turning
 * stored strings into Guid or FilePathApp values. Save, FastInsert2 and FastInsert3 all end in
 * SaveQuery, which looks the row up by ID and then updates or inserts it.
 * FileSyncTopicDirectoryExclusionRepository runs SQL against filesynctopicdirectoryexclusiondb,
 * lowercasing paths on add, remove and lookup, and it logs and swallows any exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using BelroVan;
using RenraTec;
using RenraTec.Models;
using RenraTec.Models.FileSync;
using RenraTec.Helper;
namespace BelroVan
{
	/// <summary>
	/// Holds one FileSyncTopicDB row in memory; nothing reaches the database until Save,
	/// FastInsert2 or FastInsert3 runs, and reads only change through Reload or a constructor.
	/// </summary>
	public class FileSyncTopic : IFileSyncTopic, IBaseRow_FastUpdate, IBaseRow_FastUpdate3
	{
		public Guid UniqueRowID
		{
			get
			{
				return _UniqueRowID;
			}
		}
		/// <summary>
		/// Generated for each instance and never stored in the row, so two objects loaded for the
		/// same topic have different UniqueRowIDs.
		/// </summary>
		Guid _UniqueRowID = Guid.NewGuid();

		CRDataContext dataContext;
		FileSyncTopicDB fileSyncTopicDB;
		/// <summary>
		/// Stays false for a blank row; it becomes true when a row is adopted, found by ID,
		/// reloaded or saved, and false again after Delete.
		/// </summary>
		bool _ExistsInDatabase;

		/// <summary>
		/// Starts a blank row, so the caller must set FileSyncTopicID before saving, because
		/// SaveQuery and Delete both key on it.
		/// </summary>
		public FileSyncTopic(CRDataContext dataContext)
		{
			this.dataContext = dataContext;
			this.fileSyncTopicDB = new FileSyncTopicDB();
		}
		/// <summary>
		/// Takes the given row as already persisted without checking the database.
		/// </summary>
		public FileSyncTopic(CRDataContext dataContext, FileSyncTopicDB fileSyncTopicDB)
		{
			this.dataContext = dataContext;
			this.fileSyncTopicDB = fileSyncTopicDB;
			this._ExistsInDatabase = true;
		}
		public FileSyncTopic(CRDataContext dataContext, Guid fileSyncTopicID)
		{
			this.dataContext = dataContext;
			List<FileSyncTopicDB> query_fileSyncTopicDB = dataContext.FileSyncDatabase.getCon().Query<FileSyncTopicDB>("select * from FileSyncTopicDB where fileSyncTopicID=?", fileSyncTopicID.ToString());
			// Only exactly one match is accepted; zero matches or duplicate IDs fall through to a
			// fresh, unsaved row.
			if (query_fileSyncTopicDB.Count == 1)
			{
				this.fileSyncTopicDB = query_fileSyncTopicDB[0];
				this._ExistsInDatabase = true;
				return;
			}
			this.fileSyncTopicDB = new FileSyncTopicDB();
			this.fileSyncTopicDB.fileSyncTopicID = this.FileSyncTopicID.ToString();
			this._ExistsInDatabase = false;
		}

		public bool Active { get { return fileSyncTopicDB.active; } set { fileSyncTopicDB.active = value; } }
		public bool CanDelete { get { return fileSyncTopicDB.canDelete; } set { fileSyncTopicDB.canDelete = value; } }
		public bool CanRead { get { return fileSyncTopicDB.canRead; } set { fileSyncTopicDB.canRead = value; } }
		public bool CanWrite { get { return fileSyncTopicDB.canWrite; } set { fileSyncTopicDB.canWrite = value; } }
		/// <summary>
		/// Each Guid getter parses the stored string on every read, and new Guid throws
		/// FormatException if that string is malformed.
		/// </summary>
		public Guid CompanyID { get { return new Guid(fileSyncTopicDB.companyID); } set { fileSyncTopicDB.companyID = value.ToString(); } }
		public string Description { get { return fileSyncTopicDB.description; } set { fileSyncTopicDB.description = value; } }
		public bool ExistsInDatabase { get { return _ExistsInDatabase; } set { _ExistsInDatabase = value; } }

		public Guid FarmID { get { return new Guid(fileSyncTopicDB.farmID); } set { fileSyncTopicDB.farmID = value.ToString(); } }
		public Guid FieldID { get { return new Guid(fileSyncTopicDB.fieldID); } set { fileSyncTopicDB.fieldID = value.ToString(); } }
		public Guid FileSyncTopicID { get { return new Guid(fileSyncTopicDB.fileSyncTopicID); } set { fileSyncTopicDB.fileSyncTopicID = value.ToString(); } }
		public bool FiltersChanged { get { return fileSyncTopicDB.filtersChanged; } set { fileSyncTopicDB.filtersChanged = value; } }
		public string FolderLocation { get { return fileSyncTopicDB.folderLocation; } set { fileSyncTopicDB.folderLocation = value; } }
		/// <summary>
		/// A new FilePathApp is built on every read, while the setter stores only its string form.
		/// </summary>
		public FilePathApp FolderPath { get { return new FilePathApp(fileSyncTopicDB.folderPath); } set { fileSyncTopicDB.folderPath = value.ToString(); } }

		public bool IsOwner { get { return fileSyncTopicDB.isOwner; } set { fileSyncTopicDB.isOwner = value; } }
		public string LastTopicHistoryVersion { get { return fileSyncTopicDB.lastTopicHistoryVersion; } set { fileSyncTopicDB.lastTopicHistoryVersion = value; } }
		public string LastArchiveHistoryVersion { get { return fileSyncTopicDB.lastArchiveHistoryVersion; } set { fileSyncTopicDB.lastArchiveHistoryVersion = value; } }
		public bool Locked { get { return fileSyncTopicDB.locked; } set { fileSyncTopicDB.locked = value; } }
		public bool MoveToFolderError { get { return fileSyncTopicDB.moveToFolderError; } set { fileSyncTopicDB.moveToFolderError = value; } }
		public string MoveToFolderErrorMessage { get { return fileSyncTopicDB.moveToFolderErrorMessage; } set { fileSyncTopicDB.moveToFolderErrorMessage = value; } }
		public FilePathApp MoveToFolderPath { get { return new FilePathApp(fileSyncTopicDB.moveToFolderPath); } set { fileSyncTopicDB.moveToFolderPath = value.ToString(); } }
		public bool NewTopic { get { return fileSyncTopicDB.newTopic; } set { fileSyncTopicDB.newTopic = value; } }
		public string ParentObjectType { get { return fileSyncTopicDB.parentObjectType; } set { fileSyncTopicDB.parentObjectType = value; } }
		public Guid ParentTopicID { get { return new Guid(fileSyncTopicDB.parentTopicID); } set { fileSyncTopicDB.parentTopicID = value.ToString(); } }
		public string PathRelativeToParent { get { return fileSyncTopicDB.pathRelativeToParent; } set { fileSyncTopicDB.pathRelativeToParent = value; } }
		public long TopicChangedTicks { get { return fileSyncTopicDB.topicChangedTicks; } set { fileSyncTopicDB.topicChangedTicks = value; } }
		
		public string TopicType { get { return fileSyncTopicDB.topicType; } set { fileSyncTopicDB.topicType = value; } }


		#region Implement IBaseRow

		/// <summary>
		/// Runs synchronously despite being async, and removes the row by its current ID while
		/// leaving the in-memory values intact, so a later Save inserts the row again.
		/// </summary>
		public async Task Delete()
		{
			dataContext.FileSyncDatabase.getCon().Query<FileSyncTopicDB>("delete from FileSyncTopicDB where fileSyncTopicID=?", fileSyncTopicDB.fileSyncTopicID);
			_ExistsInDatabase = false;
		}

		/// <summary>
		/// Re-reads the row by its stored ID and returns true even when the row is gone, so callers
		/// must check ExistsInDatabase to tell the two cases apart.
		/// </summary>
		public async Task<bool> Reload()
		{
			DatabaseWrapper databaseWrapper = dataContext.FileSyncDatabase.getCon();
			string luid=fileSyncTopicDB.fileSyncTopicID;

			List<FileSyncTopicDB> query_fileSyncTopicDB = databaseWrapper.Query<FileSyncTopicDB>("select * from FileSyncTopicDB where fileSyncTopicID=?", luid);
			if (query_fileSyncTopicDB.Count == 1)
			{
				this.fileSyncTopicDB = query_fileSyncTopicDB[0];
				this._ExistsInDatabase = true;
			}
			else
			{
				this.fileSyncTopicDB = new FileSyncTopicDB();
				this.fileSyncTopicDB.fileSyncTopicID = this.FileSyncTopicID.ToString();
				this._ExistsInDatabase = false;
			}

			return true;
		}


		public async Task Save()
		{
			this.SaveQuery();
		}

		#endregion Implement IBaseRow

		#region Implement IBaseRow

		/// <summary>
		/// Upserts by select-then-write: a lookup returning 0 rows (or null) leads to Insert, and
		/// one or more rows leads to Update of this object's row, after which ExistsInDatabase is
		/// true in either case.
		/// </summary>
		private void SaveQuery()
		{
			DatabaseWrapper databaseWrapper = dataContext.FileSyncDatabase.getCon();
			bool update = false;

			List<FileSyncTopicDB> query_fileSyncTopicDB = databaseWrapper.Query<FileSyncTopicDB>("select * from FileSyncTopicDB where fileSyncTopicID=?", fileSyncTopicDB.fileSyncTopicID);
			if (query_fileSyncTopicDB != null)
			{
				if (query_fileSyncTopicDB.Count > 0)
				{
					databaseWrapper.Update(fileSyncTopicDB, fileSyncTopicDB.GetType());
					update = true;
				}
			}
			if (!update) databaseWrapper.Insert(fileSyncTopicDB, fileSyncTopicDB.GetType());
			_ExistsInDatabase = true;

		}

		#endregion Implement IBaseRow


		#region IBaseRow_FastUpdate

		/// <summary>
		/// A fixed table name, used only for ordering in the CompareTo overloads.
		/// </summary>
		public string TableName { get { return "FileSyncTopicDB"; } }

		/// <summary>
		/// Orders rows by table name with a logical string comparison, so any two FileSyncTopic
		/// instances compare as equal.
		/// </summary>
		public int CompareTo(IBaseRow_FastUpdate baserow2)
		{
			return StringLogicalComparer.Compare(TableName, baserow2.TableName);
		}
		public int CompareTo(IBaseRow_FastUpdate3 baserow2)
		{
			return StringLogicalComparer.Compare(TableName, baserow2.TableName);
		}

		#endregion IBaseRow_FastUpdate

		#region IBaseRow_FastUpdate2

		/// <summary>
		/// Ignores both the command wrapper and the flag and runs the same per-row lookup and write
		/// as Save.
		/// </summary>
		public void FastInsert2(ICommandWrapper commandWrapper, bool ReuseCommand)
		{
			this.SaveQuery();
		}

		#endregion IBaseRow_FastUpdate2

		#region IBaseRow_FastUpdate3

		public void FastInsert3(ICommandWrapper commandWrapper, bool CreateParameters)
		{
			this.SaveQuery();
		}

		#endregion IBaseRow_FastUpdate3

	}

	/// <summary>
	/// Stores exclusions as (topic ID, path) pairs with no object cache, so every call is a fresh
	/// query.
	/// </summary>
	public class FileSyncTopicDirectoryExclusionRepository : IFileSyncTopicDirectoryExclusionRepository
	{
		CRDataContext crDataContext = null;

		public ICRDataContext DataContext
		{
			get
			{
				return crDataContext;
			}
		}

		/// <summary>
		/// Keeps the context only if it is a CRDataContext; any other ICRDataContext leaves
		/// crDataContext null.
		/// </summary>
		public FileSyncTopicDirectoryExclusionRepository(ICRDataContext dataContext)
		{
			crDataContext = null;
			if (dataContext is CRDataContext)
			{
				crDataContext = (CRDataContext)dataContext;
			}
		}




		#region IFileSyncTopicDirectoryExclusionRepository

		/// <summary>
		/// Returns the paths exactly as stored, which are lowercase when they were added through
		/// AddDirectoryExclusion; on an exception it logs the error and returns whatever entries
		/// were collected before the failure.
		/// </summary>
		public async Task<List<FileSyncTopicDirectoryExclusion>> GetExclusions(IFileSyncTopic fileSyncTopic)
		{
			List<FileSyncTopicDirectoryExclusion> retval = new List<FileSyncTopicDirectoryExclusion>();
			try
			{
				foreach (FileSyncTopicDirectoryExclusionDB eDB in crDataContext.FileSyncDatabase.getCon().Query<FileSyncTopicDirectoryExclusionDB>("select filesynctopicid,filepath from filesynctopicdirectoryexclusiondb where filesynctopicid=?", fileSyncTopic.FileSyncTopicID.ToString()))
				{
					retval.Add(new FileSyncTopicDirectoryExclusion(new Guid(eDB.filesynctopicid), eDB.filepath));
				}
			}
			catch (Exception Ex)
			{
				crDataContext.Logger.Error("FileSyncTopicDirectoryExclusionRepository-->GetExclusions Error:" + Ex.ToString());
			}
			return retval;
		}

		public async Task AddDirectoryExclusion(IFileSyncTopic fileSyncTopic, string filePath)
		{
			// Lowercasing here, in RemoveDirectoryExclusion and in IsExcluded keeps matching
			// case-insensitive, because all three compare the same lowered form.
			string lowerFilePath = filePath.ToLower();
			try
			{
				// OR IGNORE makes the insert skip silently, rather than fail, when it hits a
				// constraint on the table.
				crDataContext.FileSyncDatabase.getCon().Query<FileSyncTopicDB>("INSERT OR IGNORE INTO filesynctopicdirectoryexclusiondb (filesynctopicid,filepath) VALUES (?,?);", fileSyncTopic.FileSyncTopicID.ToString(), lowerFilePath);
			}
			catch (Exception Ex)
			{
				crDataContext.Logger.Error("FileSyncTopicDirectoryExclusionRepository-->AddDirectoryExclusion Error:" + Ex.ToString());
			}
		}

		public async Task RemoveDirectoryExclusion(IFileSyncTopic fileSyncTopic, string filePath)
		{
			string lowerFilePath = filePath.ToLower();
			try
			{
				// Removes only the entry whose path matches exactly; entries for subdirectories of
				// that path remain.
				crDataContext.FileSyncDatabase.getCon().Query<FileSyncTopicDB>("DELETE FROM filesynctopicdirectoryexclusiondb WHERE filesynctopicid=? AND filepath=?", fileSyncTopic.FileSyncTopicID.ToString(), lowerFilePath);
			}
			catch (Exception Ex)
			{
				crDataContext.Logger.Error("FileSyncTopicDirectoryExclusionRepository-->RemoveDirectoryExclusion Error:" + Ex.ToString());
			}
		}

		/// <summary>
		/// An exact string match on topic and lowered path, so a file inside an excluded directory
		/// is reported only if the caller passes the directory path itself; any exception yields
		/// false.
		/// </summary>
		public async Task<bool> IsExcluded(IFileSyncTopic fileSyncTopic, string filePath)
		{
			string lowerFilePath = filePath.ToLower();
			bool retval = false;
			try
			{
				List<FileSyncTopicDirectoryExclusionDB> eDB = crDataContext.FileSyncDatabase.getCon().Query<FileSyncTopicDirectoryExclusionDB>("select filesynctopicid,filepath from filesynctopicdirectoryexclusiondb where filesynctopicid=? AND filepath=?", fileSyncTopic.FileSyncTopicID.ToString(), lowerFilePath);
				if ((eDB != null) && (eDB.Count > 0))
				{
					retval = true;
				}

			}
			catch (Exception Ex)
			{
				crDataContext.Logger.Error("FileSyncTopicDirectoryExclusionRepository-->IsExcluded Error:" + Ex.ToString());
			}
			return retval;
		}

		public async Task ClearAllDirectoryExclusions()
		{
			try
			{
				// Deletes exclusions for every topic, not just one.
				crDataContext.FileSyncDatabase.getCon().Query<FileSyncTopicDB>("DELETE FROM filesynctopicdirectoryexclusiondb");
			}
			catch (Exception Ex)
			{
				crDataContext.Logger.Error("FileSyncTopicDirectoryExclusionRepository-->ClearAllDirectoryExclusions Error:" + Ex.ToString());
			}
		}
		#endregion
	}

}
