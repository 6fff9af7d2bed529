using System;

namespace RenraTec.Models
{
    /// <summary>
    /// Interface for CompanySalesRegion
    /// Generated 5/8/2017 1:36:33 PM by Database Model Generator
    /// </summary>
	public interface ICompanySalesRegion
	{
        /// <summary>
        /// A named sales region; the boundary is held as text.
        /// </summary>
        Guid CompanyID { get; set; }

        Guid CompanySalesRegionID { get; set; }

        string SalesRegionBoundary { get; set; }

        string SalesRegionName { get; set; }

        void Delete();

        /// <summary>
        /// The flag chooses whether a revision is written.
        /// </summary>
        void Delete(bool AddRevision);

        bool Load(Guid CompanySalesRegionIDToLoad);

        bool Reload();

        Guid RowID();

        void Save();
	}
}
