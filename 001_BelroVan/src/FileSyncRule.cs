/*
 * Wraps one FileSyncRuleDB row, a rule made of a type string, a details string and a locked flag,
 * and reads, upserts and deletes it through dataContext.FileSyncDatabase. A constructor can start
 * an empty row, load a row by ID, or adopt a row already queried, and it sets _ExistsInDatabase to
 * match. Property setters change only the in-memory row until Save or FastInsert2 writes it.
 * FileSyncRuleRepository builds these objects and seeds fixed rules with them.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenraTec.Models;
using RenraTec.Models.FileSync;
using RenraTec.Helper;

namespace BelroVan
{
	public class FileSyncRule : IFileSyncRule
	{
		CRDataContext dataContext;		
		FileSyncRuleDB fileSyncRuleDB;
		bool _ExistsInDatabase = false;

		public FileSyncRule(CRDataContext dataContext)
		{
			this.dataContext = dataContext;
			fileSyncRuleDB = new FileSyncRuleDB();

		}

		public FileSyncRule(CRDataContext dataContext, Guid fileSyncRuleID)
		{
			this.dataContext = dataContext;

			List<FileSyncRuleDB> fileSyncRuleList =
				dataContext.FileSyncDatabase.getCon().Query<FileSyncRuleDB>("select * from FileSyncRuleDB where fileSyncRuleID=?", fileSyncRuleID.ToString());

			// Zero matches, or more than one row with the ID, leave a fresh unsaved row that
			// already carries the requested ID. A caller can then fill it in and save it under
			// that ID.
			if (fileSyncRuleList.Count == 1)
			{
				this.fileSyncRuleDB = fileSyncRuleList[0];
				_ExistsInDatabase = true;
			}
			else
			{
				fileSyncRuleDB = new FileSyncRuleDB();
				fileSyncRuleDB.fileSyncRuleID = fileSyncRuleID.ToString();
				_ExistsInDatabase = false;
			}
		}

		public FileSyncRule(CRDataContext dataContext, FileSyncRuleDB fileSyncRuleDB)
		{
			this.dataContext = dataContext;
			this.fileSyncRuleDB = fileSyncRuleDB;
			_ExistsInDatabase = true;
		}

		#region Properties
		public bool ExistsInDatabase
		{
			get{return _ExistsInDatabase;}
			set{_ExistsInDatabase = value;}
		}
		
		public string FileSyncRuleDetails
		{
			get{return fileSyncRuleDB.fileSyncRuleDetails;}
			set{fileSyncRuleDB.fileSyncRuleDetails = value;}
		}
	
		public Guid FileSyncRuleID
		{
			// Throws if the stored ID text is null or not in a valid GUID format.
			get{return new Guid(fileSyncRuleDB.fileSyncRuleID);}
			set{fileSyncRuleDB.fileSyncRuleID = value.ToString();}
		}
	
		public string FileSyncRuleType
		{
			get{return fileSyncRuleDB.fileSyncRuleType;}
			set{fileSyncRuleDB.fileSyncRuleType = value;}
		}
	
		/// <summary>
		/// The flag is only stored here. The standard rules created by the repository set it to
		/// true.
		/// </summary>
		public bool Locked
		{
			get{return fileSyncRuleDB.locked;}
			set{fileSyncRuleDB.locked = value;}
		}
		

		#endregion Properties

		#region Delete Functions


		public async Task Delete()
		{
			// ExistsInDatabase is cleared even if no row had this ID.
			dataContext.FileSyncDatabase.getCon().Query<FileSyncRuleDB>("delete from FileSyncRuleDB where fileSyncRuleID=?", fileSyncRuleDB.fileSyncRuleID);

			this.ExistsInDatabase = false;
		}

		
		#endregion Delete Functions


		#region Sync Functions
		
		

		public async Task Save()
		{				
			SaveQuery();
		}
		
		
		/// <summary>
		/// Both Save and FastInsert2 come through here. An existing ID leads to Update, otherwise
		/// Insert, and either way the object is then marked as stored.
		/// </summary>
		private void SaveQuery()
		{
		
			DatabaseWrapper con = dataContext.FileSyncDatabase.getCon();

	

			bool Update = false;
			
			// CHECK TO SEE IF A VERSION OF THIS ALREADY EXISTS
			List<FileSyncRuleDB> fileSyncRuleDBList;
					
			fileSyncRuleDBList = con.Query<FileSyncRuleDB>("select * from FileSyncRuleDB where fileSyncRuleID=?", fileSyncRuleDB.fileSyncRuleID);
					
			// IF A VERSION EXISTS THEN UPDATE IT
			if(fileSyncRuleDBList != null && fileSyncRuleDBList.Count > 0)
			{			
				con.Update(fileSyncRuleDB, fileSyncRuleDB.GetType());
				Update = true;
			}
					
			// IF A VERSION DOESNT EXIST THEN INSERT IT
			if(!Update)
			{
				con.Insert(fileSyncRuleDB, fileSyncRuleDB.GetType());
			}
		
			
			this.ExistsInDatabase = true;
		}
	
	
		public string TableName { get { return "FileSyncRuleDB"; } }
		
		/// <summary>
		/// Only the table names are compared, so rules never order among themselves by their
		/// content.
		/// </summary>
		public int CompareTo(IBaseRow_FastUpdate baserow2)
		{
		
			return StringLogicalComparer.Compare(this.TableName, baserow2.TableName);
		}
		
		
		/// <summary>
		/// commandWrapper and ReuseCommand are not used.
		/// </summary>
		public void FastInsert2(ICommandWrapper commandWrapper, bool ReuseCommand)
		{
			this.SaveQuery();			
		}
		
		
		#endregion Sync
		
		
	}
}
