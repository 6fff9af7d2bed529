/*
 * Assigns a responsibility string for a season to a farm contact, on behalf of a company and for a
 * farm. Alongside the raw IDs it carries settable ICompany, IFarm and IFarmContact references.
 */
using System;

namespace RenraTec.Models
{
    /// <summary>
    /// Interface for CompanyFarmResponsibility
    /// Generated 5/8/2017 1:36:16 PM by Database Model Generator
    /// </summary>
	public interface ICompanyFarmResponsibility
	{
        ICompany ICompany { get; set; }

        Guid CompanyFarmResponsibilityID { get; set; }

        Guid CompanyID { get; set; }

        IFarm IFarm { get; set; }

        Guid FarmContactID { get; set; }

        IFarmContact IFarmContact { get; set; }

        Guid FarmID { get; set; }

        string Responsibility { get; set; }

        string Season { get; set; }

        void Delete();

        void Delete(bool AddRevision);

        bool Load(Guid CompanyFarmResponsibilityIDToLoad);

        bool Reload();

        Guid RowID();

        void Save();
	}
}
