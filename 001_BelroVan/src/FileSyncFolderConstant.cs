/*
 * Wraps one FileSyncFolderConstantDB row, a named folder path value, and reads, upserts and
 * deletes it through the connection from dataContext.FileSyncDatabase. A constructor can start an
 * empty row, load a row by ID, or adopt a row the caller has already read, and it sets
 * _ExistsInDatabase to match. Property setters change only the in-memory row, and nothing reaches
 * the database until Save, SaveQuery or FastInsert2 runs. Saving looks up the ID first and then
 * updates or inserts, so a second save of the same object does not take the insert path.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenraTec.Models;
using RenraTec.Models.FileSync;
using RenraTec.Helper;

namespace BelroVan
{
	public class FileSyncFolderConstant : IFileSyncFolderConstant
	{
		CRDataContext dataContext;		
		FileSyncFolderConstantDB fileSyncFolderConstantDB;
		/// <summary>
		/// Records whether the row is believed to be stored. Save sets it to true and Delete sets
		/// it to false, but it is never re-read from the database afterwards.
		/// </summary>
		bool _ExistsInDatabase = false;

		public FileSyncFolderConstant(CRDataContext dataContext)
		{
			this.dataContext = dataContext;
			fileSyncFolderConstantDB = new FileSyncFolderConstantDB();

		}

		public FileSyncFolderConstant(CRDataContext dataContext, Guid fileSyncFolderConstantID)
		{
			this.dataContext = dataContext;

			List<FileSyncFolderConstantDB> fileSyncFolderConstantList =
				dataContext.FileSyncDatabase.getCon().Query<FileSyncFolderConstantDB>("select * from FileSyncFolderConstantDB where fileSyncFolderConstantID=?", fileSyncFolderConstantID.ToString());

			// Only exactly one match counts as found. Zero matches, or two rows sharing the ID,
			// fall through to a new unsaved row that carries the requested ID.
			if (fileSyncFolderConstantList.Count == 1)
			{
				this.fileSyncFolderConstantDB = fileSyncFolderConstantList[0];
				_ExistsInDatabase = true;
			}
			else
			{
				fileSyncFolderConstantDB = new FileSyncFolderConstantDB();
				fileSyncFolderConstantDB.fileSyncFolderConstantID = fileSyncFolderConstantID.ToString();
				_ExistsInDatabase = false;
			}
		}

		/// <summary>
		/// Used for rows that have just come back from a query, so the row is marked as stored
		/// without a check.
		/// </summary>
		public FileSyncFolderConstant(CRDataContext dataContext, FileSyncFolderConstantDB fileSyncFolderConstantDB)
		{
			this.dataContext = dataContext;
			this.fileSyncFolderConstantDB = fileSyncFolderConstantDB;
			_ExistsInDatabase = true;
		}

		#region Properties
		public bool ExistsInDatabase
		{
			get{return _ExistsInDatabase;}
			set{_ExistsInDatabase = value;}
		}

		public Guid FileSyncFolderConstantID
		{
			// new Guid(string) throws if the stored ID text is null or not in a valid GUID format.
			get{return new Guid(fileSyncFolderConstantDB.fileSyncFolderConstantID);}
			set{fileSyncFolderConstantDB.fileSyncFolderConstantID = value.ToString();}
		}
		
		public string FolderConstantName
		{
			get{return fileSyncFolderConstantDB.folderConstantName;}
			set{fileSyncFolderConstantDB.folderConstantName = value;}
		}
	
		public FilePathApp FolderConstantValue
		{
			get{
				
					// A new FilePathApp is built from the stored string on every read.
					return new FilePathApp(fileSyncFolderConstantDB.folderConstantValue);
			}
			set{fileSyncFolderConstantDB.folderConstantValue = value.ToString();}
		}
	

		#endregion Properties

		#region Delete Functions


		public async Task Delete()
		{
			// The delete is sent through Query and its result is discarded. ExistsInDatabase is
			// cleared whether or not any row matched.
			dataContext.FileSyncDatabase.getCon().Query<FileSyncFolderConstantDB>("delete from FileSyncFolderConstantDB where fileSyncFolderConstantID=?", fileSyncFolderConstantDB.fileSyncFolderConstantID);

			this.ExistsInDatabase = false;
		}

		
		#endregion Delete Functions


		#region Sync Functions
		
		

		public async Task Save()
		{				
			SaveQuery();
		}
		
		
		public void SaveQuery()
		{
		
			DatabaseWrapper con = dataContext.FileSyncDatabase.getCon();

	

			bool Update = false;
			
			// CHECK TO SEE IF A VERSION OF THIS ALREADY EXISTS
			List<FileSyncFolderConstantDB> fileSyncFolderConstantDBList;
					
			fileSyncFolderConstantDBList = con.Query<FileSyncFolderConstantDB>("select * from FileSyncFolderConstantDB where fileSyncFolderConstantID=?", fileSyncFolderConstantDB.fileSyncFolderConstantID);
					
			// IF A VERSION EXISTS THEN UPDATE IT
			if(fileSyncFolderConstantDBList != null && fileSyncFolderConstantDBList.Count > 0)
			{			
				con.Update(fileSyncFolderConstantDB, fileSyncFolderConstantDB.GetType());
				Update = true;
			}
					
			// IF A VERSION DOESNT EXIST THEN INSERT IT
			if(!Update)
			{
				con.Insert(fileSyncFolderConstantDB, fileSyncFolderConstantDB.GetType());
			}
		
			
			this.ExistsInDatabase = true;
		}
	
	
		public string TableName { get { return "FileSyncFolderConstantDB"; } }
		
		/// <summary>
		/// The order depends only on TableName, so the contents of a row never affect how it sorts.
		/// </summary>
		public int CompareTo(IBaseRow_FastUpdate baserow2)
		{
		
			return StringLogicalComparer.Compare(this.TableName, baserow2.TableName);
		}
		
		
		/// <summary>
		/// Both parameters are unused. The row is written by the same select-then-update-or-insert
		/// path that Save uses.
		/// </summary>
		public void FastInsert2(ICommandWrapper commandWrapper, bool ReuseCommand)
		{
			this.SaveQuery();			
		}
		
		
		#endregion Sync
		
		
	}
}
