/*
 * Wraps one FileSyncSettingDB row of file sync settings, and reads, upserts and deletes it through
 * dataContext.FileSyncDatabase. The settings include the enabled and activated flags, the
 * auto-sync interval, maximum storage, parallel transfer counts and topic types. A constructor can
 * start an empty row, load one by ID, or adopt a queried row, and it sets _ExistsInDatabase to
 * match. Most properties pass straight through to row fields, but UseOldFiles and TopicSelection
 * return fixed values and ignore writes, and TopicTypes converts between a list and JSON text.
 * Nothing is written until Save or FastInsert2 runs.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenraTec.Models;
using RenraTec.Models.FileSync;
using RenraTec.Helper;

namespace BelroVan
{
	public class FileSyncSetting : IFileSyncSetting
	{
		CRDataContext dataContext;		
		FileSyncSettingDB fileSyncSettingDB;
		bool _ExistsInDatabase = false;

		public FileSyncSetting(CRDataContext dataContext)
		{
			this.dataContext = dataContext;
			fileSyncSettingDB = new FileSyncSettingDB();

		}

		public FileSyncSetting(CRDataContext dataContext, Guid fileSyncSettingID)
		{
			this.dataContext = dataContext;

			List<FileSyncSettingDB> fileSyncSettingList =
				dataContext.FileSyncDatabase.getCon().Query<FileSyncSettingDB>("select * from FileSyncSettingDB where fileSyncSettingID=?", fileSyncSettingID.ToString());

			// Exactly one match counts as found. None, or several, give a new unsaved row with the
			// requested ID.
			if (fileSyncSettingList.Count == 1)
			{
				this.fileSyncSettingDB = fileSyncSettingList[0];
				_ExistsInDatabase = true;
			}
			else
			{
				fileSyncSettingDB = new FileSyncSettingDB();
				fileSyncSettingDB.fileSyncSettingID = fileSyncSettingID.ToString();
				_ExistsInDatabase = false;
			}
		}

		/// <summary>
		/// Assumes the row came from a query, so it is marked as stored without a check.
		/// </summary>
		public FileSyncSetting(CRDataContext dataContext, FileSyncSettingDB fileSyncSettingDB)
		{
			this.dataContext = dataContext;
			this.fileSyncSettingDB = fileSyncSettingDB;
			_ExistsInDatabase = true;
		}

		#region Properties

		public bool Enabled
		{
			get{return fileSyncSettingDB.enabled;}
			set{fileSyncSettingDB.enabled = value;}
		}
	
		public Guid FileSyncSettingID
		{
			// Throws if the stored ID text is null or not in a valid GUID format.
			get{return new Guid(fileSyncSettingDB.fileSyncSettingID);}
			set{fileSyncSettingDB.fileSyncSettingID = value.ToString();}
		}
	
		public bool MinimizeCaching
		{
			get{return fileSyncSettingDB.minimizeCaching;}
			set{fileSyncSettingDB.minimizeCaching = value;}
		}

		public long MaxStorage
		{
			get {return fileSyncSettingDB.maxStorage; }
			set {fileSyncSettingDB.maxStorage = value; }
		}

		public bool AutoSync
		{
			get{return fileSyncSettingDB.autoSync;}
			set{fileSyncSettingDB.autoSync = value;}
		}
	
		public long AutoSyncInterval
		{
			get{return fileSyncSettingDB.autoSyncInterval;}
			set{fileSyncSettingDB.autoSyncInterval = value;}
		}

		/// <summary>
		/// Always returns false. Assigned values are discarded and never reach the row.
		/// </summary>
		public bool UseOldFiles
		{
			get {return false; }
			set {}
		}

		public bool Activated
		{
			get{return fileSyncSettingDB.activated;}
			set{fileSyncSettingDB.activated = value;}
		}
	
		public int NumberOfParallelUploads
		{
			// The stored field is cast to int on every read.
			get{return (int)fileSyncSettingDB.numberOfParallelUploads;}
			set{fileSyncSettingDB.numberOfParallelUploads = value;}
		}

		public int NumberOfParallelDownloads
		{
			get
			{ return (int)fileSyncSettingDB.numberOfParallelDownloads; }
			set
			{ fileSyncSettingDB.numberOfParallelDownloads = value; }
		}

		public bool ExistsInDatabase
		{
			get{return _ExistsInDatabase;}
			set{_ExistsInDatabase = value;}
		}


		public string DefaultFilterType
		{
			get { return fileSyncSettingDB.defaultFilterType; }
			set { fileSyncSettingDB.defaultFilterType = value;  }
		}

		public bool DefaultFiltersCreated
		{
			get { return fileSyncSettingDB.defaultFiltersCreated; }
			set { fileSyncSettingDB.defaultFiltersCreated = value; }
		}

		/// <summary>
		/// Each read deserializes a new list, so adding to or removing from the returned list does
		/// not change the stored value. Assign the whole list back to keep a change.
		/// </summary>
		public List<string> TopicTypes
		{
			get
			{
				List<string>  _topicTypes= new List<string>();

				// Empty text means there are no topic types. Text that fails to parse also leaves
				// the empty list, because the exception is swallowed.
				if(fileSyncSettingDB.topicTypesJson != ""){
				    try { 
					    _topicTypes = Newtonsoft.Json.JsonConvert.DeserializeObject<List<string>>(fileSyncSettingDB.topicTypesJson);
				     } 
				    catch { }
                }

				return _topicTypes;
			}
			set
			{
				// null is stored as empty text, so reading it back gives an empty list rather than
				// null. Assigning a list of "A" and "B" stores the JSON array text ["A","B"].
				if(value == null)
				{
					fileSyncSettingDB.topicTypesJson = "";
				}
				else
				{
					fileSyncSettingDB.topicTypesJson = Newtonsoft.Json.JsonConvert.SerializeObject(value);
				}

			}
			
		}

		public string TopicSelection
		{
			// Always returns "OnlySynched", and writes are ignored.
			get { return "OnlySynched";}
			set { }
		}

		#endregion Properties

		#region Delete Functions


		public async Task Delete()
		{
			// ExistsInDatabase is cleared whether or not a row matched.
			dataContext.FileSyncDatabase.getCon().Query<FileSyncSettingDB>("delete from FileSyncSettingDB where fileSyncSettingID=?", fileSyncSettingDB.fileSyncSettingID);

			this.ExistsInDatabase = false;
		}

		
		#endregion Delete Functions


		#region Sync Functions
		

		public async Task Save()
		{				
			SaveQuery();
		}
		
		
		/// <summary>
		/// An existing ID leads to Update, otherwise Insert. Both Save and FastInsert2 go through
		/// here.
		/// </summary>
		private void SaveQuery()
		{
		
			DatabaseWrapper con = dataContext.FileSyncDatabase.getCon();

	

			bool Update = false;
			
			// CHECK TO SEE IF A VERSION OF THIS ALREADY EXISTS
			List<FileSyncSettingDB> fileSyncSettingDBList;
					
			fileSyncSettingDBList = con.Query<FileSyncSettingDB>("select * from FileSyncSettingDB where fileSyncSettingID=?", fileSyncSettingDB.fileSyncSettingID);
					
			// IF A VERSION EXISTS THEN UPDATE IT
			if(fileSyncSettingDBList != null && fileSyncSettingDBList.Count > 0)
			{			
				con.Update(fileSyncSettingDB, fileSyncSettingDB.GetType());
				Update = true;
			}
					
			// IF A VERSION DOESNT EXIST THEN INSERT IT
			if(!Update)
			{
				con.Insert(fileSyncSettingDB, fileSyncSettingDB.GetType());
			}
		
			
			this.ExistsInDatabase = true;
		}
	
	
		public string TableName { get { return "FileSyncSettingDB"; } }
		
		/// <summary>
		/// The order depends only on the table name, never on the settings values.
		/// </summary>
		public int CompareTo(IBaseRow_FastUpdate baserow2)
		{
		
			return StringLogicalComparer.Compare(this.TableName, baserow2.TableName);
		}
		
		
		/// <summary>
		/// The command wrapper and the reuse flag are not used.
		/// </summary>
		public void FastInsert2(ICommandWrapper commandWrapper, bool ReuseCommand)
		{
			this.SaveQuery();			
		}
		
		
		#endregion Sync
		
		
	}
}
