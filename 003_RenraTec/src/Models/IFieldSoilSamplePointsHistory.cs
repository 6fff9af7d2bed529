using System;

namespace RenraTec.Models
{
	/// <summary>
	/// FieldSoilSamplePointsHistory interface
	/// </summary>
	public interface IFieldSoilSamplePointsHistory
	{
		     
		/// <summary>
		/// Property ContactID
		/// </summary>
		Guid ContactID {get;set;}
		        
		/// <summary>
		/// Property FieldID
		/// </summary>
		Guid FieldID {get;set;}
		        
		/// <summary>
		/// Property FieldSoilSamplePointsHistoryID
		/// </summary>
		Guid FieldSoilSamplePointsHistoryID {get;set;}
		        
		/// <summary>
		/// Property Operation
		/// </summary>
		string Operation {get;set;}
		        
		/// <summary>
		/// Property TimeStampTicks
		/// </summary>
		long TimeStampTicks {get;set;}

		/// <summary>
		/// Delete method
		/// </summary>
		/// <returns></returns> 
		void Delete();

		/// <summary>
		/// Delete with AddRevision
		/// </summary>
		/// <param name="AddRevision"></param>
		/// <returns></returns> 
		void Delete(bool AddRevision);

		/// <summary>
		/// Delete that chooses whether to add a revision and records the calling screen.
		/// </summary>
		void Delete(bool AddRevision, Guid sourceScreen);

		/// <summary>
		/// Delete that records the calling screen only.
		/// </summary>
		void Delete(Guid SourceScreen);

		/// <summary>
		/// Load method
		/// </summary>
		/// <returns></returns> 
		bool Load(Guid FieldSoilSamplePointsHistoryIDToLoad);
		    
		/// <summary>
		/// RowID
		/// </summary>
		Guid RowID();

		/// <summary>
		/// Save method
		/// </summary>
		void Save();

		/// <summary>
		/// Save that records the screen the change came from.
		/// </summary>
		void Save(Guid sourceScreen);
    }
}
