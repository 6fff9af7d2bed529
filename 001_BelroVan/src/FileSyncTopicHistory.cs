/*
 * Maps one row of the FileSyncTopicHistoryDB table onto typed properties, converting stored
 * strings to Guid and FilePathApp values and stored ticks to DateTime values or to fixed-format
 * strings. FileSyncTopicHistory is built blank, from a given row, or by loading an ID. Save,
 * FastInsert2 and FastInsert3 all go through SaveQuery, which updates the row when its ID is found
 * and inserts it otherwise. FileSyncTopicHistoryRepository creates and loads these objects,
 * deletes every history row, and finds all histories of a file's topic that share the path of the
 * file's own history entry, using the topic repository from the data context.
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
	/// Holds one FileSyncTopicHistoryDB row in memory; property setters change only that object
	/// until a save method writes it back.
	/// </summary>
	public class FileSyncTopicHistory : IFileSyncTopicHistory, IBaseRow_FastUpdate, IBaseRow_FastUpdate3
	{
		public Guid UniqueRowID
		{
			get
			{
				return _UniqueRowID;
			}
		}
		/// <summary>
		/// Generated for each instance and never stored, so it identifies this object, not the
		/// database row.
		/// </summary>
		Guid _UniqueRowID = Guid.NewGuid();

		CRDataContext dataContext;
		FileSyncTopicHistoryDB fileSyncTopicHistoryDB;
		bool _ExistsInDatabase;
		bool _FastInsertIgnoreMode;
		
		public FileSyncTopicHistory(CRDataContext dataContext)
		{
			this.dataContext = dataContext;
			this.fileSyncTopicHistoryDB = new FileSyncTopicHistoryDB();
		}

		/// <summary>
		/// Takes the given row as already persisted without checking the database.
		/// </summary>
		public FileSyncTopicHistory(CRDataContext dataContext, FileSyncTopicHistoryDB fileSyncTopicHistoryDB)
		{
			this.dataContext = dataContext;
			this.fileSyncTopicHistoryDB = fileSyncTopicHistoryDB;
			this._ExistsInDatabase = true;
		}
		public FileSyncTopicHistory(CRDataContext dataContext, Guid fileSyncTopicHistoryID)
		{
			this.dataContext = dataContext;
			List<FileSyncTopicHistoryDB> query_fileSyncTopicHistoryDB = dataContext.FileSyncDatabase.getCon().Query<FileSyncTopicHistoryDB>("select * from FileSyncTopicHistoryDB where fileSyncTopicHistoryID=?", fileSyncTopicHistoryID.ToString());
			// Only a single match is loaded; zero or duplicate rows give a fresh, unsaved row.
			if (query_fileSyncTopicHistoryDB.Count == 1)
			{
				this.fileSyncTopicHistoryDB = query_fileSyncTopicHistoryDB[0];
				this._ExistsInDatabase = true;
				return;
			}

			this.fileSyncTopicHistoryDB = new FileSyncTopicHistoryDB();
			this.fileSyncTopicHistoryDB.fileSyncTopicHistoryID = this.FileSyncTopicHistoryID.ToString();
			this._ExistsInDatabase = false;
		}



		public bool Active { get { return fileSyncTopicHistoryDB.active; } set { fileSyncTopicHistoryDB.active = value; } }

		public Guid ContactID { get { return new Guid(fileSyncTopicHistoryDB.contactID); } set { fileSyncTopicHistoryDB.contactID = value.ToString(); } }
		public string ContactName { get { return fileSyncTopicHistoryDB.contactName; } set { fileSyncTopicHistoryDB.contactName = value; } }

		/// <summary>
		/// Builds a DateTime of unspecified kind from the raw ticks and formats it with a fixed
		/// pattern and the en-US culture, so the text does not depend on the machine's culture.
		/// </summary>
		public string DateChangedString { get { DateTime thisDate = new DateTime(fileSyncTopicHistoryDB.dateChangedTicks); return thisDate.ToString("yyyy-MM-dd HH:mm:ss.fff", System.Globalization.CultureInfo.CreateSpecificCulture("en-US")); } }
		public long DateChangedTicks { get { return fileSyncTopicHistoryDB.dateChangedTicks; } set { fileSyncTopicHistoryDB.dateChangedTicks = value; } }
		/// <summary>
		/// The getter labels the ticks as UTC, but the setter stores value.Ticks without
		/// converting, so callers must pass UTC times for the round trip to stay correct.
		/// </summary>
		public DateTime DateCreated { get { return new DateTime(fileSyncTopicHistoryDB.dateCreatedTicks, DateTimeKind.Utc); } set { fileSyncTopicHistoryDB.dateCreatedTicks = value.Ticks; } }
		public string DateCreatedString { get { DateTime thisDate = new DateTime(fileSyncTopicHistoryDB.dateCreatedTicks); return thisDate.ToString("yyyy-MM-dd HH:mm:ss.fff", System.Globalization.CultureInfo.CreateSpecificCulture("en-US")); } }
		public long DateCreatedTicks { get { return fileSyncTopicHistoryDB.dateCreatedTicks; } set { fileSyncTopicHistoryDB.dateCreatedTicks = value; } }
		
		public bool ExistsInDatabase { get { return _ExistsInDatabase; } set { _ExistsInDatabase = value; } }

		public bool FastInsertIgnoreMode { get { return _FastInsertIgnoreMode; } set { _FastInsertIgnoreMode = value; } }
		
		/// <summary>
		/// Shares dateChangedTicks with DateChangedTicks and DateChangedString, so setting any one
		/// of them changes all three.
		/// </summary>
		public DateTime FileDateChanged { get { return new DateTime(fileSyncTopicHistoryDB.dateChangedTicks, DateTimeKind.Utc); } set { fileSyncTopicHistoryDB.dateChangedTicks = value.Ticks; } }
		public string FileName { get { return fileSyncTopicHistoryDB.fileName; } set { fileSyncTopicHistoryDB.fileName = value; } }
		public FilePathApp FilePath { get { return new FilePathApp(fileSyncTopicHistoryDB.filePath); } set { fileSyncTopicHistoryDB.filePath = value.ToString(); } }
		public long FileSize { get { return fileSyncTopicHistoryDB.fileSize; } set { fileSyncTopicHistoryDB.fileSize = value; } }
		public Guid FileSyncTopicHistoryID { get { return new Guid(fileSyncTopicHistoryDB.fileSyncTopicHistoryID); } set { fileSyncTopicHistoryDB.fileSyncTopicHistoryID = value.ToString(); } }
		public Guid FileSyncTopicID { get { return new Guid(fileSyncTopicHistoryDB.fileSyncTopicID); } set { fileSyncTopicHistoryDB.fileSyncTopicID = value.ToString(); } }
		
		public bool IsDirectory { get { return fileSyncTopicHistoryDB.isDirectory; } set { fileSyncTopicHistoryDB.isDirectory = value; } }
		public bool NewHistory { get { return fileSyncTopicHistoryDB.newHistory; } set { fileSyncTopicHistoryDB.newHistory = value; } }
		public string Operation { get {return fileSyncTopicHistoryDB.operation; }set { fileSyncTopicHistoryDB.operation = value;} }
		public long OperationTimeStamp { get { return fileSyncTopicHistoryDB.opTimeStamp; } set { fileSyncTopicHistoryDB.opTimeStamp = value;} }
		/// <summary>
		/// The same ticks as OperationTimeStamp, read as a UTC DateTime.
		/// </summary>
		public DateTime OperationTimeStampDateTime { get { return new DateTime(OperationTimeStamp,DateTimeKind.Utc); } }
		public Guid OpGroup { get { return new Guid(fileSyncTopicHistoryDB.opGroup); } set { fileSyncTopicHistoryDB.opGroup = value.ToString(); } }
		public Guid PreviousFileSyncTopicHistoryID { get { return new Guid(fileSyncTopicHistoryDB.previousFileSyncTopicHistoryID); } set { fileSyncTopicHistoryDB.previousFileSyncTopicHistoryID = value.ToString(); } }
		public string SHA1checksum { get { return fileSyncTopicHistoryDB.sha1Checksum; } set { fileSyncTopicHistoryDB.sha1Checksum = value; } }

		#region Implement IBaseRow

		/// <summary>
		/// Runs synchronously and deletes by the current history ID while the in-memory values
		/// stay, so a later Save inserts the row again.
		/// </summary>
		public async Task Delete()
		{
			dataContext.FileSyncDatabase.getCon().Query<FileSyncTopicHistoryDB>("delete from FileSyncTopicHistoryDB where fileSyncTopicHistoryID=?", fileSyncTopicHistoryDB.fileSyncTopicHistoryID);
			_ExistsInDatabase = false;
		}

 
		public async Task Save()
		{
			this.SaveQuery();
		}

		#endregion Implement IBaseRow

		#region Implement IBaseRow

		/// <summary>
		/// Writes the row with select-then-write: a lookup returning 0 rows or null inserts, and
		/// anything else updates; ExistsInDatabase is then true.
		/// </summary>
		private void SaveQuery()
		{
			DatabaseWrapper databaseWrapper = dataContext.FileSyncDatabase.getCon();
			bool update = false;

			List<FileSyncTopicHistoryDB> query_fileSyncTopicHistoryDB = databaseWrapper.Query<FileSyncTopicHistoryDB>("select * from FileSyncTopicHistoryDB where fileSyncTopicHistoryID=?", fileSyncTopicHistoryDB.fileSyncTopicHistoryID);
			if (query_fileSyncTopicHistoryDB != null)
			{
				if (query_fileSyncTopicHistoryDB.Count > 0)
				{
					databaseWrapper.Update(fileSyncTopicHistoryDB, fileSyncTopicHistoryDB.GetType());
					update = true;
				}
			}
			if (!update) databaseWrapper.Insert(fileSyncTopicHistoryDB, fileSyncTopicHistoryDB.GetType());
			_ExistsInDatabase = true;

		}

		#endregion Implement IBaseRow


		#region IBaseRow_FastUpdate

		public string TableName { get { return "FileSyncTopicHistoryDB"; } }

		/// <summary>
		/// Ordering depends only on the table name, so all history rows compare as equal to each
		/// other.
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
		/// The command wrapper and flag are ignored; each call does a separate lookup and write
		/// through SaveQuery.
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
	/// Hands out FileSyncTopicHistory objects bound to the data context it was given.
	/// </summary>
	public class FileSyncTopicHistoryRepository : IFileSyncTopicHistoryRepository
	{
		CRDataContext dataContext;

		public FileSyncTopicHistoryRepository(CRDataContext dataContext)
		{
			this.dataContext = dataContext;
		}

		#region IFileSyncTopicHistoryRepository
		/// <summary>
		/// Returns a blank, unsaved history whose ID fields are still unset.
		/// </summary>
		public IFileSyncTopicHistory CreateNew()
		{
			return new FileSyncTopicHistory(dataContext);
		}

		/// <summary>
		/// Loads the history entry the file points to, and if it exists, loads the file's topic and
		/// all of that topic's histories, then keeps those whose path equals the entry's path. For
		/// example, if a topic has five histories and two share the path, the result holds those
		/// two. A missing entry gives an empty list.
		/// </summary>
		public async Task<List<IFileSyncTopicHistory>> FileSyncTopicHistories(IFileSyncFile fileSyncFile)
		{
			List<IFileSyncTopicHistory> retval = new List<IFileSyncTopicHistory>();

			// ConfigureAwait(false) lets the rest of the method run without returning to the
			// caller's synchronization context.
			IFileSyncTopicHistory fileSyncTopicHistory = await GetByID(fileSyncFile.FileSyncTopicHistoryID).ConfigureAwait(false);
			if (fileSyncTopicHistory.ExistsInDatabase)
			{
				FilePathApp filePath = fileSyncTopicHistory.FilePath;

				IFileSyncTopicRepository fileSyncTopicRepository = dataContext.GetFileSyncTopicRepository();
				IFileSyncTopic fileSyncTopic = await fileSyncTopicRepository.GetByID(fileSyncFile.FileSyncTopicID).ConfigureAwait(false);
				List<IFileSyncTopicHistory> allTopics = await fileSyncTopicRepository.GetFileSyncTopicHistories(fileSyncTopic).ConfigureAwait(false);

				// Both sides are cast to ExtendableString, so the match follows that type's
				// equality operator rather than comparing FilePathApp instances.
				retval = allTopics.Where(fsth => (ExtendableString)fsth.FilePath == (ExtendableString)filePath).ToList();
			}
			return retval;
		}

		/// <summary>
		/// Never returns null; a missing ID yields a fresh object with ExistsInDatabase false, so
		/// callers test that flag.
		/// </summary>
		public async Task<IFileSyncTopicHistory> GetByID(Guid id)
		{
			return new FileSyncTopicHistory(dataContext, id);
		}

		public async Task DeleteAllFileSyncTopicHistories()
		{
			// Removes the history rows of every topic at once.
			dataContext.FileSyncDatabase.getCon().Query<FileSyncTopicHistoryDB>("delete from FileSyncTopicHistoryDB");
		}


		#endregion

	}
}
