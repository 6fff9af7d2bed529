using System;
using System.Data;

namespace RenraTec.Models
{
    /// <summary>
    /// Interface for CompanyFarmPermission
    /// Generated 5/8/2017 1:36:23 PM by Database Model Generator
    /// </summary>
	public interface ICompanyFarmPermission
	{
        /// <summary>
        /// Roles a company holds on one farm; Active turns all of them on or off.
        /// </summary>
        bool Active { get; set; }

        Guid CompanyFarmPermissionID { get; set; }

        Guid CompanyID { get; set; }

        Guid FarmID { get; set; }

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
        /// The bool overload chooses whether a revision is written.
        /// </summary>
        void Delete();

        void Delete(bool AddRevision);

        bool Load(Guid CompanyFarmPermissionIDToLoad);

        /// <summary>
        /// Fills the object from an already fetched row instead of querying again.
        /// </summary>
        bool LoadFromDataRow(DataRow dr1);

        Guid RowID();

        void Save();
	}
}
