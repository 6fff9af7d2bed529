using System;

namespace RenraTec.Models
{
    /// <summary>
    /// Interface for CompanyContactRole
    /// Generated 5/8/2017 1:36:24 PM by Database Model Generator
    /// </summary>
	public interface ICompanyContactRole
	{
        /// <summary>
        /// One contact's roles within one company; each flag grants one kind of work.
        /// </summary>
        bool Active { get; set; }

        Guid CompanyContactRoleID { get; set; }

        Guid CompanyID { get; set; }

        Guid ContactID { get; set; }

        /// <summary>
        /// Admin rights are held apart from the work role flags.
        /// </summary>
        bool IsCompanyAdministrator { get; set; }

        bool IsConsultant { get; set; }

        bool IsFarmer { get; set; }

        bool IsFertilizerOperator { get; set; }

        bool IsFieldOperator { get; set; }

        bool IsFieldScoutingOperator { get; set; }

        bool IsHarvester { get; set; }

        bool IsSeederOperator { get; set; }

        bool IsSoilTestOperator { get; set; }

        bool IsSprayOperator { get; set; }

        bool IsVariableRateOperator { get; set; }

        // Have to put this WholeFarmPermission back in since the old column can't be removed from SiteManager
        bool WholeFarmPermission { get; set; }

        /// <summary>
        /// Delete the Row from the Database
        /// </summary>
        void Delete();

        /// <summary>
        /// The flag chooses whether a revision is written with the delete.
        /// </summary>
        void Delete(bool AddRevision);

        /// <summary>
        /// Load data into this Generic based on the Primary Key, CompanyContactRoleID,
        /// </summary>
        /// <parm name="CompanyContactRoleIDToLoad">PK of type Guid</parm>
        /// <returns>true if the object was loaded from the Database</returns>
        bool Load(Guid CompanyContactRoleIDToLoad);

        /// <summary>
        /// Gets the global Row ID for the record
        /// </summary>
        /// <returns>RowID Guid</returns>
        Guid RowID();

        /// <summary>
        /// Save the Current data into the Database
        /// </summary>
        void Save();
	}
}
