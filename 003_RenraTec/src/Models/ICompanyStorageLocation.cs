using System;

namespace RenraTec.Models
{
    /// <summary>
    /// Interface for CompanyStorageLocation
    /// Generated 5/8/2017 1:36:26 PM by Database Model Generator
    /// </summary>
	public interface ICompanyStorageLocation
	{
        /// <summary>
        /// Links a company to a storage location; Active can hide it without deleting.
        /// </summary>
        bool Active { get; set; }

        Guid CompanyID { get; set; }

        Guid CompanyStorageLocationID { get; set; }

        Guid StorageLocationID { get; set; }

        /// <summary>
        /// Delete and Save return success as a bool.
        /// </summary>
        bool Delete();

        bool Delete(bool AddRevision);

        bool Load(Guid CompanyStorageLocationIDToLoad);

        Guid RowID();

        bool Save();
	}
}
