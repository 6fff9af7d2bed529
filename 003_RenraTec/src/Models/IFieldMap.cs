using System;

using RenraTec;


namespace RenraTec.Models
{
	/// <summary>
	/// FieldMap interface
	/// </summary>
	public interface IFieldMap
	{
		/// <summary>
		/// Property DateCreated
		/// </summary>
		DateTime DateCreated { get; set; }

		/// <summary>
		/// Property Field
		/// </summary>
		IField IField { get; }

		/// <summary>
		/// Property FieldID
		/// </summary>
		Guid FieldID { get; set; }

		/// <summary>
		/// Property FieldMapID
		/// </summary>
		Guid FieldMapID { get; set; }

		/// <summary>
		/// Property FileReference
		/// </summary>
		IFileReference IFileReference { get; }

		/// <summary>
		/// Property FileReferenceID
		/// </summary>
		Guid FileReferenceID { get; set; }

		/// <summary>
		/// Property Notes
		/// </summary>
		string Notes { get; set; }

		/// <summary>
		/// Delete method
		/// </summary>
		/// <returns></returns>
		bool Delete();

		/// <summary>
		/// Delete with AddRevision
		/// </summary>
		/// <param name="AddRevision"></param>
		/// <returns></returns>
		bool Delete(bool AddRevision);

		/// <summary>
		/// Load method
		/// </summary>
		/// <returns></returns>
		bool Load(Guid FieldMapIDToLoad);

		/// <summary>
		/// RowID
		/// </summary>
		Guid RowID();

		/// <summary>
		/// Save method
		/// </summary>
		bool Save();
	}
}
