/*
 * Wraps one FileSyncSavedStatusDB row, which records sync timestamps and details about an old sync
 * directory, and reads, upserts and deletes it through dataContext.FileSyncDatabase. A constructor
 * can start an empty row, load one by ID, or adopt a row already queried, and it sets
 * _ExistsInDatabase to match. Property setters change only the in-memory row. Save performs the
 * select-then-update-or-insert itself instead of calling a separate query method.
 * FileSyncSavedStatusRepository treats the table as holding one status row and creates it on first
 * use.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenraTec.Models;
using RenraTec.Models.FileSync;
using RenraTec.Helper;

namespace BelroVan
{
	public class FileSyncSavedStatus : IFileSyncSavedStatus
	{
		CRDataContext dataContext;		
		/// <summary>
		/// Holds the wrapped row. Every property reads and writes its fields directly, so changes
		/// show up in the next Save.
		/// </summary>
		FileSyncSavedStatusDB fileSyncSavedStatus;
		bool _ExistsInDatabase = false;

		public FileSyncSavedStatus(CRDataContext dataContext)
		{
			this.dataContext = dataContext;
			fileSyncSavedStatus = new FileSyncSavedStatusDB();

		}

		public FileSyncSavedStatus(CRDataContext dataContext, Guid fileSyncSavedStatusID)
		{
			this.dataContext = dataContext;

			List<FileSyncSavedStatusDB> fileSyncSavedStatusList =
				dataContext.FileSyncDatabase.getCon().Query<FileSyncSavedStatusDB>("select * from FileSyncSavedStatusDB where fileSyncSavedStatusID=?", fileSyncSavedStatusID.ToString());

			// Any count other than exactly one, including a duplicated ID, yields a new unsaved
			// row with the requested ID.
			if (fileSyncSavedStatusList.Count == 1)
			{
				this.fileSyncSavedStatus = fileSyncSavedStatusList[0];
				_ExistsInDatabase = true;
			}
			else
			{
				fileSyncSavedStatus = new FileSyncSavedStatusDB();
				fileSyncSavedStatus.fileSyncSavedStatusID = fileSyncSavedStatusID.ToString();
				_ExistsInDatabase = false;
			}
		}

		/// <summary>
		/// Intended for rows already returned by a query, so the row is marked as stored without a
		/// check.
		/// </summary>
		public FileSyncSavedStatus(CRDataContext dataContext, FileSyncSavedStatusDB fileSyncSavedStatus)
		{
			this.dataContext = dataContext;
			this.fileSyncSavedStatus = fileSyncSavedStatus;
			_ExistsInDatabase = true;
		}

        #region Properties

        /// <summary>
        /// The flag is only stored here, together with OldFileSyncDirectoryName. This class deletes
        /// no files itself.
        /// </summary>
        public bool DeleteFilesFromOldFileSyncDirectory
		{
			get{return fileSyncSavedStatus.deleteFilesFromOldFileSyncDirectory;}
			set{fileSyncSavedStatus.deleteFilesFromOldFileSyncDirectory = value;}
		}

		public Guid FileSyncSavedStatusID
		{
			// Parsing the stored text throws if it is null or not in a valid GUID format.
			get{return new Guid(fileSyncSavedStatus.fileSyncSavedStatusID);}
			set{fileSyncSavedStatus.fileSyncSavedStatusID = value.ToString();}
		}
		
		/// <summary>
		/// The timestamps are kept as raw long values, and this class neither converts nor checks
		/// them.
		/// </summary>
		public long LastClientDeviceChangedTimeStamp
		{
			get{return fileSyncSavedStatus.lastClientDeviceChangedTimeStamp;}
			set{fileSyncSavedStatus.lastClientDeviceChangedTimeStamp = value;}
		}
	
		public long LastSyncCompletedTimeStamp
		{
			get{return fileSyncSavedStatus.lastSyncCompletedTimeStamp;}
			set{fileSyncSavedStatus.lastSyncCompletedTimeStamp = value;}
		}
	
		public long LastSyncStartedTimeStamp
		{
			get{return fileSyncSavedStatus.lastSyncStartedTimeStamp;}
			set{fileSyncSavedStatus.lastSyncStartedTimeStamp = value;}
		}
	
		public string OldFileSyncDirectoryName
		{
			get{return fileSyncSavedStatus.oldFileSyncDirectoryName;}
			set{fileSyncSavedStatus.oldFileSyncDirectoryName = value;}
		}		

		public bool ExistsInDatabase
		{
			get{return _ExistsInDatabase;}
			set{_ExistsInDatabase = value;}
		}

        #endregion Properties

        #region Delete Functions


        public async Task Delete()
		{
			// ExistsInDatabase becomes false whether or not a row matched.
			dataContext.FileSyncDatabase.getCon().Query<FileSyncSavedStatusDB>("delete from FileSyncSavedStatusDB where fileSyncSavedStatusID=?", fileSyncSavedStatus.fileSyncSavedStatusID);

			this.ExistsInDatabase = false;
		}

		
		#endregion Delete Functions


		#region Sync Functions
		

		public async Task Save()
		{
			DatabaseWrapper con = dataContext.FileSyncDatabase.getCon();

	

			bool Update = false;
			
			// CHECK TO SEE IF A VERSION OF THIS ALREADY EXISTS
			List<FileSyncSavedStatusDB> fileSyncSavedStatusList;
					
			fileSyncSavedStatusList = con.Query<FileSyncSavedStatusDB>("select * from FileSyncSavedStatusDB where fileSyncSavedStatusID=?", fileSyncSavedStatus.fileSyncSavedStatusID);
					
			// IF A VERSION EXISTS THEN UPDATE IT
			if(fileSyncSavedStatusList != null && fileSyncSavedStatusList.Count > 0)
			{			
				con.Update(fileSyncSavedStatus, fileSyncSavedStatus.GetType());
				Update = true;
			}
					
			// IF A VERSION DOESNT EXIST THEN INSERT IT
			if(!Update)
			{
				con.Insert(fileSyncSavedStatus, fileSyncSavedStatus.GetType());
			}
            // This runs after either branch, so a saved object reports itself as stored even if it
            // started unsaved.
            this.ExistsInDatabase = true;
		}

        public string TableName { get { return "FileSyncSavedStatusDB"; } }

        /// <summary>
        /// The order depends only on the table name, never on the timestamps or other fields.
        /// </summary>
        public int CompareTo(IBaseRow_FastUpdate baserow2)
        {

            return StringLogicalComparer.Compare(this.TableName, baserow2.TableName);
        }


        public void FastInsert2(ICommandWrapper commandWrapper, bool ReuseCommand)
        {
            // Save contains no await, so its database work finishes before this call returns even
            // though the returned Task is dropped. The parameters are unused.
            this.Save();
        }

        #endregion Sync
    }
}
